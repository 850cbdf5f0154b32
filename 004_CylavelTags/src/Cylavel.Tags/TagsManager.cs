/*
 * Keeps the registry of tags for one process, indexed by numeric id and by unique name, and
 * assigns ids from 100 upward. Each registered tag's value, change and property events are
 * re-raised as the manager's own events, with the manager as sender. Registration and removal run
 * under one lock and differ by mode. Locally, a tag is stored and announced at once. In remote
 * mode a new tag waits in a pending map keyed by name and deletion only raises a client event,
 * until the OnClient/OnMaster methods apply the confirmed change. Disposal unsubscribes and
 * disposes every stored tag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;

using Cylavel.Common;

namespace Cylavel.Tags
{
    /// <summary>
    /// The main entry point for working with tags
    /// </summary>
    public sealed class TagsManager : DisposableBase, IRemotingTagsManager
    {
        /// <summary>
        /// Automatic ids begin at UserTagRangeStart; ids below it form the system range.
        /// </summary>
        public const int SystemTagRangeStart = 0;
        public const int UserTagRangeStart = 100;

        private static class DEFAULT
        {
            public static readonly Int32 StartTagId = UserTagRangeStart;
        }
    
        #region Private Data
        private bool m_isRemote = false;
        private bool m_isToolMode = false;


        /// <summary>
        /// Serializes registration and removal, including access to the pending map. The event
        /// accessors lock on the instance instead, through MethodImplOptions.Synchronized.
        /// </summary>
        private Object m_lock = new Object();
        /// <summary>
        /// Tags created in remote mode, keyed by name, that are not yet in the id and name maps.
        /// OnClientRegisterTag moves an entry from here into them.
        /// </summary>
        Dictionary<String, ITag> m_tagsPendingRegistration = new Dictionary<string, ITag>();

        /// <summary>
        /// Holds the last id handed out. Starting one below 100 makes the first NextTagId read
        /// return 100.
        /// </summary>
        int m_nextTagId = DEFAULT.StartTagId - 1;

        /// <summary>
        /// Both maps hold the same tags: registerTag adds to each and removeTag removes from each,
        /// so a tag is found by id exactly when it is found by name.
        /// </summary>
        Dictionary<int, ITag> m_idTags = new Dictionary<int, ITag>();
        Dictionary<String, ITag> m_nameTags = new Dictionary<String, ITag>();

        IInstrument driver;
        #endregion

        #region Constructors
        /// <summary>
        /// Log stays null with this constructor.
        /// </summary>
        public TagsManager()
        {
        }
        /// <summary>
        /// The logger comes from the instrument's service. Setting IsRemote to false matches the
        /// field's default, so the setter returns without touching any tag.
        /// </summary>
        public TagsManager(IInstrument parent)
        {
            this.Log = parent.Service.Logger;
            this.driver = parent;
            this.IsRemote = false;
        }
        #endregion

        #region Properties
        public ILogger Log { get; private set; }
        /// <summary>
        /// A tag on this tag manager has changed.
        /// </summary>
        private event EventHandler<TagEventArgs> OnTagValueChangedImpl;
        /// <summary>
        /// The custom accessors run under a lock on the manager instance. The private backing event
        /// is what tag_OnTagValueChanged raises through EventsHelper.FireEvent.
        /// </summary>
        public event EventHandler<TagEventArgs> OnTagValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnTagValueChangedImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnTagValueChangedImpl -= value; }
        }

        /// <summary>
        /// A tag on this tag manager has updated (even without value constraints).
        /// </summary>
        private event EventHandler<TagEventArgs> OnTagValueUpdatedImpl;
        /// <summary>
        /// Raised from tag_OnTagValueUpdated for each OnTagValueUpdate of any registered tag,
        /// passing the tag's own args with the manager as sender.
        /// </summary>
        public event EventHandler<TagEventArgs> OnTagValueUpdated
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnTagValueUpdatedImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnTagValueUpdatedImpl -= value; }
        }

        /// <summary>
        /// A tag on this tag manager has a property change event (even without value constraints).
        /// </summary>
        private event EventHandler<PropertyEventArgs> OnUpdateTagImpl;
        /// <summary>
        /// Fed by tag_OnTagPropertyUpdate from every registered tag.
        /// </summary>
        public event EventHandler<PropertyEventArgs> OnUpdateTag
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnUpdateTagImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnUpdateTagImpl -= value; }
        }

        /// <summary>
        /// A tag was just created on this Tag Manager. This can occur either locally or over a network event.
        /// </summary>
        private event EventHandler<TagEventArgs> OnCreateTagImpl;
        /// <summary>
        /// Raised at the end of registerTag, after the tag is in both maps and subscribed, so
        /// handlers can already look it up.
        /// </summary>
        public event EventHandler<TagEventArgs> OnCreateTag
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnCreateTagImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnCreateTagImpl -= value; }
        }

        /// <summary>
        /// A tag is about to be deleted from this Tag Manager. This can occur either locally or over a network event.
        /// </summary>
        private event EventHandler<TagEventArgs> OnDeleteTagImpl;
        /// <summary>
        /// Raised by removeTag after the tag has left both maps but before it is unsubscribed and
        /// disposed. Handlers get the tag in the args but cannot find it by id or name.
        /// </summary>
        public event EventHandler<TagEventArgs> OnDeleteTag
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnDeleteTagImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnDeleteTagImpl -= value; }
        }

        /// <summary>
        /// Collection of all of the tags.
        /// </summary>
        public ITag[] Tags { get { return m_idTags.Values.ToArray();} }

        /// <summary>
        /// Invocation lists of the manager's events (reported by TaskTagEventDebugger).
        /// </summary>
        public Delegate[] TagValueUpdatedDelegate { get { return OnTagValueUpdatedImpl?.GetInvocationList(); } }
        /// <summary>
        /// Each of these returns null when the event has no subscribers, because the
        /// null-conditional skips GetInvocationList.
        /// </summary>
        public Delegate[] TagValueChangedDelegate { get { return OnTagValueChangedImpl?.GetInvocationList(); } }
        public Delegate[] TagPropertyUpdatedDelegate { get { return OnUpdateTagImpl?.GetInvocationList(); } }
        public Delegate[] TagCreatedDelegate { get { return OnCreateTagImpl?.GetInvocationList(); } }
        public Delegate[] TagDeletedDelegate { get { return OnDeleteTagImpl?.GetInvocationList(); } }
        #endregion

        #region Remoting
        /// <summary>
        /// if true, no state changes are anticipated on the local process
        /// </summary>
        public bool IsRemote
        {
            get { return m_isRemote; }
            set
            {
                // Acts only on a real change, so assigning the same value twice does not subscribe
                // the client handlers twice.
                if (m_isRemote != value)
                {
                    m_isRemote = value;

                    // In remote mode each stored tag's client update events are wired to the
                    // forwarders that raise OnClientTagValueChanged and OnClientUpdateTag. Leaving
                    // remote mode unwires them. A failure on one tag is swallowed so the rest
                    // still switch.
                    foreach (Tag tag in m_idTags.Values)
                    {
                        try
                        {
                            tag.IsRemote = m_isRemote;
                            if (m_isRemote) // Remote
                            {
                                tag.OnClientTagValueUpdate += new EventHandler<TagValueArgs>(tag_OnClientTagValueUpdate);
                                tag.OnClientTagPropertyUpdate += new EventHandler<PropertyEventArgs>(tag_OnClientTagPropertyUpdate);
                            }
                            else
                            {
                                // Removing a freshly created delegate works because delegates
                                // compare equal by target and method.
                                tag.OnClientTagValueUpdate -= new EventHandler<TagValueArgs>(tag_OnClientTagValueUpdate);
                                tag.OnClientTagPropertyUpdate -= new EventHandler<PropertyEventArgs>(tag_OnClientTagPropertyUpdate);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        #endregion

        #region Public Methods (Lookup)
        /// <summary>
        /// Access a tag from its name.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ITag this[String name]
        {
            // Any lookup failure, including a missing name, is rethrown as ApplicationException
            // naming the key. TagExists and TryFindByName test without an exception.
            get 
            {
                try
                {
                    return m_nameTags[name];
                }
                catch
                {
                    throw new System.ApplicationException("Unable to find Tag.name = " + name);
                }
            }
        }

        /// <summary>
        /// Access a tag from its id.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public ITag this[int id]
        {
            // Throws ApplicationException for an unknown id. FindById is the form that returns
            // null instead.
            get 
            {
                try
                {
                    return m_idTags[id];
                }
                catch
                {
                    throw new System.ApplicationException("Unable to find Tag.id = " + id.ToString());
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sets the flag for tags registered later, because registerTag copies it, and pushes it to
        /// tags already stored. Per-tag errors are ignored.
        /// </summary>
        public void EnableToolMode()
        {
            m_isToolMode = true;
            foreach (Tag tag in m_idTags.Values)
                try { tag.IsToolMode = true; } catch { }
        }

        /// <summary>
        /// Builds a tag of the prototype's concrete type by matching its TagType string, copying
        /// the name and properties; an unknown type string throws. If the name already exists, the
        /// generic overload returns the stored tag instead of a new one.
        /// </summary>
        public ITag CreateTag(ITag protoTag)
        {
            Tag theTag = null;
            Tag theProtoTag = (Tag)protoTag;
            switch (theProtoTag.TagType)
            {
                case "TagBool":
                    theTag = this.CreateTag<TagBool>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                case "TagString":
                    theTag = this.CreateTag<TagString>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                case "TagInt":
                    theTag = this.CreateTag<TagInt>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                case "TagDouble":
                    theTag = this.CreateTag<TagDouble>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                case "TagEnum":
                    theTag = this.CreateTag<TagEnum>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                case "TagDatalog":
                    theTag = this.CreateTag<TagDatalog>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                case "TagEvent":
                    theTag = this.CreateTag<TagEvent>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                case "TagListInt":
                    theTag = this.CreateTag<TagListInt>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                case "TagListDouble":
                    theTag = this.CreateTag<TagListDouble>(theProtoTag.Name, theProtoTag.GetProperties());
                    break;
                default:
                    throw new System.ApplicationException(string.Format("Tag type[{0}] not supported!", theProtoTag.TagType));
            }
            // Reached when the name already exists but the stored tag is not of the requested
            // type, since TryFindByName<T> then yields null.
            if (null == theTag)
            {
                throw new System.ApplicationException("Failed to create tag!");
            }
            return theTag;
        }

        /// <summary>
        /// Create a new tag with a specific name.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        public T CreateTag<T>(String name) where T : ITag, new()
        {
            // Null properties skip property initialization; only the name is set on the new tag.
            return CreateTag<T>(name, null);
        }

        /// <summary>
        /// Create a new tag with a specific name.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <returns></returns>
        public T CreateTag<T>(String name, ITagProperties properties) where T : ITag, new()
        {
            T tag = default(T);

            // Creating an existing name is not an error. The stored tag is returned, or null when
            // it is not a T.
            if (!TagExists(name))
            {
                tag = new T();

                Tag baseTag = tag as Tag;
                // Name must be set before RegisterTag, which keys the name map (or the pending
                // map) by it.
                baseTag.IsOwner = true; // I created it!
                baseTag.Name = name;

                if (baseTag != null && properties != null)
                {
                    // The properties must be the Tag.Properties implementation. Their Name is
                    // overwritten with the requested name so the two cannot disagree.
                    Tag.Properties theProperties = (Tag.Properties)properties;
                    theProperties.Name = name;
                    baseTag.InitializeProperties(theProperties);
                    baseTag.Group = theProperties.Group;
                }

                // Call to register it after we are assigned an properties
                RegisterTag(tag);
            }
            else
                TryFindByName<T>(name, out tag);

            return tag;
        }
        
        /// <summary>
        /// In remote mode the tag is only parked in the pending map and announced through
        /// OnClientCreateTag. It gets its id and enters the lookup maps later, in
        /// OnClientRegisterTag. A second pending tag with the same name makes Dictionary.Add throw.
        /// Locally the tag is registered at once, and assignId chooses between a fresh id and the
        /// tag's own.
        /// </summary>
        public void RegisterTag(ITag tag, bool assignId)
        {
            lock (m_lock)
            {
                if (IsRemote)
                {
                    // don't put it in the tags, wait for creation event to confirm params
                    m_tagsPendingRegistration.Add(tag.Name, tag);

                    // the event that the server side would get
                    EventsHelper.FireEvent(OnClientCreateTagImpl, this, new TagEventArgs(tag));
                }
                else
                {
                    registerTag(tag, assignId);
                }
            }
        }

        public void RegisterTag(ITag tag)
        {
            RegisterTag(tag, true);
        }

        /// <summary>
        /// A tag whose id is not stored is ignored, so removing the same tag twice does nothing the
        /// second time.
        /// </summary>
        public void RemoveTag(ITag tag)
        {
            lock (m_lock)
            {
                // tag may already be dead
                if (FindById(tag.TagID) == null)
                    return;

                // In remote mode nothing is removed here; only OnClientDeleteTag is raised. The
                // maps change when OnClientRemoveTag or OnMasterRemoveTag runs.
                if (IsRemote)
                {
                    EventsHelper.FireEvent(OnClientDeleteTagImpl, this, new TagEventArgs(tag));
                }
                else
                {
                    removeTag(tag);
                }
            }
        }

        public void RemoveTag(int tagID)
        {
            // The nested RemoveTag takes the same lock again, which Monitor allows on the same
            // thread.
            lock (m_lock)
            {
                ITag tag = FindById(tagID);
                if (tag != null)
                    RemoveTag(tag);
            }
        }

        public ITag FindByName(String name)
        {
            return this[name];
        }

        /// <summary>
        /// Returns false instead of throwing, also for a null name, because the ContainsKey
        /// exception is caught.
        /// </summary>
        public bool TryFindByName(String name, out ITag tag)
        {
            tag = null;
            bool result = false;
            try
            {
                if (TagExists(name))
                {
                    tag = this[name];
                    result = true;
                }
            }
            catch
            {
                // No action. Return 'false'.
            }
            return result;
        }

        public bool TagExists(String name)
        {
            return m_nameTags.ContainsKey(name);
        }

        public T FindByName<T>(String name) where T : ITag
        {
            return (T)this[name];
        }

        /// <summary>
        /// Also returns false, with tag set to null, when the name exists but the tag is not a T,
        /// since the cast exception is caught too.
        /// </summary>
        public bool TryFindByName<T>(String name, out T tag) where T : ITag
        {
            try
            {
                tag = (T)this[name];
                return true;
            }
            catch
            {
                tag = default(T);
                return false;
            }
        }

        public ITag FindById(int id)
        {
            // Checking first makes an unknown id give null rather than the indexer's exception.
            return m_idTags.ContainsKey(id) ? this[id] : null;
        }

        public T FindById<T>(int id) where T : ITag
        {
            // Unlike the non-generic form, this throws for an unknown id, and the cast throws when
            // the tag is not a T.
            return (T)this[id];
        }

        public void OnInitialize()
        {
            OnInitialize(false);
        }

        /// <summary>
        /// Every tag gets the same timestamp, taken once before the loop. A tag that throws is
        /// logged and the rest still initialize.
        /// </summary>
        public void OnInitialize(bool useDefault)
        {
            DateTime now = DateTime.Now;
            foreach (Tag tag in m_idTags.Values)
            {
                try
                {
                    tag.OnScanInitialize(now, useDefault);
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("TagsManager.OnFirstScan: failed to call on tag[{0}]:{1}: {2}",
                        tag.TagID.ToString(), tag.Name, ex.Message));
                }
            }
            ITag packageVersion;
            // Only a local manager fills PACKAGE_VERSION from the configuration, and only if such
            // a tag is registered. The tag is also marked valid.
            if (!IsRemote)
            {
                if (TryFindByName("PACKAGE_VERSION", out packageVersion))
                {   
                    packageVersion.ValueStr = Configuration.Instance.Version;
                    packageVersion.IsValueValid = true;
                }
            }
        }
        #endregion
#region OnClientTagValueChanged
        /// <summary>
        /// Raised by tag_OnClientTagValueUpdate, which is wired only while in remote mode.
        /// </summary>
        private event EventHandler<TagValueArgs> OnClientTagValueChangedImpl;
        /// <summary>
        /// The value of a tag has changed on a remote server.
        /// </summary>
        public event EventHandler<TagValueArgs> OnClientTagValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnClientTagValueChangedImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnClientTagValueChangedImpl -= value; }
        }
#endregion

#region OnClientCreateTag
        /// <summary>
        /// A tag was just created on this Tag Manager. This can occur either locally or over a network event.
        /// </summary>
        private event EventHandler<TagEventArgs> OnClientCreateTagImpl;
        /// <summary>
        /// Raised by RegisterTag in remote mode while the tag is still pending, not by registerTag.
        /// </summary>
        public event EventHandler<TagEventArgs> OnClientCreateTag
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnClientCreateTagImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnClientCreateTagImpl -= value; }
        }
#endregion

#region OnClientDeleteTag
        /// <summary>
        /// A tag is about to be deleted from this Tag Manager. This can occur either locally or over a network event.
        /// </summary>
        private event EventHandler<TagEventArgs> OnClientDeleteTagImpl;
        /// <summary>
        /// Raised by RemoveTag in remote mode in place of removing the tag.
        /// </summary>
        public event EventHandler<TagEventArgs> OnClientDeleteTag
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnClientDeleteTagImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnClientDeleteTagImpl -= value; }
        }
#endregion

#region OnClientUpdateTag
        /// <summary>
        /// A tag was just Updated on this Tag Manager over a remote event.
        /// </summary>
        private event EventHandler<PropertyEventArgs> OnClientUpdateTagImpl;
        /// <summary>
        /// Fed by tag_OnClientTagPropertyUpdate, which is wired only in remote mode.
        /// </summary>
        public event EventHandler<PropertyEventArgs> OnClientUpdateTag
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { OnClientUpdateTagImpl += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { OnClientUpdateTagImpl -= value; }
        }
#endregion
        #region IRemotingTagsManager

        /// <summary>
        /// Removes a proto tag from the tags pending list, if found, 
        /// and adds new the tag to the standard tags list. If it wasn't
        /// found in the pending list, it normally means it was created
        /// locally and doesn't need to swap out the proto tag.
        /// </summary>
        public void OnClientRegisterTag(ITag tag)
        {
            // Defaults to the incoming tag. Below, it is replaced by the pending prototype when
            // this process created the tag.
            Tag newTag = tag as Tag;
            lock (m_lock)
            {
                if (m_tagsPendingRegistration.ContainsKey(tag.Name))
                {
                    // Keeping the prototype object means a caller that got it from CreateTag holds
                    // the registered tag, now carrying the peer's id. If the pending entry is not
                    // a Tag, the incoming tag is used and the entry stays pending.
                    newTag = m_tagsPendingRegistration[tag.Name] as Tag;

                    if (newTag != null)
                    {
                        newTag.TagID = tag.TagID; // The LinkIds will flow correctly
                        m_tagsPendingRegistration.Remove(tag.Name);
                    }
                    else
                        newTag = tag as Tag;
                }

                // assignId false keeps the peer's id and raises the counter to it. For example, id
                // 250 makes the next locally assigned id 251.
                registerTag(newTag, false);
            }
        }

        /// <summary>
        /// Removes directly even in remote mode, unlike RemoveTag. An unknown id is ignored.
        /// </summary>
        public void OnClientRemoveTag(int tagId)
        {
            lock (m_lock)
            {
                ITag tag = FindById(tagId);
                if (tag == null)
                    return;

                removeTag(tag);
            }
        }

        /// <summary>
        /// Unlike the client path, the incoming tag gets a fresh id from the local counter.
        /// </summary>
        public void OnMasterRegisterTag(ITag tag)
        {
            lock (m_lock)
                registerTag(tag, true);
        }

        public void OnMasterRemoveTag(int tagId)
        {
            lock (m_lock)
            {
                ITag tag = FindById(tagId);
                if (tag == null)
                    return;

                removeTag(tag);
            }
        }
        #endregion

        #region IEnumerable<ITag> Members

        /// <summary>
        /// Enumerates the live id map, so registering or removing a tag during the loop makes the
        /// enumerator throw. Tags returns a copy instead.
        /// </summary>
        public IEnumerator<ITag> GetEnumerator()
        {
            return m_idTags.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Encoding
        /// <summary>
        /// The encoder decides the format; this method only hands it the whole manager.
        /// </summary>
        public T Encode<T>(Serializer.ITagEncoder<T> encoder)
        {
            return encoder.EncodeTags(this);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Each tag is unsubscribed and disposed inside its own try, so one failure does not stop
        /// the rest. The maps are then cleared and set to null, after which lookups and
        /// registration no longer work. base.CleanUp runs in finally.
        /// </summary>
        protected override void CleanUp()
        {
            try
            {
                if (m_idTags != null)
                {
                    foreach (Tag tag in m_idTags.Values)
                    {
                        try
                        {
                            tag.OnTagValueUpdate -= new EventHandler<TagEventArgs>(tag_OnTagValueUpdated);
                            tag.OnTagValueChange -= new EventHandler<TagEventArgs>(tag_OnTagValueChanged);
                            tag.OnTagPropertyUpdate -= new EventHandler<PropertyEventArgs>(tag_OnTagPropertyUpdate);

                            // Client handlers exist only while remote, matching what registerTag
                            // and the IsRemote setter subscribed.
                            if (IsRemote)
                            {
                                tag.OnClientTagValueUpdate -= new EventHandler<TagValueArgs>(tag_OnClientTagValueUpdate);
                                tag.OnClientTagPropertyUpdate -= new EventHandler<PropertyEventArgs>(tag_OnClientTagPropertyUpdate);
                            }

                            tag.Dispose();
                        }
                        catch
                        {
                            //ignore error
                        }
                    }
                    m_idTags.Clear();
                    m_idTags = null;
                    m_nameTags.Clear();
                    m_nameTags = null;
                }
            }
            finally
            {
                base.CleanUp();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Order of steps: the id is fixed and made unique, then the name is checked. A duplicate
        /// name throws before the tag is stored or subscribed. Then the tag is bound to this
        /// manager with its mode flags, stored in both maps and subscribed, and only then does
        /// OnCreateTag fire.
        /// </summary>
        private void registerTag(ITag t, bool assignId)
        {
            Tag tag = (Tag)t;

            // A fresh id comes from the counter. A given id, such as one from a peer, is kept and
            // pulls the counter up to it so later fresh ids stay above it.
            if (assignId)
            {
                // Make sure the Id is good
                tag.TagID = NextTagId;
            }
            else
            {
                // it is coming from a proto creation, make sure the next id is advanced
                NextTagId = tag.TagID;
            }

            // resolve conflicting tag id's with randoms, a bit overkill, but very fast to compute
            int randomId = 0;
            // A clashing id is replaced by a random one from 750000 to 759999, since Next(10000)
            // yields 0 to 9999, and this repeats until an unused one is found. For example, with
            // ids 100 and 101 stored, a peer tag arriving with 101 might become 750042.
            while (m_idTags.Keys.Contains(tag.TagID))
            {
                randomId = 750000 + randomNumberGenerator.Next(10000);
                if (!m_idTags.Keys.Contains(randomId))
                    tag.TagID = randomId;
            }

            // Make sure it doesn't already exist
            if(m_nameTags.Keys.Contains(tag.Name))
                throw new System.ApplicationException("A tag with the same name is already registered");

            // Reaching here means both the id and the name are unused. The tag now points back to
            // this manager and takes its current tool and remote flags.
            tag.TagsManager = this;
            tag.IsToolMode = this.m_isToolMode;
            tag.IsRemote = this.IsRemote;

            m_idTags.Add(tag.TagID, tag);
            m_nameTags.Add(tag.Name, tag);

            tag.OnTagValueUpdate += new EventHandler<TagEventArgs>(tag_OnTagValueUpdated);
            tag.OnTagValueChange += new EventHandler<TagEventArgs>(tag_OnTagValueChanged);
            tag.OnTagPropertyUpdate += new EventHandler<PropertyEventArgs>(tag_OnTagPropertyUpdate);
            // Client forwarders are wired only in remote mode, matching the IsRemote setter.
            if (IsRemote)
            {
                tag.OnClientTagValueUpdate += new EventHandler<TagValueArgs>(tag_OnClientTagValueUpdate);
                tag.OnClientTagPropertyUpdate += new EventHandler<PropertyEventArgs>(tag_OnClientTagPropertyUpdate);
            }

            EventsHelper.FireEvent(OnCreateTagImpl, this, new TagEventArgs(tag));
        }

        /// <summary>
        /// The tag leaves both maps before OnDeleteTag fires. Dispose sits in finally, so the tag
        /// is disposed even if a handler throws, and the exception still reaches the caller.
        /// </summary>
        private void removeTag(ITag t)
        {
            Tag tag = (Tag)t;

            try
            {
                m_idTags.Remove(tag.TagID);
                m_nameTags.Remove(tag.Name);

                EventsHelper.FireEvent(OnDeleteTagImpl, this, new TagEventArgs(tag));

                tag.OnTagValueUpdate -= new EventHandler<TagEventArgs>(tag_OnTagValueUpdated);
                tag.OnTagValueChange -= new EventHandler<TagEventArgs>(tag_OnTagValueChanged);
                tag.OnTagPropertyUpdate -= new EventHandler<PropertyEventArgs>(tag_OnTagPropertyUpdate);

                if (IsRemote)
                {
                    tag.OnClientTagValueUpdate -= new EventHandler<TagValueArgs>(tag_OnClientTagValueUpdate);
                    tag.OnClientTagPropertyUpdate -= new EventHandler<PropertyEventArgs>(tag_OnClientTagPropertyUpdate);
                }
            }
            finally
            {
                tag.Dispose();
            }
        }

        #endregion

        #region Private Properties
        private int NextTagId
        {
            // Pre-increments and stores, so each read consumes one id: 99 becomes 100 on the first
            // read.
            get { return m_nextTagId = ++m_nextTagId; }
            // Only raises the counter, so a lower peer id such as 50 leaves it unchanged.
            set { m_nextTagId = Math.Max(m_nextTagId, value); }
        }
        #endregion

        #region Private Event Helpers
        /// <summary>
        /// These forwarders re-raise a tag's event on the manager's matching event. The sender
        /// becomes the manager and the tag's args pass through unchanged.
        /// </summary>
        void tag_OnTagValueChanged(object sender, TagEventArgs e)
        {
            EventsHelper.FireEvent(OnTagValueChangedImpl, this, e);
        }
        void tag_OnTagValueUpdated(object sender, TagEventArgs e)
        {
            EventsHelper.FireEvent(OnTagValueUpdatedImpl, this, e);
        }
        void tag_OnTagPropertyUpdate(object sender, PropertyEventArgs e)
        {
            EventsHelper.FireEvent(OnUpdateTagImpl, this, e);
        }
        void tag_OnClientTagPropertyUpdate(object sender, PropertyEventArgs e)
        {
            EventsHelper.FireEvent(OnClientUpdateTagImpl, this, e);
        }
        void tag_OnClientTagValueUpdate(object sender, TagValueArgs e)
        {
            EventsHelper.FireEvent(OnClientTagValueChangedImpl, this, e);
        }
        #endregion
        
        // Random Number used to resolve conflicting tags w/o communication - performance hack for 20k+ tags
        private static System.Random randomNumberGenerator = new System.Random();
    }
}
