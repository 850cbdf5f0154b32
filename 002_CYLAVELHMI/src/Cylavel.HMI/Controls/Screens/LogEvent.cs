/*
 * Keeps a rolling text log of one TagEvent's updates. The constructor subscribes to the tag's
 * OnTagPropertyUpdate. Each update splits the tag's Description at the first '=' into a time part
 * and a message, appends "time message" to a queue capped at 200 entries, and raises OnLogUpdate
 * with the new entry. CleanUp detaches the handler again, and Log, ResetLog and the handler all
 * lock the same queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cylavel.Common;
using Cylavel.Tags;

namespace Cylavel.HMI.Controls.Screens
{
    public class LogEvent : DisposableBase
    {

        public class LogEntryEventArgs : EventArgs
        {
            public readonly string Message;
            public LogEntryEventArgs(string message)
            {
                Message = message;
            }
        }

        private const int MaxQueueSize = 200;

        /// <summary>
        /// Once 200 entries are held, the oldest is dequeued before each new one is added, so the
        /// queue never exceeds MaxQueueSize.
        /// </summary>
        private Queue<string> log = new Queue<string>(MaxQueueSize);
        public EventHandler<LogEntryEventArgs> OnLogUpdate;

        public LogEvent(TagEvent tag)
        {
            this.Tag = tag;
            this.Tag.OnTagPropertyUpdate += new EventHandler<PropertyEventArgs>(Tag_OnTagPropertyUpdate);
        }

        public TagEvent Tag { get; private set; }

        public string CurrentLogTitle
        {
            get
            {
                if (this.Tag == null)
                    return "n/a";

                return string.Format("{0} {1}", extractTime(Tag.Description), Tag.HmiLabel);
            }
        }

        public string CurrentLogMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns a fresh list, newest entry first, copied under the lock so callers can iterate
        /// it while updates continue.
        /// </summary>
        public IList<string> Log
        {
            get
            {
                lock (this.log)
                {
                    return log.Reverse().ToList();
                }
            }
        }

        public void ResetLog()
        {
            lock (this.log)
            {
                this.log.Clear();
            }
        }

        protected override void CleanUp()
        {
            try
            {
                this.Tag.OnTagPropertyUpdate -= new EventHandler<PropertyEventArgs>(Tag_OnTagPropertyUpdate);
            }
            finally
            {
                base.CleanUp();
            }
        }

        /// <summary>
        /// Returns the text before the first '=', padded to at least 25 characters; longer text is
        /// kept whole. A string without '=' comes back in full.
        /// </summary>
        private string extractTime(string msg)
        {
            string[] split = msg.Split('=');
            return split[0].PadRight(25); // 25 characters for Date and Time
        }
        /// <summary>
        /// Returns everything after the first '=', rejoined with '=' and left-trimmed, so "T= a=b"
        /// gives "a=b". A string without '=' yields an empty message.
        /// </summary>
        private string extractMessage(string msg)
        {
            string[] split = msg.Split('=');
            string msgText = string.Join("=", split, 1, split.Length - 1);
            return msgText.TrimStart();

        }

        void Tag_OnTagPropertyUpdate(object sender, PropertyEventArgs e)
        {
            TagEvent tag = e.Tag as TagEvent;
            if (tag != null)
            {

                this.CurrentLogMessage = extractMessage(tag.Description);
                string logEntry = string.Format("{0} {1}", extractTime(tag.Description), extractMessage(tag.Description));

                lock (this.log)
                {
                    if (log.Count >= MaxQueueSize)
                    {
                        log.Dequeue();
                    }
                    log.Enqueue(logEntry);
                }

                // The event is raised only after the lock has been released.
                EventsHelper.FireEvent<LogEntryEventArgs>(OnLogUpdate, this, new LogEntryEventArgs(logEntry));
            }
        }
    }

}
