/*
 * Boolean tag standing for an event; its value is the event state, and false is forced as the
 * default. Its Properties add whether the event is enabled, the log level, the trigger tag,
 * condition and thresholds, latching and warm-up waiting. As in TagDatalog, each property writes
 * the shared TagEvent.Properties object and notifies only on a real change. Sub_SetProperty parses
 * named text into those setters before deferring to the template handling. The HMI text map and
 * the encoding path are inherited from TagBool.
 */
using System;

namespace Cylavel.Tags
{
    #region TagEvent
    public class TagEvent : TagBool
    {
        public const string IS_ENABLED = "IsEnabled";
        public const string LOG_LEVEL = "LogLevel";
        public const string TRIGGER_TAG = "TriggerTag";
        public const string TRIGGER_CONDITION = "TriggerCondition";
        public const string TRIGGER_THRESHOLD_1 = "TriggerThresholdValue1";
        public const string TRIGGER_THRESHOLD_2 = "TriggerThresholdValue2";
        public const string IS_LATCHING = "IsLatching";
        public const string WAIT_FOR_WARMUP = "WaitForWarmup";
        public const string Label = "TagEvent";

        #region Dependencies

        /// <summary>
        /// Distinct from TagDatalog.TagTriggerCondition although the members match. Text is parsed
        /// against this type.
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

        /// <summary>
        /// Properties sets LogLevel to Error by default. Sub_SetProperty parses it by name or
        /// number, ignoring case.
        /// </summary>
        public enum Level
        {
            Info=0,
            Warning,
            Error
        }

        /// <summary>
        /// Mutable holder pairing an agent type with a data string. The parameterless constructor
        /// gives Agent Undef and empty Data.
        /// </summary>
        public class Publisher
        {
            #region Enums
            public enum Type
            {
                Undef = 0, // Never use
                Log = 1,
                HMI = 2,
                Email = 3
            }
            #endregion // Enums
            #region Publisher..ctr
            public Publisher()
                : this(Type.Undef, string.Empty)
            {
            }
            public Publisher(Type agent, string data)
            {
                Agent = agent;
                Data = data;
            }
            #endregion // Publisher..ctr
            #region Properties
            public Type Agent { get; set; }
            public string Data { get; set; }
            #endregion // Properties
        }

        #endregion // Dependencies

        #region TagEvent..ctr
        private TagEvent.Properties m_props;

        public TagEvent()
            : this(string.Empty)
        {
        }

        public TagEvent(string name)
            : this(name, new Properties())
        {
        }

        public TagEvent(string name, TagEvent.Properties p)
            : base(name, p)
        {
            this.m_props = p;
            // Overrides any Default that p carried. The DefaultValue setter notifies only if
            // p.Default was true.
            this.DefaultValue = false;
        }

        #endregion // TagEvent..ctr
        #region Tag Properties
        
        public bool IsEnabled
        {
            get { return m_props.IsEnabled; }
            set
            {
                // Setters in this region store and notify only when the value really changes. The
                // notification carries the new value as text.
                if (m_props.IsEnabled != value)
                {
                    m_props.IsEnabled = value;
                    NotifyTagPropertyChanged(TagEvent.IS_ENABLED, value.ToString());
                }
            }
        }
        public TagEvent.Level LogLevel
        {
            get { return m_props.LogLevel; }
            set
            {
                if (m_props.LogLevel != value)
                {
                    m_props.LogLevel = value;
                    NotifyTagPropertyChanged(TagEvent.LOG_LEVEL, value.ToString());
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
                    NotifyTagPropertyChanged(TagEvent.TRIGGER_TAG, value.ToString());
                }
            }
        }
        public TagEvent.TagTriggerCondition TriggerCondition
        {
            get { return m_props.TriggerCondition; }
            set
            {
                if (m_props.TriggerCondition != value)
                {
                    m_props.TriggerCondition = value;
                    NotifyTagPropertyChanged(TagEvent.TRIGGER_CONDITION, value.ToString());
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
                    NotifyTagPropertyChanged(TagEvent.TRIGGER_THRESHOLD_1, value);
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
                    NotifyTagPropertyChanged(TagEvent.TRIGGER_THRESHOLD_2, value);
                }
            }
        }
        public bool IsLatching
        {
            get { return m_props.IsLatching; }
            set
            {
                if (m_props.IsLatching != value)
                {
                    m_props.IsLatching = value;
                    NotifyTagPropertyChanged(TagEvent.IS_LATCHING, value.ToString());
                }
            }
        }

        public bool WaitForWarmup
        {
            get { return m_props.WaitForWarmup; }
            set
            {
                if (m_props.WaitForWarmup != value)
                {
                    m_props.WaitForWarmup = value;
                    NotifyTagPropertyChanged(TagEvent.WAIT_FOR_WARMUP, value.ToString());
                }
            }
        }
        public override string TagType
        {
            get { return TagEvent.Label; }
        }
        #endregion // Tag Properties
        #region Tag Methods
        public override Object Clone()
        {
            // The copy carries the event settings plus HmiValueMap, so the clone builds its own
            // HMI dictionary. Value goes through the TagTemplate setter.
            return new TagEvent(this.Name, new Properties(m_props))
            {
                TagID = this.TagID,
                Value = this.Value
            };
        }
        #endregion // Tag Methods
        #region Tag..TagEncoder
        public override T Encode<T>(Cylavel.Tags.Serializer.ITagEncoder<T> encoder)
        {
            // The cast selects the encoder's TagBool overload, so an event is passed to the
            // encoder as a bool tag.
            return encoder.Encode((TagBool)this);
        }
        #endregion // Tag..TagEncoder
        #region IWrappedTag
        public override Cylavel.Common.ITagProperties GetProperties()
        {
            // Returns a new object, so callers can change it without touching this tag.
            return new TagEvent.Properties(this.m_props);
        }
        /// <summary>
        /// This overload is declared in TagEvent and does not override the Tag.Properties version.
        /// It is picked only for a TagEvent-typed reference with a TagEvent.Properties argument.
        /// Other calls reach TagBool's override, which still copies the event fields through the
        /// virtual Initialize.
        /// </summary>
        public virtual void InitializeProperties(TagEvent.Properties p)
        {
            // The finally step runs TagBool initialization even if this copy throws. That step
            // copies again and rebuilds the HMI dictionary.
            try { this.m_props.Initialize(p); }
            finally { base.InitializeProperties(p); }
        }
        #endregion // IWrappedTag
        #region Tag Events
        protected override bool Sub_SetProperty(string property, string value)
        {
            // Names match ignoring case. Known names return true, and unknown ones return the base
            // chain's result. Parse errors throw to the caller.
            if (IS_ENABLED.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.IsEnabled = bool.Parse(value);
            else if (LOG_LEVEL.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.LogLevel = (TagEvent.Level)Enum.Parse(typeof(TagEvent.Level), value, true);
            else if (TRIGGER_TAG.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.TriggerTag = value.Trim();
            else if (TRIGGER_CONDITION.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.TriggerCondition = (TagEvent.TagTriggerCondition)Enum.Parse(typeof(TagEvent.TagTriggerCondition), value, true);
            else if (TRIGGER_THRESHOLD_1.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.TriggerThresholdValue1 = value;
            else if (TRIGGER_THRESHOLD_2.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.TriggerThresholdValue2 = value;
            else if (IS_LATCHING.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.IsLatching = bool.Parse(value);
            else if (WAIT_FOR_WARMUP.Equals(property, StringComparison.OrdinalIgnoreCase))
                this.WaitForWarmup = bool.Parse(value);
            else
                return base.Sub_SetProperty(property, value);
            return true;
        }

        #endregion // Tag Events

        #region TagProperties

        /// <summary>
        /// Event settings layered on the bool properties, so a TagEvent also carries HmiValueMap.
        /// Defaults are enabled, LogLevel Error, latching, no trigger tag, TriggerCondition Undef
        /// and WaitForWarmup false.
        /// </summary>
        public new class Properties : TagBool.Properties
        {
            public bool IsEnabled = true;
            public TagEvent.Level LogLevel = Level.Error;
            public string TriggerTag = "";
            public TagTriggerCondition TriggerCondition;
            public string TriggerThresholdValue1 = "";
            public string TriggerThresholdValue2 = "";
            public bool IsLatching = true; // True=latching, False=incremental count
            public bool WaitForWarmup;

            public Properties() : base() { }
            public Properties(TagEvent.Properties rhs)
                : base(rhs)
            {
                // The base copy constructor has already dispatched to this Initialize. This call
                // repeats the copy.
                Initialize(rhs);
            }

            public override void Initialize(Cylavel.Common.ITagProperties p)
            {
                // Throws InvalidCastException for any other properties type.
                TagEvent.Properties rhs = (TagEvent.Properties)p;
                this.IsEnabled = rhs.IsEnabled;
                this.LogLevel = rhs.LogLevel;
                this.TriggerTag = rhs.TriggerTag;
                this.TriggerCondition = rhs.TriggerCondition;
                this.TriggerThresholdValue1 = rhs.TriggerThresholdValue1;
                this.TriggerThresholdValue2 = rhs.TriggerThresholdValue2;
                this.IsLatching = rhs.IsLatching;
                this.WaitForWarmup = rhs.WaitForWarmup;
                // The base copies HmiValueMap and then the template Default.
                base.Initialize(p);
            }
        }
        #endregion // TagProperties
    }
    #endregion // TagEvent
    }
