/*
 * Provides one shared placeholder tag that holds no value and ignores writes. The static
 * constructor creates the only instance and the constructors are private, so Clone returns that
 * same instance. Its value strings are always empty, Encode yields default(T), and remote value
 * updates are dropped.
 */
using System;
using Cylavel.Common;
using Cylavel.Tags.Serializer;
namespace Cylavel.Tags
{
    public sealed class TagNull : Tag
    {
        public new const string Label = "TagNull";
        public new const int DataSize = 1;
        private Properties m_props;
        private static TagNull _instance;

        static TagNull()
        {
            _instance = new TagNull();
        }
        public static TagNull Instance { get { return _instance; } }

        private TagNull() : this(new Properties()) { }
        private TagNull(Properties p) : base("TagNull", p) { this.m_props = p; }
        public override string TagType { get { return Label; } }
        public override string ValueStr { get { return string.Empty; } set { } }
        public override string DefaultValueStr { get { return string.Empty; } set { } }
        public override object Clone()
        {
            return _instance;
        }

        public override T Encode<T>(ITagEncoder<T> encoder) { return default(T); }
        public override void RemotingServerSetValue(bool isValid, string value, DateTime lastModified) { }
        public override void RemotingClientSetValue(bool isValid, string value, DateTime lastModified) { }

        /// <summary>
        /// Returns a new Properties object built from the placeholder's own.
        /// </summary>
        public override ITagProperties GetProperties()
        {
            return new Properties(this.m_props);
        }

        /// <summary>
        /// Left empty, without calling the base implementation.
        /// </summary>
        protected override void SubEvt_OnScanInitialize(DateTime now, bool useDefault)
        {
        }

        #region Nested Classes (TagNull Properties)
        public new class Properties : Tag.Properties
        {
            public Properties() { }
            public Properties(Properties rhs) : base(rhs) { }
        }
        #endregion
    }
}
