/*
 * Spins the gun continuously when IsRotate is set, clockwise or counter-clockwise as xoayNguoc
 * chooses. Otherwise it turns the gun gradually to face Player.
 */
using ZenveZa;
using ZenveZa.QuickAccess;
using UnityEngine;

public class RotateGunPlane : MonoBehaviour {
    public bool IsRotate = false;
    public bool xoayNguoc = false;
    public float speedRotate = 0f;
    public UbhShotCtrl ubhshot;

    public float turn = 2.5f;
    private void Update () {
        if (IsRotate) {
            if (ubhshot != null) {
                // Every frame this passes one rotation of speedRotate degrees to Delay, using the
                // shot controller's start delay.
                this.Delay (ubhshot.m_startOnAwakeDelay, () => {
                    if (!xoayNguoc) {
                        transform.Rotate (0, 0, speedRotate);
                    } else {
                        transform.Rotate (0, 0, -speedRotate);
                    }
                });
            }
        } else {
            CheckPlayer ();
        }
    }

    private void CheckPlayer () {
        if (Player.transform != null) {
            var direction = (Player.transform.position - this.transform.position);
            // Forward is used as the up vector. Zeroing x and y keeps only the z part of the look
            // rotation, and Slerp by deltaTime*turn eases toward it.
            var rotation = Quaternion.LookRotation(direction, Vector3.forward);
            rotation.x = 0.0f;
            rotation.y = 0.0f;
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, Time.deltaTime * turn);
        }
    }
}
