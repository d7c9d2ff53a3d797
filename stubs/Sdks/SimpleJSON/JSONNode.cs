// Stand-in for the SimpleJSON parser's node (JSON: working, see README), handed on to
// Newtonsoft.Json. The tree holds the SimpleJSON.JSON facade; this is the JSONNode it returns.
// Reading a key an object lacks, or an index an array lacks, throws.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JToken m_Token;

        JSONNode(JToken token) { m_Token = token; }

        public static JSONNode Parse(string aJSON)
        {
            using (var reader = new JsonTextReader(new StringReader(aJSON)) { DateParseHandling = DateParseHandling.None })
                return new JSONNode(JToken.ReadFrom(reader));
        }

        public JSONNode this[string aKey]
        {
            get
            {
                JToken value = null;
                if (!(m_Token is JObject obj) || !obj.TryGetValue(aKey, out value)) throw new KeyNotFoundException(aKey);
                return new JSONNode(value);
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                if (!(m_Token is JArray array) || aIndex < 0 || aIndex >= array.Count) throw new KeyNotFoundException(aIndex.ToString());
                return new JSONNode(array[aIndex]);
            }
        }

        // A value's text (numbers in invariant form, null as null); an object or array as JSON.
        public string Value
        {
            get { return m_Token is JValue v ? System.Convert.ToString(v.Value, CultureInfo.InvariantCulture) : m_Token.ToString(Formatting.None); }
        }

        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }

        public override string ToString() { return m_Token.ToString(Formatting.None); }
    }
}
