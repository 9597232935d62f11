using UnityEngine;
using ZenveZa.QuickAccess;

namespace ZenveZa
{
    /// <summary>
    /// The wingman: keeps the place below the plane where it was put, easing there each frame.
    /// </summary>
    public class SgkWingman : MonoBehaviour
    {
        public float followSpeed = 10f;
        private Vector3 _offset;

        private void Awake()
        {
            if (Player.transform != null)
            {
                _offset = transform.position - Player.transform.position;
            }
        }

        private void Update()
        {
            if (Player.transform != null)
            {
                transform.position = Vector3.Lerp(transform.position, Player.transform.position + _offset, followSpeed * Time.deltaTime);
            }
        }
    }
}
