/*
 * A plain IMessage holding a raw frame and an alert flag; the no-argument form leaves Frame null
 * and IsAlert false.
 */
namespace Cylavel.Common.Messaging
{
    public class Message : IMessage
    {
        public Message()
            :this(null)
        {
        }
        public Message(byte[] msg)
        {
            IsAlert = false;
            Frame = msg;
        }
        public bool IsAlert
        {
            get;
            set;
        }

        public byte[] Frame { get; set; }
    }
}
