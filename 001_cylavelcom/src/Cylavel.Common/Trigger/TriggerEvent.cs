/*
 * Base for all triggers: an outside caller drives each one by passing the current time to Service,
 * the subclass decides through ShouldEventBeFired, and on a yes the time is recorded and
 * OnEventTriggered is raised. Handlers run through EventsHelper, so one that throws neither stops
 * the others nor reaches Service's caller. Subclasses that override FireEvent call the base first
 * and then update their own state.
 */
using System;
using Cylavel.Common;

namespace Cylavel.Common.Trigger
{
    public abstract class TriggerEvent
    {
        public enum TriggerEventType
        {
            UNDEFINED = 0,
            TIME_TRIGGERED_PERIODIC,
            TIME_TRIGGERED_SPECIFIC_TIMES,
            TAG_TRIGGERED_BOOLEAN,
            TAG_TRIGGERED_INTEGER,
            TAG_TRIGGERED_DOUBLE
        }

        public class TriggerEventArgs : EventArgs
        {
            public DateTime When;

            public TriggerEventArgs(DateTime dt)
            {
                this.When = dt;
            }
        }

        private TriggerEventType type = TriggerEventType.UNDEFINED;
        public TriggerEventType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }

        }

        public event EventHandler<TriggerEventArgs> OnEventTriggered;

        protected DateTime lastTriggerTime;
        public DateTime LastTriggerTime
        {
            get
            {
                return this.lastTriggerTime;
            }
        }

        protected TriggerEvent(TriggerEventType type)
        {
            this.type = type;
            // MinValue stands for never fired.
            this.lastTriggerTime = DateTime.MinValue;
        }

        // should return true/false to indicate whether the event triggered or not
        protected abstract bool ShouldEventBeFired(DateTime currentTime);

        public bool Service(DateTime currentTime)
        {
            // ShouldEventBeFired may change subclass state even when it returns false, as the
            // periodic trigger moves its next due time there.
            bool fired = ShouldEventBeFired(currentTime);
            if (fired)
            {
                // Recorded before FireEvent so handlers and overrides already see the new
                // LastTriggerTime.
                this.lastTriggerTime = currentTime;
                FireEvent(currentTime);
            }
            return fired;
        }

        protected virtual void FireEvent(DateTime currentTime)
		{
			if(null != OnEventTriggered)
			{
				EventsHelper.FireEvent(OnEventTriggered,this,new TriggerEventArgs(currentTime));
			}
		}

        #region Date & Time Comparison Helper Methods

        /// <summary>
        /// Compares the year, month and day fields only, so DateTime.Kind and time-zone differences
        /// are ignored.
        /// </summary>
        public static bool IsIdenticalDate(DateTime dt1, DateTime dt2)
        {
            bool identicalDate = true;
            
            identicalDate = identicalDate && dt1.Year == dt2.Year;
            identicalDate = identicalDate && dt1.Month == dt2.Month;
            identicalDate = identicalDate && dt1.Day == dt2.Day;

            return identicalDate;
        }
        /// <summary>
        /// Milliseconds are never compared; with ignoreSeconds only hour and minute count, which is
        /// how periodic triggers match at minute resolution.
        /// </summary>
        public static bool IsIdenticalTime(DateTime dt1, DateTime dt2, bool ignoreSeconds)
        {
            bool identicalTime = true;
            identicalTime = identicalTime && dt1.Hour == dt2.Hour;
            identicalTime = identicalTime && dt1.Minute == dt2.Minute;
            
            if (false == ignoreSeconds)
            {
                identicalTime = identicalTime && dt1.Second == dt2.Second;
            }

            return identicalTime;
        }
        public static bool IsIdenticalDateTime(DateTime dt1, DateTime dt2, bool ignoreSeconds)
        {
            return IsIdenticalDate(dt1,dt2) && IsIdenticalTime(dt1,dt2, ignoreSeconds);
        }

        #endregion
    }
}
