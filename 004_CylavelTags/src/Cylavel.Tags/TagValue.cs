/*
 * Carries one tag value with its id, validity flag and timestamp, and turns it into and from the
 * colon-joined text "id:valid:ticks:value".
 */
using System;
using System.Linq;

namespace Cylavel.Tags
{
    public class TagValue
    {
        public int Id { get; set; }
        public String Value { get; set; }
        public DateTime Timestamp { get; set; }
        public bool IsValueValid { get; set; }

        public TagValue(int id, bool isValueValid, String val, DateTime timestamp)
        {
            Id = id;
            IsValueValid = isValueValid;
            Value = val;
            Timestamp = timestamp;
        }

        public TagValue(TagValue rhs)
        {
            Id = rhs.Id;
            IsValueValid = rhs.IsValueValid;
            Value = rhs.Value;
            Timestamp = rhs.Timestamp;
        }

        public override string ToString()
        {
            return string.Format("{0}:{1}:{2}:{3}", this.Id.ToString(), IsValueValid.ToString(), Timestamp.Ticks.ToString(), Value);
        }

        private static readonly char[] delimiter = ":".ToCharArray();

        /// <summary>
        /// The split stops at 4 fields so the value itself may contain colons: "7:True:0:a:b" gives
        /// id 7, valid true, ticks 0, value "a:b". Fewer fields throw ArgumentException, and bad
        /// numbers throw from Parse. The rebuilt DateTime has an unspecified Kind.
        /// </summary>
        public static TagValue Parse(string s)
        {
            string[] fields = s.Split(delimiter, 4);

            if (fields.Count() != 4)
                throw new ArgumentException("invalid tag-value string");

            return new TagValue(int.Parse(fields[0]), 
                                bool.Parse(fields[1]), 
                                fields[3], 
                                new DateTime(long.Parse(fields[2])));
        }
    }
}
