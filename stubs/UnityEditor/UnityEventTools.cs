// Stand-in for the editor's UnityEventTools: adds persistent calls, as the inspector wires them, so
// that Instantiate copies them (tests build scenes with it).
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) =>
            unityEvent.persistentCalls.Add((call, null));
    }
}
