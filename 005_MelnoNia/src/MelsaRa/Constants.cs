using System.Globalization;

namespace MelsaRa
{
    public static class Constants
    {
        /// <summary>
        /// Culture of the time stamps the instrument writes (e.g. "12/01/2009 1:00:00 PM").
        /// </summary>
        public static readonly CultureInfo DEFAULT_CULTURE = new CultureInfo("en-US");
    }
}
