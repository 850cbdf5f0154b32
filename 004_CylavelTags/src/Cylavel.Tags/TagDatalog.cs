/*
 * String-valued tag that holds the settings of a datalog: whether it is enabled, which tags it
 * logs, and when it records. Recording happens at specific times, at a periodic interval, or when
 * a trigger tag meets a condition. The settings live in TagDatalog.Properties, the same object the
 * base constructors received. Each public property reads that object and, on a real change only,
 * writes it and calls NotifyTagPropertyChanged with the new value as text. Sub_SetProperty is the
 * reverse path: it parses named text into those setters and passes unknown names down to
 * TagTemplate<string>.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cylavel.Tags
{
    public class TagDatalog : TagString
    {
        #region CONST
        public const string IS_ENABLED = "IsEnabled";
        public const string LOG_TAGS = "LogTags";
        public const string CATEGORY = "Category";
        public const string START_TIME = "StartTime";
        public const string MAX_RECORDS = "MaxRecords";
        public const string SPECIFIC_TIMES = "SpecificTimes";
        public const string INTERVAL = "Interval";
        public const string IS_AVERAGED = "IsAveraged";
        public const string TRIGGER_TAG = "TriggerTag";
        public const string TRIGGER_CONDITION = "TriggerCondition";
        public const string TRIGGER_THRESHOLD_1 = "TriggerThresholdValue1";
        public const string TRIGGER_THRESHOLD_2 = "TriggerThresholdValue2";

        public const int DEFAULT_MAX_RECORDS_EXISTING = 500000;// 500k
        public const int DEFAULT_MAX_RECORDS_NEW = 1000;
        public const string Label = "TagDatalog";
        #endregion // CONST

        #region Dependencies
        /// <summary>
        /// A new Properties object leaves Category at Undef (0), because that field has no
        /// initializer.
        /// </summary>
        public enum CategoryType
        {
            Undef = 0, // Never use
            SpecificTimes = 1,
            PeriodicInterval = 2,
            TagTrigger = 3
        }

        /// <summary>
        /// Separate type from TagEvent.TagTriggerCondition even though the members match. Values of
        /// one need a cast to become the other.
        /// </summary>
        public enum TagTriggerCondition
        {
            Undef = 0,
            Equal,          // Digital
            NotEqual,       // Digital
            LessThan,       // Analog
            LessThanOrEqual,// Analog
            GreaterThan,    // Analog
            GreaterThanOrEqual, // Analog
            InRange,        // Analog
            OutOfRange,     // Analog
            OnChange,       // Digital
            IsOff,
            IsOn,
            TransitionOffToOn,
            TransitionOnToOff,
            OnToggle
        }
        #endregion // Dependencies
        #region TagDatalog..ctr
        /// <summary>
        /// Same instance the TagString and TagTemplate constructors keep, typed so the datalog
        /// fields can be reached.
        /// </summary>
        private TagDatalog.Properties m_props;
        public TagDatalog()
            : this(string.Empty)
        {
        }
        public TagDatalog(string name)
            : this(name, new Properties())
        {
        }
        public TagDatalog(string name, TagDatalog.Properties p)
            : base(name, p)
        {
            this.m_props = p;
        }

        #endregion // TagDatalog..ctr
        #region Tag Properties
        public bool IsEnabled
        {
            get { return m_props.IsEnabled; }
            set
            {
                // Every setter in this region follows this pattern. Assigning the current value
                // again stores nothing and sends no notification.
                if (m_props.IsEnabled != value)
                {
                    m_props.IsEnabled = value;
                    NotifyTagPropertyChanged(TagDatalog.IS_ENABLED, value.ToString());

                }
            }
        }
        public string LogTags
        {
            get { return m_props.LogTags; }
            set
            {
                // Relies on the stored LogTags being non-null, which the Properties default of ""
                // provides.
                if (m_props.LogTags.CompareTo(value) != 0)
                {
                    m_props.LogTags = value;
                    NotifyTagPropertyChanged(TagDatalog.LOG_TAGS, value.ToString());
                }
            }
        }
        public TagDatalog.CategoryType Category
        {
            get { return m_props.Category; }
            set
            {
                if (m_props.Category != value)
                {
                    m_props.Category = value;
                    NotifyTagPropertyChanged(TagDatalog.CATEGORY, value.ToString());
                }
            }
        }
        public DateTime StartTime
        {
            get { return m_props.StartTime; }
            set
            {
                // DateTime.Compare looks only at ticks. Two times with equal ticks but a different
                // Kind therefore count as equal, and no notification is sent.
                if (DateTime.Compare(value, m_props.StartTime) != 0)
                {
                    m_props.StartTime = value;
                    NotifyTagPropertyChanged(TagDatalog.START_TIME, value.ToString());
                }
            }
        }
        public int MaxRecords
        {
            get { return m_props.MaxRecords; }
            set
            {
                if (value != m_props.MaxRecords)
                {
                    m_props.MaxRecords = value;
                    NotifyTagPropertyChanged(TagDatalog.MAX_RECORDS, value.ToString());
                }
            }
        }
        public DateTime[] SpecificTimes
        {
            get { return m_props.SpecificTimes; }
            set
            {
                bool changed = false;
                // A null stored array or a different length counts as a change. Otherwise each new
                // time must already be in the stored array, so reordering the same times, e.g.
                // [t2, t1] over [t1, t2], is not a change.
                if (m_props.SpecificTimes == null || value.Length != m_props.SpecificTimes.Length)
                    changed = true;
                else
                {
                    foreach (DateTime dt in value)
                    {
                        if (!m_props.SpecificTimes.Contains(dt))
                        {
                            changed = true;
                            break;
                        }
                    }
                }

                if (changed)
                {
                    m_props.SpecificTimes = value;
                    // Notifies with the times joined by commas, the same shape Sub_SetProperty
                    // splits when SPECIFIC_TIMES is set from text.
                    NotifyTagPropertyChanged(TagDatalog.SPECIFIC_TIMES, string.Join(",", value.Select(dt => dt.ToString()).ToArray()));
                }
            }
        }
        public TimeSpan Interval
        {
            get { return m_props.Interval; }
            set
            {
                if (m_props.Interval != value)
                {
                    m_props.Interval = value;
                    NotifyTagPropertyChanged(TagDatalog.INTERVAL, value.ToString());
                }
            }
        }
        public bool IsAveraged
        {
            get { return m_props.IsAveraged; }
            set
            {
                if (m_props.IsAveraged != value)
                {
                    m_props.IsAveraged = value;
                    NotifyTagPropertyChanged(TagDatalog.IS_AVERAGED, value.ToString());
                }
            }
        }
        public string TriggerTag
        {
            get { return m_props.TriggerTag; }
            set
            {
                if (m_props.TriggerTag != value)
                {
                    m_props.TriggerTag = value;
                    NotifyTagPropertyChanged(TagDatalog.TRIGGER_TAG, value.ToString());
                }
            }
        }
        public TagDatalog.TagTriggerCondition TriggerCondition
        {
            get { return m_props.TriggerCondition; }
            set
            {
                if (m_props.TriggerCondition != value)
                {
                    m_props.TriggerCondition = value;
                    NotifyTagPropertyChanged(TagDatalog.TRIGGER_CONDITION, value.ToString());
                }
            }
        }
        public string TriggerThresholdValue1
        {
            get { return m_props.TriggerThresholdValue1; }
            set
            {
                if (m_props.TriggerThresholdValue1 != value)
                {
                    m_props.TriggerThresholdValue1 = value;
                    // Both thresholds are stored and notified as raw text. Nothing in this class
                    // parses them.
                    NotifyTagPropertyChanged(TagDatalog.TRIGGER_THRESHOLD_1, value);
                }
            }
        }
        public string TriggerThresholdValue2
        {
            get { return m_props.TriggerThresholdValue2; }
            set
            {
                if (m_props.TriggerThresholdValue2 != value)
                {
                    m_props.TriggerThresholdValue2 = value;
                    NotifyTagPropertyChanged(TagDatalog.TRIGGER_THRESHOLD_2, value);
                }
            }
        }

        public override string TagType
        {
            get { return TagDatalog.Label; }
        }
        #endregion // Tag Properties
        #region Tag Methods
        public override Object Clone()
        {
            // The Properties copy constructor carries over every datalog setting, but
            // SpecificTimes is shared by reference with the source. Value is assigned through the
            // TagTemplate setter.
            return new TagDatalog(this.Name, new Properties(m_props))
            {
                TagID = this.TagID,
                Value = this.Value
            };
        }
        #endregion // Tag Methods

        #region Tag..TagEncoder
        public override T Encode<T>(Cylavel.Tags.Serializer.ITagEncoder<T> encoder)
        {
            // The cast picks the encoder's TagString overload at compile time.
            return encoder.Encode((TagString)this);
        }

        #endregion // Tag..TagEncoder

        #region Tag..Overridables

        public override string ParseValue(string s)
        {
            return s;
        }
        #endregion // Tag..Overrides

        #region IWrappedTag
        public override Cylavel.Common.ITagProperties GetProperties()
        {
            return new Properties(this.m_props);
        }
        public override void InitializeProperties(Tag.Properties p)
        {
            // Copies the datalog fields first. The finally block makes sure TagString
            // initialization still runs if that cast or copy throws, and the exception then
            // reaches the caller. The base path calls Initialize on the same object again and
            // repeats the copy.
            try { this.m_props.Initialize(p); }
            finally { base.InitializeProperties(p); }
        }
        #endregion // IWrappedTag

        #region Tag Events
        protected override bool Sub_SetProperty(string property, string value)
        {
            // Names match ignoring case. Each branch parses the text and assigns through the
            // setter, so an unchanged value raises no notification. A parse failure from bool,
            // Enum, DateTime, int or TimeSpan throws to the caller. Returns true when the name is
            // handled here, otherwise the base result.
            if (IS_ENABLED.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.IsEnabled = bool.Parse(value);
            else if (LOG_TAGS.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.LogTags = value.Trim();
            else if (CATEGORY.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.Category = (TagDatalog.CategoryType)Enum.Parse(typeof(CategoryType), value, true);
            else if (START_TIME.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.StartTime = DateTime.Parse(value);
            else if (MAX_RECORDS.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.MaxRecords = int.Parse(value);
            else if (SPECIFIC_TIMES.Equals(property, StringComparison.OrdinalIgnoreCase))
            {
                // Example: two comma-separated times give a two-element array. An empty value
                // splits into one empty entry, which DateTime.Parse rejects.
                List<DateTime> sampleTimeArray = new List<DateTime>();
                string[] arValue = value.Split(',');

                foreach (string v in arValue)
                {
                    sampleTimeArray.Add(DateTime.Parse(v));
                }
                this.SpecificTimes = sampleTimeArray.ToArray();
            }
            else if (INTERVAL.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.Interval = TimeSpan.Parse(value);
            else if (IS_AVERAGED.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.IsAveraged = bool.Parse(value);
            else if (TRIGGER_TAG.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.TriggerTag = value.Trim();
            else if (TRIGGER_CONDITION.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.TriggerCondition = (TagDatalog.TagTriggerCondition)Enum.Parse(typeof(TagDatalog.TagTriggerCondition), value, true);
            else if (TRIGGER_THRESHOLD_1.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.TriggerThresholdValue1 = value;
            else if (TRIGGER_THRESHOLD_2.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.TriggerThresholdValue2 = value;
            else
                return base.Sub_SetProperty(property, value);
            return true;
        }
        #endregion // Tag Events

        #region TagProperties
        /// <summary>
        /// Datalog settings layered on the string-tag properties. A new instance starts enabled,
        /// with nothing to log, no trigger tag, StartTime at DateTime.MinValue, Interval at
        /// TimeSpan.MaxValue and SpecificTimes null.
        /// </summary>
        public new class Properties : TagString.Properties
        {
            public bool IsEnabled = true;
            public string LogTags = "";
            public CategoryType Category;
            public int MaxRecords = 2000000;
            public DateTime StartTime = DateTime.MinValue;
            public DateTime[] SpecificTimes;
            public TimeSpan Interval = TimeSpan.MaxValue;
            public bool IsAveraged;
            public string TriggerTag = "";
            public TagTriggerCondition TriggerCondition;
            public string TriggerThresholdValue1 = "";
            public string TriggerThresholdValue2 = "";

            public Properties()
                : base()
            {
            }
            public Properties(TagDatalog.Properties rhs)
                : base(rhs)
            {
                // The TagTemplate<T>.Properties copy constructor has already dispatched to this
                // override. This call copies the same values again.
                Initialize(rhs);
            }

            public override void Initialize(Cylavel.Common.ITagProperties p)
            {
                // Throws InvalidCastException if p is not a TagDatalog.Properties.
                TagDatalog.Properties rhs = (TagDatalog.Properties)p;
                this.IsEnabled = rhs.IsEnabled;
                this.LogTags = rhs.LogTags;
                this.Category = rhs.Category;
                this.MaxRecords = rhs.MaxRecords;
                this.StartTime = rhs.StartTime;
                // Copies the array reference, not its elements, so both objects share one
                // SpecificTimes array.
                this.SpecificTimes = rhs.SpecificTimes;
                this.Interval = rhs.Interval;
                this.IsAveraged = rhs.IsAveraged;
                this.TriggerTag = rhs.TriggerTag;
                this.TriggerCondition = rhs.TriggerCondition;
                this.TriggerThresholdValue1 = rhs.TriggerThresholdValue1;
                this.TriggerThresholdValue2 = rhs.TriggerThresholdValue2;

                // Passes p on so the default value and the base tag settings are copied too.
                base.Initialize(p);
            }
        }
        #endregion // TagProperties
    }
}
