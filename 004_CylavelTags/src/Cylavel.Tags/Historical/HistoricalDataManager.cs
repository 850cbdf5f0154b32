/*
 * Keeps a bounded, time-stamped history of values for the numeric tags in one tag group.
 * TagHistoryManager selects the group's tags once, at construction, and creates a TagValueHistory
 * for each tag name. Each history subscribes to its tag's value-update event and appends to a
 * queue that drops its oldest point when full. Readers get copies of the queue under the same lock
 * the handlers use. Disposing the manager disposes every history, which unsubscribes it.
 */
namespace Cylavel.Tags.Historical
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cylavel.Common;

    public class TagHistoryManager : DisposableBase
    {
        private ITagsManager tagsManager;
        private string tagGroup;

        private Dictionary<string, TagValueHistory> tags;

        public TagHistoryManager(ITagsManager tagsManager, string tagGroup, int maxQueueSize)
        {
            this.tagsManager = tagsManager;
            this.tagGroup = tagGroup;
            this.tags = new Dictionary<string, TagValueHistory>();
            // Tags added to the group after this point are not tracked. Two group tags with the
            // same name make Dictionary.Add throw. A group tag that is neither TagInt nor
            // TagDouble makes the TagValueHistory constructor throw, so the whole manager fails to
            // build.
            IEnumerable<ITag> enumer = tagsManager.Tags.Where<ITag>(t => t.Groups.Contains(tagGroup));
            foreach (ITag t in enumer)
            {
                tags.Add(t.Name, new TagValueHistory(t, maxQueueSize));
            }
        }

        public TagValueHistory this[string name]
        {
            get
            {
                // Unknown names throw ArgumentException instead of returning null.
                if (tags.Keys.Contains(name))
                {
                    return tags[name];
                }
                throw new System.ArgumentException("Unknown historical tags = " + name);
            }
        }

        protected override void CleanUp()
        {
            try
            {
                foreach (TagValueHistory t in tags.Values)
                {
                    t.Dispose();
                }
                tags.Clear();
                tags = null;
            }
            finally
            {
                base.CleanUp();
            }
        }

    }

    public class TagValueHistory : DisposableBase
    {
        public class DataPoint
        {
            public readonly double Value;
            public readonly DateTime Timestamp;

            public DataPoint(DateTime timestamp, double value)
            {
                this.Value = value;
                this.Timestamp = timestamp;
            }
        }

        Tag t;
        int max;
        Queue<DataPoint> queue;

        public TagValueHistory(ITag tag, int maxSize)
        {
            // The cast requires the concrete Tag type; other ITag implementations throw
            // InvalidCastException.
            t = (Tag)tag;
            max = maxSize;
            queue = new Queue<DataPoint>(this.max);

            // The handler is chosen by the TagType string. Only TagInt and TagDouble are accepted;
            // anything else throws after the queue has been created.
            switch (t.TagType)
            {
                case "TagInt":
                    t.OnTagValueUpdate += new EventHandler<TagEventArgs>(t_OnTagIntValueUpdate);
                    break;
                case "TagDouble":
                    t.OnTagValueUpdate += new EventHandler<TagEventArgs>(t_OnTagDoubleValueUpdate);
                    break;
                default:
                    throw new System.ApplicationException("TagValueHistory: only numeric types are supported!");
            }
        }

        public List<DataPoint> Data
        {
            get
            {
                lock (queue)
                {
                    // Returns a copy taken under the lock, so callers can enumerate it while
                    // update handlers keep writing.
                    return new List<DataPoint>(queue);
                }
            }
        }

        public void Clear()
        {
            lock (queue)
            {
                queue.Clear();
            }
        }

        protected override void CleanUp()
        {
            try
            {
                if (t != null)
                {
                    switch (t.TagType)
                    {
                        case "TagInt":
                            // Removing a freshly built delegate works because delegates compare
                            // equal when they have the same target and method, so this matches the
                            // one added in the constructor.
                            t.OnTagValueUpdate -= new EventHandler<TagEventArgs>(t_OnTagIntValueUpdate);
                            break;
                        case "TagDouble":
                            t.OnTagValueUpdate -= new EventHandler<TagEventArgs>(t_OnTagDoubleValueUpdate);
                            break;
                    }
                    t = null;
                }

                if (queue != null)
                {
                    queue.Clear();
                    queue = null;
                }
            }
            finally
            {
                base.CleanUp();
            }
        }

        private void t_OnTagIntValueUpdate(object sender, TagEventArgs e)
        {
            lock (queue)
            {
                TagInt ti = e.Tag as TagInt;
                if (ti != null && ti.IsValueValid)
                {
                    // Keeps the queue at no more than max entries: with max 3 and three points
                    // stored, a new point evicts the oldest, leaving three. Updates whose value is
                    // not valid are skipped.
                    if (queue.Count >= max)
                    {
                        queue.Dequeue();
                    }
                    // Integer values are stored as doubles, with the tag's last-updated time as
                    // the timestamp.
                    queue.Enqueue(new DataPoint(ti.LastUpdated, ti.ValueAsDouble));
                }
            }
        }

        private void t_OnTagDoubleValueUpdate(object sender, TagEventArgs e)
        {
            lock (queue)
            {
                TagDouble td = e.Tag as TagDouble;
                if (td != null && td.IsValueValid)
                {
                    if (queue.Count >= max)
                    {
                        queue.Dequeue();
                    }
                    queue.Enqueue(new DataPoint(td.LastUpdated, td.Value));
                }
            }
        }

    }
}
