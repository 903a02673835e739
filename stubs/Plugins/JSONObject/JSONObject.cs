// Stands in for JSONObject (Defective Studios' JSON tree for Unity, the variant with INTEGER and FLOAT types):
// a parsed value with its type, the items of an array or object (keys beside them), its string, its number
// (whole and as a float) and its truth value; ToString prints it back as JSON. Parsing is handed on to
// System.Text.Json; text that is not JSON gives a NULL object.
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
	public float n;
	public bool b;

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

	public override string ToString()
	{
		switch (type)
		{
			case Type.STRING: return JsonSerializer.Serialize(str);
			case Type.INTEGER: return i.ToString();
			case Type.FLOAT: return n.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
			case Type.BOOL: return b ? "true" : "false";
			case Type.ARRAY: return "[" + string.Join(",", list) + "]";
			case Type.OBJECT:
				List<string> fields = new List<string>();
				for (int at = 0; at < list.Count; at++) fields.Add(JsonSerializer.Serialize(keys[at]) + ":" + list[at]);
				return "{" + string.Join(",", fields) + "}";
			default: return "null";
		}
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
				n = (float)e.GetDouble();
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
				b = e.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
	}
}
