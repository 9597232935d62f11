// Stand-in for UnityEngine.GameObject: a live scene object holding components, with activation
// messages down the tree, component searches, tags and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool active = true;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Each object gets a RectTransform here, even one made outside a canvas, while Unity
            // gives such an object a plain Transform.
            transform = new RectTransform();
            Engine.Attach(transform, this);
            Engine.objects.Add(this);
            foreach (Type type in components) AddComponent(type);
        }

        public void SetActive(bool value)
        {
            if (active != value) Engine.ChangeHierarchy(transform, () => active = value);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in required.types.Where(t => GetComponent(t) == null)) AddComponent(needed);
            var component = (Component)Activator.CreateInstance(type, true);
            Engine.Attach(component, this);
            if (component is Behaviour behaviour && activeInHierarchy) Engine.Activate(behaviour);
            return component;
        }

        internal IEnumerable<Component> Live => components.Where(c => !c.destroyed);

        public T GetComponent<T>() => Live.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Subtree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.Live.OfType<T>()).ToArray();

        public bool CompareTag(string value) => tag == value;

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            int received = Live.OfType<MonoBehaviour>().ToList().Count(b => Engine.Send(b, methodName, value));
            if (received == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        static IEnumerable<GameObject> ActiveObjects => Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy).ToList();

        public static GameObject Find(string name)
        {
            if (!name.Contains('/')) return ActiveObjects.FirstOrDefault(o => o.name == name);
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            if (slash < 0) return Find(path);
            return ActiveObjects.Where(o => o.transform.parent == null && o.name == path.Substring(0, slash))
                .Select(o => o.transform.Find(path.Substring(slash + 1))).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
        }

        /// <summary>
        /// A tag that is not defined matches nothing and gives null here (an empty array from
        /// FindGameObjectsWithTag), where Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => ActiveObjects.FirstOrDefault(o => o.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => ActiveObjects.Where(o => o.tag == tag).ToArray();
    }
}
