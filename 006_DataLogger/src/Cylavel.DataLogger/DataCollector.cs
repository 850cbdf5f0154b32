namespace Cylavel.DataLogger
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Text;
    using Cylavel.Common;
    using Cylavel.Common.Trigger;
    using Cylavel.Library.Opc;
    using Cylavel.Tags;

    /// <summary>
    /// Access to all the data relevant to a specified data collector.
    /// </summary>
    public class DataCollector
    {
        #region DataCollectorEventArgs - public class
        /// <summary>
        /// This class sends notification from the Data Collector to the user.
        /// </summary>
        public class DataCollectorEventArgs : EventArgs
        {
            #region EVENT_TYPE - public enum
            /// <summary>
            /// The type of event that has occurred in the Data Collector.
            /// </summary>
            public enum EVENT_TYPE
            {
                DATA_COLLECTED = 0,
                DATALOG_TAG_DELETED,
                DATALOG_TAG_DEFINITION_CHANGED,
                LOG_TAG_DELETED,
                LOG_TAG_DEFINITION_CHANGED,
                TRIGGER_TAG_DELETED,
                TRIGGER_TAG_DEFINITION_CHANGED,
                TRIGGER_TAG_VALUE_CHANGED
            };
            #endregion

            private EVENT_TYPE eventType;        //!< Holds the Collector event type.
            private DateTime when;               //!< Holds the time of the event.

            #region EventType - public property
            /// <summary>
            /// Property that returns the type of event that has occurred in the Data Collector.
            /// </summary>
            /// <value>
            /// When specifing a get it returns the 'enum' type.
            /// </value>
            public EVENT_TYPE EventType
            {
                get
                {
                    return (this.eventType);
                }
            }
            #endregion

            #region When - public property
            /// <summary>
            /// The date and the time the event has taken place.
            /// </summary>
            /// <value>
            /// When specifing a get it returns the Datetime.
            /// </value>
            public DateTime When
            {
                get
                {
                    return (this.when);
                }
            }
            #endregion

            #region DataCollectorEventArgs - public constructor
            /// <summary>
            /// The initializing constructor.
            /// </summary>
            public DataCollectorEventArgs(EVENT_TYPE e, DateTime dt)
            {
                this.eventType = e;
                this.when = dt;
            }
            #endregion
        }
        #endregion

        #region TagSource - public enum
        /// <summary>
        /// The type of Tag that was involved in generating the Data Collector event.
        /// </summary>
        public enum TagSource
        {
            NONE,
            DATALOG_TAG,
            LOG_TAG,
            TRIGGER_TAG
        };
        #endregion

        #region Utilities - public class
        /// <summary>
        /// Utility functions that can be used on any Data Collector.
        /// </summary>
        public class Utilities
        {
            #region DetermineTagType - public class method
            /// <summary>
            /// Determines the type of Tag for a given Tag Name.
            /// </summary>
            /// <param name="tagName">Name of the tag.</param>
            /// <param name="d">The DataCollector in question.</param>
            /// <returns>TagSource - mapping what tag type this tag name belongs to.</returns>
            public static TagSource DetermineTagType(string tagName, DataCollector d)
            {
                TagSource ts = TagSource.NONE;
                // The sources are checked in this order: datalog tag, then trigger tag, then log
                // tags. A name used in more than one role reports the first match.
                if (tagName == d.DataLogTagName)
                {
                    ts = TagSource.DATALOG_TAG;
                }
                else
                {
                    TagTriggerEvent tagTriggerEvent = d.TriggeredEvent as TagTriggerEvent;
                    if (tagTriggerEvent != null && tagTriggerEvent.TagName == tagName)
                    {
                        ts = TagSource.TRIGGER_TAG;
                    }
                    else
                    {
                        // The dictionary keys are read under the same lock that guards every write
                        // to them.
                        lock (d.lockTagNameValuePair)
                        {
                            foreach (String key in d.tagNameValuePair.Keys)
                            {
                                if (tagName == key)
                                {
                                    ts = TagSource.LOG_TAG;
                                    break;
                                }
                            }
                        }
                    }
                }

                return (ts);
            }
            #endregion

            #region BuildCombinedValues - public class method
            /// <summary>
            /// Creates a compound string of all headers and their values.
            /// </summary>
            /// <returns>The compound string of tagname-value pair.</returns>
            public static String BuildCombinedValues(DataCollector d)
            {
                StringBuilder sb = new StringBuilder();
                lock (d.lockTagNameValuePair)
                {
                    sb.Append("[");

                    foreach (String value in d.tagNameValuePair.Values)
                    {
                        sb.Append(value);
                        sb.Append(", ");
                    }

                    // Each value is followed by ", ", so the trailing pair is cut. With values 1
                    // and 2, "[1, 2, " becomes "[1, 2]". With no values, only "[" is present,
                    // nothing is cut, and the result is "[]".
                    if (sb.Length > 2)
                    {
                        sb.Remove(sb.Length - 2, 2);
                    }

                    sb.Append("]");
                }

                return (sb.ToString());
            }
            #endregion
        }
        #endregion

        #region nextID - private static member variable
        /// <summary>
        /// Holds the static number of the next Datalog ID.
        /// </summary>
        private static Int32 nextID = 1;
        #endregion

        #region OnDataCollectedEvent - public event
        /// <summary>
        /// An event for notifying the user when a some data has been collected by the Data Collector.
        /// </summary>
        public event EventHandler<DataCollectorEventArgs> OnDataCollectedEvent;
        #endregion

        #region OnTagChangeEvent - public event
        /// <summary>
        /// An event for Data Collector notification By the User.
        /// </summary>
        public event EventHandler<DataCollectorEventArgs> OnTagChangeEvent;
        #endregion

        #region GetNextID - public static method
        /// <summary>
        /// Gets the next ID of the Data Collector.
        /// </summary>
        public static Int32 GetNextID()
        {
            // Returns the current value, then increments it. The first collector gets 1.
            return (nextID++);
        }
        #endregion


        #region id - private member variable
        /// <summary>
        /// Holds the ID for this Data Collector.
        /// </summary>
        private Int32 id;
        #endregion

        #region triggerEvent - private member variable
        /// <summary>
        /// Holds the trigger event object for this Data Collector.
        /// </summary>
        private TriggerEvent triggerEvent;
        #endregion

        #region filename - private member variable
        /// <summary>
        /// Holds the filename with associated path to write the data to.
        /// </summary>
        private String filename;
        #endregion

        #region datalogTagName - private member variable
        /// <summary>
        /// Holds the name of the Data Log tag, that describes this Data Log definition.
        /// </summary>
        private String datalogTagName;
        #endregion

        #region isEnabled - private member variable
        /// <summary>
        /// This contains the state of the Data Collector, whether it is enabled or not.
        /// </summary>
        private Boolean isEnabled;
        #endregion

        #region isActive - private member variable
        /// <summary>
        /// This contains the state of the Data Collector, whether it is active or not.
        /// </summary>
        private Boolean isActive;
        #endregion

        #region tagsManager - private member variable
        /// <summary>
        /// Holds the managing object for all defined agents.
        /// </summary>
        private ITagsManager tagsManager;
        #endregion

        #region tagNameValuePair - private member variable
        /// <summary>
        /// Contains a dictionary, of tag names (keys) and their corresponding tag values.
        /// </summary>
        private Dictionary<String, String> tagNameValuePair;
        #endregion

        #region logCount - private member variable
        /// <summary>
        /// Holds the total number of times data logs were carried out during a certain period.
        /// </summary>
        private Int32 logCount;
        #endregion

        #region DataLogTagName - public property
        /// <summary>
        /// The name of the Data Log Tag.
        /// </summary>
        /// <value>
        /// When specifing a get it returns the data log tag.
        /// </value>
        /// <remarks>
        /// A call to proper re-initialize the data collector needs to be made when changing the datalog tag name.
        /// </remarks>
        public String DataLogTagName
        {
            get { return (this.datalogTagName); }
            set { this.datalogTagName = value; }
        }
        #endregion

        #region ID - public property
        /// <summary>
        /// Integer that uniquely identifies every Data Collector that was created.
        /// </summary>
        /// <value>
        /// When specifing a get it returns the 'integer' ID of the object.
        /// </value>
        public Int32 ID
        {
            get { return (this.id); }
            set { this.id = value; }
        }
        #endregion

        #region TriggeredEvent - public property
        /// <summary>
        /// Property for the Data Collectors associated Trigger Event.
        /// </summary>
        /// <value>
        /// When specifing a get it returns the TriggeredEvent object.
        /// </value>
        public TriggerEvent TriggeredEvent
        {
            get { return (this.triggerEvent); }
        }
        #endregion

        #region FileName - public property
        /// <summary>
        /// The name of the file name, where the collected data will be stored.
        /// </summary>
        /// <value>
        /// When specifing a get it returns the file name.
        /// </value>
        public String FileName
        {
            get { return (this.filename); }
        }
        #endregion

        #region IsEnabled - public property
        /// <summary>
        /// Property informing whether the Data Collector is enabled or disabled.
        /// </summary>
        /// <value>
        /// When specifing a get it returns the 'boolean' state of the data collector.
        /// </value>
        /// <remarks>
        /// This provides a simple means of configuring Data Collectors without having to add/remove them
        ///   from the Data Collector Manager.
        /// </remarks>
        public Boolean IsEnabled
        {
            get { return (this.isEnabled); }
            set { this.isEnabled = value; }
        }
        #endregion

        #region IsActive - public property
        /// <summary>
        /// Property informing whether the Data Collector is active or inactive.
        /// </summary>
        /// <value>
        /// When specifing a get it returns the 'boolean' state of the data collector.
        /// </value>
        /// <remarks>
        /// This provides a simple means of configuring Data Collectors without having to add/remove them
        ///   from the Data Collector Manager.
        /// If at anytime, the Data Collector detects that its resources are unavailable, it will become inactive
        ///   programmatically, so that it doesn't attempt logging anymore.
        /// </remarks>
        public Boolean IsActive
        {
            get { return (this.isActive); }
            set { this.isActive = value; }
        }
        #endregion

        #region TagsManager - public property
        /// <summary>
        /// Gets the TagsManager for the Data Collector.
        /// </summary>
        public ITagsManager TagsManager
        {
            get { return (this.tagsManager); }
        }
        #endregion

        #region TagNameValuePair - public property
        /// <summary>
        /// Gets the TagNameValuePair dictionary for the Data Collector.
        /// </summary>
        public Dictionary<String, String> TagNameValuePair
        {
            get { return (this.tagNameValuePair); }
        }
        #endregion

        #region LogCount - private property
        /// <summary>
        /// A property to access the datalogCount private member variable.
        /// </summary>
        private Int32 LogCount
        {
            get { return (this.logCount); }
        }
        #endregion

        #region LastCollectionTime - private property
        /// <summary>
        /// Property indicating the last time the Data Collector collected data.
        /// </summary>
        private DateTime LastCollectionTime { get; set; }
        private Boolean atLeastOneRecordCollected;
        #endregion

        #region LastReportTime - private property
        /// <summary>
        /// Property indicating the last time the Data Collector reported data.
        /// </summary>
        private DateTime LastReportTime { get; set; }
        #endregion

        #region NextReportTime - private property
        /// <summary>
        /// Property indicating the next time the Data Collector will report data.
        /// </summary>
        private DateTime NextReportTime { get; set; }
        #endregion

        #region isAveraged - private member variable
        /// <summary>
        /// Holds whether the Data Collector uses averaging filter or not.
        /// </summary>
        private Boolean isAveraged;
        #endregion

        #region boxCarFilterDict - private member variable
        private Dictionary<String, BoxCarFilter> boxCarFilterDict;
        #endregion

        private readonly Object lockTagNameValuePair = new Object();
        private readonly Object logTagsCopyLock = new Object();
        private string[] logTagsCopy;

        #region DataCollector - public constructor
        /// <summary>
        /// The initializing constructor.
        /// </summary>
        public DataCollector(ITagsManager tagsManager, String tagName)
            : base()
        {
            // With a null tags manager, nothing is set up and the collector keeps default values,
            // including ID 0.
            if (tagsManager != null)
            {
                this.isActive = false;
                this.tagsManager = tagsManager;

                // Each collector takes the next number from the shared counter.
                this.id = GetNextID();

                SetDatalogTag(tagName);

                this.LastCollectionTime = DateTime.MinValue;

                this.atLeastOneRecordCollected = false;

                // The collector is active only when at least one log tag name was copied.
                this.isActive = logTagsCopy.Length > 0;
            }
        }
        #endregion

        #region Service - public method
        /// <summary>
        /// This method is responsible for servicing the Data Collector.
        /// </summary>
        /// <param name="currentTime">The current date and time.</param>
        /// <returns>A boolean to determine if the Data Collector recorded data at this service period.</returns>
        public Boolean Service(DateTime currentTime)
        {
            Boolean dataCollected = false;

            if (this.isEnabled && this.isActive && triggerEvent != null)
            {
                // Collect only when the trigger fires and the time is not identical to the last
                // collection. This stops a repeated service call within the same time from
                // sampling twice.
                if (triggerEvent.Service(currentTime) == true &&
                    TriggerEvent.IsIdenticalDateTime(currentTime, LastCollectionTime, false) == false)
                {
                    //over here, phase out all data into the buffer
                    CollectData(currentTime);
                    dataCollected = true;
                    atLeastOneRecordCollected = true;
                }

                // Without averaging, every collection is reported at once. With averaging, reports
                // follow NextReportTime, and only after at least one sample exists, so an empty
                // filter is never the only thing reported.
                if (isAveraged == false)
                {
                    if (dataCollected == true)
                    {
                        ReportData(currentTime);
                    }
                }
                else
                {
                    // atLeastOneRecordCollected stays set after the first sample. It only blocks
                    // reports that would come before any data was collected.
                    if (atLeastOneRecordCollected && ShouldDataBeReported(currentTime) == true)
                    {
                        ReportData(currentTime);
                    }
                }
            }

            return (dataCollected);
        }
        #endregion

        #region Dispose - public method
        /// <summary>
        /// Cleanup the data collector and the datalog tag.
        /// </summary>
        public void Dispose()
        {
            isActive = false;

            // The trigger tag is looked up while tagsManager is still set. It is cleared at the
            // end of this method.
            if (tagsManager != null)
            {
                if (triggerEvent is TagTriggerEvent)
                {
                    ITag tg;

                    tagsManager.TryFindByName((triggerEvent as TagTriggerEvent).TagName, out tg);
                    if (tg != null)
                    {
                        // Removal with a new delegate works because delegates compare equal when
                        // they share target and method.
                        tg.OnTagValueChange -= new EventHandler<TagEventArgs>(OnTagValueChange);
                    }
                }
            }

            // The dictionary is cleared and dropped under its lock, so no reader in Utilities sees
            // a half-cleared state.
            lock (lockTagNameValuePair)
            {
                if (tagNameValuePair != null)
                {
                    tagNameValuePair.Clear();
                }

                tagNameValuePair = null;
            }


            datalogTagName = "";
            triggerEvent = null;
            tagsManager = null;
        }
        #endregion

        #region CollectData - private method
        /// <summary>
        /// The method to retreive all the tag values that are to be logs.
        /// This method should not be used to truncate fractions or round the values,
        /// but simply to retrieve all the tag values.
        /// </summary>
        /// <param name="currentTime">The current date and time.</param>
        private void CollectData(DateTime currentTime)
        {
            TagDatalog dlTag = null;
            try
            {
                dlTag = tagsManager.FindByName<TagDatalog>(datalogTagName);//this is normally expected to be the case if at least one record exists
            }
            catch (Exception)
            {
                // The lookup fails after the datalog tag is deleted. The collector then stops
                // itself, so later service calls skip it.
                dlTag = null; //can occur if a datalogTag has been deleted
                isActive = false;
            }

            if (dlTag != null)
            {
                ITag tg;

                // Lock order is logTagsCopyLock, then lockTagNameValuePair. ReportData, SetLogTags
                // and DeleteRelevantTag take the locks in this same order or take only the outer
                // one. Keep this order everywhere so that two threads never wait on each other.
                lock (logTagsCopyLock)
                {
                    lock (lockTagNameValuePair)
                    {
                        foreach (String tagName in logTagsCopy)
                        {
                            tg = tagsManager[tagName];
                            if (tg != null)
                            {
                                switch (tg.TagType)
                                {
                                    case "TagInt":
                                    case "TagDouble":
                                        // Numeric tags feed the box car filter instead of the
                                        // dictionary. An invalid value is still pushed as 0.0,
                                        // flagged false, so the window advances while the sample
                                        // is kept out of ValidEntries.
                                        if (tg.IsValueValid)
                                        {
                                            boxCarFilterDict[tagName].AddValue(double.Parse(tg.ValueStr), true);
                                        }
                                        else
                                        {
                                            boxCarFilterDict[tagName].AddValue(double.Parse("0.0"), false);
                                        }
                                        break;

                                    // Non-numeric tags store their HMI string right away.
                                    // ReportData leaves these entries untouched.
                                    default:
                                        tagNameValuePair[tagName] = tg.HmiValueStr;
                                        break;
                                }
                            }

                        }//end of for
                    }
                }

                // LastCollectionTime only advances when the datalog tag was found. This feeds the
                // duplicate check in Service.
                LastCollectionTime = currentTime;
            }
        }
        #endregion

        #region ReportData - private method
        /// <summary>
        /// This method performs the actual committing of the Data Collector values.
        /// </summary>
        /// <param name="currentTime">The current date and time.</param>
        private void ReportData(DateTime currentTime)
        {
            TagDatalog dlTag = null;
            try
            {
                dlTag = tagsManager.FindByName<TagDatalog>(datalogTagName);//this is normally expected to be the case if at least one record exists
            }
            catch (Exception)
            {
                // Same as in CollectData: a missing datalog tag deactivates the collector instead
                // of writing a record.
                dlTag = null; //can occur if a datalogTag has been deleted
                isActive = false;
            }

            if (dlTag != null)
            {
                logCount++;

                ITag tg;

                lock (logTagsCopyLock)
                {
                    lock (lockTagNameValuePair)
                    {
                        foreach (String tagName in logTagsCopy)
                        {
                            tg = tagsManager[tagName];
                            if (tg != null)
                            {
                                switch (tg.TagType)
                                {
                                    case "TagInt":
                                    case "TagDouble":
                                        // With no valid samples in the window, "-----" is written
                                        // instead of an average.
                                        if (boxCarFilterDict[tagName].ValidEntries > 0)
                                        {
                                            tagNameValuePair[tagName] = boxCarFilterDict[tagName].ReadFilter.ToString();
                                        }
                                        else
                                        {
                                            tagNameValuePair[tagName] = "-----";
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }

                        }//end of for
                    }
                }

                LastReportTime = currentTime;

                //update the next report time for the collector here if it is time triggered and 
                //  not set the datalogTime property for this collector directly
                if ((dlTag.Category == TagDatalog.CategoryType.PeriodicInterval)
                    && (dlTag.IsAveraged))
                {
                    // A one-minute interval equals the sampling period, so the schedule is left as
                    // it is. Longer intervals get the next report time recomputed from the start
                    // time.
                    if (dlTag.Interval.TotalMinutes > 1)
                    {
                        NextReportTime = PeriodicTimeTriggerEvent.DetermineNextOccurenceTime(currentTime, dlTag.StartTime, dlTag.Interval);
                    }
                }

                // The record is numbered by logCount. For example, the third report with values
                // 12.5 and ON becomes "#3: [12.5, ON]".
                dlTag.Value = String.Format("#{0}: {1}", logCount, Utilities.BuildCombinedValues(this));

                // The event carries the time of the last collection, not the report time.
                EventsHelper.FireEvent(OnDataCollectedEvent, this,
                    new DataCollectorEventArgs(DataCollectorEventArgs.EVENT_TYPE.DATA_COLLECTED,
                    LastCollectionTime));
            }
        }
        #endregion

        #region ShouldDataBeReported - private method
        /// <summary>
        /// This method determines whether the Datalog should be recorded (take data average and save) at this service period or not.
        /// </summary>
        /// <param name="currentTime">The current date and time.</param>
        /// <returns>Defines whether it is time to actually record data or not.</returns>
        private Boolean ShouldDataBeReported(DateTime currentTime)
        {
            Boolean shouldDataBeReported = false;

            switch (triggerEvent.Type)
            {
                case TriggerEvent.TriggerEventType.TIME_TRIGGERED_PERIODIC: //you can also use SpecificTimeTrigger here

                    if (isAveraged == true)
                    {
                        // Report only when the current time matches NextReportTime and the last
                        // report did not already land on that same time. Service is called more
                        // than once per slot, so without the second check one slot could be
                        // reported twice.
                        shouldDataBeReported = TriggerEvent.IsIdenticalDateTime(currentTime, NextReportTime, true);
                        shouldDataBeReported = shouldDataBeReported && (TriggerEvent.IsIdenticalDateTime(LastReportTime, NextReportTime, true) == false);

                        // Once the scheduled time has passed, move NextReportTime forward so that
                        // the next averaging window has a target.
                        if (currentTime > NextReportTime)
                        {
                            TagDatalog dlTag = tagsManager.FindByName(datalogTagName) as TagDatalog;
                            NextReportTime = PeriodicTimeTriggerEvent.DetermineNextOccurenceTime(currentTime, dlTag.StartTime, dlTag.Interval);
                        }
                    }
                    else
                    {
                        shouldDataBeReported = true;
                    }
                    break;
                // Non-periodic triggers report on every call that reaches this check.
                default:
                    shouldDataBeReported = true;
                    break;
            }

            return (shouldDataBeReported);
        }
        #endregion

        #region SetDatalogTag - private method
        /// <summary>
        /// This method (re)sets the new Datalog.
        /// </summary>
        /// <param name="tagName">The tag name of the Datalog.</param>
        private void SetDatalogTag(String tagName)
        {
            datalogTagName = tagName;
            // If the datalog tag is not found, enabled state, trigger and log tags keep their
            // previous values.
            TagDatalog dlTag = tagsManager.FindByName<TagDatalog>(datalogTagName);
            if (dlTag != null)
            {
                isEnabled = dlTag.IsEnabled;

                // The file name comes from the datalog tag name: leading and trailing spaces are
                // removed and inner spaces become underscores. For example, " Line A " gives
                // "Line_A.txt".
                filename = dlTag.Name.Trim().Replace(' ', '_') + ".txt";

                // SetTriggerEvent must run before SetLogTags, because SetBoxCarFilter reads
                // triggerEvent.Type and isAveraged to size each filter. If the order were swapped,
                // the filters would be sized from the previous trigger, or triggerEvent could
                // still be null.
                SetTriggerEvent();
                SetLogTags();
            }
        }
        #endregion

        #region SetLogTags - private method
        /// <summary>
        /// Setups tags values copy and their averaged filters.
        /// </summary>
        private void SetLogTags()
        {
            TagDatalog dlTag = tagsManager.FindByName<TagDatalog>(datalogTagName);
            if (dlTag != null)
            {
                ITag tg;

                lock (logTagsCopyLock)
                {
                    logTagsCopy = new String[dlTag.LogTags.Length];
                    // Entries are taken exactly as split, with no trimming.
                    logTagsCopy = dlTag.LogTags.Split(','); //get the log tags copy for semi-persistence

                    //the key-value pair is established between actual log tag names and the HMI values
                    lock (lockTagNameValuePair)
                    {
                        if (tagNameValuePair == null)
                        {
                            tagNameValuePair = new Dictionary<string, string>();
                        }
                        // Both maps are rebuilt from the current log tag list, so entries for tags
                        // no longer listed disappear.
                        tagNameValuePair.Clear();

                        if (boxCarFilterDict == null)
                        {
                            boxCarFilterDict = new Dictionary<String, BoxCarFilter>();
                        }
                        boxCarFilterDict.Clear();

                        foreach (String tagName in logTagsCopy)
                        {
                            tg = tagsManager[tagName];
                            if (tg != null)
                            {
                                // Only tags that exist get a starting value. A name listed twice
                                // makes Add throw ArgumentException.
                                tagNameValuePair.Add(tagName, tg.ValueStr);
                            }

                            // SetBoxCarFilter is called for every name, but it only creates
                            // filters for numeric tags that exist.
                            SetBoxCarFilter(dlTag, tagName);
                        }
                    } 
                }
            }
        }
        #endregion

        #region SetBoxCarFilter - private method
        private bool SetBoxCarFilter(TagDatalog dlTag, String logTagName)
        {
            ITag tg = tagsManager.FindByName(logTagName);

            // A size of 1 makes the filter hold only the latest sample, which is the non-averaged
            // case.
            int filterSize = 1; //set for a non-averaged scenario

            if (tg != null)
            {
                switch (tg.TagType) //impacts only a select few type of tags
                {
                    case "TagInt":
                    case "TagDouble":
                        if ((triggerEvent.Type == TriggerEvent.TriggerEventType.TIME_TRIGGERED_PERIODIC) &&(isAveraged))
                        {
                            // The averaged trigger fires once a minute, so the window holds one
                            // sample per minute of the interval. For example, a 15-minute interval
                            // gives a 15-sample filter. The cast truncates, so 90 seconds gives 1.
                            filterSize = (int)(dlTag.Interval.TotalMinutes); //minutes to be precise
                        }
                        else
                        {
                            filterSize = 1;
                        }

                        // An existing filter for this name is kept. In SetLogTags the dictionary
                        // was just cleared, so a new one is always built there.
                        if(!boxCarFilterDict.ContainsKey(logTagName))
                        {
                            boxCarFilterDict[logTagName] = new BoxCarFilter(filterSize);   
                        }
                            
                        break;
                }
            }

            return (true);
        }
        #endregion

        #region SetTriggerEvent - private method
        /// <summary>
        /// Sets the trigger event for the data collector.
        /// </summary>
        private void SetTriggerEvent()
        {
            this.triggerEvent = null;

            TagDatalog dlTag = tagsManager.FindByName<TagDatalog>(datalogTagName);
            if (dlTag != null)
            {
                switch (dlTag.Category)
                {
                    case TagDatalog.CategoryType.PeriodicInterval:

                        //Calculate the NextReportTime
                        this.isAveraged = dlTag.IsAveraged;

                        // An averaged periodic collector samples every minute and reports once per
                        // configured interval. A non-averaged one samples and reports on the
                        // interval itself.
                        TimeSpan ts = (this.isAveraged) ? TimeSpan.FromMinutes(1) : dlTag.Interval;
                        this.triggerEvent = new PeriodicTimeTriggerEvent(dlTag.StartTime, ts);

                        if (isAveraged == true)
                        {
                            DateTime currentTime = DateTime.Now;
                            // NextReportTime is computed from the wall clock at setup time, not
                            // from a service call.
                            NextReportTime = PeriodicTimeTriggerEvent.DetermineNextOccurenceTime(currentTime, dlTag.StartTime, dlTag.Interval);
                            // While the start time is still ahead and the interval is longer than
                            // a minute, the first report is moved one further interval out.
                            if (currentTime < dlTag.StartTime)
                            {
                                if (dlTag.Interval.TotalMinutes > 1) //because it has already reached the initial occurence
                                {         
                                    NextReportTime = NextReportTime.Add(dlTag.Interval);
                                }
                            }
                        }
                        else
                        {
                            // MaxValue never matches a service time, so the periodic schedule
                            // never reports by itself here.
                            NextReportTime = DateTime.MaxValue;
                        }

                        // MinValue means no report has happened yet, so the first match in
                        // ShouldDataBeReported is not taken for a repeat.
                        LastReportTime = DateTime.MinValue; //Indefinite report time

                        break;

                    case TagDatalog.CategoryType.SpecificTimes:

                        // Specific-time collectors never average, so NextReportTime stays at
                        // MaxValue and every collection is reported.
                        isAveraged = false; //no averaging for these data collectors

                        List<DateTime> lstDateTimes = new List<DateTime>();
                        // The times are copied into a new list before the trigger event is built
                        // from them.
                        foreach (DateTime dt in dlTag.SpecificTimes)
                        {
                            lstDateTimes.Add(dt);
                        }

                        this.triggerEvent = new SpecificTimeTriggerEvent(lstDateTimes);

                        isAveraged = false;
                        LastReportTime = DateTime.MinValue;
                        NextReportTime = DateTime.MaxValue;

                        break;

                    case TagDatalog.CategoryType.TagTrigger:

                        ITag tg = tagsManager[dlTag.TriggerTag];
                        // The handler is attached only for bool, int and double trigger tags. For
                        // any other type, triggerEvent stays null and Service collects nothing.
                        if (tg is TagBool)
                        {
                            triggerEvent = new BooleanTagTriggerEvent(dlTag.TriggerTag, dlTag.TriggerCondition.ToString());
                            tg.OnTagValueChange += new EventHandler<TagEventArgs>(OnTagValueChange);
                        }
                        else if (tg is TagInt)
                        {
                            string enteredThresholds = "";
                            // Thresholds are joined with a comma. Values 10 and 20 give "10,20".
                            // An empty first value with 20 gives ",20". Both empty give "".
                            if (dlTag.TriggerThresholdValue1 != "")
                            {
                                enteredThresholds += dlTag.TriggerThresholdValue1;
                            }
                            
                            if (dlTag.TriggerThresholdValue2 != "")
                            {
                                enteredThresholds += ",";
                                enteredThresholds += dlTag.TriggerThresholdValue2;
                            }

                            triggerEvent = new IntegerTagTriggerEvent(dlTag.TriggerTag, dlTag.TriggerCondition.ToString(), enteredThresholds);
                            tg.OnTagValueChange += new EventHandler<TagEventArgs>(OnTagValueChange);
                        }
                        else if (tg is TagDouble)
                        {
                            string enteredThresholds = "";
                            if (dlTag.TriggerThresholdValue1 != "")
                            {
                                enteredThresholds += dlTag.TriggerThresholdValue1;
                            }

                            if (dlTag.TriggerThresholdValue2 != "")
                            {
                                enteredThresholds += ",";
                                enteredThresholds += dlTag.TriggerThresholdValue2;
                            }

                            triggerEvent = new DoubleTagTriggerEvent(dlTag.TriggerTag, dlTag.TriggerCondition.ToString(), enteredThresholds);
                            tg.OnTagValueChange += new EventHandler<TagEventArgs>(OnTagValueChange);
                        }

                        isAveraged = false; //no averaging for these data collectors
                        LastReportTime = DateTime.MinValue;
                        NextReportTime = DateTime.MaxValue;
                        break;
                }
            }
        }
        #endregion

        #region OnTagValueChange - private method
        /// <summary>
        /// Event handler for notification of Data changes in tags.
        /// </summary>
        /// <remarks>
        /// Internal use only.
        /// </remarks>
        private void OnTagValueChange(object sender, TagEventArgs e)
        {
            // Only changes on the trigger tag are passed on. Other subscribed tags are ignored.
            if (Utilities.DetermineTagType(e.Tag.Name, this)  == TagSource.TRIGGER_TAG)
            {
                EventsHelper.FireEvent(OnTagChangeEvent, this,
                    new DataCollectorEventArgs(DataCollectorEventArgs.EVENT_TYPE.TRIGGER_TAG_VALUE_CHANGED,
                    DateTime.Now));
            }
        }
        #endregion

        #region ReConfigure - public method
        /// <summary>
        /// Performs the required actions to bring the Data Collector to a state where
        ///   the trigger and other configuration settings have been modified after a 
        ///   "change definition" was effected on the Datalog Tag.
        /// </summary>
        public void ReConfigure()
        {
            // The collector stays inactive while it is rebuilt, so Service skips it until the log
            // tags are set again.
            isActive = false;
            // Detach the trigger handler before SetDatalogTag attaches it again. Otherwise the
            // same collector would receive each change twice.
            if (triggerEvent is TagTriggerEvent)
            {
                TagTriggerEvent ttEvent = triggerEvent as TagTriggerEvent;

                ITag tg;
                tagsManager.TryFindByName(ttEvent.TagName, out tg);
                if (tg != null)
                {
                    tg.OnTagValueChange -= new EventHandler<TagEventArgs>(OnTagValueChange);
                }
            }

            SetDatalogTag(datalogTagName);
            isActive = logTagsCopy.Length > 0;
        }
        #endregion

        #region DeleteRelevantTag - public method
        /// <summary>
        /// Performs the required actions to bring the Data Collector to a state where
        ///   a log, trigger or the datalog tag has been deleted.
        /// </summary>
        public void DeleteRelevantTag(TagSource tagType, String tagName)
        {
            switch (tagType)
            {
                // Deleting the datalog tag or the trigger tag needs no change here.
                case TagSource.DATALOG_TAG:
                    break;

                case TagSource.LOG_TAG:

                    TagDatalog dlTag = tagsManager.FindByName<TagDatalog>(datalogTagName);

                    lock (logTagsCopyLock)
                    {
                        // The list is rebuilt from the datalog tag definition, not from the
                        // working copy. Kept names are trimmed, but the comparison with tagName
                        // uses the untrimmed entry.
                        String[] oldLogTagsCopy = dlTag.LogTags.Split(',');

                        // Sized for the worst case, then shrunk to the names kept. For example,
                        // "A,B,C" with "B" deleted gives "A,C".
                        logTagsCopy = new String[oldLogTagsCopy.Length];

                        //this is not enabled for persistence now!
                        int j = 0;
                        for (int i = 0; i < oldLogTagsCopy.Length; i++)
                        {
                            if (oldLogTagsCopy[i] != tagName)
                            {
                                logTagsCopy[j] = oldLogTagsCopy[i].Trim();
                                j++;
                            }
                        }

                        Array.Resize(ref logTagsCopy, j);
                    }

                    // The shortened list is written back to the datalog tag, so the next
                    // SetLogTags sees the same names.
                    dlTag.LogTags = string.Join(",", logTagsCopy); //this will re-invoke a write operation on machineTask.xml
                    break;

                case TagSource.TRIGGER_TAG:
                    break;
            }
        }
        #endregion
    }
}
