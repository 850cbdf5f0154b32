/*
 * Holds one data log's ID, file name and column names, plus a queue of pending value lines.
 * AddItem enqueues a line and RemoveItem dequeues one, and both take the same private lock.
 */
using System.Collections.Generic;

namespace Cylavel.DataLogger
{
    internal class DataLogItem
    {
        private int id;
        private string filename;
        private string itemNames;
        private Queue<string> itemValues;
        public int ID { get { return id; } }
        public string FileName { get { return filename; } }
        public string ItemNames { get { return itemNames; } }

        private readonly object itemLock = new object();

        public DataLogItem(int id, string filename, string itemNames, int maxBufferSize) {
            this.id = id;
            this.filename = filename;
            this.itemNames = itemNames;
            // maxBufferSize only sets the queue's initial capacity, and Queue<T> grows past it, so
            // it does not cap the count.
            itemValues = new Queue<string>(maxBufferSize);
        }

        public int ValueCount { get { return itemValues.Count; } }

        public void AddItem(string item) {
            lock (itemLock)
                this.itemValues.Enqueue(item);
        }

        /// <summary>
        /// Dequeue throws InvalidOperationException on an empty queue, so a caller that may find it
        /// empty has to check ValueCount first.
        /// </summary>
        public string RemoveItem() {
            string item;
            lock (itemLock)
                item = this.itemValues.Dequeue();
            return item;
        }

        public void Dispose() {
            lock (itemLock)
                itemValues = null;
        }
    }
}
