/*
 * String-valued tag whose text values are taken exactly as given, with no parsing. Its properties
 * make the default an empty string rather than null, so a new tag starts with "".
 */
using System;

namespace Cylavel.Tags
{
    #region TagString
    public class TagString : TagTemplate<string>
    {
        public const string Label = "TagString";
        public const int DataSize = 100;

        #region TagString..ctr
        private TagString.Properties m_props;
        public TagString()
            : this(string.Empty)
        {
        }

        public TagString(string name)
            : this(name, new Properties())
        {
        }

        public TagString(string name, TagString.Properties p)
            : base(name, p)
        {
            this.m_props = p;
        }

        #endregion // TagString..ctr

        #region Tag..Methods

        public override string TagType
        {
            get { return TagString.Label; }
        }

        public override Object Clone()
        {
            // Value is assigned through the TagTemplate setter, subject to its read-only and
            // remote checks.
            return new TagString(this.Name, new Properties(m_props))
            {
                TagID = this.TagID,
                Value = this.Value
            };
        }

        #endregion // Tag..MethodsTag..TagEncoder
        #region Tag..TagEncoder

        public override T Encode<T>(Cylavel.Tags.Serializer.ITagEncoder<T> encoder)
        {
            return encoder.Encode(this);
        }

        #endregion // Tag..TagEncoder

        #region IWrappedTag
        public override Cylavel.Common.ITagProperties GetProperties()
        {
            return new Properties(this.m_props);
        }
        public override void InitializeProperties(Tag.Properties p)
        {
            // Copies the settings first. The finally block runs the template initialization and
            // the empty-default check even if that copy throws.
            try { this.m_props.Initialize(p); }
            finally
            {
                base.InitializeProperties(p);
                if (String.IsNullOrEmpty(this.DefaultValue)) this.DefaultValue = "";
            }
        }
        #endregion // IWrappedTag
        #region Tag..Overridables

        public override string ParseValue(string s)
        {
            return s;
        }

        /// <summary>
        /// Returns null unless a subclass overrides it.
        /// </summary>
        protected virtual TagString.Properties Sub_GetProperties() { return null; }

        #endregion // Tag..Overrides

        #region TagProperties
        public new class Properties : TagTemplate<String>.Properties
        {
            /// <summary>
            /// A non-null default matters here. TagTemplate's constructor takes the value from
            /// Default, and the Value and DefaultValue setters call CompareTo on the stored string.
            /// </summary>
            public Properties() : base() { this.Default = ""; }
            public Properties(TagString.Properties rhs)
                : base(rhs)
            {
                // The base copy constructor has already copied Default from rhs. A null there is
                // replaced by "".
                if (String.IsNullOrEmpty(this.Default)) this.Default = "";
            }
        }
        #endregion // TagProperties

    }
    #endregion // TagString
    }
