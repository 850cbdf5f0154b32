/*
 * Fires a time trigger when the current time matches any entry in a list of specific times.
 */
using System;
using System.Collections.Generic;

namespace Cylavel.Common.Trigger
{
    public class SpecificTimeTriggerEvent : TimeTriggerEvent
    {
        private List<DateTime> specificTimes;
        public List<DateTime> SpecificTimes
        {
            get { return specificTimes; }
            set { specificTimes = value; }
        }

        public SpecificTimeTriggerEvent(List<DateTime> dt)
            : base(TriggerEvent.TriggerEventType.TIME_TRIGGERED_SPECIFIC_TIMES)
        {
            this.specificTimes = dt;
        }

        /// <summary>
        /// This method is sealed, so subclasses cannot change the matching rule.
        /// </summary>
        protected override sealed bool ShouldEventBeFired(DateTime currentTime)
        {
            bool triggered = false;

            // The loop stops at the first match. An empty list leaves triggered false, and a null
            // list throws NullReferenceException when Count is read.
            for (int i = 0; i < this.specificTimes.Count; i++)
            {
                // The comparison itself, including what the false argument selects, is defined in
                // TriggerEvent.IsIdenticalTime.
                triggered = TriggerEvent.IsIdenticalTime(currentTime, this.specificTimes[i], false);
                if (triggered)
                    break;
            }

            return triggered;
        }
    }
}
