using System;
using System.Collections.Generic;
using System.Linq;
using Cylavel.Common;
using System.Threading;
using Cylavel.Tags;

namespace Cylavel.Library
{
    /// <summary>
    /// Publishes this process's managed heap size to the MEMORY_&lt;short name&gt; tag every 30
    /// seconds on its own thread. The instance with Id 1 also writes the sum of the other memory
    /// tags to MEMORY_TOTAL.
    /// </summary>
    internal class TaskTagMemoryController
    {
        private const string MEMORY_TAG_GROUP = "MEMORY";

        // Variables to cache
        private ICylavelService m_service;
        private ILogger Log;

        // Tap tag that is updated every task frame
        private TagInt m_TotalMemoryTag;
        private TagInt m_LocalMemoryTag;

        // Variables regarding this instance
        private string m_ShortName;
        private string m_LongName;
        private int m_Id;
        
        // Enables to stop this thread
        private bool m_isDone = true;

        // Thread which actually runs the code
        private Thread TaskThread;

        public TaskTagMemoryController(string ShortName, string LongName, int Id)
        {
            // Save the calling script info
            m_ShortName = ShortName;
            m_LongName = LongName;
            m_Id = Id;

            // Create the thread
            TaskThread = new Thread(LogThread);
        }

        // LOAD - Runs once when the scripted task is loaded
        public void TaskLoad(string[] args, ICylavelService service)
        {
            m_service = service;
            Log = service.Logger;
        }

        // INITIALIZE - Runs once when the scripted task is loaded
        public void TaskInitialize()
        {
            try
            {
                Log.Info("Initializing Memory Log...");

                // Locate the memory tag that belongs to the specified module
                string targTag = "MEMORY_" + m_ShortName;
                // A tag that is not found is not reported here. LogThread sees the null field,
                // logs the error and exits.
                m_service.Tags.TryFindByName<TagInt>(targTag, out m_LocalMemoryTag);

                if (m_Id == 1)
                {
                    // For total tag
                    targTag = "MEMORY_TOTAL";
                    m_service.Tags.TryFindByName<TagInt>(targTag, out m_TotalMemoryTag);
                }
            }
            catch (Exception e)
            {
                Log.Error("EXCEPTION[TaskInitialize]: " + e.Message + "\n*--->> STACK TRACE: <<---*" + "\n" + e.StackTrace);
            }
        }

        // RUN - Runs Periodically
        public void TaskRun()
        {
            if (m_Id == 1)
            {
                // Find all tags that belong to the memory tag subgroup and clear invalid flags
                var memoryTags = m_service.Tags.Where(t => t.Groups.Contains(MEMORY_TAG_GROUP));
                // Every run of the Id 1 task clears the valid flag, and each logging thread sets
                // it again. A memory tag therefore reads valid only if its writer has updated it
                // since that run.
                foreach (var tag in memoryTags)
                    tag.IsValueValid = false;
            }

            // Start the thread
            if (TaskThread.ThreadState == ThreadState.Unstarted)
                TaskThread.Start();
        }

        // Tag memory usage log thread 
        public void LogThread()
        {
            m_isDone = false;
            int frequency = 30000; //ms
            // Group membership is taken once, when the thread starts. Memory tags added later are
            // never summed.
            var memoryTags = m_service.Tags.Where(t => t.Groups.Contains(MEMORY_TAG_GROUP));
            List<ITag> memTags = memoryTags.ToList<ITag>();

            if (m_LocalMemoryTag == null || (m_Id == 1 && m_TotalMemoryTag == null))
            {
                Log.Error("Could not find memory tag " + m_LongName + ".");
                m_isDone = true;
            }

            // TaskShutdown only sets the flag. The loop sees it after its current sleep, which can
            // be up to 30 seconds later.
            while (!m_isDone)
            {
                // Measure memory usage and update tap tag
                this.m_LocalMemoryTag.Value = (int)GC.GetTotalMemory(false);
                this.m_LocalMemoryTag.IsValueValid = true;

                if (m_Id == 1)
                {
                    // Enforce a delay before reading the tags
                    Thread.Sleep(150);

                    // Iterate through tags and total all values
                    int localMemTot = 0;

                    foreach (ITag memtag in memTags)
                    {
                        // Skip the total tag so that the previous total is not added into the new
                        // one.
                        if (memtag.Name != this.m_TotalMemoryTag.Name)
                            localMemTot += (int)memtag.ValueAsDouble;
                    }

                    // Update Total Tag Value
                    this.m_TotalMemoryTag.Value = localMemTot;
                    this.m_TotalMemoryTag.IsValueValid = true;

                    // Sleep rest
                    Thread.Sleep(frequency-150);
                }
                else
                {
                    Thread.Sleep(frequency);
                }
                
            }

            Log.Debug("Memory Log thread is closed");
        }

        // SHUTDOWN - Runs once when scripted is unloaded
        public void TaskShutdown()
        {
            // Stop thread
            m_isDone = true;
        }
    }

}
