/*
 * Tag trigger for integer tags. It parses its condition and threshold text like the double variant
 * but never throws for a bad condition or threshold count, and it uses the base class's exact
 * CompareTo checks. After each firing previousValue takes the current value, which is what
 * ON_CHANGE compares against.
 */
using System;

namespace Cylavel.Common.Trigger
{
    public class IntegerTagTriggerEvent: NumericTagTriggerEvent<int>
    {
        public IntegerTagTriggerEvent(string tagName, string condition, string threshold)
            : base(TriggerEventType.TAG_TRIGGERED_INTEGER, tagName)
        {
            // An unrecognised condition leaves Condition at UNDEFINED, which the base
            // ShouldEventBeFired never fires on; a null condition throws NullReferenceException.
            switch (condition.ToLower())
            {
                case "equal":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.EQUAL;
                    break;
                case "notequal":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.NOT_EQUAL;
                    break;
                case "lessthan":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.LESS_THAN;
                    break;
                case "lessthanorequal":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.LESS_THAN_OR_EQUAL;
                    break;
                case "greaterthan":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.GREATER_THAN;
                    break;
                case "greaterthanorequal":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.GREATER_THAN_OR_EQUAL;
                    break;
                case "inrange":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.IN_RANGE;
                    break;
                case "outofrange":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.OUT_OF_RANGE;
                    break;
                case "onchange":
                    this.Condition = NumericTagTriggerEvent<int>.CONDITION.ON_CHANGE;
                    break;
            }

            // One value sets thresholdValue; a low,high pair sets both bounds and sets
            // thresholdValue to the low one; three or more pieces are ignored and leave every
            // threshold at 0. Convert.ToInt32 throws FormatException for text such as "2.5".
            string[] thresholds = threshold.Split(',');
            switch (thresholds.Length)
            { 
                case 1:
                    thresholdValue = thresholds[0].Length > 0 ? Convert.ToInt32(thresholds[0]) : 0;                   
                    break;
                case 2:
                    thresholdValueLow = thresholds[0].Length > 0 ? Convert.ToInt32(thresholds[0]) : 0;
                    thresholdValueHigh = thresholds[1].Length > 0 ? Convert.ToInt32(thresholds[1]) : 0;
                    thresholdValue = thresholdValueLow;
                    break;
                default:
                    break;
            }
          
        }

        protected override void FireEvent(DateTime currentTime)
        {
            base.FireEvent(currentTime);
            previousValue = currentValue;
        }

        /// <summary>
        /// Conversion errors propagate to the caller; previousValue is reset only for the initial
        /// value.
        /// </summary>
        public override void UpdateTriggerTagValue(string newValue, bool initialValue)
        {
            currentValue = Convert.ToInt32(newValue);
            if (initialValue) previousValue = currentValue;
        }
    }
}
