/*
 * Copies two-column point tables held in list tags to an instrument one point at a time, using a
 * handshake of command and state tags. The constructor finds each table through a string tag in
 * group "TABLE" whose value lists its value tags. Each table it accepts is queued at once, and
 * later value changes queue it again. A background thread started by Start takes tables off the
 * queue and writes each point's index, X and Y value. After each step it writes a command to the
 * control tag and waits for the state tag to report a result. The result of the whole transfer
 * goes to the table's error tag. Start blocks until the queue drains, so the first pass selects
 * tables rather than loading them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cylavel.Common;
using System.Threading;

namespace Cylavel.Tags
{
    public class LITableSync
    {
        private const string TABLE_ENDING = "_TABLE";
        private const string TABLE_LAST_GOOD_ENDING = "_LAST_GOOD";
        private const string TABLE_ERROR_ENDING = "_ERROR";
        private const int STATE_CHANGE_TIMEOUT_MS = 10000;
        // Generic tags
        private TagString TableName;
        private TagInt TableIndex;
        private TagEnum TableControl;
        private TagEnum TableState;
        private TagDouble TableXValue;
        private TagDouble TableYValue;
        private TagInt TableLength;
        private TagBool TableValid;
        // Tag Tables (Internal)
        private struct TagTable {
            public string TableName;
            public TagString Header;
            public List<TagListDouble> Values;
            public List<TagListDouble> LastGoodValues;
            public TagBool Error;
        }
        private TagString TableHeader;
        private TagListDouble TableXValueList;
        private TagListDouble TableYValueList;
        /// <summary>
        /// Maps each value tag to the table that owns it, so a change event can find its table. If
        /// two tables name the same tag, the one added later wins.
        /// </summary>
        private Dictionary<TagListDouble, TagTable> TableCollection;
        // Sync Queue
        private bool SyncActive;
        private AutoResetEvent StateChangeEvent;
        private Queue<TagTable> SyncQueue;
        /// <summary>
        /// Created signalled and auto-reset, so it works as a lock around SyncQueue. Each WaitOne
        /// must be paired with a Set.
        /// </summary>
        private AutoResetEvent SyncQueueAccessEvent;
        /// <summary>
        /// Stays set while the queue may hold work, so the worker loops without blocking; it is
        /// reset only when the queue is seen empty.
        /// </summary>
        private ManualResetEvent SyncQueueActiveEvent;
        /// <summary>
        /// Starts set, so Start returns at once when no table was queued during construction.
        /// </summary>
        private ManualResetEvent SyncQueueEmptyEvent;
        private Thread WorkerThread;
        private bool isAlive;
        private bool StartupSync;
        public LITableSync(ITagsManager tm)
        {
            SyncActive = false;
            StateChangeEvent = new AutoResetEvent(false);
            SyncQueue = new Queue<TagTable>();
            SyncQueueAccessEvent = new AutoResetEvent(true);
            SyncQueueEmptyEvent = new ManualResetEvent(true);
            SyncQueueActiveEvent = new ManualResetEvent(false);

            // Grab tags
            tm.TryFindByName("TABLE_EDIT_NAME", out TableName);
            tm.TryFindByName("TABLE_EDIT_INDEX", out TableIndex);
            tm.TryFindByName("TABLE_EDIT_CONTROL", out TableControl);
            tm.TryFindByName("TABLE_EDIT_STATE", out TableState);
            tm.TryFindByName("TABLE_EDIT_X_VALUE", out TableXValue);
            tm.TryFindByName("TABLE_EDIT_Y_VALUE", out TableYValue);
            tm.TryFindByName("TABLE_EDIT_TABLE_VALID", out TableValid);
            tm.TryFindByName("TABLE_EDIT_LENGTH", out TableLength);

            // Assemble table data
            TableCollection = new Dictionary<TagListDouble, TagTable>();
            var candidates =
                from t in tm
                where t is TagString && t.Groups.Contains("TABLE")
                select t;
            foreach (ITag candidate in candidates)
            {
                try
                {
                    string headerValue = candidate.ValueStr;
                    string[] fields = headerValue.Split(',');
                    var newItem = new TagTable();
                    // A name without "_TABLE" gives IndexOf -1, and Substring throws; the catch
                    // below then skips this candidate.
                    newItem.TableName = candidate.Name.Substring(0, candidate.Name.IndexOf(TABLE_ENDING));
                    newItem.Header = candidate as TagString;
                    newItem.Values = new List<TagListDouble>();
                    newItem.LastGoodValues = new List<TagListDouble>();
                    bool success = true;
                    bool lastGoodValues = true;
                    // One missing value tag makes success false for good, which discards the whole
                    // table. One missing "_LAST_GOOD" tag only drops the last-good list (null) and
                    // stops looking for the rest.
                    foreach (string field in fields)
                    {
                        string tag_name = field.Trim();
                        TagListDouble tag;
                        if (tm.TryFindByName(tag_name, out tag))
                        {
                            newItem.Values.Add(tag);
                        }
                        else
                        {
                            success = false;
                        }
                        if (success)
                        {
                            if (lastGoodValues)
                            {
                                if (tm.TryFindByName(tag_name + TABLE_LAST_GOOD_ENDING, out tag))
                                {
                                    newItem.LastGoodValues.Add(tag);
                                }
                                else
                                {
                                    newItem.LastGoodValues = null;
                                    lastGoodValues = false;
                                }
                            }
                        }
                    }
                    TagBool error;
                    // The "<name>_ERROR" flag is required; without it the table is not used.
                    if (tm.TryFindByName(newItem.TableName + TABLE_ERROR_ENDING, out error))
                    {
                        newItem.Error = error;
                    }
                    else
                    {
                        success = false;
                    }
                    if (success)
                    {
                        // Any accepted table puts the worker in startup mode, so its first pass
                        // uses SELECT_TABLE.
                        StartupSync = true;
                        foreach (TagListDouble tag in newItem.Values)
                        {
                            TableCollection[tag] = newItem;
                            tag.OnTagValueChange += new EventHandler<TagEventArgs>(Table_TagValueChange);
                        }
                        SignalTableSync(newItem);
                    }
                }
                catch (Exception)
                {
 
                }
            }

            if (TableControl != null)
            {
                TableControl.ValueStr = "IDLE";
            }
            if (TableState != null)
            {
                TableState.OnTagValueChange += new EventHandler<TagEventArgs>(Table_StateMachine_TagValueChange);
            }
        }
        public void Start()
        {
            isAlive = true;
            WorkerThread = new Thread(TableSyncThread);
            WorkerThread.Name = "LI Table Sync Thread";
            WorkerThread.IsBackground = true;
            WorkerThread.Start();
            // Waits for the tables queued by the constructor to be processed before leaving
            // startup mode.
            SyncQueueEmptyEvent.WaitOne();
            StartupSync = false;
        }
        void Table_TagValueChange(object sender, TagEventArgs e)
        {
            if (!(e.Tag is TagListDouble))
            {
                return;
            }
            if (TableCollection.Keys.Contains(e.Tag as TagListDouble))
            {
                var table = TableCollection[e.Tag as TagListDouble];
                // Acts only when the last tag listed in the header changes. It then queues the
                // table only if every value tag was updated in the last 5 seconds. For example, X
                // updated 2 s ago and Y just now queues it; X updated 7 s ago does not.
                if (e.Tag == table.Values.Last())
                {
                    DateTime now = DateTime.Now;
                    Boolean allValuesChanged = true;
                    foreach (var tag in table.Values)
                    {
                        allValuesChanged = allValuesChanged && (now - tag.LastUpdated).TotalSeconds < 5;
                    }
                    if (allValuesChanged)
                    {
                        SignalTableSync(table);
                    }
                }                
            }
        }
        void Table_StateMachine_TagValueChange(object sender, TagEventArgs e)
        {
            // Any state change wakes ChangeAndWaitForStatus, which then reads the state itself.
            StateChangeEvent.Set();
        }
        private void SignalTableSync(TagTable tbl)
        {
            SyncQueueAccessEvent.WaitOne();
            // A table that is still waiting is not queued twice; struct equality compares its
            // fields.
            if (!SyncQueue.Contains(tbl))
            {
                SyncQueue.Enqueue(tbl);
                // Reset empty before setting active, both inside the lock, so Start cannot see an
                // empty queue while work is pending.
                SyncQueueEmptyEvent.Reset();
                SyncQueueActiveEvent.Set();
            }
            SyncQueueAccessEvent.Set();
        }
        private void TableSyncThread()
        {
            while (isAlive)
            {
                SyncQueueActiveEvent.WaitOne();
                SyncQueueAccessEvent.WaitOne();
                TagTable tbl = SyncQueue.Dequeue();
                SyncQueueAccessEvent.Set();
                // A failed select or load, a failed transfer or a table rejected as not valid sets
                // the error flag. A full transfer clears it.
                if (SetupTable(tbl))
                {
                    var transferSuccess = TransferPoints(tbl);
                    if (tbl.Error != null)
                    {
                        tbl.Error.Value = !transferSuccess;
                    }
                }
                else
                {
                    if (tbl.Error != null)
                    {
                        tbl.Error.Value = true;
                    }
                }
                // The empty check is made under the lock, so a table queued during the transfer
                // keeps the active event set.
                SyncQueueAccessEvent.WaitOne();
                if (SyncQueue.Count == 0)
                {
                    SyncQueueActiveEvent.Reset();
                    SyncQueueEmptyEvent.Set();
                }
                SyncQueueAccessEvent.Set();
            }
        }
        /// <summary>
        /// Waits with no time limit for any state other than BUSY and reports whether it equals
        /// state.
        /// </summary>
        private bool WaitForStatusold(string state)
        {
            do
            {
                StateChangeEvent.WaitOne();
            } while (TableState.ValueStr == "BUSY");
            if (TableState.ValueStr == state)
            {
                return true;
            }
            return false;
        }
        private bool ChangeAndWaitForStatus(string state, string status)
        {
            // Clears an earlier signal first, so only state changes that follow this command
            // count.
            StateChangeEvent.Reset();
            TableControl.ValueStr = state;
            do
            {
                // Each signal restarts the 10 s limit. For example, SAVE_POINT, then BUSY after 1
                // s, then SAVED after 3 s returns true.
                if (!StateChangeEvent.WaitOne(STATE_CHANGE_TIMEOUT_MS, false))
                {
                    return false;   // the instrument did not answer
                }
            } while (TableState.ValueStr == "BUSY");
            // Any settled state other than the expected one, such as an error state, gives false.
            if (TableState.ValueStr == status)
            {
                return true;
            }
            return false;
        }
        private bool SetupTable(TagTable tbl)
        {
            // The name must be written before the command, since the instrument acts on it when
            // the command arrives.
            TableName.ValueStr = tbl.TableName;
            if (StartupSync)
            {
                return ChangeAndWaitForStatus("SELECT_TABLE", "SELECTED");
            }
            else
            {
                return ChangeAndWaitForStatus("LOAD_TABLE", "LOADED");
            }
        }
        private bool TransferPoints(TagTable tbl)
        {
            try
            {
                // Values
                double[] xvals = tbl.Values[0].Value;
                // The first header tag is taken as X and the second as Y. With fewer than two tags
                // the index throws and the catch returns false.
                double[] yvals = tbl.Values[1].Value;
                if (xvals.Length != yvals.Length)
                {
                    return false;
                }

                // Clear LI Table
                if (!ChangeAndWaitForStatus("CLEAR_TABLE", "CLEARED"))
                {
                    return false;
                }
                // Save points
                for (int i = 0; i < xvals.Length; i++)
                {
                    // Index, X and Y are written before SAVE_POINT. Going back to IDLE after each
                    // point gives the next SAVE_POINT a fresh command. Three points take one clear
                    // and six handshakes before the table is saved.
                    TableIndex.Value = i;
                    TableXValue.Value = xvals[i];
                    TableYValue.Value = yvals[i];
                    if (!ChangeAndWaitForStatus("SAVE_POINT", "SAVED"))
                    {
                        return false;
                    }
                    if (!ChangeAndWaitForStatus("IDLE", "IDLE"))
                    {
                        return false;
                    }
                }

                // Save table if value is valid
                if (!TableValid.Value)
                {
                    // If the instrument reports the table not valid, the value tags get their
                    // last-good contents back when those exist. The error flag is set either way.
                    if (tbl.LastGoodValues != null)
                    {
                        for (int i = 0; i < tbl.Values.Count; i++)
                        {
                            tbl.Values[i].Value = tbl.LastGoodValues[i].Value;
                        }
                    }
                    return (false);
                }
                if (!ChangeAndWaitForStatus("SAVE_TABLE", "SAVED"))
                {
                    return (false);
                }

                // The result of the final return to IDLE does not change the outcome.
                ChangeAndWaitForStatus("IDLE", "IDLE");
                return true;
            }
            catch (Exception)
            {
                return (false);
            }
        }
    }
}
