using UnityEngine;

namespace ValneRix.Tools
{
    /// <summary>
    /// Persistent version of humble singleton
    /// </summary>
    public class PersistentHumbleSingleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;
        public float InitializationTime;

        /// <summary>
        /// Falls back to any object already in the scene, and only then creates a new one.
        /// </summary>
        public static T Instance
        {
            get
            {
                if( _instance == null )
                {
                    _instance = FindObjectOfType<T>();
                    if( _instance == null )
                    {
                        GameObject obj = new GameObject();
                        // HideAndDontSave keeps the created object out of the hierarchy and out of
                        // saved scenes.
                        obj.hideFlags = HideFlags.HideAndDontSave;
                        _instance = obj.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Don't forget to call this method when overriding Awake      
        /// </summary>
        protected virtual void Awake()
        {
            // Awake can run in edit mode; skipping it there keeps DontDestroyOnLoad and the
            // destroy pass out of the editor.
            if( !Application.isPlaying ) {
                return;
            }
            InitializationTime = Time.time;
            DontDestroyOnLoad(gameObject);

            T[] objs = FindObjectsOfType<T>();
            // if we find objects of the same type, and they're not this one, 
            // and they're older than this one, we destroy them
            foreach (T obj in objs)
            {
                // Copies with an older InitializationTime are destroyed, so the most recently
                // woken copy survives.
                if ((obj != this) && (obj.GetComponent<PersistentHumbleSingleton<T>>().InitializationTime < InitializationTime))
                {
                    Destroy(obj.gameObject);
                }
            }

            // if we don't have an [_instance] set yet
            if (_instance == null)
            {
                _instance = this as T;
            }
        }
    }

    /// <summary>
    /// Singleton template helps easier for creating singleton with Mono behaviour
    /// </summary>
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        GameObject obj = new GameObject();
                        _instance = obj.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Don't forget to call this method when overriding Awake!!!         
        /// </summary>
        protected virtual void Awake()
        {
            // In play mode every Awake overwrites _instance, so the object that woke last becomes
            // the Instance.
            if( !Application.isPlaying ) {
                return;
            }
            _instance = this as T;
        }
    }
}
