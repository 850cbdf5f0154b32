/*
 * List tag of doubles whose Precision setting builds a .NET "N" format string for HMI display.
 * Single items and comma-separated lists, the latter read by Properties.fromCsvString, are both
 * parsed with Double.Parse. List storage comes from TagList<double>.
 */
using System;
using System.Collections.Generic;

using Cylavel.Tags.Serializer;

namespace Cylavel.Tags
{
    #region TagListDouble

    public class TagListDouble : TagList<double>
    {
        #region CONST
        public const int DefaultPrecision = 3;
        public const string Label = "TagListDouble";
        #endregion // CONST


        #region TagListDouble..ctr
        private TagListDouble.Properties m_props;

        public TagListDouble()
            : this(string.Empty)
        {
        }

        public TagListDouble(string name)
            : this(name, new Properties())
        {
        }

        public TagListDouble(string name, TagListDouble.Properties p)
            : base(name, p)
        {
            this.m_props = p;
            // Example: Precision 3 gives "N3", which formats 1234.5678 as "1,234.568" in an
            // English culture.
            num_format = "N" + m_props.Precision.ToString();
        }

        #endregion // TagListDouble..ctr

        #region Tag..Properties

        /// <summary>
        /// Kept in step with Precision by the constructor and the Precision setter.
        /// </summary>
        private string num_format;
        public string HmiValueFormat
        {
            get { return num_format; }
        }

        
        public int Precision
        {
            get { return m_props.Precision; }
            set
            {
                if (m_props.Precision != value)
                {
                    m_props.Precision = value;
                    this.num_format = "N" + m_props.Precision.ToString();
                    // The format is updated before the notification, so listeners reading
                    // HmiValueFormat see the new precision.
                    NotifyTagPropertyChanged("Precision", value.ToString());
                }
            }
        }

        #endregion // Tag..Properties
        #region Tag..Methods

        public override double ParseValue(string s)
        {
            // Double.Parse uses the current culture, so the decimal separator depends on it.
            // Invalid text throws FormatException.
            return Double.Parse(s);
        }


        public override string ValueToString(double val)
        {
            // Uses default double formatting, not HmiValueFormat.
            return val.ToString();
        }

        public override string TagType
        {
            get { return TagListDouble.Label; }
        }

        public override Object Clone()
        {
            return new TagListDouble(this.Name, new Properties(m_props))
            {
                TagID = this.TagID,
                Value = this.Value
            };
        }


        public override Cylavel.Common.ITagProperties GetProperties()
        {
            return new Properties(this.m_props);
        }

        public override void InitializeProperties(Tag.Properties p)
        {
            // The finally block runs the TagList initialization even if copying Precision throws.
            try { this.m_props.Initialize(p); }
            finally { base.InitializeProperties(p); }
        }

        #endregion // Tag..Methods
        #region Tag..TagEncoder

        public override T Encode<T>(Cylavel.Tags.Serializer.ITagEncoder<T> encoder)
        {
            // The cast selects the encoder overload for Cylavel.Common.ITagList.
            return encoder.Encode((Cylavel.Common.ITagList)this);
        }

        #endregion

        #region TagProperties

        public new class Properties : TagList<double>.Properties
        {
            public int Precision = TagListDouble.DefaultPrecision;

            public Properties() : base() { }
            public Properties(TagListDouble.Properties rhs) : base(rhs) { }
            public override void Initialize(Cylavel.Common.ITagProperties p)
            {
                TagListDouble.Properties rhs = (TagListDouble.Properties)p;
                // Throws InvalidCastException for other properties types.
                this.Precision = rhs.Precision;
                base.Initialize(p);
            }

            #region protected: Methods
            public override List<double> fromCsvString(string csv)
            {
                // Null or empty input gives an empty list. Example: "1.5,2,3" gives [1.5, 2, 3] in
                // a culture with '.' as decimal separator. An empty item, as in "1,,2", throws
                // FormatException.
                if (string.IsNullOrEmpty(csv)) return new List<double>();
                List<double> valueArray = new List<double>();
                string[] arValue = csv.Split(',');

                foreach (string v in arValue)
                {
                    valueArray.Add(ParseValue(v));
                }

                return valueArray;
            }
            protected override double ParseValue(string s)
            {
                return Double.Parse(s);
            }
            
            #endregion


        }

        #endregion // TagProperties
    }

    #endregion // TagListDouble
}
