/*
 * Gives numeric tags a raw range, an engineering-unit (EU) range and an optional EU tag name, all
 * stored in the nested Properties object, plus an EU representation object built from them.
 * Subclasses supply parsing and the conversions to and from double. initEuTag rebuilds the EU
 * object at construction, when the eutag property is set, and at every scan start. It binds to the
 * named tag only when a TagsManager is present; otherwise a default EU object is used.
 */
using System;
using Cylavel.Common;
using Cylavel.Tags.EU;

namespace Cylavel.Tags
{
    public abstract class TagNumeric<T> : TagTemplate<T>, ITagNumeric<T>
        where T : struct, IComparable<T>
    {
        #region Private Field

        /// <summary>
        /// Tag의 EU 표현 객체
        /// </summary>
        private IEuValue<T> m_eu = null;

        #endregion
        #region 생성자, 소멸자

        public TagNumeric(string name, Properties p)
            : base(name, p)
        {
            m_props = p;
            // If no TagsManager is set yet when this runs, the default EU object is used until
            // scan initialization or an eutag property rebuilds it.
            initEuTag(m_props.EuTag);
        }

        #endregion
        #region	ITagNumeric 멤버

        /// <summary>
        /// Tag 값의 EU 표현 방식. 각 Tag를 각자의 단위에 따른 값으로 표현 되도록 한다.
        /// </summary>
        public ITagNumericValue<T> EU { get { return m_eu; } }

        /// <summary>
        /// Tag EU 표현에 대한 Raw Value 최소값 (단위->도,초,억,만,천,%,온오프..)
        /// </summary>
        public T RawMin
        {
            get { return m_props.RawMin; }
            set
            {
                // Each range setter stores and notifies only when CompareTo reports a change, so
                // writing the current value raises no notification.
                if (m_props.RawMin.CompareTo(value) != 0)
                {
                    m_props.RawMin = value;
                    this.NotifyTagPropertyChanged("RawMin", value.ToString());
                }
            }
        }

        /// <summary>
        /// Tag EU 표현에 대한 Raw Value 최대값 (단위->도,초,억,만,천,%,온오프..)
        /// </summary>
        public T RawMax
        {
            get { return m_props.RawMax; }
            set
            {
                if (m_props.RawMax.CompareTo(value) != 0)
                {
                    m_props.RawMax = value;
                    this.NotifyTagPropertyChanged("RawMax", value.ToString());
                }
            }
        }

        /// <summary>
        /// Tag EU 표현에 대한 EU 최소값 (단위를 적용하여 변환)
        /// </summary>
        public T EuMin
        {
            get { return m_props.EuMin; }
            set
            {
                if (m_props.EuMin.CompareTo(value) != 0)
                {
                    m_props.EuMin = value;
                    this.NotifyTagPropertyChanged("EuMin", value.ToString());
                }
            }
        }

        /// <summary>
        /// Tag EU 표현에 대한 EU 최대값 (단위를 적용하여 변환)
        /// </summary>
        public T EuMax
        {
            get { return m_props.EuMax; }
            set
            {
                if (m_props.EuMax.CompareTo(value) != 0)
                {
                    m_props.EuMax = value;
                    this.NotifyTagPropertyChanged("EuMax", value.ToString());
                }
            }
        }

        #endregion
        #region	Public 멤버


        /// <summary>
        /// Tag에 Properties 정보를 초기화 시킨다.
        /// </summary>
        public override void InitializeProperties(Tag.Properties p)
        {
            // try/finally runs the base initialization even if the cast in Properties.Initialize
            // throws; the exception still reaches the caller.
            try
            {
                m_props.Initialize(p);
            }
            finally
            {
                base.InitializeProperties(p);
            }
        }

        /// <summary>
        /// Subclasses supply these conversions; for example, TagInt's FromDouble casts 2.7 to 2 and
        /// drops the fraction.
        /// </summary>
        public abstract double ToDouble(T v);
        public abstract T FromDouble(double v);

        #endregion
        #region	Protected 멤버

        protected abstract double SubToDouble(T val);
        protected abstract T SubFromDouble(double val);

        /// <summary>
        /// Tag의 속성값을 설정한다.
        /// </summary>
        /// <param name="property">Tag의 속성명</param>
        /// <param name="value">Tag의 속성 값</param>
        /// <returns>처리된 결과</returns>
        protected override bool Sub_SetProperty(string property, string value)
        {
            // Names are matched case-insensitively through ToLower; range values are parsed by the
            // subclass's ParseValue, whose exceptions propagate, and unknown names go to the base
            // class.
            switch (property.ToLower())
            {
                case "rawmin": RawMin = this.ParseValue(value); break;
                case "rawmax": RawMax = this.ParseValue(value); break;
                case "eumin": EuMin = this.ParseValue(value); break;
                case "eumax": EuMax = this.ParseValue(value); break;
                // The name is stored before initEuTag, so later scan initializations rebind to the
                // same EU tag.
                case "eutag": m_props.EuTag = value; this.initEuTag(value); break;
                default: return base.Sub_SetProperty(property, value);
            }
            return true;
        }
        
        
        /// <summary>
        /// 현재 Tag가 Scan 작업을 시작할 때 호출되므로 Tag의 초기 정보를 업데이트 시켜야 한다.
        /// </summary>
        protected override void SubEvt_OnScanInitialize(DateTime now, bool useDefault)
        {
            // Rebinding at each scan start lets a tag created before its TagsManager was set pick
            // up its EU tag; the base initialization runs in finally even if rebinding throws.
            try
            {
                this.initEuTag(m_props.EuTag);
            }
            finally
            {
                base.SubEvt_OnScanInitialize(now, useDefault);
            }
        }

        #endregion
        #region Private 함수

        private void initEuTag(string euTagName)
        {
            if (this.TagsManager == null || string.IsNullOrEmpty(euTagName))
            {
                this.m_eu = new DefaultEuValue<T>(this);
                return;
            }

            try
            {
                // The previous EU object is disposed before the named one replaces it; any
                // exception here, including a failed cast to IDisposable or a failing EuTagValue
                // constructor, falls back to the default EU object.
                if (null != m_eu)
                {
                    ((IDisposable)m_eu).Dispose();
                    m_eu = null;
                }
                m_eu = new EuTagValue<T>(this, euTagName);
            }
            catch (System.Exception)
            {
                this.m_eu = new DefaultEuValue<T>(this);
            }
        }

        #endregion
        private Properties m_props = null;

        #region Nested Classes (ITagNumeric<T> Properties)
        /// <summary>
        /// Tag에 대한 속성
        /// </summary>
        public new class Properties : TagTemplate<T>.Properties
        {
            /// <summary>
            /// Fields start at default(T), which is zero for numeric types; subclass Properties
            /// constructors widen the ranges, as TagInt does with int.MinValue and int.MaxValue.
            /// </summary>
            public T RawMin = default(T);
            public T RawMax = default(T);
            public T EuMin = default(T);
            public T EuMax = default(T);
            public string EuTag = string.Empty;
            
            public Properties() { }
            /// <summary>
            /// The copy constructor reuses Initialize, which copies the four range values and the
            /// EU tag name before the base class copies its part; Initialize throws
            /// InvalidCastException for any other properties type.
            /// </summary>
            public Properties(Properties rhs) : base(rhs) { this.Initialize(rhs); }
            public override void Initialize(ITagProperties p)
            {
                var prop = (Properties)p;

                this.RawMin = prop.RawMin;
                this.RawMax = prop.RawMax;
                this.EuMin = prop.EuMin;
                this.EuMax = prop.EuMax;
                this.EuTag = prop.EuTag;

                base.Initialize(p);
            }
        }
        #endregion
    }
}
