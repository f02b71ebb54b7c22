// Stand-in for SimpleJson's JsonObject (the JSON object type the Pomelo .NET client hands to its callbacks):
// a string-keyed dictionary whose ToString gives the JSON text. Parsing goes through the MiniJSON stand-in
// (System.Text.Json); nested objects come back as JsonObject, arrays as List<object>, numbers as long/double.
using System.Collections.Generic;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return MiniJSON.Json.Serialize(this);
        }

        // Used by the Pomelo client stand-in to turn a message body into a JsonObject.
        internal static JsonObject Parse(string json)
        {
            return Convert(MiniJSON.Json.Deserialize(json)) as JsonObject;
        }

        static object Convert(object v)
        {
            Dictionary<string, object> d = v as Dictionary<string, object>;
            if (d != null)
            {
                JsonObject o = new JsonObject();
                foreach (KeyValuePair<string, object> kv in d)
                {
                    o[kv.Key] = Convert(kv.Value);
                }
                return o;
            }
            List<object> l = v as List<object>;
            if (l != null)
            {
                for (int i = 0; i < l.Count; i++)
                {
                    l[i] = Convert(l[i]);
                }
            }
            return v;
        }
    }
}
