/*
 * Moving-average filter over the last size samples, where samples flagged invalid stay in the
 * window but are left out of the mean.
 */
namespace Cylavel.Library.Opc
{
    public class BoxCarDoubleElement
    {
        public double value;
        public bool valid;
        public BoxCarDoubleElement(double Value, bool Valid)
        {
            value = Value;
            valid = Valid;
        }
    }

	public class BoxCarFilter // simple averaging filter
    {
       private CircularBuffer     <BoxCarDoubleElement>   m_Buff;      // the actual buffer
	   private int m_size;
       private double currentValue;
       private int validElements;
	
	   public BoxCarFilter(int size)
	   {
		   m_Buff  = new CircularBuffer<BoxCarDoubleElement>(size);
           m_size = size;
       }
	   
	   public void AddValue(double NewVal, bool Valid) // inserts an element to the box car filter and calculates average
       {
           double newSum = 0.0;
           int i = 0;
           int j = 0;

           m_Buff.Add(new BoxCarDoubleElement(NewVal, Valid));
		 
           foreach (BoxCarDoubleElement o in m_Buff)
           {
               i++;
               if (o.valid)
               {
                   newSum += o.value;
                   j++;
               }
           }
           // Example: a window holding 2 (valid), 9 (invalid) and 4 (valid) gives 6 / 2 = 3. With
           // no valid samples, this is 0.0 / 0 and the result is NaN.
           currentValue = newSum / j;
           validElements = j;

       }
       public double ReadFilter  // read the filter value
       {
           get
           {
            return currentValue;   
           }
       }
       /// <summary>
       /// Empties the window but keeps ReadFilter and ValidEntries at their last values until the
       /// next AddValue.
       /// </summary>
       public void Clear()
       {
           m_Buff.Clear();
       }
       /// <summary>
       /// True once size samples have been added since construction or the last Clear.
       /// </summary>
       public bool IsFull
       {
           get
           {
               return(m_Buff.Count == m_size);   
           }
       }
       public int ValidEntries
       {
           get { return validElements; }
       }
    }
}
