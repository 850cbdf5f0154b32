using System;
using System.Net.Sockets;

namespace Cylavel.Tags.Remoting
{
    /// <summary>
    /// Constructed by tag object driver class to fire TagValueEvent
    /// </summary>
    public class TagValueEventArgs : EventArgs
    {
        /// <summary>
        /// Readonly fields set only by the constructor, so handlers cannot change the event data.
        /// Value holds the tag value as a string.
        /// </summary>
        readonly public int TagID;
        readonly public string Value;

        /// <summary>
        /// Construct a tag value event object.
        /// </summary>
        /// <param name="tagID">modified object id.</param>
        /// <param name="val">new tag value in string form.</param>
        public TagValueEventArgs(int tagID, string val)
        {
            this.TagID = tagID;
            this.Value = val;
        }
    }
}
