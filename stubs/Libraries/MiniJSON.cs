// Stand-in for the MiniJSON script: JSON text to dictionaries, lists, long, double, string, bool
// and null, handed on to Newtonsoft.Json. Broken text gives null.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            try { return Plain(Parse(json)); }
            catch (JsonException) { return null; }
        }

        /// <summary>Dates stay text, as in MiniJSON.</summary>
        internal static JToken Parse(string json)
        {
            return JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None });
        }

        static object Plain(JToken token)
        {
            switch (token)
            {
                case JObject o: return o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JArray a: return a.Select(Plain).ToList();
                case JValue v when v.Type == JTokenType.Integer: return v.ToObject<long>();
                default: return ((JValue)token).Value;
            }
        }
    }
}
