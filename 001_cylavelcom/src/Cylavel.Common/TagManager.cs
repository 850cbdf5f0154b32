/*
 * Declares the tag registry. Tags are created from a prototype or by type and name, removed,
 * looked up by name or by numeric id, and enumerated. Events report value changes, value updates,
 * creation, deletion and property updates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;


namespace Cylavel.Common
{
    public interface ITagsManager : IEnumerable<ITag>
    {
        bool IsRemote { get; }
        ITag[] Tags { get; }


        event EventHandler<TagEventArgs> OnTagValueChanged;
        event EventHandler<TagEventArgs> OnTagValueUpdated;

        event EventHandler<TagEventArgs> OnCreateTag;
        event EventHandler<TagEventArgs> OnDeleteTag;
        event EventHandler<PropertyEventArgs> OnUpdateTag;


        ITag CreateTag(ITag protoTag);

        /// <summary>
        /// The new() constraint lets the manager construct T itself.
        /// </summary>
        T CreateTag<T>(string name, ITagProperties properties) where T : ITag, new();
        T CreateTag<T>(string name) where T : ITag, new();

        void RemoveTag(ITag tag);


        ITag   this                       [string name] { get; }
        ITag   FindByName                 (string name);
        /// <summary>
        /// The Try forms return a bool and hand the tag back through an out parameter, for callers
        /// that expect a name may be absent.
        /// </summary>
        bool   TryFindByName              (string name, out ITag tag);
        T      FindByName<T>              (string name) where T : ITag;
        bool   TryFindByName<T>           (string name, out T tag) where T : ITag;
        bool   TagExists                  (string name);             


        ITag   this                       [int id] { get; }
        ITag   FindById                   (int id);
        T      FindById<T>                (int id) where T : ITag;
    }
}
