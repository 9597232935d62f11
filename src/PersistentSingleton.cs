/*
 * Generic singleton base that survives scene loads. Instance finds an existing T or creates a new
 * GameObject carrying one, and Awake keeps the first instance while destroying the GameObject of
 * any later duplicate.
 */
using UnityEngine;

public class PersistentSingleton<T> : MonoBehaviour where T : Component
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
                    var instance = new GameObject();
                    _instance = instance.AddComponent<T>();
                }                
            }
            return _instance;
        }
    }

    public static bool Initialized = false;

    protected virtual void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;

            DontDestroyOnLoad(transform.gameObject);
        }
        else
        {
            if (this != _instance)
                Destroy(this.gameObject);
        }

        // Set true on every Awake, including a duplicate that is about to be destroyed.
        Initialized = true;
    }

}
