// Stand-in for Unity's asset types: ScriptableObject, TextAsset, Texture2D (size and bytes; LoadImage
// reads a PNG's size from its header and decodes nothing), and Resources.Load reading
// src/Resources/<path>.* (copied beside the program): text as a TextAsset, JSON into a ScriptableObject
// field by field (one without a parameterless constructor, and the [Serializable] classes it holds, is
// made without running a constructor, as Unity does); a Sprite, Texture2D or AudioClip is a blank
// placeholder. As in Unity, each path gives one object, the same on every load, until Engine.Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Send(asset, "Awake");
            Engine.Send(asset, "OnEnable");
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() => text;
    }

    /// <summary>An image's size and bytes; nothing is drawn.</summary>
    public class Texture2D : Object
    {
        static readonly byte[] pngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        internal byte[] bytes;

        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes a PNG's size from its IHDR chunk and keeps the bytes; false (the texture unchanged) for anything else.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(pngSignature) || data[12] != 'I' || data[13] != 'H' || data[14] != 'D' || data[15] != 'R') return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            bytes = data;
            return true;
        }

        static int BigEndian(byte[] data, int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = JsonUtility.Settings.ContractResolver,
            DateParseHandling = DateParseHandling.None,
            Converters = { new UninitializedConverter() }
        };

        static Resources() => Engine.Resetting += loaded.Clear;

        /// <summary>The folder Load reads; by default the Resources folder beside the program.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>Text and data from the file; art and sound are blank placeholders named after the path. The same object each time.</summary>
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out Object known) && known) return known;
            Object asset = Read(path, type);
            if (asset) loaded[(path, type)] = asset;
            return asset;
        }

        static Object Read(string path, Type type)
        {
            if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(AudioClip))
            {
                var art = (Object)Activator.CreateInstance(type);
                art.name = Path.GetFileName(path);
                return art;
            }
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            string text = File.ReadAllText(file);
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = NewAsset(type);
                JsonConvert.PopulateObject(text, asset, settings);
            }
            else asset = new TextAsset(text);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        /// <summary>A ScriptableObject as CreateInstance makes it; one without a parameterless constructor gets only its bases' constructors.</summary>
        static ScriptableObject NewAsset(Type type)
        {
            if (!UninitializedConverter.LacksDefaultConstructor(type)) return ScriptableObject.CreateInstance(type);
            var asset = (ScriptableObject)RuntimeHelpers.GetUninitializedObject(type);
            Type initialized = type.BaseType;
            while (UninitializedConverter.LacksDefaultConstructor(initialized)) initialized = initialized.BaseType;
            initialized.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes).Invoke(asset, null);
            Engine.Send(asset, "Awake");
            Engine.Send(asset, "OnEnable");
            return asset;
        }

        /// <summary>Makes a class without a parameterless constructor (an Item taking a JSON node) uninitialized, then fills its fields.</summary>
        sealed class UninitializedConverter : JsonConverter
        {
            internal static bool LacksDefaultConstructor(Type type) =>
                type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null;

            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType) =>
                objectType.IsClass && !objectType.IsAbstract && !objectType.IsArray && objectType != typeof(string) && !typeof(Object).IsAssignableFrom(objectType)
                && !typeof(IEnumerable).IsAssignableFrom(objectType) && !typeof(Delegate).IsAssignableFrom(objectType) && LacksDefaultConstructor(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                object value = existingValue ?? RuntimeHelpers.GetUninitializedObject(objectType);
                serializer.Populate(reader, value);
                return value;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}
