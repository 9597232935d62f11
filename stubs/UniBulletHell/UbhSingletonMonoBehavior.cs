// Stand-in for Uni Bullet Hell's UbhSingletonMonoBehavior: instance is the scene's T, else one made
// on a new GameObject; forgotten on Engine.Reset.
using UnityEngine;

public class UbhSingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
{
    static T found;

    static UbhSingletonMonoBehavior() => Engine.Resetting += () => found = null;

    public static T instance
    {
        get
        {
            if (found == null) found = FindObjectOfType<T>();
            if (found == null) found = new GameObject(typeof(T).Name).AddComponent<T>();
            return found;
        }
    }
}
