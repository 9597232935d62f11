// Stand-in for JsonFx's JSON reader and writer, handing on to Newtonsoft.Json (public fields).
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public static class JsonWriter
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value, UnityEngine.JsonUtility.Settings);
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string value) => JsonConvert.DeserializeObject<T>(value, UnityEngine.JsonUtility.Settings);
    }
}
