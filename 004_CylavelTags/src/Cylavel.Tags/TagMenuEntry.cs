/*
 * Builds a tree of menu entries, each holding child entries and the tags listed under it.
 * AddSubMenuEntry links a child to this parent and AddTag attaches a tag, both skipping items
 * already present; CleanUp clears both lists and drops them.
 */
using System;
using System.Collections.Generic;
using Cylavel.Common;

namespace Cylavel.Tags
{
    /// <summary>
    /// Menu 단위의 클래스 정의
    /// </summary>
    public class TagMenuEntry : DisposableBase, ITagMenuEntry
    {
        public TagMenuEntry() : this("ROOT", string.Empty) { }
        private List<ITagMenuEntry> _childs = new List<ITagMenuEntry>();
        private List<ITag> _tags = new List<ITag>();
        public TagMenuEntry(string name, string label)
        {
            this.Parent = null;
            
            this.Name = name;
            this.Label = label;
        }
        public ITagMenuEntry Parent { get; private set; }
        public IList<ITagMenuEntry> Children { get { return _childs; } }
        public IList<ITag> Tags { get { return this._tags; } }
        public string Name { get; private set; }
        public string Label { get; set; }
        public void AddSubMenuEntry(ITagMenuEntry menuChild)
        {
            // The cast throws InvalidCastException for any ITagMenuEntry that is not a
            // TagMenuEntry, because Parent can only be set on this class.
            TagMenuEntry child = (TagMenuEntry)menuChild;

            // The list is recreated here because CleanUp sets it to null.
            if( this._childs == null)
            {
                this._childs = new List<ITagMenuEntry>();
            }

            // Adding a child that is already present changes neither the list nor its Parent.
            if( false == this._childs.Contains(child))
            {
                this._childs.Add(child);
                child.Parent = this;
            }
        }
        public void AddTag(ITag tag)
        {
            if( this._tags == null)
            {
                this._tags = new List<ITag>();
            }

            if( false == this._tags.Contains(tag))
            {
                this._tags.Add(tag);
            }
        }
        protected override void CleanUp()
        {
            try
            {
                if (this._childs != null)
                {
                    _childs.Clear();
                }
                // After this, Children and Tags return null until AddSubMenuEntry or AddTag
                // recreates the lists.
                _childs = null;

                if (this._tags != null)
                {
                    _tags.Clear();
                }

                _tags = null;
            }
            finally
            {
                base.CleanUp();
            }
        }
    }
}
