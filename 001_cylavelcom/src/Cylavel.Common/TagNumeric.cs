/*
 * Declares numeric tags that hold a value and an engineering-unit view, EU. Each exposes its
 * value, limits, units and HMI strings. The tags also provide conversions between native and
 * engineering-unit values, and to and from double.
 */
using System;

namespace Cylavel.Common
{
    public interface ITagNumericValue<T>
    {
        event EventHandler OnUnitsChanged;

        string   Units { get; }
        T        Value { get; set; }
        T        Min   { get; }
        T        Max   { get; }

        string   HmiUnitsStr { get; }
        string   HmiValueStr { get; set; }
        string   HmiMinStr   { get; }
        string   HmiMaxStr   { get; }

        T  ConvertEuToNative   (T v);
        T  ConvertNativeToEu   (T v);
    }


    public interface ITagNumeric<T> : ITag<T>, ICloneable
    {
        string  ConvertToHmiString (T v);

        ITagNumericValue<T> EU       { get; }

        /// <summary>
        /// EuMin, EuMax, RawMin and RawMax are all settable, so both ranges can be configured after
        /// the tag is created.
        /// </summary>
        T       EuMin   { get; set; }
        T       EuMax   { get; set; }
        T       RawMin  { get; set; }
        T       RawMax  { get; set; }

        double  ToDouble (T v);
        T       FromDouble (double v);
    }
}
