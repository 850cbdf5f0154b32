using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Cylavel.Common;

namespace Cylavel.Tags.Serializer
{
    /// <summary>
    /// Builds JSON by string formatting. Every field, IsValueValid and Time included, is written as
    /// a JSON string.
    /// </summary>
    public class TagValueJsonEncoder
    {
        /// <summary>
        /// Doubled braces are literal braces for string.Format. Time carries DateTime.Ticks, not a
        /// formatted date.
        /// </summary>
        private const string JsonTagString = "{{\"Id\":\"{0}\",\"IsValueValid\":\"{1}\",\"Time\":\"{2}\",\"Value\":\"{3}\"}}";

        /// <summary>
        /// Encode List of TagValue as JSON string
        /// </summary>
        public string EncodeTags(IList<TagValue> tagList)
        {
            if (tagList == null || tagList.Count() == 0)
            {
                return "[]";
            }

            if (tagList.Count() == 1)
            {
                return string.Format("[{0}]", Encode(tagList[0]));
            }

            var jsonBuilder = new StringBuilder();
            var lastTag = tagList.Count() - 1;
            jsonBuilder.AppendFormat("[{0},", Encode(tagList[0]));
            // Only the middle items are written here, each with a trailing comma. With two tags
            // the loop does not run.
            for (var index = 1; index < lastTag; index++)
            {
                jsonBuilder.AppendFormat("{0},", Encode(tagList[index]));
            }
            jsonBuilder.AppendFormat("{0}]", Encode(tagList[lastTag]));
            return jsonBuilder.ToString();
        }

        /// <summary>
        /// Takes the TagsManager instance and encodes the list of tags it contains to JSON
        /// </summary>
        public string EncodeTags(TagsManager tags)
        {
            var tagValues = new List<TagValue>();
            foreach (var tag in tags)
            {
                tagValues.Add(new TagValue(tag.TagID, tag.IsValueValid, tag.ValueStr, tag.LastUpdated));
            }
            return this.EncodeTags(tagValues);
        }

        /// <summary>
        /// Encodes a single TagValue instance to JSON string, no tailing comma
        /// </summary>
        public string Encode(TagValue t)
        {
            // Backslashes are escaped before quotes so the backslashes added for quotes are not
            // doubled: a"b becomes a\"b.
            return string.Format(JsonTagString, t.Id, t.IsValueValid, t.Timestamp.Ticks, t.Value.Replace("\\", "\\\\").Replace("\"", "\\\""));
        }

        /// <summary>
        /// Encodes a single Tag instance to JSON string, no tailing comma
        /// </summary>
        public string Encode(Tag t)
        {
            return string.Format(
                JsonTagString, 
                t.TagID.ToString(),
                t.IsValueValid.ToString(),
                t.LastUpdated.Ticks,
                t.ValueStr.Replace("\\", "\\\\").Replace("\"", "\\\""));
        }
    }

}
