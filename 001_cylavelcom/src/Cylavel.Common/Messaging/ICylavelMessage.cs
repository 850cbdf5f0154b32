/*
 * Defines the status codes for queue reads and writes, and extends a message with an Id byte, a
 * settable Source byte and Dispatch.
 */
namespace Cylavel.Common.Messaging
{
    public enum ReadWriteResult
    {
        OK, Timeout, Disconnected, BufferFail, OutOfMemory, InvalidHandle
    }


    public interface ICylavelMessage : IMessage
    {
        byte Id     { get; }
        byte Source { get; set; }

        /// <summary>
        /// The new modifier hides IMessage.IsAlert, so an implementation may supply two separate
        /// IsAlert members.
        /// </summary>
        new bool IsAlert { get; set; }

        void Dispatch(byte[] msg);
    }


    public delegate void MessageHandler<T>(T msg) where T : ICylavelMessage;
}
