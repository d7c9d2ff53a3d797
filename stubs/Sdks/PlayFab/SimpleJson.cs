// Stand-in for the PlayFab client SDK's JSON part (PlayFab.Json, see README): real JSON work, handed
// on to Newtonsoft.Json. A JSON object reads as a JsonObject, an array as a JsonArray, numbers as
// long or double. A serializer strategy is accepted and Newtonsoft's default rules apply.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlayFab.Json
{
    public interface IJsonSerializerStrategy { }

    public class JsonObject : Dictionary<string, object> { }

    public class JsonArray : List<object> { }

    public static class SimpleJson
    {
        public static object DeserializeObject(string json)
        {
            return ToObject(Parse(json));
        }

        public static T DeserializeObject<T>(string json)
        {
            return DeserializeObject<T>(json, null);
        }

        public static T DeserializeObject<T>(string json, IJsonSerializerStrategy jsonSerializerStrategy)
        {
            JToken token = Parse(json);
            object value = ToObject(token);
            return value is T ? (T)value : token.ToObject<T>();
        }

        public static string SerializeObject(object json, IJsonSerializerStrategy jsonSerializerStrategy)
        {
            return JsonConvert.SerializeObject(json);
        }

        static JToken Parse(string json)
        {
            using var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(reader);
        }

        static object ToObject(JToken token)
        {
            switch (token)
            {
                case JObject o:
                    var obj = new JsonObject();
                    foreach (var p in o.Properties()) obj[p.Name] = ToObject(p.Value);
                    return obj;
                case JArray a:
                    var list = new JsonArray();
                    list.AddRange(a.Select(ToObject));
                    return list;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
