/*
 * Connects one client to a named application over two platform message queues. It sends on a queue
 * named after the application and receives on its own queue, named from the application and a byte
 * id. Each change on the receive queue reads one message and hands it to the dispatcher. CleanUp,
 * run once through DisposableBase, disposes the dispatcher and closes both queues.
 */
using System;

namespace Cylavel.Common.Messaging
{
    public class BiDirectionalMessageClient : DisposableBase
    {
        private MessageDispatcher dispatcher = new MessageDispatcher();

        private string application;
        private byte   id;
        private IMessageQueue rxQueue;
        private IMessageQueue txQueue;

        public BiDirectionalMessageClient(ICylavelService service, string application, byte id)
        {
            this.application = application;
            this.id = id;

            rxQueue = service.Platform.CreateMessageQueue(true, GetClientQueueName(application, id));
            // Purging before the handler is attached drops messages left on a queue of the same
            // name instead of dispatching them.
            rxQueue.Purge();
            rxQueue.DataOnQueueChanged += new EventHandler(rxQueue_DataOnQueueChanged);

            txQueue = service.Platform.CreateMessageQueue(false, application);
        }

        public MessageDispatcher Dispatcher { get { return dispatcher; } }

        public void Send(ICylavelMessage msg)
        {
            txQueue.Send(msg); 
        }

        public static string GetClientQueueName(string application, byte id)
        {
            // For example, application "Tags" with id 3 gives "Tags[3]".
            return string.Format("{0}[{1}]", application, id.ToString());
        }

        protected override void CleanUp()
        {
            try
            {
                if (dispatcher != null) dispatcher.Dispose();
                if (rxQueue != null)
                {
                    rxQueue.DataOnQueueChanged -= new EventHandler(rxQueue_DataOnQueueChanged);
                    rxQueue.Close();
                }
                if (txQueue != null) txQueue.Close();

            }
            finally
            {
                base.CleanUp();
            }
        }

        private void rxQueue_DataOnQueueChanged(object sender, EventArgs e)
        {
            Message m = new Message();
            ReadWriteResult result = rxQueue.Receive(m);
            // A read that doesn't return OK is dropped without dispatching.
            if (result == ReadWriteResult.OK)
            {
                dispatcher.DispatchMessage(m);
            }
        }
    }
}
