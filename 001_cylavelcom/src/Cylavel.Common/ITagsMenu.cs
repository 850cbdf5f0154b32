/*
 * Declares a node in a tag menu tree. Each entry has a settable label, a read-only name, a parent,
 * child entries and tags, and entries and tags are added to it one at a time.
 */
using System.Collections.Generic;

namespace Cylavel.Common
{
    public interface ITagMenuEntry
    {
        void AddSubMenuEntry(ITagMenuEntry child);
        void AddTag         (ITag tag);

        string                    Label    { get; set; }
        string                    Name     { get; }
        ITagMenuEntry             Parent   { get; }
        IList<ITagMenuEntry>      Children { get; }
        IList<ITag>               Tags     { get; }
    }
}
