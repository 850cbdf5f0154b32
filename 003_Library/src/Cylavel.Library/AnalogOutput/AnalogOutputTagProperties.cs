/*
 * Holds the settings of one analog output mapping: source tag, output limits, range, offset,
 * calibration type and overrange flag. The string constructor parses file text into typed values,
 * while the typed constructor stores its values as given. Neither constructor applies the Min/Max
 * clamping that the setters do.
 */
using System;
using System.Globalization;
using Cylavel.Tags;

namespace Cylavel.Library.AnalogOutput
{
    public class AnalogOutputTagProperties
    {
        // Default empty tag properties
        public AnalogOutputTagProperties() : this("", double.NaN, double.NaN, "", double.NaN, "", null) { }

        // Creates a new Tag Properties object from string data
        public AnalogOutputTagProperties(string sourceTagName, string min, string max, string range, string offset, string type, string overrange)
        {
            // Each parse uses the invariant culture, matching how mappingFileLine writes numbers.
            // Text that does not parse, including "" or null, becomes 0, and an unreadable
            // overrange becomes false, so no parse exception leaves the constructor.
            double min_real;
            try { min_real = double.Parse(min, CultureInfo.InvariantCulture); }
            catch { min_real = 0; }

            double max_real;
            try { max_real = double.Parse(max, CultureInfo.InvariantCulture); }
            catch { max_real = 0; }

            double offset_real;
            try { offset_real = double.Parse(offset, CultureInfo.InvariantCulture); }
            catch { offset_real = 0; }

            bool overrange_real;
            try { overrange_real = bool.Parse(overrange); }
            catch { overrange_real = false; }


            this.sourceTagName = sourceTagName;
            this.min = min_real;
            this.max = max_real;
            this.range = range;
            this.offset = offset_real;
            this.type = type;
            this.overrange = overrange_real;
        }

        // Creates a new Tag Properties object from non-string data
        public AnalogOutputTagProperties(string sourceTagName, double min, double max, string range, double offset, string type, bool? overrange)
        {
            // Values are not checked: min may exceed max and overrange may be null. The default
            // constructor relies on this by passing NaN limits and a null flag.
            this.sourceTagName = sourceTagName;
            this.min = min;
            this.max = max;
            this.range = range;
            this.offset = offset;
            this.type = type;
            this.overrange = overrange;
        }

        private string sourceTagName;
        private double min;
        private double max;
        private string range;
        private double offset;
        private string type;
        private bool? overrange;

        #region Properties

        public string SourceTagName
        {
            get
            {
                return sourceTagName;
            }
            set
            {
                sourceTagName = value;
            }
        }

        public double Min
        {
            get 
            {
                return min;
            }
            set
            {
                // Clamps so that min never ends above max: with max at 10, setting Min to 20
                // stores 10. If max is NaN the comparison is false and any value is kept.
                min = value;
                if (min > max) min = max;
            }
        }

        public double Max
        {
            get
            {
                return max;
            }
            set
            {
                // Mirrors Min: with min at 0, setting Max to -5 stores 0. To move both limits
                // upward, set Max before Min, or the new Min is clamped to the old max.
                max = value;
                if (max < min) max = min;
            }
        }

        public string Range
        {
            get
            {
                return range;
            }
            set
            {
                range = value;
            }
        }

        public double Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        
        public bool? Overrange
        {
            get
            {
                return overrange;
            }
            set
            {
                overrange = value;
            }
        }

        #endregion
    }
}
