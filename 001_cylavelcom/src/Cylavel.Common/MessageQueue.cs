/*
 * Declares a message as a byte frame with an alert flag, and a named queue that sends and receives
 * such messages. Each operation reports its outcome as a ReadWriteResult.
 */
using System;

using Cylavel.Common.Messaging;


namespace Cylavel.Common
{
    public interface IMessage
    {
        bool     IsAlert { get; set; }
        byte[] Frame   { get; set; }
    }


    public interface IMessageQueue
    {
        event EventHandler DataOnQueueChanged;

        string QueueName { get; }

        bool CanRead     { get; }
        bool CanWrite    { get; }

        void Close();
        void Purge();

        /// <summary>
        /// Receive takes the message object from the caller and returns only a status, so received
        /// data ends up in that object. The timed overloads take either milliseconds or a TimeSpan.
        /// </summary>
        ReadWriteResult Receive(IMessage msg);
        ReadWriteResult Receive(IMessage msg, int timeoutMilliseconds);
        ReadWriteResult Receive(IMessage msg, TimeSpan ts);
        ReadWriteResult Send   (IMessage msg);
        ReadWriteResult Send   (IMessage msg, int timeoutMilliseconds);
        ReadWriteResult Send   (IMessage msg, TimeSpan ts);
    }
}
