// Stand-in for 2D Laser Pack's LineBasedLaser: nothing is drawn or cast; while on, it hits its target's
// Collider2D every collisionTriggerInterval seconds and raises OnLaserHitTriggered with it.
using UnityEngine;

namespace TwoDLaserPack
{
    public class LineBasedLaser : MonoBehaviour
    {
        public delegate void LaserHitTriggerHandler(RaycastHit2D hitInfo);

        public event LaserHitTriggerHandler OnLaserHitTriggered;

        public GameObject targetGo;
        public float collisionTriggerInterval = 0.25f;

        bool laserOn;
        float nextHit;

        public void SetLaserState(bool on)
        {
            laserOn = on;
            nextHit = Time.time + collisionTriggerInterval;
        }

        void Update()
        {
            if (!laserOn || targetGo == null || Time.time + 1e-4f < nextHit) return;
            nextHit = Time.time + collisionTriggerInterval;
            var target = targetGo.GetComponent<Collider2D>();
            if (target != null) OnLaserHitTriggered?.Invoke(new RaycastHit2D { collider = target });
        }
    }
}
