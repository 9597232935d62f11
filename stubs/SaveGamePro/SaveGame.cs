// Stand-in for SaveGamePro's SaveGame: each key is one JSON file under
// Application.persistentDataPath. A value whose type has a SaveGameType subclass (in any loaded
// assembly) is written and read through it; any other through Newtonsoft.Json, fields as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BayatGames.SaveGamePro.Serialization;
using BayatGames.SaveGamePro.Serialization.Types;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
    public static class SaveGame
    {
        static readonly JsonSerializer serializer = JsonSerializer.Create(JsonUtility.Settings);
        static Dictionary<Type, SaveGameType> types;

        static string PathOf(string identifier) => Path.Combine(Application.persistentDataPath, identifier + ".json");

        public static void Save<T>(string identifier, T value) => File.WriteAllText(PathOf(identifier), ToToken(value).ToString(Formatting.None));
        public static T Load<T>(string identifier) => Load(identifier, default(T));
        public static T Load<T>(string identifier, T defaultValue) => Exists(identifier) ? (T)FromToken(JsonUtility.Parse(File.ReadAllText(PathOf(identifier))), typeof(T)) : defaultValue;
        /// <summary>Replaces the entries of a dictionary with the stored ones; an absent key changes nothing.</summary>
        public static void LoadInto(string identifier, object value)
        {
            if (!Exists(identifier)) return;
            (value as System.Collections.IDictionary)?.Clear();
            using var reader = new JsonTextReader(new StringReader(File.ReadAllText(PathOf(identifier))));
            serializer.Populate(reader, value);
        }

        public static bool Exists(string identifier) => File.Exists(PathOf(identifier));
        public static void Delete(string identifier) => File.Delete(PathOf(identifier));

        internal static JToken ToToken(object value)
        {
            if (value == null) return JValue.CreateNull();
            if (!TypeFor(value.GetType(), out SaveGameType type)) return JToken.FromObject(value, serializer);
            var writer = new Writer();
            type.Write(value, writer);
            return writer.properties;
        }

        internal static object FromToken(JToken token, Type type) =>
            TypeFor(type, out SaveGameType saveType) && token is JObject properties ? saveType.Read(new Reader(properties)) : token.ToObject(type, serializer);

        static bool TypeFor(Type type, out SaveGameType saveType)
        {
            if (types == null)
            {
                // the stand-in's own assembly, and those that use it (with what they reference)
                Assembly stubs = typeof(SaveGame).Assembly;
                bool usesStubs(Assembly a) => a == stubs || a.GetReferencedAssemblies().Any(r => r.Name == stubs.GetName().Name);
                var users = AppDomain.CurrentDomain.GetAssemblies().Where(usesStubs).ToList();
                users = users.Concat(users.SelectMany(a => a.GetReferencedAssemblies()).Select(Assembly.Load)).Where(usesStubs).Distinct().ToList();
                types = users.SelectMany(a => a.GetTypes()).Where(t => t.IsSubclassOf(typeof(SaveGameType)) && !t.IsAbstract)
                    .Select(t => (SaveGameType)Activator.CreateInstance(t)).ToDictionary(t => t.AssociatedType);
            }
            return types.TryGetValue(type, out saveType);
        }

        sealed class Writer : ISaveGameWriter
        {
            internal readonly JObject properties = new JObject();
            public void WriteProperty<T>(string identifier, T value) => properties[identifier] = ToToken(value);
        }

        /// <summary>Reads the saved properties in order: ReadProperty takes the current one and moves on.</summary>
        sealed class Reader : ISaveGameReader
        {
            readonly List<JProperty> properties;
            int next;

            internal Reader(JObject saved) { properties = saved.Properties().ToList(); }

            public IEnumerable<string> Properties
            {
                get
                {
                    while (next < properties.Count)
                    {
                        int at = next;
                        yield return properties[at].Name;
                        if (next == at) next++;
                    }
                }
            }

            public T ReadProperty<T>() => (T)FromToken(properties[next++].Value, typeof(T));
        }
    }
}
