// Stand-in for the login/pay SDK's SFJSONObject: real keys and values; get gives a nested object as an
// SFJSONObject; toString gives the JSON text. Parsing and writing go through the MiniJSON stand-in.
using System.Collections.Generic;

public class SFJSONObject
{
    Dictionary<string, object> map = new Dictionary<string, object>();

    public SFJSONObject()
    {
    }

    public SFJSONObject(string json)
        : this(MiniJSON.Json.Deserialize(json) as Dictionary<string, object>)
    {
    }

    SFJSONObject(Dictionary<string, object> d)
    {
        if (d == null)
        {
            return;
        }
        foreach (KeyValuePair<string, object> kv in d)
        {
            Dictionary<string, object> sub = kv.Value as Dictionary<string, object>;
            map[kv.Key] = sub != null ? new SFJSONObject(sub) : kv.Value;
        }
    }

    public object get(string key)
    {
        object v;
        map.TryGetValue(key, out v);
        return v;
    }

    public void put(string key, object value)
    {
        map[key] = value;
    }

    public string toString()
    {
        return MiniJSON.Json.Serialize(plain());
    }

    Dictionary<string, object> plain()
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> kv in map)
        {
            SFJSONObject sub = kv.Value as SFJSONObject;
            d[kv.Key] = sub != null ? (object)sub.plain() : kv.Value;
        }
        return d;
    }
}
