/*
 * Declares the tag contract. A tag is a named, numbered item with string views of its value, HMI
 * and configuration flags, and events for value changes, value updates and property updates. A
 * typed subinterface adds Value and DefaultValue, and a list subinterface adds CSV loading and
 * saving.
 */
using System;
using System.Collections.Generic;

namespace Cylavel.Common
{
    public interface ITagProperties
    {
        /// <summary>
        /// Initialize takes another ITagProperties, so one property set can be filled from another.
        /// </summary>
        void Initialize(ITagProperties props);
    }


    public interface ITag : ICloneable
    {
        event EventHandler<TagEventArgs> OnTagValueChange;
        event EventHandler<TagEventArgs> OnTagValueUpdate;
        event EventHandler<PropertyEventArgs> OnTagPropertyUpdate;

        int TagID { get; }
        string Name      { get; }
        string HmiLabel  { get; }
        string TagType   { get; }

        bool   IsValueValid  { get; set; }

        bool   IsConfigLevel0 { get; }
        bool   IsConfigLevel1 { get; }
        bool   IsConfigLevel2 { get; }

        /// <summary>
        /// ValueAsDouble gives a numeric view of the value on the untyped interface, without
        /// knowing the value's type.
        /// </summary>
        double ValueAsDouble  { get; }


        string      Description    { get; set; }
        bool        CanDashboard   { get; set; }
        string      Units          { get; set; }
        bool        IsNative       { get; set; }
        bool        IsReadOnly     { get; set; }
        bool        IsNetwork      { get; set; }
        string      Group          { get; set; }
        /// <summary>
        /// Group holds a single string and Groups holds a list, and nothing in this interface ties
        /// the two together.
        /// </summary>
        IList<string> Groups       { get; set; }
        bool        IsDashboard    { get; set; }

        bool        IsVisible      { get; set; }

        bool        IsNonVolatile  { get; set; }

        string      DefaultValueStr { get; set; }
        string      ValueStr        { get; set; }
        string      HmiValueStr     { get; set; }
        DateTime    LastUpdated     { get; }
        
        /// <summary>
        /// SetProperty takes both the property name and its value as strings, and returns a bool to
        /// report whether the property was applied.
        /// </summary>
        bool SetProperty(string property, string value);
    }


    public interface ITag<T> : ITag, ICloneable
    {
        T DefaultValue { get; set; }
        T Value        { get; set; }
    }


    public interface ITagList : ITag, ICloneable
    {
        /// <summary>
        /// LoadCsvList and ToCsvList carry the list's contents as one comma-separated string.
        /// </summary>
        void LoadCsvList(string s);
        string ToCsvList();
    }
}
