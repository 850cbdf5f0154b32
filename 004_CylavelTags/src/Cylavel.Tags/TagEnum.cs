/*
 * Models a tag whose value is one item from a named set of EnumItem entries. The nested Properties
 * object keeps the items in a dictionary keyed by item name and resolves the Default item whenever
 * the set is replaced. ParseValue goes through ParseEnum, so it accepts only registered names or
 * the string form of EnumItem.Empty. Clone and GetProperties build new Properties objects, so each
 * copy gets its own dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cylavel.Common;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags
{
    public class TagEnum : TagTemplate<EnumItem>
    {
        public new const string Label = "TagEnum";
        public new const int DataSize = 100;

        #region 생성자, 소멸자

        public TagEnum() : this(string.Empty) { }
        public TagEnum(string name) : this(name, new Properties()) { }
        /// <summary>
        /// Assigning p.Enums back through the Enums setter rebuilds the dictionary from the item
        /// list and resolves Default against it; a null or empty list leaves both unchanged.
        /// </summary>
        public TagEnum(string name, Properties p) : base(name, p) { this.m_props = p; this.Enums = p.Enums; }

        #endregion

        public override string TagType { get { return Label; } }
        public override T Encode<T>(ITagEncoder<T> encoder) { return encoder.Encode(this); }
        /// <summary>
        /// The getter returns a fresh list on each call, so adding to that list does not change the
        /// tag; assign a whole list to replace the items.
        /// </summary>
        public IList<EnumItem> Enums { get { return this.m_props.Enums; } set { this.m_props.Enums = value; } }

        #region ICloneable Members

        public override object Clone()
        {
            return new TagEnum(this.Name, new TagEnum.Properties(this.m_props))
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
            return new TagEnum.Properties(this.m_props);
        }

        /// <summary>
        /// Tag에 Properties 정보를 초기화 시킨다.
        /// </summary>
        public override void InitializeProperties(Tag.Properties p)
        {
            // try/finally makes the base initialization run even when the cast inside Initialize
            // fails; the exception still reaches the caller.
            try
            {
                m_props.Initialize(p);
            }
            finally
            {
                base.InitializeProperties(p);
            }
        }

        public override EnumItem ParseValue(string s)
        {
            return m_props.ParseEnum(s);
        }
        #endregion

        #region Nested Classes (TagEnum Properties)
        public new class Properties : TagTemplate<EnumItem>.Properties
        {
            private Dictionary<string, EnumItem> enums = new Dictionary<string, EnumItem>();

            public Properties()
            {
                this.Default = EnumItem.Empty;
            }
            public Properties(Properties rhs) : base(rhs)
            {
                this.Default = EnumItem.Empty;
                this.Initialize(rhs);
            }
            public override void Initialize(ITagProperties p)
            {
                var prop = (Properties)p;
                this.Enums = prop.Enums;
                base.Initialize(p);
            }
            public IList<EnumItem> Enums
            {
                get { return enums.Values.ToList(); }
                set
                {
                    // A null or empty list is ignored, so the existing items and Default stay as
                    // they were.
                    if (null != value && 0 < value.Count)
                    {
                        // 현재 Default 가 없으면 기본값을 설정
                        if (Default == null)
                        {
                            Default = EnumItem.Empty;
                        }

                        // 기존의 Enum값을 초기화시키고 설정값에 따라 재설정한다.
                        enums.Clear();

                        foreach (EnumItem item in value)
                        {
                            // Dictionary.Add throws on a duplicate name, and the items added
                            // before it stay in the dictionary.
                            enums.Add(item.Name, item);

                            // Default is matched by name and swapped for the new list's item of
                            // that name; for example, a Default named "Run" becomes the new list's
                            // "Run" item.
                            if (item.Name == Default.Name)
                            {
                                Default = item;
                            }
                        }
                        // 만약 기본값이 인식되지 않았으면 첫번째 값을 Default로 설정한다.
                        if (Default == EnumItem.Empty)
                        {
                            // When no name matched, the first item the dictionary yields becomes
                            // Default.
                            Default = enums.Values.First();
                        }

                    }
                }
            }


            /// <summary>
            /// Returns the registered item for a name; the string form of EnumItem.Empty maps to
            /// EnumItem.Empty, and any other unknown string throws an ArgumentException that names
            /// the tag and the value.
            /// </summary>
            public EnumItem ParseEnum(string s)
            {
                // 해당 값이 등록되었는지 검사
                if (enums.Keys.Contains(s))
                {
                    return enums[s];
                }
                else
                {
                    if (s != EnumItem.Empty.ToString())
                    {
                        string verr = String.Format("Unknown EnumItem Value => Tag:{0}, Value:{1}", this.Name, s);
                        throw new ArgumentException(verr);
                    }
                    else
                    {
                        return EnumItem.Empty;
                    }
                }
            }
        }
        #endregion
        private Properties m_props;
    }
}
