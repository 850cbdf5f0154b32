/*
 * Enables the TagEvent mapped to an enum tag's current text value. On every later change of that
 * value it disables the previously mapped event and enables the newly mapped one. It does this by
 * subscribing to the enum tag's value-change event.
 */
using System;
using System.Collections.Generic;

using Cylavel.Common;

namespace Cylavel.Tags
{
    public class TagUtility
    {
        public class EventEnumSelector
        {
            private TagEnum SelectorTag;
            Dictionary<String, TagEvent> ValuesToEvents;

            string currentvalue;

            /// <summary>
            /// Every event name in Selections is resolved once, here. If the selector tag comes
            /// back null, there is no subscription and no initial enabling.
            /// </summary>
            public EventEnumSelector(ITagsManager tm, String SelectorTagName, Dictionary<string, string> Selections)
            {
                SelectorTag = tm.FindByName<TagEnum>(SelectorTagName);
                ValuesToEvents = new Dictionary<string, TagEvent>();

                foreach (var EnumValue in Selections.Keys)
                {
                    ValuesToEvents.Add(EnumValue, tm.FindByName<TagEvent>(Selections[EnumValue]));
                }

                if (SelectorTag != null)
                {
                    SelectorTag.OnTagValueChange += new EventHandler<TagEventArgs>(Selector_TagValueChange);
                    currentvalue = SelectorTag.ValueStr;
                    TagEvent initialevt;
                    if (ValuesToEvents.TryGetValue(currentvalue, out initialevt))
                        SetEventEnabled(true, initialevt);
                }
            }

            void Selector_TagValueChange(object sender, TagEventArgs e)
            {
                // The value "Empty" and repeats of the current value are ignored. currentvalue
                // moves to the new text even when that text has no mapping. With A→EvA and B→EvB:
                // A to B disables EvA and enables EvB, then B to C disables EvB and enables
                // nothing. Missing keys are swallowed by the catches.
                if (e.ValueStr.Equals("Empty") || e.ValueStr.Equals(currentvalue))
                    return;

                TagEvent evt = null;
                try
                {
                    evt = ValuesToEvents[currentvalue];
                    SetEventEnabled(false, evt);
                }
                catch (Exception)
                {   }

                try
                {
                    currentvalue = e.ValueStr;
                    evt = ValuesToEvents[currentvalue];
                    SetEventEnabled(true, evt);
                }
                catch (Exception)
                {   }
            }

            private static void SetEventEnabled(bool enabled, TagEvent eventtag)
            {
                if (eventtag != null)
                    eventtag.IsEnabled = enabled;
            }
        }
    }
}
