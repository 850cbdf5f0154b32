using System;
using System.Collections.Generic;
using System.Linq;

namespace Cylavel.Common.Messaging
{
    /// <summary>
    /// Maps each message id byte to one registered message instance. An incoming frame is passed to
    /// that instance, whose OnNewMessage handlers receive it.
    /// </summary>
    public class MessageDispatcher : DisposableBase
    {
        /// <summary>
        /// Specify the return results for DispatchMessage
        /// </summary>
        public enum DispatchResult
        {
            Ok = 0,
            UnknownMessageId = 1,
            InvalidMessage = 2,
            UnknownError = 3
        }

        public void AddSupportedMessage<T>(T msg) where T: MessageBase<T>, new()
        {
            AddSupportedMessage<T>(msg, (MessageHandler<T>)null);
        }
        /// <summary>
        /// add msg tto supported messages list pairing it with a handler
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="msg"></param>
        /// <param name="handler"></param>
        public void AddSupportedMessage<T>(T msg, MessageHandler<T> handler) where T: MessageBase<T>, new() 
        {
            // Each id can be registered once. A second message type with the same id throws.
            if (!supportedMessages.Keys.Contains(msg.Id))
            {
                supportedMessages.Add(msg.Id, msg);
            }
            else
            {
                throw new Exception("Message is already registered!");
            }
            if (handler != null)
            {
                msg.OnNewMessage += handler;
            }
        }

        /// <summary>
        /// register a handler for a message
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handler"></param>
        public void RegisterRxHandler<T>(MessageHandler<T> handler) where T: MessageBase<T>, new()
        {
            // Attaches to the first registered message that is a T, subclasses included, in
            // dictionary enumeration order. A type never registered throws.
            T msg = null;
            // look for msg in supported messages
            foreach (ICylavelMessage g in supportedMessages.Values)
            {
                if(g is T)
                {
                    msg = (T)g;
                    msg.OnNewMessage += handler;
                    return;
                }
            }
            throw new Exception("Message type is not supported!");
        }

        /// <summary>
        /// Unregister previously registered handler
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handler"></param>
        public void UnregisterRxHandler<T>(MessageHandler<T> handler) where T: MessageBase<T>, new()
        {
            // Unlike RegisterRxHandler, an unregistered type is silently ignored.
            T msg = null;
            // look for msg in supported messages
            foreach (ICylavelMessage g in supportedMessages.Values)
            {
                if (g is T)
                {
                    msg = (T)g;
                    msg.OnNewMessage -= handler;
                    return;
                }
            }
        }
        /// <summary>
        /// Dispatch incoming message
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public DispatchResult DispatchMessage(IMessage msg)
        {
            byte[] raw = msg.Frame;
            // Frames shorter than 2 bytes are rejected before the id is read.
            if (raw == null || raw.Length < 2)
            {
                return DispatchResult.InvalidMessage;
            }
            byte id = RawMessage.GetId(raw);
            if (supportedMessages.Keys.Contains(id))
            {
                supportedMessages[id].Dispatch(raw);
                return DispatchResult.Ok;
            }
            return DispatchResult.UnknownMessageId;
        }

        /// <summary>
        /// Nothing is released. Handlers stay attached to the registered messages.
        /// </summary>
        protected override void CleanUp()
        {
            try
            {
            }
            finally
            {
                base.CleanUp();
            }
        }

        private Dictionary<byte, ICylavelMessage> supportedMessages = new Dictionary<byte, ICylavelMessage>();
    }
}
