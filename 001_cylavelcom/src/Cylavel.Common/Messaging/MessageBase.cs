/*
 * Base for typed messages whose type parameter is the derived type itself. Each instance wraps a
 * RawMessage header holding id and source. Derived classes override Content to encode and decode
 * the body, and Frame joins or splits header and body. Dispatch builds a fresh T from an incoming
 * frame and passes it to OnNewMessage subscribers, so a registered instance serves as the template
 * for its id.
 */
namespace Cylavel.Common.Messaging
{
    /// <summary>
    /// Represent base class for all messages
    /// </summary>
    /// <typeparam name="T"> typeof(TMessageType) type</typeparam>
    public abstract class MessageBase<T>: ICylavelMessage where T: ICylavelMessage, new()
    {
        private RawMessage msg;
        public MessageBase(byte id, byte source)
        {
            // Starts as a header-only frame: [id, source].
            msg = new RawMessage(id, source, null);
        }
        public event MessageHandler<T> OnNewMessage;
        public bool IsAlert
        {
            get;
            set;
        }
        #region MessageDispatcher.IMessage Members
        /// <summary>
        /// Get source of the command
        /// </summary>
        public byte Source
        {
            get { return msg.Source; }
            set { msg.Source = value; }
        }
        public byte Id
        {
            get { return msg.Id; }
        }

        #endregion
        #region MessageDispatcher.ICylavelMessage Members
        /// <summary>
        /// Dispatch the message to its handler
        /// </summary>
        /// <param name="frame"></param>
        public void Dispatch(byte[] frame)
        {
            // A new object on each dispatch, so handlers never share state with the registered
            // instance.
            T message = new T();
            // Frames shorter than two bytes make the RawMessage Payload setter throw
            // ArgumentException here.
            message.Frame = frame;
            if(OnNewMessage != null)
            {
                OnNewMessage(message);
            }
        }
        public byte[] Frame 
        {
            get
            {
                // The body is re-encoded on every read, and the internal array itself is returned,
                // not a copy.
                msg.Content = Content;
                return msg.Payload;
            }
            set
            {
                msg.Payload = value;
                // The derived class receives a copy of the bytes after the two header bytes.
                Content = msg.Content;
            }
        }
        #endregion
        #region Internal Part of Message
        /// <summary>
        /// By default the body is empty and writes are ignored, giving a header-only message.
        /// </summary>
        protected virtual byte[] Content 
        {
            get
            {
                return new byte[0];
            }
            set
            {
            }
        }
        #endregion
    }
}
