// Stand-in for the two JSON libraries the code uses: JSONObject (a parsed JSON tree: type, list, keys,
// str, GetField; read by RankingItem and iOSMessageHandler) and MiniJSON (jsonEncode / jsonDecode with
// Hashtable and ArrayList; used by MiniJsonExtensions). The parsing and writing are handed on to
// System.Text.Json.
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

/// <summary>A JSON value; objects keep their keys and values in two parallel lists.</summary>
public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	/// <summary>Values of an array or an object (JSONObject items).</summary>
	public ArrayList list;
	/// <summary>Keys of an object (strings), in the order of list.</summary>
	public ArrayList keys;
	/// <summary>Text of a string value.</summary>
	public string str;

	public JSONObject(string text)
	{
		using (JsonDocument doc = JsonDocument.Parse(text))
			Fill(doc.RootElement);
	}

	protected JSONObject(JsonElement e)
	{
		Fill(e);
	}

	protected void Fill(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				break;
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new ArrayList();
				keys = new ArrayList();
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(new JSONObject(item));
				break;
			default:
				type = Type.NULL;
				break;
		}
	}

	/// <summary>The value of a key of an object, or null when there is none.</summary>
	public JSONObject GetField(string name)
	{
		if (type != Type.OBJECT)
			return null;
		for (int i = 0; i < keys.Count; ++i)
			if ((string)keys[i] == name)
				return (JSONObject)list[i];
		return null;
	}
}

/// <summary>
/// JSON text to and from plain collections: objects are Hashtables, arrays ArrayLists, numbers doubles.
/// </summary>
public class MiniJSON
{
	/// <summary>The value as JSON text, or null when it holds something JSON cannot express.</summary>
	public static string jsonEncode(object json)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
			{
				if (!Write(w, json))
					return null;
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}
	}

	/// <summary>The value the text holds, or null when the text is not JSON.</summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return Read(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	protected static object Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject())
					table[p.Name] = Read(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList array = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray())
					array.Add(Read(item));
				return array;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	protected static bool Write(Utf8JsonWriter w, object value)
	{
		if (value == null)
			w.WriteNullValue();
		else if (value is string)
			w.WriteStringValue((string)value);
		else if (value is bool)
			w.WriteBooleanValue((bool)value);
		else if (value is IDictionary)
		{
			w.WriteStartObject();
			foreach (DictionaryEntry de in (IDictionary)value)
			{
				w.WritePropertyName(de.Key.ToString());
				if (!Write(w, de.Value))
					return false;
			}
			w.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			w.WriteStartArray();
			foreach (object item in (IEnumerable)value)
				if (!Write(w, item))
					return false;
			w.WriteEndArray();
		}
		else if (value is char)
			w.WriteStringValue(value.ToString());
		else if (value is int || value is long || value is short || value is byte || value is sbyte
			|| value is uint || value is ulong || value is ushort)
			w.WriteNumberValue(System.Convert.ToInt64(value));
		else if (value is float || value is double || value is decimal)
			w.WriteNumberValue(System.Convert.ToDouble(value));
		else
			return false;
		return true;
	}
}
