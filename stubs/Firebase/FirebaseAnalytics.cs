// Stand-in for Firebase Analytics: each event is logged as one line, sent nowhere.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string name, value;
        public Parameter(string name, string value) { this.name = name; this.value = value; }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters) =>
            Debug.Log("Analytics " + name + " " + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)));
    }
}
