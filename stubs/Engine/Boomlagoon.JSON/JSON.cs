// Stand-in for Boomlagoon.JSON (JSONObject, JSONArray, JSONValue): read-only JSON values; parsing is handed on to
// LitJson (JsonMapper.ToObject) and the result converted. ToString() gives JSON text back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LitJson;

namespace Boomlagoon.JSON
{
	public class JSONObject
	{
		Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();
		List<string> keys = new List<string>();

		// null when the text is not a JSON object.
		public static JSONObject Parse(string text)
		{
			JSONValue value = JSONValue.Read(text);
			return value == null ? null : value.Obj;
		}

		// null for a key that is not there.
		public JSONValue this[string key]
		{
			get { JSONValue v; return values.TryGetValue(key, out v) ? v : null; }
		}

		public bool ContainsKey(string key) { return values.ContainsKey(key); }

		// Like this[key].Array and so on: a missing key fails here as it does there.
		public JSONArray GetArray(string key) { return this[key].Array; }
		public double GetNumber(string key) { return this[key].Number; }
		public string GetString(string key) { return this[key].Str; }

		internal void Add(string key, JSONValue value)
		{
			if (!values.ContainsKey(key)) keys.Add(key);
			values[key] = value;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("{");
			for (int i = 0; i < keys.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(JSONValue.Quote(keys[i])).Append(':').Append(values[keys[i]].ToString());
			}
			return sb.Append('}').ToString();
		}
	}

	public class JSONArray : IEnumerable<JSONValue>
	{
		List<JSONValue> values = new List<JSONValue>();

		// null when the text is not a JSON array.
		public static JSONArray Parse(string text)
		{
			JSONValue value = JSONValue.Read(text);
			return value == null ? null : value.Array;
		}

		public JSONValue this[int index] { get { return values[index]; } }
		public int Length { get { return values.Count; } }

		internal void Add(JSONValue value) { values.Add(value); }

		public IEnumerator<JSONValue> GetEnumerator() { return values.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return values.GetEnumerator(); }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("[");
			for (int i = 0; i < values.Count; i++)
			{
				if (i > 0) sb.Append(',');
				sb.Append(values[i].ToString());
			}
			return sb.Append(']').ToString();
		}
	}

	// One value: a string, number, boolean, object, array or null.
	// A choice of this stand-in: Str of a number or boolean gives its text, and Number of a string that holds a
	// number gives that number (0 otherwise), because the game reads fields such as "error" both ways.
	public class JSONValue
	{
		string text;          // string value, or the text of a number or boolean
		bool isString;
		double number;
		JSONObject obj;
		JSONArray array;

		public string Str { get { return text; } }
		public JSONObject Obj { get { return obj; } }
		public JSONArray Array { get { return array; } }

		public double Number
		{
			get
			{
				double d;
				if (isString) return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
				return number;
			}
		}

		// The parsed value of text, or null when the text is not JSON.
		internal static JSONValue Read(string text)
		{
			try { return From(JsonMapper.ToObject(text)); }
			catch (Exception) { return null; }
		}

		static JSONValue From(JsonData data)
		{
			JSONValue v = new JSONValue();
			if (data == null) return v;
			switch (data.GetJsonType())
			{
				case JsonType.Object:
					v.obj = new JSONObject();
					foreach (string key in data.Keys) v.obj.Add(key, From(data[key]));
					break;
				case JsonType.Array:
					v.array = new JSONArray();
					for (int i = 0; i < data.Count; i++) v.array.Add(From(data[i]));
					break;
				case JsonType.String:
					v.text = (string)data;
					v.isString = true;
					break;
				case JsonType.Int:
					v.number = (int)data;
					v.text = ((int)data).ToString(CultureInfo.InvariantCulture);
					break;
				case JsonType.Long:
					v.number = (long)data;
					v.text = ((long)data).ToString(CultureInfo.InvariantCulture);
					break;
				case JsonType.Double:
					v.number = (double)data;
					v.text = ((double)data).ToString("R", CultureInfo.InvariantCulture);
					break;
				case JsonType.Boolean:
					v.number = (bool)data ? 1 : 0;
					v.text = (bool)data ? "true" : "false";
					break;
				default:
					return null;
			}
			return v;
		}

		internal static string Quote(string s)
		{
			StringBuilder sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			return sb.Append('"').ToString();
		}

		// JSON text: a string value comes back quoted.
		public override string ToString()
		{
			if (obj != null) return obj.ToString();
			if (array != null) return array.ToString();
			if (isString) return Quote(text);
			return text ?? "null";
		}
	}
}
