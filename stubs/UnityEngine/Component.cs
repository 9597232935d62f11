// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the component side of the scene,
// enable/disable messages, coroutines and Invoke, all run by Engine.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }

        internal override string GetName() => go.name;
        internal override void SetName(string value) => go.name = value;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public bool CompareTag(string value) => go.CompareTag(value);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awoken || destroyed || !go.activeInHierarchy) return;
                if (value) Engine.Send(this, "OnEnable");
                else Engine.Disable(this);
            }
        }

        public bool isActiveAndEnabled => isEnabled && awoken && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var method = Engine.FindMessage(GetType(), methodName, value == null ? 0 : 1);
            var routine = (IEnumerator)method.Invoke(this, value == null ? null : new[] { value });
            return gameObject.activeInHierarchy ? Engine.StartCoroutine(this, routine, methodName) : StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine) => Engine.coroutines.RemoveAll(c => c == routine || c.parent == routine);
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.owner == this && c.routine == routine);
        public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.method == methodName);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

        /// <summary>
        /// When it falls due, a name with no matching method is dropped without a message, because
        /// Engine.Send returns false, while Unity logs an error for it.
        /// </summary>
        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, 0f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
    }
}
