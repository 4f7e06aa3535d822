// Replacement of the SimpleJSON library, written from Save_json.cs's calls: a JSON tree with
// indexers by key and index that create missing children when they are assigned, As* value
// accessors, string conversions, parsing and writing (strings escaped).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		/// <summary>
		/// A key read on an array or value gives a lazy empty node here, where SimpleJSON gives
		/// null. Assigning through that node is dropped.
		/// </summary>
		public virtual JSONNode this[string key] { get { return new JSONLazy(this, key, -1); } set { } }
		public virtual JSONNode this[int index] { get { return new JSONLazy(this, null, index); } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public JSONArray AsArray { get { return this as JSONArray; } }

		public int AsInt
		{
			get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; }
			set { Assign(new JSONValue(value.ToString(CultureInfo.InvariantCulture), false)); }
		}
		public float AsFloat
		{
			get { float f; return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0; }
			set { Assign(new JSONValue(value.ToString("R", CultureInfo.InvariantCulture), false)); }
		}
		public bool AsBool
		{
			get { bool b; return bool.TryParse(Value, out b) ? b : !string.IsNullOrEmpty(Value) && Value != "0" && this is JSONValue; }
			set { Assign(new JSONValue(value ? "true" : "false", false)); }
		}

		// A lazy node puts the value where it stands; a real node takes it in place.
		internal virtual void Assign(JSONValue v) { Value = v.Value; }

		public static implicit operator JSONNode(string s) { return new JSONValue(s, true); }
		public static implicit operator string(JSONNode d) { return d is JSONValue v && !v.isNull ? v.Value : null; }

		public override string ToString() { var sb = new StringBuilder(); Write(sb); return sb.ToString(); }
		internal abstract void Write(StringBuilder sb);

		internal static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (var c in s)
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4")); else sb.Append(c);
						break;
				}
			sb.Append('"');
		}
	}

	public class JSONValue : JSONNode
	{
		string value;
		readonly bool quoted;
		internal readonly bool isNull;
		public JSONValue(string value, bool quoted) { this.value = value ?? ""; this.quoted = quoted; isNull = value == null; }
		public override string Value { get { return value; } set { this.value = value; } }
		internal override void Write(StringBuilder sb)
		{
			if (isNull) sb.Append("null");
			else if (quoted) Quote(sb, value);
			else sb.Append(value);
		}
	}

	public class JSONObject : JSONNode
	{
		readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();
		readonly List<string> order = new List<string>();
		public override int Count { get { return order.Count; } }
		public override JSONNode this[string key]
		{
			get { JSONNode n; return items.TryGetValue(key, out n) ? n : new JSONLazy(this, key, -1); }
			set { if (!items.ContainsKey(key)) order.Add(key); items[key] = value ?? new JSONValue(null, false); }
		}
		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < order.Count; i++)
			{
				if (i > 0) sb.Append(',');
				Quote(sb, order[i]);
				sb.Append(':');
				items[order[i]].Write(sb);
			}
			sb.Append('}');
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();
		public override int Count { get { return items.Count; } }
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : new JSONLazy(this, null, index); }
			set
			{
				value = value ?? new JSONValue(null, false);
				if (index >= 0 && index < items.Count) items[index] = value; else items.Add(value);
			}
		}
		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				items[i].Write(sb);
			}
			sb.Append(']');
		}
	}

	// A child that is not there: reads as empty, and joins its parent when a value is assigned.
	class JSONLazy : JSONNode
	{
		readonly JSONNode parent;
		readonly string key;
		readonly int index;
		public JSONLazy(JSONNode parent, string key, int index) { this.parent = parent; this.key = key; this.index = index; }
		internal override void Assign(JSONValue v)
		{
			if (key != null) parent[key] = v; else parent[index] = v;
		}
		internal override void Write(StringBuilder sb) { sb.Append("null"); }
	}

	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			int i = 0;
			var node = Read(text ?? "", ref i);
			return node ?? new JSONObject();
		}

		static void Skip(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

		static JSONNode Read(string s, ref int i)
		{
			Skip(s, ref i);
			if (i >= s.Length) return null;
			char c = s[i];
			if (c == '{')
			{
				var obj = new JSONObject();
				i++;
				Skip(s, ref i);
				if (i < s.Length && s[i] == '}') { i++; return obj; }
				while (i < s.Length)
				{
					Skip(s, ref i);
					var key = ReadString(s, ref i);
					Skip(s, ref i);
					Expect(s, ref i, ':');
					obj[key] = Read(s, ref i);
					Skip(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					break;
				}
				return obj;
			}
			if (c == '[')
			{
				var arr = new JSONArray();
				i++;
				Skip(s, ref i);
				if (i < s.Length && s[i] == ']') { i++; return arr; }
				while (i < s.Length)
				{
					arr[arr.Count] = Read(s, ref i);
					Skip(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					break;
				}
				return arr;
			}
			if (c == '"') return new JSONValue(ReadString(s, ref i), true);
			int start = i;
			while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0) i++;
			var word = s.Substring(start, i - start);
			if (word.Length == 0) throw new FormatException("JSON: unexpected '" + c + "' at " + start);
			return new JSONValue(word == "null" ? null : word, false);
		}

		static void Expect(string s, ref int i, char c)
		{
			if (i >= s.Length || s[i] != c) throw new FormatException("JSON: '" + c + "' expected at " + i);
			i++;
		}

		static string ReadString(string s, ref int i)
		{
			Expect(s, ref i, '"');
			var sb = new StringBuilder();
			while (i < s.Length && s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				c = s[i++];
				switch (c)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(c); break;
				}
			}
			Expect(s, ref i, '"');
			return sb.ToString();
		}
	}
}
