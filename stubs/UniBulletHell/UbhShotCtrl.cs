// Stand-in for Uni Bullet Hell's shot controller: a MonoBehaviour that fires a gun's shot pattern.
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    public bool shooting { get; private set; }

    public void StartShotRoutine() => shooting = true;
}
