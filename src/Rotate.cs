/*
 * Spins the object clockwise about z by speed degrees every frame, so the rate depends on the
 * frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
    public float speed = 3f;
    void Update () {
        transform.Rotate (0, 0, -speed);
    }
}
