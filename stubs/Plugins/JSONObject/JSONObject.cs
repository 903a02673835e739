// Stands in for JSONObject (Defective Studios' JSON tree for Unity, the variant with INTEGER and FLOAT types):
// a parsed value with its type, the items of an array or object (keys beside them), its string and its
// whole number. Parsing is handed on to System.Text.Json; text that is not JSON gives a NULL object.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, INTEGER, FLOAT, BOOL, OBJECT, ARRAY }

	public Type type = Type.NULL;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public long i;

	public JSONObject(Type t)
	{
		type = t;
		if (t == Type.ARRAY || t == Type.OBJECT) list = new List<JSONObject>();
		if (t == Type.OBJECT) keys = new List<string>();
	}

	public JSONObject(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json ?? ""))
				Read(doc.RootElement);
		}
		catch (JsonException)
		{
			type = Type.NULL;
		}
	}

	JSONObject(JsonElement e) { Read(e); }

	/// <summary>The field of an object by its key, or null.</summary>
	public JSONObject this[string index]
	{
		get
		{
			if (type != Type.OBJECT) return null;
			int at = keys.IndexOf(index);
			return at < 0 ? null : list[at];
		}
	}

	public bool HasField(string name)
	{
		return type == Type.OBJECT && keys.Contains(name);
	}

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<JSONObject>();
				keys = new List<string>();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				if (e.TryGetInt64(out i)) type = Type.INTEGER;
				else
				{
					type = Type.FLOAT;
					i = (long)e.GetDouble();
				}
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				break;
			default:
				type = Type.NULL;
				break;
		}
	}
}
