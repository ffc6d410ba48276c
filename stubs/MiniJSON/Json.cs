// Stand-in for MiniJSON (namespace MiniJSON, class Json). Written for this project from the game's calls; not MiniJSON's code.
// Deserialize gives Dictionary<string, object>, List<object>, string, bool, null and numbers:
// an integer that fits in int is boxed as int, a larger integer as long,
// and anything with a fraction or exponent as double. The callers go through Convert.ToXxx.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		// Null when the text is not one complete JSON value.
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			Parser p = new Parser(json);
			try
			{
				object value = p.ReadValue();
				p.SkipWhite();
				// Text left after the value gives null in this stub; MiniJSON reads the first
				// value and ignores whatever follows it.
				return p.AtEnd ? value : null;
			}
			catch (FormatException) { return null; }
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}

		static void Write(StringBuilder sb, object v)
		{
			if (v == null) sb.Append("null");
			else if (v is string) WriteString(sb, (string)v);
			else if (v is bool) sb.Append((bool)v ? "true" : "false");
			else if (v is IDictionary)
			{
				bool first = true;
				sb.Append('{');
				foreach (DictionaryEntry e in (IDictionary)v)
				{
					if (!first) sb.Append(',');
					first = false;
					WriteString(sb, Convert.ToString(e.Key, CultureInfo.InvariantCulture));
					sb.Append(':');
					Write(sb, e.Value);
				}
				sb.Append('}');
			}
			else if (v is IList)
			{
				bool first = true;
				sb.Append('[');
				foreach (object item in (IList)v)
				{
					if (!first) sb.Append(',');
					first = false;
					Write(sb, item);
				}
				sb.Append(']');
			}
			else if (v is char) WriteString(sb, v.ToString());
			else if (v is float) WriteReal(sb, (float)v, ((float)v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is double) WriteReal(sb, (double)v, ((double)v).ToString("R", CultureInfo.InvariantCulture));
			else if (v is int || v is long || v is short || v is sbyte || v is byte || v is uint || v is ulong || v is ushort || v is decimal)
				sb.Append(((IFormattable)v).ToString(null, CultureInfo.InvariantCulture));
			else WriteString(sb, v.ToString());
		}

		// JSON has no NaN or infinity.
		static void WriteReal(StringBuilder sb, double d, string text)
		{
			// NaN and infinity are written as null in this stub; MiniJSON writes the "R" text as
			// it stands, such as NaN.
			sb.Append(double.IsNaN(d) || double.IsInfinity(d) ? "null" : text);
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}

		sealed class Parser
		{
			readonly string s;
			int i;

			public Parser(string text) { s = text; }

			public bool AtEnd { get { return i >= s.Length; } }

			public void SkipWhite()
			{
				while (i < s.Length && (s[i] == ' ' || s[i] == '\t' || s[i] == '\n' || s[i] == '\r')) ++i;
			}

			char Peek()
			{
				if (i >= s.Length) throw new FormatException("unexpected end");
				return s[i];
			}

			public object ReadValue()
			{
				SkipWhite();
				char c = Peek();
				switch (c)
				{
					case '{': return ReadObject();
					case '[': return ReadArray();
					case '"': return ReadString();
					case 't': Expect("true"); return true;
					case 'f': Expect("false"); return false;
					case 'n': Expect("null"); return null;
				}
				if (c == '-' || (c >= '0' && c <= '9')) return ReadNumber();
				throw new FormatException("unexpected '" + c + "'");
			}

			void Expect(string word)
			{
				if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) throw new FormatException("expected " + word);
				i += word.Length;
			}

			Dictionary<string, object> ReadObject()
			{
				Dictionary<string, object> dict = new Dictionary<string, object>();
				++i;
				SkipWhite();
				if (Peek() == '}') { ++i; return dict; }
				while (true)
				{
					SkipWhite();
					if (Peek() != '"') throw new FormatException("expected a key");
					string key = ReadString();
					SkipWhite();
					if (Peek() != ':') throw new FormatException("expected ':'");
					++i;
					dict[key] = ReadValue();
					SkipWhite();
					char c = Peek();
					++i;
					if (c == '}') return dict;
					if (c != ',') throw new FormatException("expected ',' or '}'");
				}
			}

			List<object> ReadArray()
			{
				List<object> list = new List<object>();
				++i;
				SkipWhite();
				if (Peek() == ']') { ++i; return list; }
				while (true)
				{
					list.Add(ReadValue());
					SkipWhite();
					char c = Peek();
					++i;
					if (c == ']') return list;
					if (c != ',') throw new FormatException("expected ',' or ']'");
				}
			}

			string ReadString()
			{
				StringBuilder sb = new StringBuilder();
				++i;
				while (true)
				{
					char c = Peek();
					++i;
					if (c == '"') return sb.ToString();
					if (c < ' ') throw new FormatException("control character in string");
					if (c != '\\') { sb.Append(c); continue; }
					char e = Peek();
					++i;
					switch (e)
					{
						case '"': case '\\': case '/': sb.Append(e); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'n': sb.Append('\n'); break;
						case 'r': sb.Append('\r'); break;
						case 't': sb.Append('\t'); break;
						case 'u':
							int code;
							if (i + 4 > s.Length || !int.TryParse(s.Substring(i, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
								throw new FormatException("bad \\u escape");
							sb.Append((char)code);
							i += 4;
							break;
						default: throw new FormatException("bad escape");
					}
				}
			}

			object ReadNumber()
			{
				int start = i;
				bool integral = true;
				if (s[i] == '-') ++i;
				if (Peek() == '0') ++i;
				else Digits();
				if (i < s.Length && s[i] == '.') { integral = false; ++i; Digits(); }
				if (i < s.Length && (s[i] == 'e' || s[i] == 'E'))
				{
					integral = false;
					++i;
					if (i < s.Length && (s[i] == '+' || s[i] == '-')) ++i;
					Digits();
				}
				string text = s.Substring(start, i - start);
				long l;
				if (integral && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l))
				{
					if (l >= int.MinValue && l <= int.MaxValue) return (int)l;
					return l;
				}
				return double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
			}

			void Digits()
			{
				int start = i;
				while (i < s.Length && s[i] >= '0' && s[i] <= '9') ++i;
				if (i == start) throw new FormatException("expected a digit");
			}
		}
	}
}
