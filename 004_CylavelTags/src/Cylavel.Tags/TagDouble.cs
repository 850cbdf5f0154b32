using System;
using Cylavel.Common;
using Cylavel.Tags.EU;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags
{
    /// <summary>
    /// Tag holding a double. The HMI text uses the .NET numeric format "N" plus Precision, so
    /// Precision 3 gives "N3" and 1234.5 shows as "1,234.500" under a culture that groups with
    /// commas.
    /// </summary>
    public class TagDouble : TagNumeric<double>
    {
        public new const string Label = "TagDouble";
        public new const int DataSize = 12;
        public const int DefaultHmiPrecision = 3;

        #region 생성자, 소멸자

        /// <summary>
        /// 기본 생성자
        /// </summary>
        public TagDouble() : this(string.Empty) { }
        public TagDouble(string name) : this(name, new Properties()) { }
        /// <summary>
        /// The format is built once here from the properties, so every later change to Precision
        /// must rebuild num_format as well.
        /// </summary>
        public TagDouble(string name, Properties p) : base(name, p) { this.m_props = p; num_format = "N" + this.m_props.Precision; }

        #endregion
        #region ITag Members

        public override string TagType { get { return Label; } }
        public string HmiValueFormat { get { return num_format; } }

        #endregion
        #region	Public 멤버

        /// <summary>
        /// Hmi에서 Value를 출력하기 위한 문자열 형식으로 출력할 때 사용하는 소수의 자리수
        /// </summary>
        public int HmiPrecision
        {
            get { return m_props.Precision; }
            set
            {
                // Only a real change updates the format and raises a notification. Setting the
                // same precision again is silent.
                if( m_props.Precision != value)
                {
                    m_props.Precision = value;
                    // Keeps num_format in step with Precision. Without this line, HMI strings
                    // would keep the old number of decimals.
                    this.num_format = "N" + m_props.Precision;
                    this.NotifyTagPropertyChanged("HmiPrecision", value.ToString());
                }
            }
        }


        public override double ValueAsDouble { get { return this.Value; } }
        public override string HmiValueStr { get { return this.ConvertToHmiString(this.Value); } }
        
        public override T Encode<T>(ITagEncoder<T> encoder) { return encoder.Encode(this); }
        public void Inc() { LogicValue += 1; }
        public void Reset() { LogicValue = 0; }
        /// <summary>
        /// When IsValueValid is false the placeholder "-----" is returned, whatever v holds.
        /// </summary>
        public override string ConvertToHmiString(double v) { return IsValueValid ? v.ToString(this.num_format) : "-----"; }
        public override double ToDouble(double v) { return v; }
        public override double FromDouble(double v) { return v; }

        #endregion
        #region ICloneable Members

        public override object Clone()
        {
            // The constructor resolves EuTag before TagsManager is assigned. Re-applying EuTag
            // after the assignment rebuilds the EU binding against the copied manager.
            TagDouble tag = new TagDouble(this.Name, new Properties(this.m_props));
            tag.TagID = this.TagID;
            tag.Value = this.Value;
            tag.TagsManager = this.TagsManager;
            tag.Sub_SetProperty("EuTag", this.m_props.EuTag);
            return tag;
        }

        #endregion
        #region ITagSetProperty Members

        /// <summary>
        /// 현재 Tag의 속성 정보 값을 구한다.
        /// </summary>
        /// <returns>속성값을 복제하여 리턴</returns>
        public override ITagProperties GetProperties()
        {
            return new TagDouble.Properties(m_props);
        }

        /// <summary>
        /// Tag에 Properties 정보를 초기화 시킨다.
        /// </summary>
        public override void InitializeProperties(Tag.Properties p)
        {
            // The finally block makes base initialisation and the format refresh run even if the
            // cast in Initialize throws.
            try
            {
                m_props.Initialize(p);
            }
            finally
            {
                base.InitializeProperties(p);
                num_format = "N" + m_props.Precision;
            }
        }
        #endregion
        #region	Protected 멤버

        /// <summary>
        /// 입력된 문자열을 T 형식으로 파싱하여 리턴한다
        /// </summary>
        /// <param name="s">입력된 문자열</param>
        /// <returns>T 값</returns>
        public override double ParseValue(string s)
        {
            // Parses with the current culture and throws on null, empty or non-numeric text.
            return double.Parse(s);
        }

        /// <summary>
        /// Double 값을 현재 customNumericTag 형식(int, short, uint ...)으로 값을 변환한다.
        /// </summary>
        /// <param name="val">Eu 표현 값</param>
        /// <returns>현재 Tag 형식으로 변환된 값</returns>
        protected override double SubFromDouble(double val)
        {
            return val;
        }

        /// <summary>
        /// 현재 customNumericTag 값을 Double 형식(with Precision)으로 값을 변환한다.
        /// </summary>
        /// <param name="val">Tag 값</param>
        /// <returns>Eu 표현 값</returns>
        protected override double SubToDouble(double val)
        {
            return val;
        }

        /// <summary>
        /// Tag의 속성값을 설정한다.
        /// </summary>
        /// <param name="property">Tag의 속성명</param>
        /// <param name="value">Tag의 속성 값</param>
        /// <returns>처리된 결과</returns>
        protected override bool Sub_SetProperty(string property, string value)
        {
            switch (property.ToLower())
            {
                // The name is matched in lower case. int.Parse throws on non-integer text. Going
                // through the setter updates the format and notifies.
                case "hmiprecision": HmiPrecision = int.Parse(value); break;
                default: return base.Sub_SetProperty(property, value);
            }
            return true;
        }

        #endregion
        private Properties m_props;
        private string num_format;

        #region Nested Classes (TagDouble Properties)
        /// <summary>
        /// TagDouble Tag에 대한 속성클래스
        /// </summary>
        public new class Properties : TagNumeric<double>.Properties
        {
            public int Precision = DefaultHmiPrecision;
            
            public Properties()
            {
                // A new tag accepts the full double range as both raw and EU bounds.
                RawMin = double.MinValue;
                RawMax = double.MaxValue;
                EuMin = double.MinValue;
                EuMax = double.MaxValue;
            }
            /// <summary>
            /// The base copy constructor calls the virtual Initialize, which dispatches to the
            /// override below, so Precision is copied too.
            /// </summary>
            public Properties(Properties rhs) : base(rhs) { }
            public override void Initialize(ITagProperties p)
            {
                // Throws InvalidCastException unless p is a TagDouble.Properties.
                var prop = (Properties)p;
                this.Precision = prop.Precision;
                base.Initialize(p);
            }
        }
        #endregion
    }
}
