/*
 * Turns JSON text into TagValue objects. The text is parsed by JSON.Deserialize, and the result
 * must be either a list of objects or a single object. Each object's Id, IsValueValid, Value and
 * Time members must all be strings, and any parse or shape failure surfaces as ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cylavel.Common;

namespace Cylavel.Tags.Serializer
{
	/// <summary>
	/// Class decodes a json string into a CYLAVEL tag value object
	/// </summary>
	public class TagValueJsonDecoder
	{
		public List<TagValue> DecodeTags(string s)
		{
			object o = JSON.Deserialize(s);

			if (o == null)
			{
				throw new ArgumentException("invalid input string");
			}

			var serializedTags = o as IList<object>;
			if (serializedTags == null)
			{
				throw new ArgumentException("invalid JSON tag");
			}

			try
			{
				var result = new List<TagValue>(serializedTags.Count());
				
				foreach (var serializedTag in serializedTags)
				{
					var d = serializedTag as IDictionary<string, object>;
					if (d == null)
					{
						throw new Exception("invalid JSON tag");
					}

					// Every member is cast to string, so numbers or booleans written unquoted
					// fail. Time is a tick count: "10000000" is one second after
					// DateTime.MinValue.
					var id = int.Parse((string)d["Id"]);
					var isValid = bool.Parse((string)d["IsValueValid"]);
					var value = (string)d["Value"];
					var time = new DateTime(long.Parse((string)d["Time"]));
					result.Add(new TagValue(id, isValid, value, time));
				}

				return result;
			}
			catch (Exception ex)
			{
				// Any failure inside the loop, including the invalid-element exception above, is
				// rewrapped as ArgumentException with the inner message kept, so callers catch a
				// single type.
				throw new ArgumentException(ex.Message, ex);
			}
		}

		public TagValue Decode(string s)
		{
			// write a simple custom parser because 
			// 1. JavaScriptSerializer doesn't handle the TagValue.Time correctly
			// 2. avoiding linking to another external assembly is a good thing

			object o = JSON.Deserialize(s);
			if (o == null)
			{
				throw new ArgumentException("invalid input string");
			}

			var d = o as IDictionary<string, object>;
			if (d == null)
			{
				throw new ArgumentException("invalid JSON tag");
			}

			try
			{
				var time = new DateTime(long.Parse((string)d["Time"]));
                TagValue val = new TagValue(int.Parse((string)d["Id"]), bool.Parse((string)d["IsValueValid"]), (string)d["Value"], time);
				
				return val;
			}
			catch (Exception ex)
			{
				throw new ArgumentException("invalid JSON tag", ex);
			}
		}

	}
}
