// Stands in for three small JSON readers the game calls (MiniJSON, JSONObject, JSONInStream), with only the
// members it uses; System.Text.Json does the parsing.
using System.Collections;
using System.Text.Json;

/// <summary>Decodes to Hashtable (objects), ArrayList (arrays), string, double, bool and null.</summary>
public class MiniJSON
{
	/// <summary>Null when the text is not JSON.</summary>
	public static object jsonDecode(string json)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Value(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Value(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					table[p.Name] = Value(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(Value(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}

/// <summary>A JSON value as a tree: its type, and for objects and arrays their values (list) and keys.</summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public ArrayList list = new ArrayList();
	public ArrayList keys = new ArrayList();

	public JSONObject(string json)
	{
		using (JsonDocument doc = JsonDocument.Parse(json))
			Read(doc.RootElement);
	}

	JSONObject(JsonElement e) { Read(e); }

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String: type = Type.STRING; break;
			case JsonValueKind.Number: type = Type.NUMBER; break;
			case JsonValueKind.True:
			case JsonValueKind.False: type = Type.BOOL; break;
			default: type = Type.NULL; break;
		}
	}
}

/// <summary>Reads the members of a JSON object by name.</summary>
public class JSONInStream
{
	readonly JsonElement m_root;

	public JSONInStream(string json)
	{
		using (JsonDocument doc = JsonDocument.Parse(json))
			m_root = doc.RootElement.Clone();
	}

	/// <summary>Sets value to the member's text when the member is there, else leaves it.</summary>
	public JSONInStream ContentOptional(string key, ref string value)
	{
		if (m_root.ValueKind == JsonValueKind.Object && m_root.TryGetProperty(key, out JsonElement member))
			value = member.ValueKind == JsonValueKind.String ? member.GetString() : member.GetRawText();
		return this;
	}
}
