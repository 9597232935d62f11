/*
 * Generic MonoBehaviour singleton. Instance returns the cached component, or else finds one in the
 * scene, or else creates a new GameObject carrying it. Awake registers the first instance and
 * removes any later duplicate.
 */
using UnityEngine;

namespace Elite.Data
{
    public class EliteNewSingleton<T> : MonoBehaviour where T : Component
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
                        // The created object has the default name and only a Transform besides the
                        // added component.
                        GameObject singletonObject = new GameObject();
                        _instance = singletonObject.AddComponent<T>();
                    } 

                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if(_instance == null)
            {
                _instance = this as T;
            }
            else
            {
                if(this !=  _instance)
                {
                    // Destroys the whole GameObject, not only this component, so anything else on
                    // it goes too.
                    Destroy(gameObject);
                }
            }
        }
    }
}
