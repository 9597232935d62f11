// Stand-in for Unity's asset types: ScriptableObject, TextAsset, and Resources.Load reading
// src/Resources/<path>.* (copied beside the program): text as a TextAsset, JSON into a ScriptableObject;
// a Sprite, Texture2D or AudioClip is a blank placeholder.
using System;
using System.IO;
using System.Linq;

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

    public static class Resources
    {
        /// <summary>The folder Load reads; by default the Resources folder beside the program.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        /// <summary>Text and data from the file; art and sound are blank placeholders named after the path.</summary>
        public static Object Load(string path, Type type)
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
            Object asset = typeof(ScriptableObject).IsAssignableFrom(type) ? (Object)JsonUtility.FromJson(text, type) : new TextAsset(text);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }
}
