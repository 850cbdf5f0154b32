using System.Text;

namespace Cylavel.Common
{
	public static class ASCII
	{
		/// <summary>
		/// converts the string to an ascii byte array if necessary
		/// </summary>
		/// <param name="str">the string to convert</param>
		/// <returns>the ascii representation of the string</returns>
		public static byte[] ToByteArray(string str)
		{
		    ASCIIEncoding encoding = new ASCIIEncoding();
		    // ASCIIEncoding turns every character above 0x7F into '?', so non-ASCII text does not
		    // survive a round trip. A null string throws ArgumentNullException.
		    return encoding.GetBytes(str);
		}

        /// <summary>
        /// Converts a buffer of ASCII chars to a string
        /// </summary>
        /// <param name="chars">the ASCII chars to convert</param>
        /// <returns></returns>
        public static string FromByteArray(byte[] chars)
        {
            return FromByteArray(chars, 0, chars.Length);
        }

        /// <summary>
        /// Converts a buffer of ASCII chars to a string
        /// </summary>
        /// <param name="chars">the ASCII chars to convert</param>
        /// <param name="start">the starting position in the buffer to start converting</param>
        /// <returns></returns>
        public static string FromByteArray(byte[] chars, int start)
        {
            // Converts from start to the end of the buffer. For example, length 10 and start 4
            // gives 6 bytes. start must lie within 0..chars.Length.
            return FromByteArray(chars, start, chars.Length - start);
        }

        /// <summary>
        /// Converts a buffer of ASCII chars to a string
        /// </summary>
        /// <param name="chars">the ASCII chars to convert</param>
        /// <param name="start">the starting position in the buffer to start converting</param>
        /// <param name="count">the number of bytes in the buffer to convert</param>
        /// <returns></returns>
        public static string FromByteArray(byte[] chars, int start, int count)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();
            // Bytes above 0x7F decode to '?'.
            return encoding.GetString(chars, start, count);
        }
	}
}
