/*
 * Base for triggers driven by the clock rather than by tag values.
 */
namespace Cylavel.Common.Trigger
{
    public abstract class TimeTriggerEvent : TriggerEvent
    {
        protected TimeTriggerEvent(TriggerEventType type)
            : base(type)
        {
        }
    }
}
