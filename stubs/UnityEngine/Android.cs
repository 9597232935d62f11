// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject): there is no Java runtime
// and nothing throws. A Java object read from a static field or returned by a call without arguments
// (the current activity, its package manager) is a blank object, so chains of getters hold; every other
// answer is the type's default (null, 0, false): a lookup finds nothing, so no UTM source is known and
// no app has a launch intent.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal AndroidJavaObject() { }

        public T Call<T>(string methodName, params object[] args) => Answer<T>(args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(args);
        public T GetStatic<T>(string fieldName) => Answer<T>(null);
        public void Dispose() { }

        static T Answer<T>(object[] args) =>
            typeof(T) == typeof(AndroidJavaObject) && (args == null || args.Length == 0) ? (T)(object)new AndroidJavaObject() : default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
