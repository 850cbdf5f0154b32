/*
 * Adds an array value to the tag base, with the whole array read and written as one
 * comma-separated string. Value copies are taken under a private lock. A local write stores the
 * array, stamps the time and fires the change and update events. A remote write only forwards the
 * CSV text through the client update event, and remote data arrives through the
 * RemotingServer/ClientSetValue methods. The default array lives in the nested Properties, which
 * each concrete list type extends with its own parser. TagListInt is the integer version, parsing
 * with Int32.Parse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cylavel.Common;
using Cylavel.Tags.Serializer;


namespace Cylavel.Tags
{
    public abstract class TagList<T> : Tag , ITag<T[]>, ITagList
        where T : IComparable<T>
    {
        public abstract T ParseValue(string s);

        public TagList(string name, Properties p) : base(name, p)
        {
            // This field, the base class's and TagListInt's all refer to the same Properties
            // object passed in, each typed for its own level.
            m_props = p;
            // The value starts as a copy of the default array, so later edits to the default list
            // do not change it.
            m_valueList = this.m_props.Default.ToArray();
        }


        /// <summary>
        /// The text is parsed and then assigned through Value, so a CSV load obeys the same
        /// read-only and remote rules as an array write.
        /// </summary>
        public void LoadCsvList(string s)
        {
            this.Value = fromCsvString(s);
        }

        public string ToCsvList()
        {
            return toCsvString(this.Value);
        }


        public override string ValueStr
        {
            get
            {
                return this.ToCsvList();
            }
            set
            {
                this.LoadCsvList(value);
            }
        }

        public override string DefaultValueStr
        {
            get
            {
                return toCsvString(this.DefaultValue);
            }
            set
            {
               this.DefaultValue = fromCsvString(value);
            }
        }

        public T[] DefaultValue
        {
            get
            {
                return this.m_props.Default.ToArray();
            }
            set
            {
                // The default is stored as a new list, so the caller's array can change afterwards
                // without affecting it.
                this.m_props.Default = new List<T>(value);
                NotifyTagPropertyChanged("DefaultValue", this.DefaultValueStr);
            }
        }

        private T[] m_valueList = new List<T>().ToArray();
        private Object m_valueLock = new Object();
        public T[] Value
        {
            get
            {
                lock (m_valueLock)
                {
                    // Readers get a copy, so changing the returned array leaves the tag untouched.
                    return m_valueList.ToArray();
                }
            }

            set
            {
                // IsReadOnly is the computed property, so this throws only where the ownership
                // rules make the tag read-only.
                if (IsReadOnly)
                {
                    throw new Exception("Tag is read only!");
                }
                else if (IsRemote)
                {
                    // A remote tag does not store the value. It sends the CSV text and the current
                    // time to the client update listeners and keeps its old array until data comes
                    // back through RemotingClientSetValue.
                    FireEvent_OnClientTagValueUpdate(this.toCsvString(value), System.DateTime.Now);
                }
                else
                {
                    // The timestamp is set before the array is replaced, and both events fire
                    // outside the lock.
                    LastUpdated = System.DateTime.Now;
                    lock (m_valueLock)
                    {
                        m_valueList = value;
                    }
                    FireEvent_OnTagValueChange();
                    FireEvent_OnTagValueUpdate();
                }
            }
        }

        public T[] LogicValue
        {
            get
            {
                return this.Value;
            }
            set
            {
                this.Value = value;
            }
        }

        public virtual string ValueToString(T val)
        {
            return val.ToString();
        }

        public override void RemotingServerSetValue(bool isValid, string valueStr, System.DateTime lastUpdated)
        {
            System.DateTime oldLastUpdated;
            System.DateTime newLastUpdated;
            lock (m_valueLock)
            {
                oldLastUpdated = this.LastUpdated;

                // MUST set time stamp BEFORE IsValueValid
                m_valueList = fromCsvString(valueStr);
                // The comment above matters because the IsValueValid setter fires events itself,
                // and those handlers read LastUpdated and the value text.
                newLastUpdated = this.LastUpdated = lastUpdated;
                this.IsValueValid = isValid;
            }
            FireEvent_OnTagValueChange();
            // The change event always fires. The update event fires here only for a new timestamp,
            // although the IsValueValid setter has already fired one inside the lock.
            if (oldLastUpdated != newLastUpdated)
            {
                FireEvent_OnTagValueUpdate();
            }
        }

        public override void RemotingClientSetValue(bool isValid, string valueStr, System.DateTime lastUpdated)
        {
            System.DateTime oldLastUpdated;
            System.DateTime newLastUpdated;
            lock (m_valueLock)
            {
                oldLastUpdated = this.LastUpdated;

                // MUST set time stamp BEFORE IsValueValid
                m_valueList = fromCsvString(valueStr);
                newLastUpdated = this.LastUpdated = lastUpdated;
                this.IsValueValid = isValid;
            }
            FireEvent_OnTagValueChange();
            if (oldLastUpdated != newLastUpdated)
            {
                FireEvent_OnTagValueUpdate();
            }
        }

        private string toCsvString(T[] list)
        {
            // Both null and empty arrays become an empty string, so they cannot be told apart
            // after a round trip.
            if(list == null || list.Length == 0)
            {
                return string.Empty;
            }
            return string.Join(",", list.Select(x => { return this.ValueToString(x); }).ToArray());
        }

        private T[] fromCsvString(string csv)
        {
            if (string.IsNullOrEmpty(csv))
            {
                return new List<T>().ToArray();
            }
            // For example, "1,2,3" becomes [1,2,3], while an empty piece as in "1,,2" is passed to
            // ParseValue as an empty string.
            return csv.Split(new char[]{','}).Select(v => { return ParseValue(v); }).ToArray();
        }

        public override void InitializeProperties(Tag.Properties p)
        {
            this.m_props.Initialize(p);
        }

        protected override bool Sub_SetProperty(string property, string value)
        {
            switch (property.ToLower())
            {
                case "defaultvalue":
                    DefaultValueStr = value;
                    break;
                default:
                    return base.Sub_SetProperty(property, value);
            }
            return true;
        }

        protected override void SubEvt_OnScanInitialize(DateTime now, bool useDefault)
        {
            if (!IsRemote)
            {
                lock (m_valueLock)
                {
                    // A non-volatile tag keeps its current array unless useDefault is set, and any
                    // other local tag is reset to a copy of the default. Remote tags are left
                    // alone.
                    if (useDefault || !IsNonVolatile)
                    {
                        m_valueList = this.DefaultValue.ToArray();
                        LastUpdated = now;
                    }
                }
            }
        }

        private Properties m_props;
        public abstract new class Properties : Tag.Properties
        {
            /// <summary>
            /// This is the default array, copied into a new list by Initialize so that cloned
            /// properties do not share it.
            /// </summary>
            public List<T> Default = new List<T>();
            public  abstract List<T> fromCsvString(string csv);
            protected abstract T ParseValue(string s);

            public Properties()
            {
            }
            public Properties(Properties rhs) : base(rhs)
            {
                Initialize(rhs);
            }
            public override void Initialize(ITagProperties p)
            {
                var tagprops = (Properties)p;
                // The list is copied before the base fields, and the base Initialize casts p again
                // to Tag.Properties.
                Default = new List<T>(tagprops.Default);
                base.Initialize(p);
            }

        }
    }  // public class TagList<T>

    public class TagListInt : TagList<int>
    {
        public const string Label = "TagListInt";
        public TagListInt() : this(String.Empty){}
        public TagListInt(string name) : this(name, new Properties()){}
        public TagListInt(string name, Properties p) : base(name, p) 
        {
            m_props = p;
        }



        /// <summary>
        /// This uses Int32.Parse with the current culture and no trimming, so " 5" is accepted but
        /// "5.0" or an empty string throws FormatException.
        /// </summary>
        public override int ParseValue(string s)
        {
            return Int32.Parse(s);
        }


        public override string TagType
        {
            get { return Label; }
        }

        public override object Clone()
        {
            // The clone gets a copied Properties and the same ID, and receives the value through
            // the Value setter with all its rules.
            return new TagListInt(Name, new Properties(m_props)){TagID = TagID, Value = Value};
        }

        public override ITagProperties GetProperties()
        {
            return new Properties(m_props);
        }

        public override void InitializeProperties(Tag.Properties p)
        {
            try
            {
                // This initializes the shared properties object, and the base call in finally runs
                // even if this step throws.
                this.m_props.Initialize(p);
            }
            finally
            {
                base.InitializeProperties(p);
            }
        }

        public override T Encode<T>(ITagEncoder<T> encoder)
        {
            // The tag hands itself to the encoder as an ITagList, so the list overload of Encode
            // is the one chosen.
            return encoder.Encode((ITagList)this);
        }

        private Properties m_props;
        public new class Properties : TagList<int>.Properties
        {
            public Properties()
            {

            }
            public Properties(Properties rhs) : base(rhs)
            {

            }
            /// <summary>
            /// This parses a CSV string into a new list with the same split rule as
            /// TagList.fromCsvString, and an empty string gives an empty list.
            /// </summary>
            public override List<int> fromCsvString(string csv)
            {
                if (String.IsNullOrEmpty(csv))
                {
                    return new List<int>();
                }
                var newList = new List<int>();
                var items = csv.Split(new char[] { ',' });
                foreach (var i in items)
                {
                    newList.Add(ParseValue(i));
                }
                return newList;
            }

            protected override int ParseValue(string s)
            {
                return Int32.Parse(s);
            }
        }
    }  // public class TagListInt : TagList<int>
}
