/*
 * Describes one log file by index, record count and start and end time. CompareTo orders instances
 * by descending end time, so List.Sort puts the latest-ending file first.
 */
using System;

namespace Cylavel.DataLogger
{
    public class IndividualFileInfo : IComparable
    {
        public int index;
        public int recordCount;
        public DateTime startTime;
        public DateTime endTime;

        public IndividualFileInfo(int index, int recordCount, DateTime startTime, DateTime endTime) {
            this.index = index;
            this.recordCount = recordCount;
            this.startTime = startTime;
            this.endTime = endTime;
        }

        /// <summary>
        /// Equal end times return 0, and obj must be an IndividualFileInfo or the cast throws.
        /// </summary>
        public int CompareTo(object obj) {
            IndividualFileInfo info = (IndividualFileInfo)obj;
            if (endTime > info.endTime)
                return -1;
            else if (endTime < info.endTime)
                return 1;
            else
                return 0;
        }
    }
}
