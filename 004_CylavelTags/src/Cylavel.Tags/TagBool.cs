/*
 * Boolean tag that can show its value as configured text, such as "True=Open, False=Closed", and
 * read that text back into a bool. The map string lives in Properties.HmiValueMap and
 * InitializeHmiValueDictionary parses it into hmiValueDictionary. That parse runs in the
 * constructor and again each time InitializeProperties copies new settings, so the dictionary
 * follows the current map. HmiValueStr and HmiValueList read the dictionary and fall back to plain
 * bool text when there is no map. Every value write ends in the TagTemplate<bool> Value setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cylavel.Tags
{
    #region TagBool

   

    public class TagBool : TagTemplate<bool>
    {
        public const string Label = "TagBool";
        public const int DataSize = 5;

        #region TagBool..ctr
        
        /// <summary>
        /// Built from HmiValueMap. It is null when the map is empty, and every reader treats null
        /// as "no mapping".
        /// </summary>
        private Dictionary<bool, string> hmiValueDictionary;
        private TagBool.Properties m_props;

        public TagBool()
            : this(string.Empty)
        {
        }

        public TagBool(string name)
            : this(name, new Properties())
        {
        }

        public TagBool(string name, TagBool.Properties p)
            : base(name, p)
        {
            this.m_props = p;
            InitializeHmiValueDictionary();
        }

        #endregion // TagBool..ctr

        #region Tag..Methods

        public override string TagType
        {
            get { return TagBool.Label; }
        }

        public override double ValueAsDouble
        {
            get { return (this.Value == false) ? 0 : 1; }
        }

        public List<string> HmiValueList
        {
            get 
            {
                // With no map this returns null, not an empty list.
                if (this.hmiValueDictionary != null)
                    return this.hmiValueDictionary.Values.ToList<String>();
                
                return null;
            }
        }

        public override Object Clone()
        {
            // The copy constructor duplicates HmiValueMap, so the clone builds its own dictionary.
            // Value is then assigned through the TagTemplate setter, with its read-only and remote
            // checks and its events.
            return new TagBool(this.Name, new Properties(m_props))
            {
                TagID = this.TagID,
                Value = this.Value
            };
        }

        public override void InitializeProperties(Tag.Properties p)
        {
            // The base call copies p into the shared properties object. Through the virtual
            // Initialize this also copies HmiValueMap. The dictionary is rebuilt only after that,
            // so it reflects the new map.
            base.InitializeProperties(p);
            InitializeHmiValueDictionary();
        }
        
        public override string HmiValueStr
        {
            get 
            {
                // Falls back to the bool text when there is no map or the value has no entry.
                // Example: map "True=On" with Value false gives "False".
                if (this.hmiValueDictionary != null && this.hmiValueDictionary.ContainsKey(this.Value))
                    return this.hmiValueDictionary[this.Value];
                else
                    return base.ValueStr;
            }
            set 
            {
                // ContainsValue needs an exact match, and the loop then writes the key of the
                // first entry equal ignoring case. Any other text goes to ValueStr and must parse
                // as a boolean. Example: with map "True=Open", "Open" sets true, while "closed"
                // throws from Boolean.Parse.
                if (this.hmiValueDictionary != null && this.hmiValueDictionary.ContainsValue(value))
                {
                    foreach (KeyValuePair<bool, string> kvp in this.hmiValueDictionary)
                    {
                        if (String.Compare(value, kvp.Value, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            base.Value = kvp.Key;
                            return;
                        }
                    }
                }
                else
                {
                    base.ValueStr = value;
                }
            }
        }

        #endregion // Tag..Methods

        #region Tag..TagEncoder

        public override T Encode<T>(Cylavel.Tags.Serializer.ITagEncoder<T> encoder)
        {
            return encoder.Encode(this);
        }

        #endregion // Tag..TagEncoder

        #region Tag..Overridables

        public void Toggle()
        {
            // Goes through LogicValue and so through the Value setter. It therefore fires change
            // events, and it throws on a read-only tag.
            LogicValue = !LogicValue;
        }

        public override bool ParseValue(string s)
        {
            // Boolean.Parse accepts "true" or "false" in any case, with surrounding spaces.
            // Anything else throws FormatException.
            return Boolean.Parse(s);
        }

        public override Cylavel.Common.ITagProperties GetProperties()
        {
            return new Properties(this.m_props);
        }
        
        #endregion // Tag..Overrides
        
        #region Tag..Properties

        private void InitializeHmiValueDictionary()
        {
            // Example: "True=Open, False=Closed" gives {true: "Open", false: "Closed"} after
            // trimming. Entries without exactly one '=' are skipped. A key that is not a boolean
            // throws FormatException, and a repeated key throws ArgumentException from Add; in
            // both cases the dictionary is left partly filled.
            if (!string.IsNullOrEmpty(this.m_props.HmiValueMap))
            {
                this.hmiValueDictionary = new Dictionary<bool, string>();
                
                string[] trueFalse = this.m_props.HmiValueMap.Split(','); // 'True', 'False'
                foreach (string s in trueFalse)
                {
                    string[] mapPair = s.Split('=');
                    if (mapPair.Length == 2)
                    {
                        bool key = Boolean.Parse(mapPair[0].Trim());
                        string val = mapPair[1].Trim();
                        this.hmiValueDictionary.Add(key, val);
                    }
                }
            }
            else
            {
                this.hmiValueDictionary = null;
            }
        }
        #endregion // Tag..Properties

        #region TagProperties

        public new class Properties : TagTemplate<bool>.Properties
        {
            public string HmiValueMap = string.Empty;

            public Properties() : base() { }

            public Properties(TagBool.Properties rhs)
                : base(rhs)
            {
            }

            /// <summary>
            /// Any other properties type throws InvalidCastException before anything is copied.
            /// </summary>
            public override void Initialize(Cylavel.Common.ITagProperties p)
            {
                TagBool.Properties rhs = (TagBool.Properties)p;
                this.HmiValueMap = rhs.HmiValueMap;
                
                base.Initialize(p);
            }
        }

        #endregion // Tag..TagProperties
    }

    #endregion // TagBool
}
