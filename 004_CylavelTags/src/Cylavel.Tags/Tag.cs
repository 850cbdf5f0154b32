/*
 * Base for every tag kind, holding the shared descriptive state in a Properties object and
 * exposing it through setters that raise a property event only when a value really changes. A
 * property change on a remote tag goes to the client property event, and on a local tag to the
 * server property event. Value validity follows the same split. Subclasses supply the value text,
 * cloning, encoding, remote value setting and scan start, and extend SetProperty through
 * Sub_SetProperty. Labels and descriptions are looked up through the Localizer on first read and
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cylavel.Common;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags
{
    /// <summary>
    /// Base class for all tags
    /// </summary>
    public abstract class Tag : DisposableBase, ITag, ICloneable
    {
        /// <summary>
        /// This is the Group string split on commas, rebuilt whenever Group is assigned. The pieces
        /// are not trimmed.
        /// </summary>
        private List<string> m_groups;

        /// <summary>
        /// This is the object passed in by the constructor. Every descriptive property reads and
        /// writes it directly, so a caller that still holds that Properties object sees the
        /// changes.
        /// </summary>
        private Properties m_props;

        // event handlers
        private event EventHandler<TagEventArgs> m_onTagValueUpdate;
        /// <summary>
        /// Event that can be used to determine when a tag has been updated.  Unlike 
        /// OnTagValueChange this is event is fired even if the new value is identical to the old.
        /// </summary>
        public event EventHandler<TagEventArgs> OnTagValueUpdate
        {
            // Each accessor combines or removes under a lock on this tag, so handlers may be added
            // from several threads. The private field is what the FireEvent_ helpers invoke.
            add { lock (this) { m_onTagValueUpdate = (EventHandler<TagEventArgs>)Delegate.Combine(m_onTagValueUpdate, value); } }
            remove { lock (this) { m_onTagValueUpdate = (EventHandler<TagEventArgs>)Delegate.Remove(m_onTagValueUpdate, value); } }
        }

        /// <summary>
        /// Event that is fired When the tag's value is changed. 
        /// </summary>
        private event EventHandler<TagEventArgs> m_onTagValueChange;
        public event EventHandler<TagEventArgs> OnTagValueChange
        {
            add { lock (this) { m_onTagValueChange = (EventHandler<TagEventArgs>)Delegate.Combine(m_onTagValueChange, value); } }
            remove { lock (this) { m_onTagValueChange = (EventHandler<TagEventArgs>)Delegate.Remove(m_onTagValueChange, value); } }
        }
        
        /// <summary>
        /// Event to update client tag members
        /// </summary>
        private event EventHandler<TagValueArgs> m_onClientTagValueUpdate;
        public event EventHandler<TagValueArgs> OnClientTagValueUpdate
        {
            add { lock (this) { m_onClientTagValueUpdate = (EventHandler<TagValueArgs>)Delegate.Combine(m_onClientTagValueUpdate, value); } }
            remove { lock (this) { m_onClientTagValueUpdate = (EventHandler<TagValueArgs>)Delegate.Remove(m_onClientTagValueUpdate, value); } }
        }

        
        /// <summary>
        /// Event for when a tag property is changed on server side
        /// </summary>
        private event EventHandler<PropertyEventArgs> m_onTagPropertyUpdate;
        public event EventHandler<PropertyEventArgs> OnTagPropertyUpdate
        {
            add { lock (this) { m_onTagPropertyUpdate = (EventHandler<PropertyEventArgs>)Delegate.Combine(m_onTagPropertyUpdate, value); } }
            remove { lock (this) { m_onTagPropertyUpdate = (EventHandler<PropertyEventArgs>)Delegate.Remove(m_onTagPropertyUpdate, value); } }
        }

        /// <summary>
        /// Event for when a tag property is changed on client side
        /// </summary>
        private event EventHandler<PropertyEventArgs> m_onClientTagPropertyUpdate;
        public event EventHandler<PropertyEventArgs> OnClientTagPropertyUpdate
        {
            add { lock (this) { m_onClientTagPropertyUpdate = (EventHandler<PropertyEventArgs>)Delegate.Combine(m_onClientTagPropertyUpdate, value); } }
            remove { lock (this) { m_onClientTagPropertyUpdate = (EventHandler<PropertyEventArgs>)Delegate.Remove(m_onClientTagPropertyUpdate, value); } }
        }

        /// <summary>
        /// Invocation lists of the tag's events (reported by TaskTagEventDebugger).
        /// </summary>
        public Delegate[] TagValueUpdateDelegate { get { return m_onTagValueUpdate?.GetInvocationList(); } }
        /// <summary>
        /// Each returns null when nothing is subscribed, because of the null-conditional call.
        /// </summary>
        public Delegate[] TagValueChangeDelegate { get { return m_onTagValueChange?.GetInvocationList(); } }
        public Delegate[] TagPropertyUpdateDelegate { get { return m_onTagPropertyUpdate?.GetInvocationList(); } }

        public static class Default
        {
            /// <summary>
            /// This is the TagID of a tag until an ID is assigned to it.
            /// </summary>
            public static readonly int IdUndef = -1;
        }
        
        /// <summary>
        /// Tags should not be created directly. Tags must be created using the TagsManager
        /// </summary>
        public Tag(string name, Properties p)
        {
            // A new tag starts as local and not owned, and IsReadOnly depends on both of these
            // flags.
            IsRemote = false;
            IsOwner = false;            // Assume importing a tag from external file, implies foreign tag
            m_props = p;
            m_props.Name = name;
            if (String.IsNullOrEmpty(p.HmiLabel))
            {
                // The label falls back to the tag name when the properties carry none.
                m_props.HmiLabel = name;
            }
            if (String.IsNullOrEmpty(m_props.Group))
            {
                m_groups = new List<string>();
            }
            else
            {
                // For example, Group "CFG,ALARM" becomes ["CFG","ALARM"], while "CFG, CFG2" gives
                // " CFG2" with a leading space.
                m_groups = new List<string>(m_props.Group.Split(new char[]{','}));
            }
        }

        
        /// <summary>
        /// The instance of tags manager that owns this tag. Cannot be null.
        /// </summary>
        public ITagsManager TagsManager { get; set; }

        /// <summary>
        /// Whether the tag originaed in TagsManager from a tool instance
        /// </summary>
        public bool IsToolMode { get; set; }

        
        private int m_TagID = Default.IdUndef;
        /// <summary>
        /// Each tags ID is unique within the tag manager.
        /// </summary>
        public int TagID
        {
            set
            {
                // Only a real change raises the property event. Assigning the same ID is silent.
                if (m_TagID != value)
                {
                    m_TagID = value;
                    NotifyTagPropertyChanged("TagID", m_TagID.ToString());
                }
            }
            get
            {
                return m_TagID;
            }
        }

         /// <summary>
        /// Each tags name is unique within the tag manager.
        /// </summary>
        public string Name
        {
            get
            {
                return m_props.Name;
            }
            set
            {
                if (m_props.Name != value)
                {
                    m_props.Name = value;
                    NotifyTagPropertyChanged("Name", m_props.Name);
                    // This check reads the stored label, which the constructor already fills with
                    // the old name when it was empty. A rename therefore usually keeps the old
                    // label.
                    if (string.IsNullOrEmpty(m_props.HmiLabel))
                    {
                        HmiLabel = m_props.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Empty means the Localizer has not been asked yet. Once the getter or setter fills this
        /// field, later reads skip the lookup.
        /// </summary>
        private string m_HmiName = String.Empty;
        /// <summary>
        /// Human readable string
        /// </summary>
        public string HmiLabel
        {
            get
            {
                if (m_HmiName == String.Empty)
                {
                    string txt = null;
                    try
                    {
                        // The lookup key is "TAG_LABEL_" plus the tag name. Any exception from the
                        // Localizer is ignored, and the stored label is used.
                        txt = Localizer.GetString(string.Format("TAG_LABEL_{0}", Name));
                    }
                    catch
                    {
                    }

                    if (txt != null)
                    {
                        // A localized text replaces the stored label, so it also appears in
                        // GetProperties copies.
                        m_HmiName = m_props.HmiLabel = txt;
                    }
                    else
                    {
                        m_HmiName = m_props.HmiLabel;
                    }
                }
                return m_props.HmiLabel;
            }
            set
            {
                // Null or empty labels are ignored, so a tag always keeps some label.
                if (!String.IsNullOrEmpty(value) && m_props.HmiLabel != value)
                {
                    m_HmiName = m_props.HmiLabel = value;
                    NotifyTagPropertyChanged("HmiLabel", value);
                }
            }
        }

        /// <summary>
        /// Identify whether a tag belong to remote client or local server
        /// </summary>
        public bool IsRemote { get; set; }

        public bool IsOwner { get; set; }
        
        private string m_Description = String.Empty;
        public string Description
        {
            get
            {
                // This works like HmiLabel with the key "TAG_DESC_" plus the name. Unlike the
                // label, a Localizer exception here is not caught.
                if (m_Description == String.Empty)
                {
                    string txt = Localizer.GetString(string.Format("TAG_DESC_{0}", Name));
                    if (txt != null)
                    {
                        m_Description = m_props.Description = txt;
                    }
                    else
                    {
                        m_Description = m_props.Description;
                    }
                }
                return m_props.Description;
            }
            set
            {
                if (m_props.Description != value)
                {
                    m_Description = m_props.Description = value;
                    NotifyTagPropertyChanged("Description", value);
                }
            }
        }

        public string Group
        {
            get
            {
                return m_props.Group;
            }
            // This setter raises the property event even when the value is unchanged.
            set
            {
                m_props.Group = value;
                if (string.IsNullOrEmpty(m_props.Group))
                {
                    m_groups = new List<string>();
                }
                else
                {
                    m_groups = new List<string>(m_props.Group.Split(new char[]{','}));
                }
                NotifyTagPropertyChanged("Group", value);
            }
        }

        public IList<string> Groups
        {
            get
            {
                return m_groups;
            }
            set
            {
                // A list is written back by joining it with commas and going through Group, so the
                // split list and the event stay in step.
                Group = string.Join(",", value.ToArray());
            }
        }


        /// <summary>
        /// The getter returns the stored read-only flag itself, while the setter goes through
        /// IsReadOnly and its property event.
        /// </summary>
        public bool IsNative
        {
            get
            {
                return m_props.IsReadOnly;
            }
            set
            {
                IsReadOnly = value;
            }
        }

        private Nullable<bool> _isConfigLevel0 = null;
        /// <summary>
        /// The answer is cached on first read as whether Groups contains "CFG". The private setter
        /// is the only other way to change it.
        /// </summary>
        public bool IsConfigLevel0
        {
            get
            {
                if (_isConfigLevel0 == null)
                {
                    _isConfigLevel0 = Groups.Contains("CFG");
                }
                return _isConfigLevel0.Value;
            }
            private set
            {
                _isConfigLevel0 = value;
            }
        }
        

        private Nullable<bool> _isConfigLevel1 = null;
        public bool IsConfigLevel1 
        {
            get
            {
                if (_isConfigLevel1 == null)
                {
                    // Each level includes the one below it: a tag in "CFG" is also level 1 and
                    // level 2, and one in "CFG1" is level 1 and level 2 but not level 0.
                    _isConfigLevel1 = IsConfigLevel0 || Groups.Contains("CFG1");
                }
                return _isConfigLevel1.Value;
            }
            private set
            {
                _isConfigLevel1 = value;
            }
        }

        private Nullable<bool> _isConfigLevel2 = null;
        public bool IsConfigLevel2
        {
            get
            {
                if (_isConfigLevel2 == null)
                {
                    _isConfigLevel2 = IsConfigLevel1 || Groups.Contains("CFG2");
                }
                return _isConfigLevel2.Value;
            }
            private set
            {
                _isConfigLevel2 = value;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                // A tag from a tool instance reports the stored flag as it is, with none of the
                // ownership rules.
                if (IsToolMode)
                {
                    return this.m_props.IsReadOnly;
                }

                // The stored flag only takes effect for remote tags that are not owned. For
                // example, with the flag set, IsOwner false and IsRemote true the result is true,
                // while the same flag on a local tag gives false.
                if (this.m_props.IsReadOnly)
                {
                    // default every thing as read only, except...
                    if (IsOwner)
                    {
                        return false;       // always safe to change from an owning page
                    }
                    else if (!IsRemote)
                    {
                        return false;        // the local device is always happy to update it's own tags
                    }
                    else
                    {
                        // the remote data is reference only, not writable
                        return true;       
                    }
                }
                else
                {
                    // tag is not read only
                    return false;
                }
            }
            // The setter writes the stored flag, not the computed result of the getter.
            set
            {
                
                if (this.m_props.IsReadOnly != value)
                {
                    this.m_props.IsReadOnly = value;
                    NotifyTagPropertyChanged("IsReadOnly", value.ToString());
                }
            }
        }

        public bool CanDashboard
        {
            get
            {
                return m_props.CanDashboard;
            }
            set
            {
                if (m_props.CanDashboard != value)
                {
                    m_props.CanDashboard = value;
                    NotifyTagPropertyChanged("CanDashboard", value.ToString());
                }
            }
        }

        public bool IsDashboard
        {
            get
            {
                return m_props.IsDashboard;
            }
            set
            {
                if (m_props.IsDashboard != value)
                {
                    m_props.IsDashboard = value;
                    NotifyTagPropertyChanged("IsDashboard", value.ToString());
                }
            }
        }


        public bool IsVisible
        {
            get
            {
                return m_props.IsVisible;
            }
            set
            {
                if (m_props.IsVisible != value)
                {
                    m_props.IsVisible = value;
                    NotifyTagPropertyChanged("IsVisible", value.ToString());
                }
            }
        }



        public bool IsNetwork
        {
            get
            {
                return m_props.IsNetwork;
            }
            set
            {
                if (m_props.IsNetwork != value)
                {
                    m_props.IsNetwork = value;
                    NotifyTagPropertyChanged("IsNetwork", value.ToString());
                }
            }
        }

        public bool IsValueValid
        {
            get
            {
                return m_props.IsValueValid;
            }
            // A real change notifies either the client value event, for remote tags, or the local
            // change event. The update event then fires on every assignment, even an unchanged
            // one.
            set
            {
                if (m_props.IsValueValid != value)
                {
                    m_props.IsValueValid = value;
                    if (this.IsRemote)
                    {
                        FireEvent_OnClientTagValueUpdate(this.ValueStr, this.LastUpdated);
                    }
                    else
                    {
                        FireEvent_OnTagValueChange();
                    }
                }
                FireEvent_OnTagValueUpdate();
            }
        }

        public bool IsNonVolatile
        {
            get
            {
                return m_props.IsNonVolatile;
            }
            set
            {
                if (m_props.IsNonVolatile != value)
                {
                    m_props.IsNonVolatile = value;
                    NotifyTagPropertyChanged("IsNonVolatile", value.ToString());
                }
            }
        }

        public string Units
        {
            get
            {
                return m_props.Units;
            }
            set
            {
                if (m_props.Units != value)
                {
                    m_props.Units = value;
                    NotifyTagPropertyChanged("Units", value);
                }
            }
        }


        public abstract string TagType { get; }

        public abstract string ValueStr { get; set; }

        public abstract string DefaultValueStr { get; set; }

        /// <summary>
        /// An invalid value is shown as "-----" instead of the stored text.
        /// </summary>
        public virtual string HmiValueStr
        {
            get
            {
                if (IsValueValid)
                {
                    return ValueStr;
                }
                return "-----";
            }
            set
            {
                ValueStr = value;
            }
        }

        public System.DateTime LastUpdated { get; protected set; }

        public abstract object Clone();

        /// <summary>
        /// Non-numeric tags report 0 here unless a subclass overrides it.
        /// </summary>
        public virtual double ValueAsDouble
        {
            get
            {
                return 0;
            }
        }

        public abstract ITagProperties GetProperties();

        public virtual void InitializeProperties(Properties p)
        {
            // This copies the fields of p into the existing properties object, so the reference
            // shared with subclasses stays the same.
            this.m_props.Initialize(p);
        }

        public bool SetProperty(string property, string value)
        {
            // Matching ignores case. Boolean values go through Boolean.Parse, which accepts only
            // "true" or "false" in any case and throws otherwise. Names not listed here go to
            // Sub_SetProperty, whose result becomes the return value.
            switch (property.ToLower())
            {
                case "hmilabel":
                    HmiLabel = value;
                    break;
                case "description":
                    Description = value;
                    break;
                case "candashboard":
                    CanDashboard = Boolean.Parse(value);
                    break;
                case "units":
                    Units = value;
                    break;
                case "isreadonly":
                    IsReadOnly = Boolean.Parse(value);
                    break;
                case "group":
                    Group = value;
                    break;
                case "isnetwork":
                    IsNetwork = Boolean.Parse(value);
                    break;
                case "isdashboard":
                    IsDashboard = Boolean.Parse(value);
                    break;
                case "isvisible":
                    IsVisible = Boolean.Parse(value);
                    break;
                case "isvaluevalid":
                    IsValueValid = Boolean.Parse(value);
                    break;
                case "isnonvolatile":
                    IsNonVolatile = Boolean.Parse(value);
                    break;
                default:
                    return Sub_SetProperty(property, value);
            }
            return true;
        }

        /// <summary>
        /// After applying the property, this raises the server property event with the given name
        /// and value. That is in addition to any event the setter itself raised.
        /// </summary>
        public void RemotingClientSetProperty(string property, string value)
        {
            this.SetProperty(property, value);
            m_onTagPropertyUpdate.FireEvent(this, new PropertyEventArgs(this, property, value));
        }

        public abstract void RemotingServerSetValue(bool isValid, string value, DateTime lastModified);

        public abstract void RemotingClientSetValue(bool isValid, string value, DateTime lastModified);
 
        /// <summary>
        /// Let the tag encode itself using the provided encoder.
        /// </summary>
        public abstract T Encode<T>(ITagEncoder<T> encoder);

        /// <summary>
        /// The subclass resets its value first, so handlers of the change and update events fired
        /// here read the initialized value.
        /// </summary>
        public void OnScanInitialize(DateTime now, bool useDefault)
        {
            SubEvt_OnScanInitialize(now, useDefault);
            if (!IsRemote)
            {
                // fire events so other local objects are aware that this tags value has been initialized
                FireEvent_OnTagValueChange();
                FireEvent_OnTagValueUpdate();
            }

            /* the remote data will be updated on change */
        }

        protected abstract void SubEvt_OnScanInitialize(DateTime now, bool useDefault);

        /// <summary>
        /// The base version recognizes no extra properties, so SetProperty reports false for an
        /// unknown name.
        /// </summary>
        protected virtual bool Sub_SetProperty(string property, string value)
        {
            return false;
        }

        protected void FireEvent_OnTagValueUpdate()
        {
            this.m_onTagValueUpdate.FireEvent(this, new TagEventArgs(this));
        }
        
        protected void FireEvent_OnTagValueChange()
        {
            this.m_onTagValueChange.FireEvent(this, new TagEventArgs(this));
        }

        protected void FireEvent_OnClientTagValueUpdate(string valStr, DateTime timestamp)
        {
            this.m_onClientTagValueUpdate.FireEvent(this, new TagValueArgs(this, valStr, timestamp));
        }

        /// <summary>
        /// The event is chosen by IsRemote at call time, so the same tag reports to different
        /// listeners if that flag is changed later.
        /// </summary>
        protected void NotifyTagPropertyChanged(string label, string value)
        {
            if (IsRemote)
            {
                this.m_onClientTagPropertyUpdate.FireEvent(this, new PropertyEventArgs(this, label, value));
            }
            else
            {
                this.m_onTagPropertyUpdate.FireEvent(this, new PropertyEventArgs(this, label, value));
            }
        }

        /// <summary>
        /// These are the basic properties of a tag. Tags should be created by the TagsManager
        /// which will create the appropriate subclass as needed.
        /// </summary>
        public class Properties : ITagProperties
        {
            /// <summary>
            /// These are plain public fields with empty or false defaults. A Properties built with
            /// the parameterless constructor therefore describes a nameless, invalid and hidden
            /// tag.
            /// </summary>
            public string Name = string.Empty;
            public string HmiLabel = string.Empty;
            public string Description = string.Empty;
            public string Group = string.Empty;
            public string Units = string.Empty;

            public bool IsValueValid = false;
            public bool IsReadOnly = false;
            public bool IsNetwork = false;
            public bool IsVisible = false;
            public bool IsNonVolatile = false;
            public bool IsDashboard = false;
            public bool CanDashboard = false;

            public Properties()
            {
            }

            public Properties(Properties rhs)
            {
                Initialize(rhs);
             }

            public virtual void Initialize(ITagProperties rhs)
            {
                // The cast throws InvalidCastException if rhs is some other ITagProperties
                // implementation.
                var tagprops = (Tag.Properties) rhs;
                Name = tagprops.Name;
                // An empty label is filled from the name during the copy.
                HmiLabel = (string.IsNullOrEmpty(tagprops.HmiLabel)) ? tagprops.Name : tagprops.HmiLabel;
                Description = tagprops.Description;
                Group = tagprops.Group;
                Units = tagprops.Units;

                IsValueValid = tagprops.IsValueValid;
                IsReadOnly = tagprops.IsReadOnly;
                IsNetwork = tagprops.IsNetwork;
                IsVisible = tagprops.IsVisible;
                IsNonVolatile = tagprops.IsNonVolatile;
                IsDashboard = tagprops.IsDashboard;
                CanDashboard = tagprops.CanDashboard;
            }
        }        
    }
}
