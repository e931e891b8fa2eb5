// Stand-in for the YiJie SDK's SFJSONObject (not rebuilt): keys and values written as JSON by System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class SFJSONObject
{
    private readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public void put(string key, object value) { values[key] = value; }

    public string toString() { return JsonSerializer.Serialize(values); }
}
