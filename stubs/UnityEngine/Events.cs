// Stand-in for UnityEngine.Events: callbacks and the inspector-wired events; Invoke calls each
// persistent call (set in the inspector, here by the editor's UnityEventTools) and then each runtime
// listener, in the order added (a click is Button.onClick.Invoke()). Instantiate copies only the
// persistent calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        // Each persistent call with its inspector argument, or null to pass on the event's own.
        internal readonly List<(Delegate call, object[] argument)> persistentCalls = new List<(Delegate, object[])>();

        public void RemoveAllListeners() => listeners.Clear();
        protected void Call(params object[] args)
        {
            foreach (var (call, argument) in persistentCalls.ToArray()) call.DynamicInvoke(argument ?? args);
            foreach (Delegate listener in listeners.ToArray()) listener.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => Call();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }
}
