using UnityEngine;

namespace ZenveZa
{
    /// <summary>
    /// Scene singleton: the instance that woke last, else one found in the scene; null when the
    /// scene holds none (nothing is created on demand).
    /// </summary>
    public class SgkSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            _instance = this as T;
        }
    }
}
