using DG.Tweening;
using UnityEngine;

namespace ZenveZa.QuickAccess
{
    public enum MoveMode
    {
        Touch,
        Relative
    }

    /// <summary>
    /// The plane's movement: the lock, the speed, the control mode and the scripted move.
    /// </summary>
    public abstract class APlayerMove : MonoBehaviour
    {
        public float speed;
        public MoveMode moveMode = MoveMode.Relative;

        public virtual bool LockMove { get; set; }

        public abstract Tweener AutoMove(Vector2 destination, float t = 1, TweenCallback onComplete = null);
    }
}
