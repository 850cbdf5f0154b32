using System.Collections.Generic;

namespace Cylavel.Library.Opc
{
	/// <summary>
	/// CircularBuffer -- wrapper of Queue object to enforce a fixed size of Queue
	/// </summary>
	public class CircularBuffer<T> : Queue<T> //  Queue just encapsulates an array object.
	{
		/// <summary>
		/// A size of zero or below keeps the queue empty after every Add.
		/// </summary>
		private int    _size;  // size of our "Queue"  (actually this is the size of the circular buffer) 
		public CircularBuffer( int size )
		{
            _size = size;
		}
        /// <summary>
        /// The size cap is only applied here and in SetSize. Calling the inherited Enqueue directly
        /// bypasses it, because Enqueue is not virtual.
        /// </summary>
        public void Add( T obj ) // wrapper of queue add
		{
			Enqueue( obj ); // Queue's internal representation is a nonshifting dynamic array, so no memcpy's are occurring here
		
			while( base.Count > _size ) // if we've overfilled the technically infinite queue
			{                          // then remove it from our side
				Dequeue();             // removes oldest element, and advances queue's internal fence to toss out      
			}                          // the expired element. no actual memcopy's -- the internal fence just points into
									   // the internal array differently.                                  
		}

		/// <summary>
		/// Throws InvalidOperationException when the buffer is empty, as Queue.Dequeue does.
		/// </summary>
		public T Read() // wrapper of queue read
		{
			return Dequeue(); // removes oldest element, and advances queue's internal fence to toss out      
							// the expired element. no actual memcopy's -- the internal fence just points into
							// the internal array differently.                                  
		}
        /// <summary>
        /// Shrinking discards the oldest elements at once. Growing keeps the contents and only
        /// raises the cap for later Adds.
        /// </summary>
        public void SetSize(int Size)
        {
            _size = Size;
            while (base.Count > _size) // if we've overfilled the technically infinite queue
            {                          // then remove it from our side
                Dequeue();             // removes oldest element, and advances queue's internal fence to toss out      
            }                          // the expired element. no actual memcopy's -- the internal fence just points into
        }                              // the internal array differently.                                  

    }
};
