/*
 * Generic base for single-valued tags of a comparable type T. It holds the current value under a
 * lock, keeps the default and validity in a Properties object, and turns writes into change and
 * update events. Local writes go through Value: it throws on read-only tags, forwards remote tags
 * to the client event, and otherwise stamps LastUpdated and fires events. Remoting writes arrive
 * as text through the two Remoting*SetValue methods. Derived tags supply ParseValue and pass one
 * Properties object up the constructor chain, so each layer keeps its own typed reference to it.
 */
using System;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags
{
    #region TagTemplate<T>
    public abstract class TagTemplate<T> : Tag, Common.ITag<T> where T: IComparable<T>
    {
        #region TagTemplate<T>..ctr

        private TagTemplate<T>.Properties m_props;
        private T m_Value;

        public TagTemplate(string name, TagTemplate<T>.Properties p)
            : base(name, p)
        {
            m_props = p;
            // The starting value is the default. For string that stays null unless the derived
            // properties set one.
            m_Value = this.m_props.Default;
        }

        #endregion // TagTemplate<T>..ctr

        #region Tag Properties

        /// <summary>
        /// Override to get resulting type
        /// </summary>
        public override string ValueStr
        {
            get { return this.Value.ToString(); }
            // Parses with the derived ParseValue, then writes through Value with all its checks
            // and events.
            set { Value = ParseValue(value); }
        }

        public override string DefaultValueStr
        {
            get { return this.DefaultValue.ToString(); }
            set { DefaultValue = ParseValue(value); }
        }

        public abstract T ParseValue(string s);


        public T DefaultValue
        {
            get { return this.m_props.Default; }
            set
            {
                if (this.m_props.Default.CompareTo(value) != 0)
                {
                    this.m_props.Default = value;
                    NotifyTagPropertyChanged("DefaultValue", value.ToString());
                }
            }
        }
     

        /// <summary>
        /// Guards m_Value. The remoting methods also hold it while they set LastUpdated and
        /// IsValueValid.
        /// </summary>
        private object m_valueLock = new object();
        public T Value
        {
            get
            {
                lock (m_valueLock) { return this.m_Value; }
            }
            set
            {
                #region Error Checks

                if (IsReadOnly)
                {
                    throw new Exception("Tag is read only!");
                }

                #endregion

                if (IsRemote)
                {
                    // Remote tags keep no local copy. The value is handed on as text with the
                    // local time, and the setter returns before any local events.
                    FireEvent_OnClientTagValueUpdate(
                        value.ToString(),
                        DateTime.Now);
                    return;
                }
                // LastUpdated moves and OnTagValueUpdate fires on every local write, even an
                // unchanged one. OnTagValueChange fires only when CompareTo reports a difference.
                this.LastUpdated = System.DateTime.Now;

                if (this.m_Value.CompareTo(value) != 0)
                {
                    lock (m_valueLock) { this.m_Value = value; }
                    FireEvent_OnTagValueChange();
                }
                FireEvent_OnTagValueUpdate();
            }
        }

        public T LogicValue
        {
            get { return Value; }
            set { Value = value; }
        }

        public virtual string ConvertToHmiString(T v)
        {
            return v.ToString();
        }

        #endregion // Tag Properties

        #region Tag Events

        /// <summary>
        /// Called when Remoting server sets value
        /// </summary>
        public override void RemotingServerSetValue(bool isValid, string valueStr, DateTime lastUpdated)
        {
            #region As Is
            
            T oldValue;
            T newValue;
            DateTime oldLastUpdated;
            DateTime newLastUpdated;
            bool wasValid;
            bool validChanged;

            // Old and new state are read and written together under the lock, and events fire
            // after it is released. If ParseValue throws, nothing is changed and no events fire.
            lock (m_valueLock)
            {
                // Store old value
                oldValue = this.m_Value;

                // Store old last updated
                oldLastUpdated = this.LastUpdated;

                // Store old valid
                wasValid = this.m_props.IsValueValid;

                // Convert valueStr to type T and set value
                newValue = this.m_Value = this.ParseValue(valueStr);

                // Set LastUpdated
                newLastUpdated = this.LastUpdated = lastUpdated;

                // Set is valid
                validChanged = this.m_props.IsValueValid = isValid;
            }

            // Check: Value has changed
            if (oldValue.CompareTo(newValue) != 0 || wasValid != validChanged)
            {
                // validChanged holds the new validity, so this branch also runs when only validity
                // flips. Example: stored 5 valid at t1 and received "5" valid at t2 gives only an
                // update; "6" gives change then update; same value, validity and time gives none.
                FireEvent_OnTagValueChange();
                FireEvent_OnTagValueUpdate();
            }
            // Check: just a timeupdate
            else if (oldLastUpdated != newLastUpdated)
            {
                FireEvent_OnTagValueUpdate();
            }

            #endregion
        }

        /// <summary>
        /// Called when remoting client sets value
        /// </summary>
        public override void RemotingClientSetValue(bool isValid, string valueStr, DateTime lastUpdated)
        {
            #region As Is

            // Same steps and event rules as RemotingServerSetValue.
            T oldValue;
            T newValue;
            DateTime oldLastUpdated;
            DateTime newLastUpdated;
            bool wasValid;
            bool validChanged;

            lock (m_valueLock)
            {
                // Store old value
                oldValue = this.m_Value;

                // Store old last updated
                oldLastUpdated = this.LastUpdated;

                // Store old valid
                wasValid = this.m_props.IsValueValid;

                // Convert valueStr to type T and set value
                newValue = this.m_Value = this.ParseValue(valueStr);

                // Set LastUpdated
                newLastUpdated = this.LastUpdated = lastUpdated;

                // Set is valid
                validChanged = this.m_props.IsValueValid = isValid;
            }

            // Check: Value has changed
            if (oldValue.CompareTo(newValue) != 0 || wasValid != validChanged)
            {
                FireEvent_OnTagValueChange();
                FireEvent_OnTagValueUpdate();
            }
            // Check: just a timeupdate
            else if (oldLastUpdated != newLastUpdated)
            {
                FireEvent_OnTagValueUpdate();
            }
            
            #endregion
        }

        #endregion // Tag Events

        #region Tag Methods

        public override void InitializeProperties(Tag.Properties p)
        {
            // Dispatches to the Initialize of the runtime Properties type, so derived fields are
            // copied as well.
            m_props.Initialize(p);
        }
        
        protected override bool Sub_SetProperty(string property, string value)
        {
            // Lower-casing makes the match case-insensitive. "DefaultValue" text goes through
            // ParseValue and the DefaultValue setter, which notifies only on a change. Other names
            // go to the base, and its result is returned.
            switch (property.ToLower())
            {
                case "defaultvalue":
                    this.DefaultValueStr = value;
                    break;
                default:
                    return base.Sub_SetProperty(property, value);
            }
            return true;
        }
        protected override void SubEvt_OnScanInitialize(DateTime now, bool useDefault)
        {
            // Update value if not remote
            if (! this.IsRemote)
            {
                // For local tags, the value resets to the default when useDefault is set or the
                // tag is volatile; otherwise a non-volatile tag keeps its value. Validity becomes
                // true for non-native tags and for native non-volatile ones, and false for native
                // volatile ones. No events fire here.
                lock (m_valueLock)
                {
                    // Update current value to default
                    if (useDefault || !this.IsNonVolatile)
                    {
                        this.m_Value = this.DefaultValue;
                    }

                    // Update valid if not native tag
                    this.m_props.IsValueValid = (!this.IsNative || this.IsNonVolatile);
                }
            }
        }

        #endregion // Tag Methods

        #region Properties

        // Derived Properties
        public class Properties : Tag.Properties 
        {
            /// <summary>
            /// default(T) is false for bool, 0 for double and null for string.
            /// </summary>
            public T Default = default(T);

            public Properties() : base() { }
            /// <summary>
            /// Initialize is virtual, so this runs the most derived override and copies derived
            /// fields too.
            /// </summary>
            public Properties(TagTemplate<T>.Properties rhs) : base(rhs) { Initialize(rhs); }

            public override void Initialize(Cylavel.Common.ITagProperties p)
            {
                TagTemplate<T>.Properties rhs = (TagTemplate<T>.Properties)p;
                this.Default = rhs.Default;
                base.Initialize(p);
            }
        }

        #endregion // Properties
    }

    #endregion // TagTemplate<T>
}
