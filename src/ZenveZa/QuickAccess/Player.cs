using UnityEngine;

namespace ZenveZa.QuickAccess
{
    /// <summary>
    /// The player's plane: the object tagged "Player", and its parts found on it or its children,
    /// each cached until that object is destroyed.
    /// </summary>
    public static class Player
    {
        private static GameObject _plane;
        private static APlayerAttack _attack;
        private static APlayerMove _move;
        private static APlayerState _state;
        private static APlayerHealth _health;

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

        public static APlayerAttack Attack
        {
            get { return Find(ref _attack); }
        }

        public static APlayerMove Move
        {
            get { return Find(ref _move); }
        }

        public static APlayerState State
        {
            get { return Find(ref _state); }
        }

        public static APlayerHealth Health
        {
            get { return Find(ref _health); }
        }

        private static T Find<T>(ref T part) where T : Component
        {
            if (part == null && Plane != null)
            {
                part = Plane.GetComponentInChildren<T>();
            }
            return part;
        }
    }
}
