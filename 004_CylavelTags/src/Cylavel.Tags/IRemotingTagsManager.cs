using System.Collections.Generic;

using Cylavel.Common;

namespace Cylavel.Tags
{
    /// <summary>
    /// Operations used to keep a tags manager in step with a remote peer.
    /// </summary>
    internal interface IRemotingTagsManager : ITagsManager, IEnumerable<ITag>
    {
        /// <summary>
        /// A tag is registered from the whole tag object but removed only by its id, on both the
        /// client and the master side.
        /// </summary>
        void OnClientRegisterTag(ITag tag);
        void OnClientRemoveTag(int tagId);
        void OnMasterRegisterTag(ITag tag);
        void OnMasterRemoveTag(int tagId);
    }
}
