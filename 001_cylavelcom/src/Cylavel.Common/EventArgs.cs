/*
 * Event argument types that carry a tag together with a value string, a timestamp, or a property
 * name and value. Every field is readonly and set only in a constructor, so handlers receive fixed
 * values.
 */
#region Using Directives

using System;

#endregion

namespace Cylavel.Common
{
    /// <summary>
    /// EventArgs
    /// </summary>
    public class TagEventArgs : EventArgs
    {
        public readonly ITag Tag;
        public readonly string ValueStr;

        public TagEventArgs(ITag tag)
        {
            this.Tag = tag;
            // The value string is read once here, so handlers see the value as it was when the
            // event was raised; a null tag throws at this line.
            ValueStr = tag.ValueStr;
        }
    }
        
    public class TagValueArgs : EventArgs
    {
        public readonly string   Value;
        public readonly DateTime ModifiedOn;
        public readonly ITag     Tag;

        public TagValueArgs(ITag tag, string val, DateTime timestamp)
        {
            this.Tag       = tag;
            Value          = val;
            this.ModifiedOn = timestamp; 
        }
    }

    public class PropertyEventArgs : EventArgs
    {
        public readonly ITag     Tag;
        public readonly string   Property;
        public readonly string   Value;

        public PropertyEventArgs(ITag tag, string property, string value)
        {
            this.Tag     = tag;
            Property     = property;
            Value        = value; 
        }
    }

}
