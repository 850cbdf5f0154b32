/*
 * Fires a trigger from a boolean tag according to one of five conditions: the tag being off, being
 * on, switching off to on, switching on to off, or changing at all. Tag updates arrive as text
 * through UpdateTriggerTagValue, which shifts the old value into previousValue. Service then asks
 * ShouldEventBeFired, and after a firing previousValue is set to the current value so a transition
 * fires only once.
 */
using System;

namespace Cylavel.Common.Trigger
{
    public class BooleanTagTriggerEvent: TagTriggerEvent
    {
       
       public enum CONDITION
        {
            OFF = 0,
            ON,
            TRANSITION_OFF_TO_ON,
            TRANSITION_ON_TO_OFF,
            ON_TOGGLE
        }

        private CONDITION condition = CONDITION.OFF;
        public CONDITION Condition
        {
            get
            {
                return this.condition;
            }
        }

        bool currentValue;
        bool previousValue;

        public BooleanTagTriggerEvent(string tagName, string condition)
            : base(TriggerEventType.TAG_TRIGGERED_BOOLEAN, tagName)
        {
            // Matching is case-insensitive; an unrecognised condition string leaves the default
            // OFF, and a null string throws NullReferenceException.
            switch (condition.ToLower())
            {
                case "isoff":
                    this.condition = CONDITION.OFF;
                    break;
                case "ison":
                    this.condition = CONDITION.ON;
                    break;
                case "transitionofftoon":
                    this.condition = CONDITION.TRANSITION_OFF_TO_ON;
                    break;
                case "transitionontooff":
                    this.condition = CONDITION.TRANSITION_ON_TO_OFF;
                    break;
                case "ontoggle":
                    this.condition = CONDITION.ON_TOGGLE;
                    break;
            }
        }

        protected override bool ShouldEventBeFired(DateTime currentTime)
        {
            bool fired = false;
            switch (condition)
            {
                case CONDITION.OFF:
                    // OFF and ON are level conditions: they fire on every Service call while the
                    // value holds, not just once.
                    fired = false == currentValue;
                    break;
                case CONDITION.ON:
                    fired = true == currentValue;
                    break;
                case CONDITION.TRANSITION_OFF_TO_ON:
                    fired = false == previousValue && true == currentValue;
                    break;
                case CONDITION.TRANSITION_ON_TO_OFF:
                    fired = true == previousValue && false == currentValue;
                    break;
                case CONDITION.ON_TOGGLE:
                    fired = previousValue != currentValue;
                    break;
                default:
                    break;
            }
            return fired;
        }

        protected override void FireEvent(DateTime currentTime)
        {
            base.FireEvent(currentTime);
            previousValue = currentValue;
        }

        public override void UpdateTriggerTagValue(string newValue, bool initialValue)
        {
            // Only the exact strings "True" and "False", as bool.ToString produces, change state;
            // any other text, including "true", is ignored. With initialValue set, previousValue
            // is made equal to the new value so no transition is seen. Example: updates False then
            // True leave previous false and current true, so TRANSITION_OFF_TO_ON fires; if a
            // second True arrives before Service, previous becomes true and that transition no
            // longer fires.
            switch(newValue)
            {
                case "False":
                    previousValue = currentValue;
                    currentValue = false;
                    if (initialValue)
                    {
                        previousValue = currentValue;
                        return;
                    }
                    break;
                case "True":
                    previousValue = currentValue;
                    currentValue = true;
                    if (initialValue)
                    {
                        previousValue = currentValue;
                        return;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
