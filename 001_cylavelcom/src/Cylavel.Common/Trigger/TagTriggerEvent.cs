/*
 * Base for triggers driven by a named tag's value, which callers push in as text through
 * UpdateTriggerTagValue.
 */
namespace Cylavel.Common.Trigger
{
    public abstract class TagTriggerEvent : TriggerEvent
    {
        protected string tagName;
        public string TagName
        {
            get
            {
                return this.tagName;
            }
            set
            {
                this.tagName = value;
            }
        }

        public TagTriggerEvent(TriggerEventType type, string tagName)
            : base(type)
        {
            this.tagName = tagName;
        }

        /// <summary>
        /// initialValue marks the first reading, which must not look like a change.
        /// </summary>
        public abstract void UpdateTriggerTagValue(string newValue, bool initialValue);

    }
}
