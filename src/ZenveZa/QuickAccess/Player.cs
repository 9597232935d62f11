using UnityEngine;

namespace ZenveZa.QuickAccess
{
    /// <summary>
    /// The player's plane: the object tagged "Player", cached until it is destroyed.
    /// </summary>
    public static class Player
    {
        private static GameObject _plane;

        private static GameObject Plane
        {
            get
            {
                if (_plane == null)
                {
                    _plane = GameObject.FindWithTag("Player");
                }
                return _plane;
            }
        }

        /// <summary>
        /// Null without a plane.
        /// </summary>
        public static Transform transform
        {
            get { return Plane != null ? Plane.transform : null; }
        }
    }
}
