// Stand-in for UnityEngine.JsonUtility, handing on to Newtonsoft.Json with Unity's rule of what is
// serialized: public fields and [SerializeField] private ones, not properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { ContractResolver = new FieldsResolver(), DateParseHandling = DateParseHandling.None };

        /// <summary>Parses JSON keeping date-like strings as strings.</summary>
        internal static JToken Parse(string json)
        {
            using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(reader);
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            // Unity's FromJson throws for ScriptableObject types and asks for FromJsonOverwrite;
            // this stub creates the asset and fills it instead.
            if (!typeof(ScriptableObject).IsAssignableFrom(type)) return JsonConvert.DeserializeObject(json, type, Settings);
            var asset = ScriptableObject.CreateInstance(type);
            FromJsonOverwrite(json, asset);
            return asset;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, Settings);

        sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                // Only object fields are filtered, so a Dictionary field is still written, which
                // Unity leaves out.
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
    }
}
