// Stand-in for SimpleJSON's reader, handing on to Newtonsoft.Json: JSON.Parse gives a node over the
// parsed tree (malformed text throws); a node is read by key or index, as a string, an int or an array.
// A missing key or index, or a JSON null, reads as "", 0 or an empty array.
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.Wrap(UnityEngine.JsonUtility.Parse(aJSON));
    }

    public class JSONNode
    {
        /// <summary>The value read; null when the key or index was missing.</summary>
        internal readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        internal static JSONNode Wrap(JToken token) => token is JArray array ? new JSONArray(array) : new JSONNode(token);

        public JSONNode this[string aKey] => Wrap(token is JObject o ? o[aKey] : null);

        public JSONNode this[int aIndex] => Wrap(token is JArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null);

        public string Value => token switch
        {
            null => string.Empty,
            JValue v when v.Value == null => string.Empty,
            JValue v => Convert.ToString(v.Value, CultureInfo.InvariantCulture),
            _ => token.ToString(Newtonsoft.Json.Formatting.None)
        };

        /// <summary>A number, or text that reads as one, truncated; else 0.</summary>
        public int AsInt
        {
            get
            {
                if (token is JValue v && (v.Type == JTokenType.Integer || v.Type == JTokenType.Float)) return (int)Convert.ToDouble(v.Value, CultureInfo.InvariantCulture);
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;
            }
        }

        public JSONArray AsArray => token is JArray a ? new JSONArray(a) : new JSONArray(new JArray());

        public static implicit operator string(JSONNode d) => d == null ? string.Empty : d.Value;
        public static implicit operator int(JSONNode d) => d == null ? 0 : d.AsInt;

        public override string ToString() => Value;
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JArray array) : base(array) { }

        public int Count => ((JArray)token).Count;
    }
}
