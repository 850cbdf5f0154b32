/*
 * Generic base for numeric tag triggers, holding the current value, the value at the last firing,
 * and the thresholds a condition is tested against. Subclasses parse the condition and thresholds,
 * feed new values through UpdateTriggerTagValue and refresh previousValue after firing.
 * ShouldEventBeFired here compares with exact CompareTo, which the double subclass replaces.
 */
using System;

namespace Cylavel.Common.Trigger
{
    public abstract class NumericTagTriggerEvent<T> : TagTriggerEvent where T:struct, IComparable<T>
    {
        public enum CONDITION : byte 
        { 
            /// <summary>
            /// UNDEFINED matches no case in ShouldEventBeFired, so a trigger left with it never
            /// fires.
            /// </summary>
            UNDEFINED = 0, 
            EQUAL, 
            NOT_EQUAL, 
            LESS_THAN, 
            LESS_THAN_OR_EQUAL, 
            GREATER_THAN,
            GREATER_THAN_OR_EQUAL, 
            IN_RANGE, 
            OUT_OF_RANGE, 
            ON_CHANGE 
        };

        protected T currentValue;
        protected T previousValue;
        /// <summary>
        /// thresholdValue serves the single-value conditions, while thresholdValueLow and
        /// thresholdValueHigh serve the two range conditions; values not set by a subclass stay at
        /// default(T).
        /// </summary>
        protected T thresholdValue;
        protected T thresholdValueLow;
        protected T thresholdValueHigh;
        protected CONDITION condition;
        
        #region Properties

        /// <summary>
        /// Public setters let callers change state directly, bypassing the parsing in subclass
        /// constructors.
        /// </summary>
        public T CurrentValue
        {
            get { return currentValue; }
            set { currentValue = value; }
        }

        public T PreviousValue
        {
            get { return previousValue; }
            set { previousValue = value; }
        }

        public T ThresholdValue
        {
            get { return thresholdValue; }
            set { thresholdValue = value; }
        }

        public T ThresholdValueLow
        {
            get { return thresholdValueLow; }
            set { thresholdValueLow = value; }
        }

        public T ThresholdValueHigh
        {
            get { return thresholdValueHigh; }
            set { thresholdValueHigh = value; }
        }

        public CONDITION Condition
        {
            get { return condition; }
            set { condition = value; }
        }

        #endregion

        public NumericTagTriggerEvent(TriggerEventType type, string tagName)
            : base(type, tagName)
        {
        }

        protected override bool ShouldEventBeFired(DateTime currentTime)
        {
            bool fired = false;
            switch (condition)
            {
                case CONDITION.EQUAL:
                    fired = (currentValue.CompareTo(thresholdValue) == 0);
                    break;
                case CONDITION.NOT_EQUAL:
                    fired = (currentValue.CompareTo(thresholdValue) != 0);
                    break;
                case CONDITION.LESS_THAN:
                    fired = (currentValue.CompareTo(thresholdValue) < 0);
                    break;
                case CONDITION.LESS_THAN_OR_EQUAL:
                    fired = (currentValue.CompareTo(thresholdValue) <= 0);
                    break;
                case CONDITION.GREATER_THAN:
                    fired = (currentValue.CompareTo(thresholdValue) > 0);
                    break;
                case CONDITION.GREATER_THAN_OR_EQUAL:
                    fired = (currentValue.CompareTo(thresholdValue) >= 0);
                    break;
                // Both bounds are inclusive: with low 10 and high 20, a current value of 20 is in
                // range, while OUT_OF_RANGE fires only below 10 or above 20.
                case CONDITION.IN_RANGE:
                    fired = ((currentValue.CompareTo(thresholdValueLow) >= 0) &&
                             (currentValue.CompareTo(thresholdValueHigh) <= 0));
                    break;
                case CONDITION.OUT_OF_RANGE:
                    fired = ((currentValue.CompareTo(thresholdValueLow) < 0) ||
                             (currentValue.CompareTo(thresholdValueHigh) > 0));
                    break;
                // This check does not update previousValue; the subclasses do so after firing, so
                // one change fires once.
                case CONDITION.ON_CHANGE:
                    fired = (currentValue.CompareTo(previousValue) != 0);
                    break;
            }
            return fired;
        }
    }
}
