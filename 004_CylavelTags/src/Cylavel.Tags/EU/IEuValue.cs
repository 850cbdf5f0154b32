using System;

using Cylavel.Common;

namespace Cylavel.Tags.EU
{
    /// <summary>
    /// A numeric value that is shown in engineering units taken from another tag.
    /// </summary>
    internal interface IEuValue<T> : ITagNumericValue<T>, IDisposable
    {
        /// <summary>
        /// Takes the name of the tag that supplies the engineering units.
        /// </summary>
        void UpdateEuTag(string euTagName);
    }
}
