// Stand-in for Org.Json: JSONObject as a working JSON object over a dictionary (names in the order they
// were put), with Android's coercions on reading and JSONException for a missing or unconvertible value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Org.Json
{
	public class JSONException : Java.Lang.Exception
	{
		public JSONException(string message) : base(message)
		{
		}
	}

	public class JSONObject : Java.Lang.Object
	{
		// JSON's null: a value that is there (Has is true) and prints as null.
		sealed class NullValue
		{
			public override string ToString() => "null";
		}

		static readonly object Null = new NullValue();
		readonly List<string> names = new List<string>();
		readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public JSONObject()
		{
		}

		// Each entry's value is wrapped (see Wrap); a null name throws.
		public JSONObject(IDictionary copyFrom)
		{
			foreach (DictionaryEntry entry in copyFrom ?? throw new ArgumentNullException(nameof(copyFrom)))
			{
				if (entry.Key == null)
					throw new Java.Lang.RuntimeException("key == null");
				Set(entry.Key.ToString(), Wrap(entry.Value));
			}
		}

		public bool Has(string name) => name != null && values.ContainsKey(name);

		// A null value removes the name; numbers must be finite.
		public JSONObject Put(string name, object value)
		{
			if (name == null)
				throw new JSONException("Names must be non-null");
			if (value == null)
			{
				if (values.Remove(name))
					names.Remove(name);
				return this;
			}
			if ((value is double d && (double.IsNaN(d) || double.IsInfinity(d))) || (value is float f && (float.IsNaN(f) || float.IsInfinity(f))))
				throw new JSONException("Forbidden numeric value: " + value);
			Set(name, value);
			return this;
		}

		public bool GetBoolean(string name)
		{
			var value = Get(name);
			if (value is bool b)
				return b;
			if (value is string s && (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("false", StringComparison.OrdinalIgnoreCase)))
				return s.Equals("true", StringComparison.OrdinalIgnoreCase);
			throw Mismatch(name, value, "boolean");
		}

		// Numbers are truncated; numeric text is parsed.
		public long GetLong(string name)
		{
			var value = Get(name);
			switch (value)
			{
				case int i:
					return i;
				case long l:
					return l;
				case double d:
					return (long)d;
				case float f:
					return (long)f;
				case string s when double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed):
					return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var whole) ? whole : (long)parsed;
				default:
					throw Mismatch(name, value, "long");
			}
		}

		// Any value that is there, as text (JSON's null as "null").
		public string GetString(string name) => Text(Get(name));

		// What JSON can hold as it is; collections and arrays become JSON arrays, dictionaries JSON objects,
		// Java strings their text; anything else is null.
		public static object Wrap(object o)
		{
			switch (o)
			{
				case null:
					return Null;
				case JSONObject _:
				case NullValue _:
				case string _:
				case bool _:
				case int _:
				case long _:
				case double _:
				case float _:
				case short _:
				case byte _:
				case char _:
					return o;
				case Java.Lang.ICharSequence text:
					return text.ToString();
				case IDictionary map:
					return new JSONObject(map);
				case IEnumerable items:
					return items.Cast<object>().Select(Wrap).ToList();
				default:
					return null;
			}
		}

		public override string ToString()
		{
			var text = new StringBuilder();
			Write(text, this);
			return text.ToString();
		}

		void Set(string name, object value)
		{
			if (!values.ContainsKey(name))
				names.Add(name);
			values[name] = value;
		}

		object Get(string name)
		{
			if (name == null || !values.TryGetValue(name, out var value))
				throw new JSONException("No value for " + name);
			return value;
		}

		static JSONException Mismatch(string name, object value, string type) =>
			new JSONException($"Value {Text(value)} at {name} of type {JavaType(value)} cannot be converted to {type}");

		static string JavaType(object value) => value switch
		{
			string _ => "java.lang.String",
			bool _ => "java.lang.Boolean",
			int _ => "java.lang.Integer",
			long _ => "java.lang.Long",
			double _ => "java.lang.Double",
			JSONObject _ => "org.json.JSONObject",
			NullValue _ => "org.json.JSONObject$1",
			IList _ => "org.json.JSONArray",
			_ => value.GetType().FullName,
		};

		static string Text(object value) => value switch
		{
			string s => s,
			JSONObject _ or IList _ => Json(value),
			_ => Number(value) ?? value.ToString(),
		};

		static string Json(object value)
		{
			var text = new StringBuilder();
			Write(text, value);
			return text.ToString();
		}

		// A double with no fraction is written as a whole number, as Android does; null for a non-number.
		static string Number(object value) => value switch
		{
			bool b => b ? "true" : "false",
			double d when d == Math.Floor(d) && Math.Abs(d) < 9.2e18 => ((long)d).ToString(CultureInfo.InvariantCulture),
			float f when f == Math.Floor(f) && Math.Abs(f) < 9.2e18 => ((long)f).ToString(CultureInfo.InvariantCulture),
			double d => d.ToString("R", CultureInfo.InvariantCulture),
			float f => f.ToString("R", CultureInfo.InvariantCulture),
			int or long or short or byte => ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture),
			_ => null,
		};

		static void Write(StringBuilder text, object value)
		{
			switch (value)
			{
				case JSONObject json:
					text.Append('{');
					for (int n = 0; n < json.names.Count; n++)
					{
						if (n > 0)
							text.Append(',');
						Quote(text, json.names[n]);
						text.Append(':');
						Write(text, json.values[json.names[n]]);
					}
					text.Append('}');
					break;
				case IList list:
					text.Append('[');
					for (int n = 0; n < list.Count; n++)
					{
						if (n > 0)
							text.Append(',');
						Write(text, list[n]);
					}
					text.Append(']');
					break;
				case NullValue _:
					text.Append("null");
					break;
				default:
					string number = Number(value);
					if (number != null)
						text.Append(number);
					else
						Quote(text, value.ToString());
					break;
			}
		}

		// Quotes, backslashes, slashes and control characters are escaped, as Android writes them.
		static void Quote(StringBuilder text, string value)
		{
			text.Append('"');
			foreach (char c in value)
			{
				switch (c)
				{
					case '"':
					case '\\':
					case '/':
						text.Append('\\').Append(c);
						break;
					case '\t':
						text.Append("\\t");
						break;
					case '\b':
						text.Append("\\b");
						break;
					case '\n':
						text.Append("\\n");
						break;
					case '\r':
						text.Append("\\r");
						break;
					case '\f':
						text.Append("\\f");
						break;
					default:
						if (c <= 0x1F)
							text.Append("\\u").Append(((int)c).ToString("x4"));
						else
							text.Append(c);
						break;
				}
			}
			text.Append('"');
		}

		// A message's data payload, as the app passes it.
		public JSONObject(IDictionary<string, string> copyFrom) : this((IDictionary)new Dictionary<string, string>(copyFrom ?? throw new ArgumentNullException(nameof(copyFrom))))
		{
		}
	}
}
