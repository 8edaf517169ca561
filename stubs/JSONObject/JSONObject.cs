// Stand-in for the JSONObject asset: a JSON value tree; parsing is handed to System.Text.Json, print() writes compact JSON.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	// OBJECT: keys[k] names list[k]; ARRAY: list holds the elements.
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public double n;
	// NUMBER written or read as a whole number: i holds it and useInt is set.
	public long i;
	public bool useInt;
	public bool b;

	// An empty list (printed "[]", as callers send it) that becomes an OBJECT on its first AddField.
	public JSONObject()
	{
		type = Type.ARRAY;
		list = new List<JSONObject>();
	}

	// Parses JSON text; empty or malformed text leaves a NULL value, as the original library does not throw.
	public JSONObject(string text)
	{
		if (string.IsNullOrEmpty(text))
			return;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				Read(doc.RootElement);
		}
		catch (JsonException)
		{
			type = Type.NULL;
			list = null;
			keys = null;
		}
	}

	JSONObject(JsonElement e)
	{
		Read(e);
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
				foreach (JsonElement item in e.EnumerateArray())
					list.Add(new JSONObject(item));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				if (e.TryGetInt64(out i))
				{
					useInt = true;
					n = i;
				}
				else
				{
					n = e.GetDouble();
					i = (long)n;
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

	// Appends a string element; a NULL value becomes an ARRAY first.
	public void Add(string value)
	{
		if (type == Type.NULL)
		{
			type = Type.ARRAY;
			list = new List<JSONObject>();
		}
		list.Add(new JSONObject { type = Type.STRING, str = value });
	}

	public void AddField(string name, string value)
	{
		AddField(name, new JSONObject { type = Type.STRING, str = value });
	}

	public void AddField(string name, int value)
	{
		AddField(name, new JSONObject { type = Type.NUMBER, n = value, i = value, useInt = true });
	}

	// Appends a named field; a NULL value or an empty list becomes an OBJECT first.
	public void AddField(string name, JSONObject value)
	{
		if (type == Type.NULL || (type == Type.ARRAY && list.Count == 0))
		{
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(value ?? new JSONObject { type = Type.NULL, list = null });
	}

	// Compact JSON text of the value ("null" for a NULL value).
	public string print()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
				Write(writer);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	void Write(Utf8JsonWriter w)
	{
		switch (type)
		{
			case Type.OBJECT:
				w.WriteStartObject();
				for (int k = 0; k < list.Count; k++)
				{
					w.WritePropertyName(keys[k]);
					list[k].Write(w);
				}
				w.WriteEndObject();
				break;
			case Type.ARRAY:
				w.WriteStartArray();
				foreach (JSONObject item in list)
					item.Write(w);
				w.WriteEndArray();
				break;
			case Type.STRING:
				w.WriteStringValue(str);
				break;
			case Type.NUMBER:
				if (useInt)
					w.WriteNumberValue(i);
				else
					w.WriteNumberValue(n);
				break;
			case Type.BOOL:
				w.WriteBooleanValue(b);
				break;
			default:
				w.WriteNullValue();
				break;
		}
	}
}
