using System;
using System.Collections.Generic;
using System.Text;

namespace Cylavel.Tags.Serializer
{
	/// <summary>
	/// Small in-house JSON parser: objects become IDictionary&lt;string, object&gt;, arrays IList&lt;object&gt;,
	/// strings and other literals their text (null for null).
	/// </summary>
	public static class JSON
	{
		/// <summary>
		/// Parse a JSON text; returns null if the text is not valid JSON.
		/// </summary>
		public static object Deserialize(string s)
		{
			if (s == null)
			{
				return null;
			}

			try
			{
				int pos = 0;
				object result = ParseValue(s, ref pos);
				SkipWhite(s, ref pos);
				// Anything but whitespace after the first value makes the whole text invalid, so
				// "1 2" gives null rather than "1".
				return (pos == s.Length) ? result : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		private static object ParseValue(string s, ref int pos)
		{
			SkipWhite(s, ref pos);
			if (pos >= s.Length)
			{
				throw new FormatException();
			}

			switch (s[pos])
			{
				case '{':
					var obj = new Dictionary<string, object>();
					if (ParseList(s, ref pos, '}'))
					{
						do
						{
							SkipWhite(s, ref pos);
							string key = ParseString(s, ref pos);
							Expect(s, ref pos, ':');
							// A repeated key keeps the value parsed last.
							obj[key] = ParseValue(s, ref pos);
						} while (NextItem(s, ref pos, '}'));
					}
					return obj;
				case '[':
					var list = new List<object>();
					if (ParseList(s, ref pos, ']'))
					{
						do
						{
							list.Add(ParseValue(s, ref pos));
						} while (NextItem(s, ref pos, ']'));
					}
					return list;
				case '"':
					return ParseString(s, ref pos);
				default:
					int start = pos;
					// A bare literal runs up to a separator, closing bracket or whitespace.
					// Numbers, true and false come back as their text, so 12.5 is returned as the
					// string "12.5".
					while (pos < s.Length && ",:]} \t\r\n".IndexOf(s[pos]) < 0)
					{
						pos++;
					}
					string literal = s.Substring(start, pos - start);
					// An empty literal means a separator or closing bracket stood where a value
					// was due, as in "[1,]".
					if (literal.Length == 0 || "{[\"".IndexOf(literal[0]) >= 0)
					{
						throw new FormatException();
					}
					return (literal == "null") ? null : literal;
			}
		}

		// consume the opening bracket; false if the container is empty (closing bracket consumed too)
		private static bool ParseList(string s, ref int pos, char close)
		{
			pos++;
			SkipWhite(s, ref pos);
			if (pos < s.Length && s[pos] == close)
			{
				pos++;
				return false;
			}
			return true;
		}

		private static bool NextItem(string s, ref int pos, char close)
		{
			SkipWhite(s, ref pos);
			if (pos < s.Length && s[pos] == ',')
			{
				pos++;
				return true;
			}
			Expect(s, ref pos, close);
			return false;
		}

		private static string ParseString(string s, ref int pos)
		{
			Expect(s, ref pos, '"');
			var sb = new StringBuilder();
			// An unterminated string runs to the end of the text, and the closing Expect then
			// throws.
			while (pos < s.Length && s[pos] != '"')
			{
				char c = s[pos++];
				if (c == '\\' && pos < s.Length)
				{
					c = s[pos++];
					// Any other escaped character, such as a quote, backslash or slash, is kept as
					// itself.
					switch (c)
					{
						case 'n': c = '\n'; break;
						case 'r': c = '\r'; break;
						case 't': c = '\t'; break;
						case 'b': c = '\b'; break;
						case 'f': c = '\f'; break;
						case 'u':
							if (pos + 4 > s.Length)
							{
								throw new FormatException();
							}
							// Exactly four hex digits must follow. Non-hex text makes Convert
							// throw FormatException, which Deserialize turns into null.
							c = (char)Convert.ToInt32(s.Substring(pos, 4), 16);
							pos += 4;
							break;
					}
				}
				sb.Append(c);
			}
			Expect(s, ref pos, '"');
			return sb.ToString();
		}

		private static void Expect(string s, ref int pos, char c)
		{
			SkipWhite(s, ref pos);
			if (pos >= s.Length || s[pos] != c)
			{
				throw new FormatException();
			}
			pos++;
		}

		private static void SkipWhite(string s, ref int pos)
		{
			while (pos < s.Length && char.IsWhiteSpace(s[pos]))
			{
				pos++;
			}
		}
	}
}
