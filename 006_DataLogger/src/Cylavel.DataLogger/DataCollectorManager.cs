namespace Cylavel.DataLogger
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Cylavel.Common;
    using Cylavel.Common.Trigger;

    /// <summary>
    /// Manages the execution of the various data collectors.
    /// </summary>
    public sealed class DataCollectorManager : IEnumerable<DataCollector>
    {
        #region DataCollectorManagerEventArgs - public class
        /// <summary>
        /// This class sends notification to the user upon a Data Collector event.
        /// </summary>
        public class DataCollectorManagerEventArgs : EventArgs
        {
            #region EVENT_TYPE - public enum
            /// <summary>
            /// The type of event that has occurred in the Data Collector.
            /// </summary>
            public enum EVENT_TYPE
            {
                DATACOLLECTOR_ADDED,
                DATACOLLECTOR_REMOVED,
                CLEARED
            };
            #endregion

            private EVENT_TYPE eventType; //!< Holds the Collector event type.
            private DateTime when;        //!< Holds the time of the event.
            private DataCollector dataCollector; //!< Holds the data collector that was modified.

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

            #region DataCollector - public property
            /// <summary>
            /// Gets the DataCollector related to this event.
            /// </summary>
            public DataCollector DataCollector
            {
                get
                {
                    return (this.dataCollector);
                }
            }
            #endregion

            #region DataCollectorManagerEventArgs - public constructor
            /// <summary>
            /// The initializing constructor.
            /// </summary>
            public DataCollectorManagerEventArgs(EVENT_TYPE e, DateTime dt, DataCollector dataCollector)
            {
                this.eventType = e;
                // Callers pass DateTime.Now, so this is local time.
                this.when = dt;
                // Null only for CLEARED events, where no single collector applies.
                this.dataCollector = dataCollector; //it may be null
            }
            #endregion
        }
        #endregion


        #region m_AllDataCollectors - private member variable
        /// <summary>
        /// Holds the list of all Data Collector objects.
        /// </summary>
        private Dictionary<int, DataCollector> m_AllDataCollectors;
        #endregion

        #region m_TagTriggeredCollectors - private member variable
        /// <summary>
        /// Holds the list of all Tag triggered Data Collector objects.
        /// </summary>
        private Dictionary<int, DataCollector> m_TagTriggeredCollectors;
        #endregion

        #region m_TimeTriggeredCollectors - private member variable
        /// <summary>
        /// Holds the list of all Time triggered Data Collector objects.
        /// </summary>
        private Dictionary<int, DataCollector> m_TimeTriggeredCollectors;
        #endregion

        #region OnModificationEvent - public event
        /// <summary>
        /// A Data Collector Manager modification event. (either Add or Remove)
        /// </summary>
        public event EventHandler<DataCollectorManagerEventArgs> OnModificationEvent;
        #endregion

        #region Count - public property
        /// <summary>
        /// Property for returning the number of Data Collectors in the collection.
        /// </summary>
        /// <value>
        /// When specifing a get it returns the 'integer' number of Data Collectors in the collection object.
        /// </value>
        public Int32 Count
        {
            // Counts the full list only. Tag and time lists are subsets of it and are not added
            // in.
            get { return (m_AllDataCollectors.Count); }
        }
        #endregion

        #region DataCollectorManager - public constructor
        /// <summary>
        /// The initializing constructor.
        /// </summary>
        public DataCollectorManager()
            : base()
        {
            m_AllDataCollectors = new Dictionary<Int32, DataCollector>();
            m_TagTriggeredCollectors = new Dictionary<Int32, DataCollector>();
            m_TimeTriggeredCollectors = new Dictionary<Int32, DataCollector>();
        }
        #endregion

        #region DataCollectorManager - public constructor
        /// <summary>
        /// The copy constructor.
        /// </summary>
        public DataCollectorManager(DataCollectorManager dcm)
            : this()
        {
            // The copy refills all three lists by calling Add for each collector. Tag and time
            // membership is therefore rebuilt from each collector's trigger type, not copied from
            // dcm's lists.
            foreach (DataCollector dc in dcm)
            {
                Add(dc);
            }
        }
        #endregion

        #region Add - public method
        /// <summary>
        /// Adds a <see cref="DataCollector"/> object.
        /// </summary>
        /// <param name="dataCollector">The dataCollector object.</param>
        public void Add(DataCollector dataCollector)
        {
            Boolean added = false;
            // Collectors are keyed by ID, not by reference. A second collector with an existing ID
            // leaves the stored one in place. A null argument throws on reading ID.
            if (m_AllDataCollectors.ContainsKey(dataCollector.ID) == false)
            {
                m_AllDataCollectors.Add(dataCollector.ID, dataCollector);
                added = true;
            }

            if (m_TagTriggeredCollectors.ContainsKey(dataCollector.ID) == false)
            {
                // Only the three tag-triggered types go into this list, and any other type leaves
                // the collector in the full list alone. The checks are per list, so a collector
                // whose ID is already in the full list can still be entered here.
                if ((dataCollector.TriggeredEvent.Type == TriggerEvent.TriggerEventType.TAG_TRIGGERED_BOOLEAN) ||
                    (dataCollector.TriggeredEvent.Type == TriggerEvent.TriggerEventType.TAG_TRIGGERED_INTEGER) ||
                    (dataCollector.TriggeredEvent.Type == TriggerEvent.TriggerEventType.TAG_TRIGGERED_DOUBLE))
                {
                    m_TagTriggeredCollectors.Add(dataCollector.ID, dataCollector);
                    added = true;
                }
            }

            if (m_TimeTriggeredCollectors.ContainsKey(dataCollector.ID) == false)
            {
                if ((dataCollector.TriggeredEvent.Type == TriggerEvent.TriggerEventType.TIME_TRIGGERED_PERIODIC) ||
                    (dataCollector.TriggeredEvent.Type == TriggerEvent.TriggerEventType.TIME_TRIGGERED_SPECIFIC_TIMES))
                {
                    m_TimeTriggeredCollectors.Add(dataCollector.ID, dataCollector);
                    added = true;
                }
            }

            // One ADDED event is raised per call, even when the collector went into two lists.
            // Nothing is raised when every list already held the ID.
            if (added)
            {
                EventsHelper.FireEvent(OnModificationEvent, this,
                    new DataCollectorManagerEventArgs(DataCollectorManagerEventArgs.EVENT_TYPE.DATACOLLECTOR_ADDED,
                    DateTime.Now, dataCollector));
            }
        }
        #endregion

        #region Remove - public method
        /// <summary>
        /// Removes the specified <see cref="DataCollector"/> object.
        /// </summary>
        /// <param name="dataCollector">The dataCollector object.</param>
        public void Remove(DataCollector dataCollector)
        {
            Boolean removed = false;

            // Removal goes by ID, so any collector with a matching ID removes the stored one. The
            // event then carries the argument passed in, not the instance that was stored.
            if (m_AllDataCollectors.ContainsKey(dataCollector.ID) == true)
            {
                m_AllDataCollectors.Remove(dataCollector.ID);
                removed = true;
            }

            if (m_TagTriggeredCollectors.ContainsKey(dataCollector.ID) == true)
            {
                m_TagTriggeredCollectors.Remove(dataCollector.ID);
                removed = true;
            }

            if (m_TimeTriggeredCollectors.ContainsKey(dataCollector.ID) == true)
            {
                m_TimeTriggeredCollectors.Remove(dataCollector.ID);
                removed = true;
            }

            // REMOVED is raised once, and only if at least one list held the ID.
            if (removed)
            {
                EventsHelper.FireEvent(OnModificationEvent, this,
                    new DataCollectorManagerEventArgs(DataCollectorManagerEventArgs.EVENT_TYPE.DATACOLLECTOR_REMOVED,
                    DateTime.Now, dataCollector));
            }
        }
        #endregion

        #region Clear - public method
        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            m_AllDataCollectors.Clear();
            m_TagTriggeredCollectors.Clear();
            m_TimeTriggeredCollectors.Clear();

            // CLEARED is raised even when the collection was already empty. Its DataCollector is
            // always null, so handlers must not dereference it.
            EventsHelper.FireEvent(OnModificationEvent, this,
                new DataCollectorManagerEventArgs(DataCollectorManagerEventArgs.EVENT_TYPE.CLEARED,
                DateTime.Now, null));
        }
        #endregion

        #region GetEnumerator - public method
        /// <summary>
        /// Gets the Enumerator for every Data Collector object in the collection.
        /// </summary>
        /// <returns>The IEnumerator object.</returns>
        public IEnumerator<DataCollector> GetEnumerator()
        {
            // The dictionary's value enumerator is a struct that implements
            // IEnumerator<DataCollector>, so this cast boxes it. Calling Add, Remove or Clear
            // while enumerating makes the next MoveNext throw InvalidOperationException.
            return (IEnumerator<DataCollector>)m_AllDataCollectors.Values.GetEnumerator();
        }
        #endregion

        #region this - public property
        /// <summary>
        /// Property for returning the data collector object based on the integer key.
        /// </summary>
        /// <value>
        /// When specifing a get it returns the 'DataCollector' object.
        /// </value>
        public DataCollector this[Int32 ID]
        {
            // An unknown ID throws KeyNotFoundException rather than returning null.
            get { return (this.m_AllDataCollectors[ID]); }
        }
        #endregion

        #region GetEnumerator - public method
        /// <summary>
        /// Gets the Enumerator interface used to enumerate through a collection.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return (GetEnumerator());
        }
        #endregion

        #region GetTagTriggeredCollectors - public method
        /// <summary>
        /// Returns the enumerator to tag triggered data collectors.
        /// </summary>
        /// <returns>The IEnumerator object.</returns>
        public IEnumerator<DataCollector> GetTagTriggeredCollectors()
        {
            // Holds only collectors whose trigger type was tag-based when they were added. A later
            // change to the type does not move them between lists.
            return (IEnumerator<DataCollector>)m_TagTriggeredCollectors.Values.GetEnumerator();
        }
        #endregion

        #region GetTimeTriggeredCollectors - public method
        /// <summary>
        /// Returns the enumerator to time triggered data collectors.
        /// </summary>
        /// <returns>The IEnumerator object.</returns>
        public IEnumerator<DataCollector> GetTimeTriggeredCollectors()
        {
            return (IEnumerator<DataCollector>)m_TimeTriggeredCollectors.Values.GetEnumerator();
        }
        #endregion

        #region Dispose - public method
        /// <summary>
        /// Disposes all the Data Collectors.
        /// </summary>
        public void Dispose()
        {
            // Enumerating this yields each collector once, because the full list holds every added
            // collector. Collectors that are only in the trigger lists cannot be missed.
            foreach (DataCollector d in this)
            {
                d.Dispose();
            }

            m_AllDataCollectors.Clear();
            m_TagTriggeredCollectors.Clear();
            m_TimeTriggeredCollectors.Clear();

            // After this, the dictionaries are gone. Count, Add, Remove, Clear, the indexer,
            // enumeration and a second Dispose all throw NullReferenceException. No CLEARED event
            // is raised here.
            m_AllDataCollectors = null;
            m_TagTriggeredCollectors = null;
            m_TimeTriggeredCollectors = null;
        }
        #endregion
    }
}
