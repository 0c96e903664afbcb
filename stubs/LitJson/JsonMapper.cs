// Stand-in for LitJson (an outside package not to be had here): JsonMapper and JsonData, handing on to the
// Newtonsoft.Json package. Single-quoted JSON, as the game writes it, is read too.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json) { return new JsonData(JToken.Parse(json)); }

        public static string ToJson(object obj)
        {
            if (obj is JsonData data) return data.ToJson();
            return JsonConvert.SerializeObject(obj, Formatting.None);
        }
    }

    /// <summary>A JSON value: an object with a string indexer, an array with an int indexer, or a plain value.</summary>
    public class JsonData
    {
        JToken token;

        public JsonData() { }

        internal JsonData(JToken token) { this.token = token; }

        JObject Object
        {
            get
            {
                if (token == null) token = new JObject();
                return (JObject)token;
            }
        }

        public JsonData this[string key]
        {
            get { JToken t = Object[key]; return t == null ? null : new JsonData(t); }
            set { Object[key] = value == null ? JValue.CreateNull() : value.token ?? new JObject(); }
        }

        public JsonData this[int index] { get { return new JsonData(((JArray)token)[index]); } }

        public bool IsArray { get { return token is JArray; } }

        public int Count { get { return token is JContainer c ? c.Count : 0; } }

        public static implicit operator JsonData(int v) { return new JsonData(new JValue(v)); }
        public static implicit operator JsonData(float v) { return new JsonData(new JValue(v)); }
        public static implicit operator JsonData(string v) { return new JsonData(new JValue(v)); }

        internal string ToJson() { return (token ?? new JObject()).ToString(Formatting.None); }

        /// <summary>A plain value's text, else the JSON.</summary>
        public override string ToString() { return token is JValue v ? System.Convert.ToString(v.Value, System.Globalization.CultureInfo.InvariantCulture) : ToJson(); }
    }
}
