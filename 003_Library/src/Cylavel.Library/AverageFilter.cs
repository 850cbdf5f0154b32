/*
 * Keeps a moving average over the last Length values, using a circular buffer and a running sum.
 * AddValue updates the sum under a lock and stores the result in RollingAverage, which
 * StandardDeviation then uses as its mean.
 */
using System;

namespace Cylavel.Library
{
	[Serializable]
	public class AverageFilter
	{
		private object m_LockObject = new object();
		/// <summary>
		/// The default length is one, and a length of one makes the filter pass each input straight
		/// through.
		/// </summary>
		private double[] m_Values = new double[1];
		private double m_RollingSum = 0;
		private int m_RollingAverageIndex = 0;
		private int m_RollingAverageCount = 0;
		private double m_RollingAverage = 0;

		public AverageFilter()
		{
		}

		public AverageFilter(int length)
		{
			Length = length;
		}

		public int Length
		{
			get
			{
				return m_Values.Length;
			}
			set
			{
				// Values below 1, or equal to the current length, are ignored. A new length
				// replaces the buffer with a zeroed one and empties the filter.
				if ((value >= 1) && (m_Values.Length != value))
				{
					lock (m_LockObject)
					{
						m_Values = new double[value];
						Reset();
					}
				}
			}
		}

		public int Count
		{
			get
			{
				return m_RollingAverageCount;
			}
		}

		/// <summary>
		/// return whether or not the filter is full with real data
		/// </summary>
		public bool IsFull
		{
			get
			{
				return (m_RollingAverageCount >= m_Values.Length);
			}
		}

		public double RollingAverage
		{
			get
			{
				return m_RollingAverage;
			}
		}

		/// <summary>
		/// Clears the count, sum and write position but leaves RollingAverage and the stored values
		/// unchanged until new values arrive.
		/// </summary>
		public void Reset()
		{
			m_RollingSum = 0;
			m_RollingAverageIndex = 0;
			m_RollingAverageCount = 0;
		}

		public void Reset(int length)
		{
			if ((length >= 1) && (m_Values.Length != length))
				{
					lock (m_LockObject)
					{
						m_Values = new double[length];
						Reset();
					}
				}

			m_RollingSum = 0;
            m_RollingAverageIndex = 0;
            m_RollingAverageCount = 0;
        }

		public double AddValue(double value)
		{
			double retValue = value;

			lock (m_LockObject)
			{
				// Example with length 3: adding 1, 2 and 3 gives a sum of 6 and an average of 2.
				// Adding 4 then overwrites the slot holding 1, so the sum becomes 9 and the
				// average 3.
				if (m_Values.Length > 1)
				{
					if (m_RollingAverageCount >= m_Values.Length)
					{
						// subtract old value
						m_RollingSum -= m_Values[m_RollingAverageIndex];
					}
					else
					{
						m_RollingAverageCount++;
					}

					// add in new value
					m_RollingSum += value;

					// save new value
					m_Values[m_RollingAverageIndex] = value;
					m_RollingAverageIndex++;
					if (m_RollingAverageIndex >= m_Values.Length)
					{
						m_RollingAverageIndex = 0;
					}

					// calc new average to return
					retValue = (m_RollingSum / m_RollingAverageCount);
				}
				else
				{
					// With length one, the input is returned as the average and the buffer is not
					// written.
					m_RollingAverageCount = 1;
				}
			}

			m_RollingAverage = retValue;

			// return average
			return retValue;
		}

		public double StandardDeviation()
		{
			double diffSum = 0f;
			double mean = m_RollingAverage;

			// Uses the first Count slots, which hold the stored values whether or not the buffer
			// has wrapped, and divides by Count − 1 (sample deviation). At Count 1 the divisor is
			// zero, so the result is not a finite number.
			for (int i = 0; i < m_RollingAverageCount; i++)
			{
				diffSum += (Math.Pow(m_Values[i] - mean, 2));
			}

			double tmpCount = m_RollingAverageCount;

			double stdDev = Math.Sqrt(diffSum / (tmpCount - 1));

			return stdDev;
		}

	}
}
