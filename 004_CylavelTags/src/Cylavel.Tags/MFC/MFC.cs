/*
 * Extracts the controller name from MFC tag names and HMI labels, and builds tag names by
 * appending one of the suffix constants to that name.
 */
namespace Cylavel.Tags.MFC
{
    using System;
    using System.Linq;
    using Cylavel.Common;

    public class MFC
    {
        private const char NameSeparator = '_';
        private const string LabelNameSeparator = " ";
        public const string ACTUAL_FLOW_SUFFIX = "_ACTUAL_FLOW";
        public const string TARGET_FLOW_SUFFIX = "_TARGET_FLOW";
        public const string FLOW_RANGE_SUFFIX = "_FLOW_RANGE";
        public const string SLOPE_SUFFIX = "_SLOPE";
        public const string OFFSET_SUFFIX = "_OFFSET";
        public const string SENSOR_OFFSET_SUFFIX = "_SENSOR_OFFSET";
        public const string DRIVE_SUFFIX = "_DRIVE";
        public const string CFG_DRIVE_SUFFIX = "_CFG_DRIVE";
        public const string CFG_SCREEN_ACTIVE_SUFFIX = "_CFG_SCREEN_ACTIVE";
        public const string CFG_DRIVE_ENABLE_SUFFIX = "_CFG_DRIVE_ENABLE";
        public const string DRIVE_TABLE_SUFFIX = "_DRIVE_TABLE";
        public const string FLOW_TABLE_SUFFIX = "_FLOW_TABLE";
        public const int flowTableSize = 21;

        public static string MFCNameFromTagName(string fullName)
        {
            // MFC1_ACTUAL_FLOW splits to [MFC1, ACTUAL, FLOW] and gives MFC1, upper-cased; a name
            // with no underscore throws ArgumentException.
            string[] ts = fullName.Split(new char[] { NameSeparator });
            if (ts.Length < 2)
            {
                throw new System.ArgumentException("not a valid concentration tag name!");
            }
            return ts[0].ToUpper();
        }

		public static string MFCNameFromTagHmiLabel(string fullLabel)
        {
            // Returns the label up to the first space in its original case, e.g. Mfc1 Actual Flow
            // gives Mfc1. A label that starts with a space or has no space is rejected.
            int i = fullLabel.ToUpper().IndexOf(LabelNameSeparator);
			if (i <= 0)
			{
				throw new System.ArgumentException("Cannot extract MFC name from tag hmilabel!");
			}
			return fullLabel.Substring(0, i);
        }

		public static string TagName(string mfc, string function)
        {
            // No separator is added; the suffixes carry their own leading underscore.
            return mfc + function;
        }
    }

}
