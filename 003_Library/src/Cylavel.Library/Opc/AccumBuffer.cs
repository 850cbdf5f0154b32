/*
 * Keeps a rolling window of the most recent 256-bin amplitude and length histograms and sums them
 * on demand. AccumBuffer wraps a CircularBuffer that drops the oldest SignalArrays once its size
 * is exceeded. It guards adds, clears, reads and resizes with an auto-reset event used as a lock.
 * AddValue recomputes running totals over the whole window.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Cylavel.Library.Opc
{
    // The SignalArrays, AccumArrays and AccumBuffer classes abstract out the accumulation buffers for unsigned shorts

    public class SignalArrays // an amplitude array and length array pair
    {
        public UInt16[] AmplitudeArray;
        public UInt16[] LengthArray;

        public SignalArrays()
        {
            // AccumBuffer loops over bins 0 to 255, so both arrays must keep exactly this length.
            AmplitudeArray = new UInt16[256];
            LengthArray = new UInt16[256];
        }

        /// <summary>
        /// Returns entries start through start + length - 1; start + length above 256 throws.
        /// </summary>
        public double[] AmplitudeArrDouble(int start, int length)
        {
            double[] retVal = new double[length];
            for (int i = start; i < start + length; i++)
            {
                retVal[i - start] = Convert.ToDouble(AmplitudeArray[i]);
            }
            return retVal;
        }
    }

    public class AccumArrays // two accums, one for the dark, one for the sample
    {
        /// <summary>
        /// int bins can hold sums of many UInt16 bins beyond 65,535.
        /// </summary>
        public int[] AmplitudeArray;
        public int[] LengthArray;

        public AccumArrays()
        {
            AmplitudeArray = new int[256];
            LengthArray = new int[256];
        }
    }

    // Accum buffer is a Queue of SignalArrays
    // It contains an accumulation of a given Channel group of data

    public class AccumBuffer
    {
        private CircularBuffer<SignalArrays> m_Buffer;
        private long m_AmplitudeCount;
        private long m_LengthCount;
        private EventWaitHandle ewh;
        private int m_size;

        public long AmplitudeCount
        {
            get { return m_AmplitudeCount; }
        }
        public long LengthCount
        {
            get { return m_LengthCount; }
        }

        public AccumBuffer(int size)
        {
            m_Buffer = new CircularBuffer<SignalArrays>(size);
            m_size = size;
            m_AmplitudeCount = 0;
            m_LengthCount = 0;
            // Created signaled, so the first WaitOne passes. In AutoReset mode each Set lets one
            // waiter through, so a WaitOne/Set pair works as a lock.
            ewh = new EventWaitHandle(true, EventResetMode.AutoReset);
        }

        public void AddValue(SignalArrays NewValues)
        {
            ewh.WaitOne();
            m_Buffer.Add(NewValues);
            // Totals are rebuilt from every array still buffered, so an evicted array drops out:
            // with size 2, adding A, B and C leaves the totals of B and C.
            CalcTotalCounts();
            ewh.Set();
        }
        /// <summary>
        /// AmplitudeCount and LengthCount are not reset here and keep their last values until the
        /// next AddValue.
        /// </summary>
        public void Clear()
        {
            ewh.WaitOne();
            m_Buffer.Clear();
            ewh.Set();

        }

        private void CalcTotalCounts()
        {
            m_AmplitudeCount = 0;
            m_LengthCount = 0;
            int i;
            foreach (SignalArrays o in m_Buffer)
            {
                for (i = 0; i <= 255; i++)
                {
                    m_AmplitudeCount += o.AmplitudeArray[i];
                    m_LengthCount += o.LengthArray[i];
                }
            }
        }

        public AccumArrays ReadAccums()
        {
            ewh.WaitOne();
            AccumArrays temp = new AccumArrays();
            int j;
            foreach (SignalArrays o in m_Buffer)
            {
                for (j = 0; j <= 255; j++)
                {
                    temp.AmplitudeArray[j] += o.AmplitudeArray[j];
                    temp.LengthArray[j] += o.LengthArray[j];
                }
            }
            ewh.Set();
            return temp;
        }
        public int Count
        {
            get { return m_Buffer.Count; }
        }

        public int Size
        {
            get
            {
                return m_size;
            }
            // Shrinking drops the oldest arrays; the totals are recomputed only by the next
            // AddValue.
            set
            {
                ewh.WaitOne();
                m_Buffer.SetSize(value);
                m_size = value;
                ewh.Set();
            }
        }
    }

}
