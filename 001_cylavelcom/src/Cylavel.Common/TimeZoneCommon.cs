/*
 * Plain data holder for a time zone's display name, standard name, bias and an untyped zone
 * object; the parameterless constructor fills in empty strings, zero bias and a null object.
 */
using System;

namespace Cylavel.Common
{
    public class TimeZoneCommon
    {

        public TimeZoneCommon()
            : this("", "", 0, null) { }
        
        public TimeZoneCommon(string displayName, string standardName, int bias, object timeZoneInfo)
        {
            this.DisplayName = displayName;
            this.StandardName = standardName;
            this.Bias = bias;
            this.TimeZoneInfo = timeZoneInfo;
        }

        public string DisplayName { get; set;}
        public string StandardName { get; set;}
        public int Bias { get; set; }
        public object TimeZoneInfo { get; set; }
    }
}
