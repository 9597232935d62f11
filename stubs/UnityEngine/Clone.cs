// Stand-in for Object.Instantiate: clones a GameObject tree and its components' fields the way
// Unity serializes them. Lists, arrays, [Serializable] classes and UnityEvents (their persistent calls) are copied per clone;
// references into the cloned tree point at the copies, others stay. The stand-in's own components
// copy all their state. The clone wakes (Awake, OnEnable) once built, if active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Type[] EngineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject) };

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? place = null)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                object copy = Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                ((Object)copy).name = original.name + "(Clone)";
                return (Object)copy;
            }
            GameObject source = (original as GameObject) ?? ((Component)original).gameObject;
            var root = new GameObject(source.name + "(Clone)");
            root.SetActive(false);
            Build(source, root, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            Transform t = root.transform;
            if (parent != null) t.SetParent(parent, worldPositionStays);
            if (worldPositionStays || parent == null)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }
            if (place != null) (t.position, t.rotation) = place.Value;
            root.SetActive(source.activeSelf);
            return (Object)map[original];
        }

        static void Build(GameObject source, GameObject copy, Dictionary<object, object> map)
        {
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.layer = source.layer;
            CopyFields(source.transform, copy.transform, map, skipLinks: true);
            foreach (Component c in source.components.Where(c => !c.destroyed && !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(clone, copy);
                if (c is Behaviour b) ((Behaviour)clone).enabled = b.enabled;
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                var childCopy = new GameObject(child.name);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.SetActive(child.gameObject.activeSelf);
                Build(child.gameObject, childCopy, map);
            }
        }

        /// <summary>What Unity serializes of a field: public or [SerializeField], and not [NonSerialized]; all of the stand-in's own.</summary>
        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && !EngineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (t.Assembly == typeof(Object).Assembly || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                        yield return f;
        }

        /// <summary>Marks a value Unity does not serialize: the clone keeps its own.</summary>
        static readonly object Skip = new object();

        static void CopyFields(object source, object copy, Dictionary<object, object> map, bool skipLinks = false)
        {
            foreach (FieldInfo f in Serialized(source.GetType()))
            {
                if (f.IsInitOnly || skipLinks && (f.Name == "parentTransform" || f.Name == "children")) continue;
                object value = Copy(f.GetValue(source), map);
                if (value != Skip) f.SetValue(copy, value);
            }
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return value;
                // Delegates are copied here and rebound to the copy where their target was cloned,
                // while Unity does not serialize delegate fields, so its clones keep what their
                // constructors set.
                case Delegate d: return Rebind(d, map);
                case UnityEventBase e:
                    var events = (UnityEventBase)Activator.CreateInstance(e.GetType(), true);
                    events.persistentCalls.AddRange(e.persistentCalls.Select(p => (Rebind(p.call, map), p.argument)));
                    return events;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map) is var item && item != Skip ? item : null, i);
                    return array;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Copy(item, map) is var copied && copied != Skip ? copied : null);
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType && type.Assembly == typeof(Object).Assembly) return value;
            if (!type.IsValueType && !type.IsDefined(typeof(SerializableAttribute))) return Skip;
            // Every struct is copied field by field here, even without [Serializable], while Unity
            // copies only serializable structs; classes still need [Serializable], as in Unity.
            object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        static Delegate Rebind(Delegate d, Dictionary<object, object> map) =>
            d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
    }
}
