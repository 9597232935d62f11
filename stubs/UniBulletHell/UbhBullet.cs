// Stand-in for Uni Bullet Hell's UbhBullet: marks a pooled bullet; its own scripts move it.
using UnityEngine;

public class UbhBullet : MonoBehaviour { }
