/*
 * Time trigger that fires once per interval, aligned to a start time, at minute resolution.
 * DetermineNextOccurenceTime computes the next due time at construction from the clock, and again
 * after each firing or once the due minute has passed. ShouldEventBeFired fires when the serviced
 * time falls in the due minute and no firing has yet happened in that minute.
 */
using System;

namespace Cylavel.Common.Trigger
{
    public class PeriodicTimeTriggerEvent : TimeTriggerEvent
    {
        DateTime startTime;
        public DateTime StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
            }
        }

        TimeSpan interval;
        public TimeSpan Interval
        {
            get
            {
                return this.interval;
            }
        }

        DateTime nextOccurenceTime;
        public DateTime NextOccurenceTime
        {
            get
            {
                return this.nextOccurenceTime;
            }
        }

        DateTime lastOccurenceTime;
        public DateTime LastOccurenceTime
        {
            get
            {
                return this.lastOccurenceTime;
            }
        }

        public PeriodicTimeTriggerEvent(DateTime startTime, TimeSpan interval)
            : base(TriggerEventType.TIME_TRIGGERED_PERIODIC)
        {
            this.startTime = startTime;
            this.interval = interval;
            this.nextOccurenceTime = DetermineNextOccurenceTime(DateTime.Now, this.startTime, this.interval);
            this.lastOccurenceTime = DateTime.MinValue;
        }

        protected sealed override bool ShouldEventBeFired(DateTime currentTime)
        {
            // Seconds are ignored, so any Service call inside the due minute qualifies, and
            // lastOccurenceTime blocks a second firing in the same minute.
            bool firedNow = IsIdenticalDateTime(currentTime, nextOccurenceTime, true) &&
                            false == IsIdenticalDateTime(currentTime, lastOccurenceTime, true);
            
            // don't want the event to get fired on the 1st service if the 
            // current time was in the middle of the minute
            if (firedNow && DateTime.Equals(lastOccurenceTime, DateTime.MinValue))
            {
                firedNow = firedNow && (currentTime.Second == 0);
            }

            if (firedNow)
            {
                lastOccurenceTime = currentTime;
            }
            // Example: with the next occurrence due at 08:45:00, a first Service at 08:45:20 is
            // refused by the zero-second rule. Since 08:45:20 is past the due time, the next
            // occurrence moves to 09:00, skipping 08:45.
            if (currentTime > nextOccurenceTime)
            {
                nextOccurenceTime = DetermineNextOccurenceTime(currentTime, startTime, interval);
            }

            return firedNow;
        }

        // overriden so the next time to be triggered can be updated
        protected override void FireEvent(DateTime currentTime)
        {
            base.FireEvent(currentTime);
            nextOccurenceTime = DetermineNextOccurenceTime(currentTime, startTime, interval);
        }

        /// <summary>
        /// Returns startTime when currentTime is before the start; otherwise the first
        /// start-plus-multiple-of-interval strictly after currentTime; a zero or negative interval
        /// returns currentTime itself. Example: start 08:00, interval 15 minutes and current 08:37
        /// give 37/15 truncated to 2, so 08:00 + 30 + 15 = 08:45; a current time of exactly 08:45
        /// gives 09:00.
        /// </summary>
        public static DateTime DetermineNextOccurenceTime(DateTime currentTime, DateTime startTime, TimeSpan interval)
        {
            DateTime nextOccurenceTime = DateTime.MaxValue;
            if (currentTime < startTime)
            {
                nextOccurenceTime = startTime;
            }
            else if (interval.TotalMinutes > 0)
            {
                TimeSpan timeDifference = currentTime - startTime;
                int nextTcount = (int)(timeDifference.TotalMinutes / interval.TotalMinutes);
                nextOccurenceTime = startTime;
                nextOccurenceTime = nextOccurenceTime.AddMinutes(interval.TotalMinutes * nextTcount);
                nextOccurenceTime = nextOccurenceTime.AddMinutes(interval.TotalMinutes);
            }
            else
            {
                nextOccurenceTime = currentTime;
            }
            return nextOccurenceTime;            
        }

    }

}
