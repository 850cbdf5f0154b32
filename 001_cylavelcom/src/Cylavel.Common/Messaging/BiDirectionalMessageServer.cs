/*
 * Serves several clients over message queues. Its one receive queue is named after the server and
 * is created and purged when the server is built. The source byte of each arriving frame names a
 * client, and the first frame from an unseen source creates a send queue for that client and
 * raises OnApplicationClientConnected. Valid frames then go to the Dispatcher, where handlers are
 * registered. Send and Broadcast stamp the server source and write to the client queues, ignoring
 * failures. CleanUp unhooks and closes all the queues.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cylavel.Common.Messaging
{
    public class BiDirectionalMessageServer: DisposableBase
    {
        public class ApplicationClientEventArgs: EventArgs
        {
            /// <summary>
            /// The client's source byte, taken from byte 1 of its first frame.
            /// </summary>
            public readonly byte Client;
            public ApplicationClientEventArgs(byte client)
            {
                Client = client;
            }
        }

        public event EventHandler<ApplicationClientEventArgs> OnApplicationClientConnected;
        public event EventHandler<ApplicationClientEventArgs> OnApplicationClientDisconnected;
        /// <summary>
        /// Create the server and open its receive queue
        /// </summary>
        public BiDirectionalMessageServer(ICylavelService service, string serverName)
        {
            this.service = service;
            Name = serverName;
            rxQueue = service.Platform.CreateMessageQueue(true, serverName);
            // Anything already on the queue is discarded before the handler is attached, so only
            // messages that arrive after construction are handled.
            rxQueue.Purge();
            rxQueue.DataOnQueueChanged += new EventHandler(rxQueue_DataOnQueueChanged);
        }
        public string Name { get; private set; }
        /// <summary>
        /// Get the dispatcher for incoming messages
        /// </summary>
        public MessageDispatcher Dispatcher
        {
            get { return dispatcher; }
        }

        /// <summary>
        /// send the msg
        /// </summary>
        /// <param name="msg"></param>
        public void Send(byte destination, ICylavelMessage msg)
        {
            try
            {
                // Overwrites the source on the caller's message object itself, setting it to
                // ServerSource (0).
                msg.Source = RawMessage.ServerSource;
                IMessage msgToSend = msg;
                // A client is known only after it has sent at least one valid frame; a send to an
                // unknown destination is dropped without error, and exceptions are swallowed.
                if (txQueues.Keys.Contains(destination))
                {
                    txQueues[destination].Send(msgToSend);
                }
            }
            catch (Exception)
            {
            }
        }

        public void Broadcast(ICylavelMessage msg)
        {
            msg.Source = RawMessage.ServerSource;
            // Goes to every client seen so far; a failing queue does not stop the others.
            foreach(IMessageQueue mq in txQueues.Values)
            {
                try
                {
                    IMessage msgToSend = msg;
                    mq.Send(msgToSend);
                }
                catch (Exception)
                {
                }
            }
        }
        #region Image members
        protected override void CleanUp()
        {
            try
            {
                if (rxQueue != null)
                {
                    // Removing with a new delegate works because delegates compare equal by target
                    // and method.
                    rxQueue.DataOnQueueChanged -= new EventHandler(rxQueue_DataOnQueueChanged);
                    rxQueue.Close();
                }
                if (dispatcher != null)
                {
                    dispatcher.Dispose();
                }
                foreach(IMessageQueue mq in txQueues.Values)
                    mq.Close();
            }
            finally
            {
                // Runs even if closing a queue throws.
                base.CleanUp();
            }
        }
        #endregion
        #region Implementation members

        /// <summary>
        /// Keyed by client source byte; entries are added only by addClient and removed only by
        /// removeClient.
        /// </summary>
        private Dictionary<byte, IMessageQueue> txQueues = new Dictionary<byte, IMessageQueue>();
        private MessageDispatcher dispatcher = new MessageDispatcher();
        private ICylavelService service;
        private IMessageQueue rxQueue;
        #region Event Helpers
        private void rxQueue_DataOnQueueChanged(object sender, EventArgs e)
        {
            // Reads one message per notification.
            IMessage msg = new Message();
            ReadWriteResult res = rxQueue.Receive(msg);
            // Failed reads and frames shorter than two bytes are dropped without dispatch.
            if (res == ReadWriteResult.OK && RawMessage.IsValid(msg.Frame))
            {
                // check for client connect
                byte id = RawMessage.GetSource(msg.Frame);
                if (!txQueues.Keys.Contains(id))
                {
                    // The client is added before dispatch so a handler can reply with Send at
                    // once. For example, the first frame [id, 5, ...] creates the queue for client
                    // 5, fires the connected event and is then dispatched.
                    addClient(id);
                }
                // The dispatch result is ignored, so frames with unregistered ids vanish silently.
                dispatcher.DispatchMessage(msg);
            }
        }
        #endregion
        private void addClient(byte destination)
        {
            if (!txQueues.Keys.Contains(destination))
            {
                IMessageQueue mq = service.Platform.CreateMessageQueue(false,
                    BiDirectionalMessageClient.GetClientQueueName(Name, destination));
                txQueues.Add(destination, mq);
                EventsHelper.FireEvent(OnApplicationClientConnected, this,
                    new ApplicationClientEventArgs(destination));
            }
        }
        /// <summary>
        /// Closes the client's send queue and raises OnApplicationClientDisconnected; an unknown
        /// destination is ignored.
        /// </summary>
        private void removeClient(byte destination)
        {
            if (txQueues.Keys.Contains(destination))
            {
                IMessageQueue mq = txQueues[destination];
                txQueues.Remove(destination);
                mq.Close();
                EventsHelper.FireEvent(OnApplicationClientDisconnected, this, new ApplicationClientEventArgs(destination));
            }
        }
        #endregion
    }
}
