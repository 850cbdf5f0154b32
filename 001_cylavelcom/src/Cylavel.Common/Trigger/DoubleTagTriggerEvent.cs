/*
 * Tag trigger for floating-point tags that parses its condition and thresholds from text and
 * compares with a tolerance instead of exact equality. The constructor maps the condition name and
 * splits the threshold text on commas, taking one value for single comparisons or a low,high pair
 * for the range conditions. It throws ArgumentException when either the condition or the
 * thresholds are invalid. ShouldEventBeFired replaces the base comparison with Compare, while
 * ON_CHANGE still tests exact inequality against the value saved at the last firing.
 */
using System;

namespace Cylavel.Common.Trigger
{
    public class DoubleTagTriggerEvent: NumericTagTriggerEvent<double>
    {
        public DoubleTagTriggerEvent(string tagName, string condition, string threshold)
            : base(TriggerEventType.TAG_TRIGGERED_DOUBLE, tagName)
        {
            // Errors are collected rather than thrown at once, so both parts are parsed first;
            // when both fail, the threshold message overwrites the condition message.
            string error = String.Empty;

            switch (condition.ToLower())
            {
                case "equal":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.EQUAL;
                    break;
                case "notequal":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.NOT_EQUAL;
                    break;
                case "lessthan":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.LESS_THAN;
                    break;
                case "lessthanorequal":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.LESS_THAN_OR_EQUAL;
                    break;
                case "greaterthan":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.GREATER_THAN;
                    break;
                case "greaterthanorequal":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.GREATER_THAN_OR_EQUAL;
                    break;
                case "inrange":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.IN_RANGE;
                    break;
                case "outofrange":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.OUT_OF_RANGE;
                    break;
                case "onchange":
                    this.Condition = NumericTagTriggerEvent<double>.CONDITION.ON_CHANGE;
                    break;
                default:
                    error = "DoubleTagTriggerEvent: Invalid trigger condition!";
                    break;
            }

            string[] thresholds = threshold.Split(',');
            switch (thresholds.Length)
            { 
                case 1:
                    thresholdValue = thresholds[0].Length > 0 ? Convert.ToDouble(thresholds[0]) : 0;                   
                    break;
                case 2:
                    thresholdValueLow = thresholds[0].Length > 0 ? Convert.ToDouble(thresholds[0]) : 0;
                    thresholdValueHigh = thresholds[1].Length > 0 ? Convert.ToDouble(thresholds[1]) : 0;
                    thresholdValue = thresholdValueLow;
                    break;
                default:
                    error = "DoubleTagTriggerEvent: Invalid number of threshold parameters!";
                    break;
            }

            if (!String.IsNullOrEmpty(error))
            {               
                throw new ArgumentException(error);
            }
          
        }

        protected override bool ShouldEventBeFired(DateTime currentTime)
        {
            bool fired = false;
            switch (condition)
            {
                case CONDITION.EQUAL:
                    fired = (Compare(currentValue, thresholdValue) == 0);
                    break;
                case CONDITION.NOT_EQUAL:
                    fired = (Compare(currentValue, thresholdValue) != 0);
                    break;
                case CONDITION.LESS_THAN:
                    fired = (Compare(currentValue, thresholdValue) < 0);
                    break;
                case CONDITION.LESS_THAN_OR_EQUAL:
                    fired = (Compare(currentValue, thresholdValue) <= 0);
                    break;
                case CONDITION.GREATER_THAN:
                    fired = (Compare(currentValue, thresholdValue) > 0);
                    break;
                case CONDITION.GREATER_THAN_OR_EQUAL:
                    fired = (Compare(currentValue, thresholdValue) >= 0);
                    break;
                case CONDITION.IN_RANGE:
                    fired = ((Compare(currentValue, thresholdValueLow) >= 0) &&
                             (Compare(currentValue, thresholdValueHigh) <= 0));
                    break;
                case CONDITION.OUT_OF_RANGE:
                    fired = ((Compare(currentValue, thresholdValueLow) < 0) ||
                             (Compare(currentValue, thresholdValueHigh) > 0));
                    break;
                case CONDITION.ON_CHANGE:
                    // Exact inequality, without the tolerance of Compare.
                    fired = (currentValue != previousValue);
                    break;
            }
            return fired;
        }

        protected override void FireEvent(DateTime currentTime)
        {
            base.FireEvent(currentTime);
            previousValue = currentValue;
        }

        
        /// <summary>
        /// previousValue changes only on the initial value or after a firing, so ON_CHANGE compares
        /// against the value last fired on, not the last update.
        /// </summary>
        public override void UpdateTriggerTagValue(string newValue, bool initialValue)
        {
            currentValue = Convert.ToDouble(newValue);
            if (initialValue) previousValue = currentValue;
        }

        #region Helper Methods

        private const double PRECISION_ERROR = 0.00002;

        /// <summary>
        /// Returns -1, 1 or 0, treating the values as equal when they differ by at most about
        /// 0.00004, twice PRECISION_ERROR. Each value is widened to a band of plus or minus
        /// 0.00002; the result is -1 or 1 only when the bands do not overlap, otherwise it stays 0.
        /// Example: Compare(1.0, 1.00003) gives 0 because the gap is within the tolerance, while
        /// Compare(1.0, 1.0001) gives -1.
        /// </summary>
        public static int Compare(double value1, double value2)
        {
            int result = 0; // value1 == value2

            double rangeLowLower = value1 - PRECISION_ERROR;
            double rangeLowUpper = value1 + PRECISION_ERROR;
            double rangeHighLower = value2 - PRECISION_ERROR;
            double rangeHighUpper = value2 + PRECISION_ERROR;

            bool outOfRangeLow = (rangeLowUpper < rangeHighLower);
            bool outOfRangeHigh = (rangeLowLower > rangeHighUpper);
            bool inRangeMiddle = (rangeLowLower <= rangeHighLower && rangeLowUpper >= rangeHighUpper);

            if (outOfRangeLow)
            {
                result = -1; // value1 < value2
            }
            else if (outOfRangeHigh)
            {
                result = 1; // value1 > value2
            }
            else if (inRangeMiddle)
            {
                result = 0; // value1 == value2
            }

            return result;
        }

        #endregion
    }
}
