/*
 * Wraps a numeric tag so that callers read and write it in engineering units while the tag itself
 * keeps its native value. The units text comes from a separate enum tag named at construction, and
 * EuConverterFactory<T> builds an IEuConverter from the numeric tag and that text. Every read of
 * Value, Min or Max runs the native number through the converter's ToEu, and every write runs
 * ToNative first. The converter is rebuilt, and OnUnitsChanged raised, whenever the enum tag or
 * either gas standard temperature or pressure tag changes value. CleanUp detaches those handlers
 * and disposes the converter.
 */
using System;
using Cylavel.Common;
using System.Collections.Generic;
using Cylavel.Tags.Serializer;

namespace Cylavel.Tags.EU
{
    internal class EuTagValue<T> : DisposableBase, IEuValue<T> where T : struct, IComparable<T>
    {
        TagNumeric<T> t;
        TagEnum eu;
        IEuConverter convert;

        /// <summary>
        /// These statics are shared by every instance of one closed generic type, so
        /// EuTagValue&lt;double&gt; and EuTagValue&lt;int&gt; each keep their own pair. Each pair
        /// is looked up by name only while it is still null.
        /// </summary>
        static TagDouble stdTempTag;
        static TagDouble stdPresTag;

        public EuTagValue(TagNumeric<T> numericTag, string euTagName)
        {
            this.t = numericTag;
            // UpdateEuTag must run after t is assigned, because it reaches the tags manager
            // through t and passes t to the converter factory.
            UpdateEuTag(euTagName);

            // A failed lookup or subscription is swallowed, so the value still works without the
            // standard temperature tag and only loses rebuilds when that tag changes.
            try
            {
                if (stdTempTag == null)
                {
                    stdTempTag = t.TagsManager.FindByName<TagDouble>("SV_GAS_STANDARD_TEMPERATURE");
                }

                if (stdTempTag != null)
                {
                    // Every instance adds its own handler to the shared tag, so one change of the
                    // standard temperature rebuilds the converter of every live instance
                    // subscribed to it.
                    stdTempTag.OnTagValueChange += new EventHandler<TagEventArgs>(eu_OnTagValueChange);
                }
            }
            catch
            {
            }

            try
            {
                if (stdPresTag == null)
                {
                    stdPresTag = t.TagsManager.FindByName<TagDouble>("SV_GAS_STANDARD_PRESSURE");
                }

                if (stdPresTag != null)
                {
                    stdPresTag.OnTagValueChange += new EventHandler<TagEventArgs>(eu_OnTagValueChange);
                }
            }
            catch
            {
            }
        }

        EventHandler unitsChanged;
        /// <summary>
        /// Subscriptions are serialized on this instance's lock, and the field holds the combined
        /// delegate that updateConverter fires.
        /// </summary>
        public event EventHandler OnUnitsChanged
        {
            add { lock (this) { unitsChanged = (EventHandler)Delegate.Combine(unitsChanged, value); } }
            remove { lock (this) { unitsChanged = (EventHandler)Delegate.Remove(unitsChanged, value); } }
        }

        /// <summary>
        /// Both Units and HmiUnitsStr return the enum tag's current text, which is the same string
        /// passed to the converter factory.
        /// </summary>
        public string Units
        {
            get
            {
                return eu.ValueStr;
            }
        }

        public T Value
        {
            get
            {
                // The getter converts the stored native value to engineering units, and the setter
                // converts the caller's engineering value back to native before storing it. A
                // write therefore goes through the numeric tag's own Value setter and its rules.
                return ConvertNativeToEu(t.Value);
            }
            set
            {
                t.Value = ConvertEuToNative(value);
            }
        }

        public T Min
        {
            get
            {
                // Min and Max come from the tag's raw limits, each converted on its own through
                // the current converter.
                return ConvertNativeToEu(t.RawMin);
            }
        }

        public T Max
        {
            get
            {
                return ConvertNativeToEu(t.RawMax);
            }
        }

        public string HmiUnitsStr
        {
            get
            {
                return eu.ValueStr;
            }
        }

        public string HmiValueStr
        {
            get
            {
                return t.ConvertToHmiString(this.Value);
            }

            set
            {
                // The text is parsed with the numeric tag's parser and then assigned through
                // Value, so it is read as engineering units and converted to native.
                Value = t.ParseValue(value);
            }
        }

        public string HmiMinStr
        {
            get
            {
                return t.ConvertToHmiString(Min);
            }
        }

        public string HmiMaxStr
        {
            get
            {
                return t.ConvertToHmiString(Max);
            }
        }

        public void UpdateEuTag(string euTagName)
        {
            if (eu != null)
            {
                try
                {
                    // Removing a newly built delegate works because delegate equality compares
                    // target and method, so this removes the handler added earlier for this
                    // instance.
                    eu.OnTagValueChange -= new EventHandler<TagEventArgs>(eu_OnTagValueChange);
                }
                catch
                {
                }
            }
            // A name that is not found leaves eu null, and no handler is attached.
            eu = t.TagsManager.FindByName<TagEnum>(euTagName);
            if (eu != null)
            {
                try
                {
                    eu.OnTagValueChange += new EventHandler<TagEventArgs>(eu_OnTagValueChange);
                }
                catch
                {
                }
            }
            // The converter is rebuilt after every switch of enum tag, and that also raises
            // OnUnitsChanged.
            updateConverter();
        }


        public T ConvertEuToNative(T v)
        {
            // The value goes to double, through the converter, and back to T with the numeric
            // tag's own FromDouble, so any narrowing for integer types happens there.
            double v1 = t.ToDouble(v);
            double v2 = convert.ToNative(v1);
            return t.FromDouble(v2);
        }
         public T ConvertNativeToEu(T v)
         {
             double v1 = t.ToDouble(v);
             double v2 = convert.ToEu(v1);
             return t.FromDouble(v2);
         }

         /// <summary>
         /// The same handler is removed from the enum tag and from both shared standard tags before
         /// the converter is disposed. The base cleanup runs even if one of these steps throws.
         /// </summary>
         protected override void CleanUp()
         {
             try
             {
                 if (eu != null)
                 {
                     eu.OnTagValueChange -= new EventHandler<TagEventArgs>(eu_OnTagValueChange);
                 }
                 if (stdTempTag != null)
                 {
                     stdTempTag.OnTagValueChange -= new EventHandler<TagEventArgs>(eu_OnTagValueChange);
                 }
                 if (stdPresTag != null)
                 {
                     stdPresTag.OnTagValueChange -= new EventHandler<TagEventArgs>(eu_OnTagValueChange);
                 }
                 if (convert != null)
                 {
                     convert.Dispose();
                 }
             }
             finally
             {
                 base.CleanUp();
             }
         }

         private void updateConverter()
         {
             // The old converter is disposed before the new one is created. OnUnitsChanged is
             // raised only after the replacement is in place, so listeners that read Value see the
             // new units.
             if (convert != null)
             {
                 convert.Dispose();
                 
             }
             convert = EuConverterFactory<T>.CreateConverter(this.t, Units);
             unitsChanged.FireEvent(this, EventArgs.Empty);
         }

         /// <summary>
         /// One handler serves the enum tag and both standard tags, because a change in any of them
         /// means the conversion has to be rebuilt.
         /// </summary>
         void eu_OnTagValueChange(object sender, TagEventArgs e)
         {
             updateConverter();
         }
    }

}
