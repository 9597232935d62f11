/*
 * Converts objects to and from nested Dictionary<string, object> trees by reflecting over public
 * fields. encode stores primitives, strings and primitive or string collections as they are, and
 * turns nested objects, object arrays and object lists into dictionaries, dictionary arrays and
 * dictionary lists. Decode reverses this into an existing instance. It creates nested objects and
 * elements with Activator.CreateInstance, so those types need a public parameterless constructor.
 * The array and list shapes that encode writes are the shapes Decode reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LanleFen
{
    public static class Extension
    {
        /// <summary>
        /// True only for List&lt;T&gt; of some T; arrays and other list classes return false.
        /// </summary>
        public static bool IsGenericList(this Type oType)
        {
            return (oType.IsGenericType && (oType.GetGenericTypeDefinition() == typeof(List<>)));
        }
    }

    public class DictionaryUtils
    {
        /// <summary>
        /// Fills ret in place and returns that same instance, which lets the nested-object branch
        /// pass the call straight into SetValue. Fields whose names are missing from the dictionary
        /// keep their current values.
        /// </summary>
        public static object Decode(object ret, Dictionary<string, object> dictionary)
        {
            Type objType = ret.GetType();
            // Without binding flags this returns every public field, static ones included, while
            // encode reads only public instance fields.
            FieldInfo[] fields = objType.GetFields();
            if (fields != null)
            {
                foreach (FieldInfo field in fields)
                {
                    string name = field.Name;
                    Type type = field.FieldType;
                    if (dictionary.ContainsKey(name))
                    {
                        if (type.IsPrimitive || type.Equals(typeof(string)))
                        {
                            // Convert.ChangeType converts the stored value to the field type; for
                            // example, a long 7 becomes int 7 for an int field. A value outside
                            // the field's range throws OverflowException.
                            field.SetValue(ret, Convert.ChangeType(dictionary[name], type));
                        }
                        else if (type.IsArray)
                        {
                            Type subType = type.GetElementType();
                            if (subType.IsPrimitive || type.Equals(typeof(string)) || subType.Equals(typeof(string)))
                            {
                                // The stored value is assigned without conversion, so it must
                                // already be an array assignable to the field.
                                field.SetValue(ret, dictionary[name]);
                            }
                            else
                            {
                                // Object arrays are expected as Dictionary<string, object>[], the
                                // form encode writes. A fresh array of the element type is filled
                                // by decoding each entry.
                                Dictionary<string, object>[] objs = (Dictionary<string, object>[])dictionary[name];
                                Array arr = Array.CreateInstance(subType, objs.Length);
                                for (int i = 0; i < objs.Length; i++)
                                {
                                    // A null entry, which encode writes for a null element, leaves
                                    // that slot at its default null.
                                    if (objs[i] == null) continue;
                                    object obj = Activator.CreateInstance(subType);
                                    Decode(obj, objs[i]);
                                    arr.SetValue(obj, i);
                                }
                                field.SetValue(ret, arr);
                            }
                        }
                        else if (type.IsGenericList())
                        {
                            Type subType = type.GetGenericArguments().Single();
                            IList subRet = (IList)Activator.CreateInstance(type);
                            if (subType.IsPrimitive || type.Equals(typeof(string)) || subType.Equals(typeof(string)))
                            {
                                IList list = (IList)dictionary[name];
                                for (int i = 0; i < list.Count; i++)
                                {
                                    // Each element is converted separately, so a List<int> field
                                    // accepts a list holding longs or other convertible numbers.
                                    subRet.Add(Convert.ChangeType(list[i], subType));
                                }
                            }
                            else
                            {
                                IList list = (IList)dictionary[name];
                                for (int i = 0; i < list.Count; i++)
                                {
                                    object obj = Activator.CreateInstance(subType);
                                    // Every element must be a Dictionary<string, object>. This
                                    // matches encode, which writes object lists as
                                    // List<Dictionary<string, object>>.
                                    Decode(obj, (Dictionary<string, object>)list[i]);
                                    subRet.Add(obj);
                                }
                            }
                            field.SetValue(ret, subRet);
                        }
                        else
                        {
                            // Any other field type is treated as a nested object: a new instance
                            // is created and decoded from its own sub-dictionary.
                            Dictionary<string, object> objs = (Dictionary<string, object>)dictionary[name];
                            field.SetValue(ret, Decode(Activator.CreateInstance(type), objs));
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns null for null input. Only public instance fields are written. Primitive, enum,
        /// decimal and string fields are always written, even when a string is null. Null arrays,
        /// lists and nested objects are left out.
        /// </summary>
        public static Dictionary<string, object> encode(object obj)
        {
            if (obj == null)
                return null;
            Dictionary<string, object> ret = new Dictionary<string, object>();
            Type objType = obj.GetType();
            FieldInfo[] fields = objType.GetFields(BindingFlags.Public | BindingFlags.Instance);
            if (fields != null)
            {
                foreach (FieldInfo field in fields)
                {

                    string name = field.Name;
                    Type type = field.FieldType;
                    if (type.IsPrimitive || type.IsEnum || type.Equals(typeof(decimal)) || type.Equals(typeof(string)))
                    {
                        ret.Add(name, field.GetValue(obj));
                    }
                    else if (type.IsArray)
                    {
                        Array arr = (Array)field.GetValue(obj);
                        if (arr != null)
                        {
                            Type subType = type.GetElementType();
                            if (subType.IsPrimitive || type.Equals(typeof(string)) || subType.Equals(typeof(string)))
                            {
                                // The field's own array is stored, not a copy, so later changes to
                                // it also show in the returned dictionary.
                                ret.Add(name, arr);
                            }
                            else
                            {
                                Dictionary<string, object>[] objs = new Dictionary<string, object>[arr.Length];
                                for (int i = 0; i < arr.Length; i++)
                                {
                                    // Each element is encoded recursively; a null element gives a
                                    // null entry, which Decode skips.
                                    objs[i] = encode(arr.GetValue(i));
                                }
                                ret.Add(name, objs);
                            }
                        }
                    }
                    else if (type.IsGenericList())
                    {
                        Type subType = type.GetGenericArguments().Single();
                        IList list = (IList)field.GetValue(obj);
                        if (list != null)
                        {
                            if (subType.IsPrimitive || type.Equals(typeof(string)) || subType.Equals(typeof(string)))
                            {
                                ret.Add(name, list);
                            }
                            else
                            {
                                List<Dictionary<string, object>> objs = new List<Dictionary<string, object>>();
                                for (int i = 0; i < list.Count; i++)
                                {
                                    // Builds a List<Dictionary<string, object>>, the shape
                                    // Decode's list branch reads.
                                    objs.Add(encode(list[i]));
                                }
                                ret.Add(name, objs);
                            }
                        }
                    }
                    else
                    {
                        object value = field.GetValue(obj);
                        if (value != null)
                        {
                            ret.Add(name, encode(value));
                        }
                    }
                }
            }
            return ret;
        }
    }

}
