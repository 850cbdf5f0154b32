using System;
using System.Globalization;
using Cylavel.Common;
using Cylavel.Tags.EU;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags
{
    /// <summary>
    /// Tag holding an int, with helpers to show and parse the value as hexadecimal.
    /// </summary>
    public class TagInt : TagNumeric<int>
    {
        public new const string Label = "TagInt";
        public new const int DataSize = 8;
        public const string TagHexGroup = "HEX";
        #region 생성자, 소멸자

        /// <summary>
        /// 기본 생성자
        /// </summary>
        public TagInt() : this(string.Empty) { }
        public TagInt(string name) : this(name, new Properties()) { }
        public TagInt(string name, Properties p) : base(name, p) { this.m_props = p; }

        #endregion
        #region ITag Members

        public override string TagType { get { return Label; } }

        #endregion
        #region	Public 멤버

        public override double ValueAsDouble { get { return this.Value; } }
        /// <summary>
        /// Upper-case hex padded to at least 4 digits: 255 gives "00FF" and 70000 gives "11170".
        /// Negative values show their 32-bit pattern, so -1 gives "FFFFFFFF".
        /// </summary>
        public static string ToHex(int v) { return v.ToString("X4"); }
        /// <summary>
        /// Accepts surrounding whitespace but no "0x" prefix. "00FF" gives 255 and "FFFFFFFF" gives
        /// -1.
        /// </summary>
        public static int FromHex(string s) { return int.Parse(s, NumberStyles.AllowHexSpecifier | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite); }
        public override double ToDouble(int v) { return v; }
        /// <summary>
        /// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2. NaN or values outside the
        /// int range give an unspecified result in an unchecked context.
        /// </summary>
        public override int FromDouble(double v) { return (int)v; }
        
        public override T Encode<T>(ITagEncoder<T> encoder) { return encoder.Encode(this); }
        public void Inc() { LogicValue += 1; }
        public void Reset() { LogicValue = 0; }

        #endregion
        #region ICloneable Members

        public override object Clone()
        {
            return new TagInt(this.Name, new TagInt.Properties(this.m_props))
            {
                TagID = this.TagID,
                Value = this.Value
            };
        }
        #endregion
        #region ITagSetProperty Members

        /// <summary>
        /// 현재 Tag의 속성 정보 값을 구한다.
        /// </summary>
        /// <returns>속성값을 복제하여 리턴</returns>
        public override ITagProperties GetProperties()
        {
            return new TagInt.Properties(this.m_props);
        }

        /// <summary>
        /// Tag에 Properties 정보를 초기화 시킨다.
        /// </summary>
        public override void InitializeProperties(Tag.Properties p)
        {
            try
            {
                m_props.Initialize(p);
            }
            finally
            {
                base.InitializeProperties(p);
            }
        }
        #endregion
        #region	Protected 멤버

        /// <summary>
        /// 입력된 문자열을 T 형식으로 파싱하여 리턴한다
        /// </summary>
        /// <param name="s">입력된 문자열</param>
        /// <returns>T 값</returns>
        public override int ParseValue(string s)
        {
            // Culture-sensitive. Throws FormatException or OverflowException on bad input.
            return int.Parse(s);
        }

        /// <summary>
        /// Double 값을 현재 customNumericTag 형식(int, short, uint ...)으로 값을 변환한다.
        /// </summary>
        /// <param name="val">Eu 표현 값</param>
        /// <returns>현재 Tag 형식으로 변환된 값</returns>
        protected override int SubFromDouble(double val)
        {
            return (int)val;
        }

        /// <summary>
        /// 현재 customNumericTag 값을 Double 형식(with Precision)으로 값을 변환한다.
        /// </summary>
        /// <param name="val">Tag 값</param>
        /// <returns>Eu 표현 값</returns>
        protected override double SubToDouble(int val)
        {
            return (double)val;
        }

        #endregion
        private Properties m_props;

        #region Nested Classes (TagInt Properties)
        /// <summary>
        /// TagInt Tag에 대한 속성 클래스
        /// </summary>
        public new class Properties : TagNumeric<int>.Properties
        {
            public Properties()
            {
                 // A new tag accepts the full int range as raw and EU bounds.
                 RawMin = int.MinValue;
                 RawMax = int.MaxValue;
                 EuMin = int.MinValue;
                 EuMax = int.MaxValue;
            }
            public Properties(Properties rhs) : base(rhs) { }
        }
        #endregion
    }
}
