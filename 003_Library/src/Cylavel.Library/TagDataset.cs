/*
 * Pairs a tag with an array of its values; the array contents stay mutable.
 */
using Cylavel.Common;

namespace Cylavel.Library 
{
    public class TagDataset<T>
    {
        public readonly ITag Tag;
        public readonly T[] Data;

        public TagDataset(ITag tag, T[] data)
        {
            Tag = tag;
            Data = data;
        }
    }
}
