// Stand-in for the JSONObject library: a tiny hand-made parser and printer. Strings (and keys) are
// kept exactly as written between their quotes, escapes included, and printed back unchanged.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public float n;
	public string str;
	bool b;
	public List<JSONObject> list = new List<JSONObject>();
	List<string> keys = new List<string>();
	double d;	// exact number, for printing

	public JSONObject(Type t)
	{
		type = t;
	}

	// Empty or broken text gives an object of type NULL, never an exception.
	public JSONObject(string text)
	{
		type = Type.NULL;
		if (string.IsNullOrEmpty(text))
			return;
		try {
			int pos = 0;
			JSONObject o = ParseValue(text, ref pos);
			SkipSpace(text, ref pos);
			if (pos != text.Length)
				return;
			type = o.type; n = o.n; d = o.d; str = o.str; b = o.b; list = o.list; keys = o.keys;
		}
		catch (System.FormatException) {
		}
	}

	public bool IsString { get { return type == Type.STRING; } }
	public int Count { get { return list.Count; } }

	public void AddField(string name, string value)
	{
		JSONObject v = new JSONObject(value == null ? Type.NULL : Type.STRING);
		v.str = value;
		Add(name, v);
	}

	public void AddField(string name, int value)
	{
		JSONObject v = new JSONObject(Type.NUMBER);
		v.n = value;
		v.d = value;
		Add(name, v);
	}

	void Add(string name, JSONObject v)
	{
		if (type == Type.NULL)
			type = Type.OBJECT;
		keys.Add(name);
		list.Add(v);
	}

	public bool HasField(string name)
	{
		return type == Type.OBJECT && keys.Contains(name);
	}

	// Null when the field is missing, as the real library does.
	public JSONObject this[string name]
	{
		get {
			int i = type == Type.OBJECT ? keys.IndexOf(name) : -1;
			return i < 0 ? null : list[i];
		}
	}

	public JSONObject this[int index] { get { return list[index]; } }

	/// <summary>
	/// The pretty argument is ignored here, so output is always compact; the library indents the
	/// text when it is true.
	/// </summary>
	public string Print(bool pretty = false)
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	void Print(StringBuilder sb)
	{
		switch (type) {
		case Type.STRING: sb.Append('"').Append(str).Append('"'); break;
		case Type.NUMBER:
			if (d == System.Math.Floor(d) && System.Math.Abs(d) < 9e18)
				sb.Append(((long)d).ToString(CultureInfo.InvariantCulture));
			else
				sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
			break;
		case Type.BOOL: sb.Append(b ? "true" : "false"); break;
		case Type.OBJECT:
		case Type.ARRAY:
			bool obj = type == Type.OBJECT;
			sb.Append(obj ? '{' : '[');
			for (int i = 0; i < list.Count; i++) {
				if (i > 0)
					sb.Append(',');
				if (obj)
					sb.Append('"').Append(keys[i]).Append("\":");
				list[i].Print(sb);
			}
			sb.Append(obj ? '}' : ']');
			break;
		default: sb.Append("null"); break;
		}
	}

	static void SkipSpace(string s, ref int p)
	{
		while (p < s.Length && char.IsWhiteSpace(s[p]))
			p++;
	}

	static char Next(string s, ref int p)
	{
		SkipSpace(s, ref p);
		if (p >= s.Length)
			throw new System.FormatException("unexpected end");
		return s[p];
	}

	static void Expect(string s, ref int p, char c)
	{
		if (Next(s, ref p) != c)
			throw new System.FormatException("expected " + c);
		p++;
	}

	// The raw text between quotes; a backslash always keeps the character after it.
	static string ParseString(string s, ref int p)
	{
		Expect(s, ref p, '"');
		int start = p;
		while (p < s.Length && s[p] != '"')
			p += s[p] == '\\' ? 2 : 1;
		if (p >= s.Length)
			throw new System.FormatException("unterminated string");
		return s.Substring(start, p++ - start);
	}

	static JSONObject ParseValue(string s, ref int p)
	{
		char c = Next(s, ref p);
		JSONObject o;
		if (c == '{' || c == '[') {
			bool obj = c == '{';
			char end = obj ? '}' : ']';
			o = new JSONObject(obj ? Type.OBJECT : Type.ARRAY);
			p++;
			if (Next(s, ref p) == end) {
				p++;
				return o;
			}
			while (true) {
				if (obj) {
					o.keys.Add(ParseString(s, ref p));
					Expect(s, ref p, ':');
				}
				o.list.Add(ParseValue(s, ref p));
				if (Next(s, ref p) == end) {
					p++;
					return o;
				}
				Expect(s, ref p, ',');
			}
		}
		if (c == '"') {
			o = new JSONObject(Type.STRING);
			o.str = ParseString(s, ref p);
			return o;
		}
		foreach (string word in new[] { "true", "false", "null" }) {
			if (string.CompareOrdinal(s, p, word, 0, word.Length) == 0) {
				p += word.Length;
				o = new JSONObject(word == "null" ? Type.NULL : Type.BOOL);
				o.b = word == "true";
				return o;
			}
		}
		int start = p;
		while (p < s.Length && "+-.0123456789eE".IndexOf(s[p]) >= 0)
			p++;
		o = new JSONObject(Type.NUMBER);
		if (!double.TryParse(s.Substring(start, p - start), NumberStyles.Float, CultureInfo.InvariantCulture, out o.d))
			throw new System.FormatException("bad value");
		o.n = (float)o.d;
		return o;
	}
}
