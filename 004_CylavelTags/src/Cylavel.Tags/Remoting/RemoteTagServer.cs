#region Using Directives

using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

using Cylavel.Common;
using Cylavel.Tags.Serializer;

#endregion

namespace Cylavel.Tags.Remoting {
    /// <summary>
    /// Pairs a multicast server, which sends local tag changes, with a TCP control server that
    /// answers commands against the same TagsManager.
    /// </summary>
    public class RemoteTagServer {

        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 CONSTRUCTORS                │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Create a new instance of the remote tag server using this collection of
        /// tags as the master.  All event handlers for tag changes, creations, and
        /// deletions will be unsubscribed for this collection of tags in order to
        /// avoid a recursive loop
        /// </summary>
        /// <param name="tags">tags collection to manage</param>
        public RemoteTagServer( TagsManager tags ) 
            : this( tags,
                    IPAddress.Parse( Multicast.DEFAULT.Group ),
                    Multicast.DEFAULT.Port,
                    Multicast.DEFAULT.TTL,
                    TagControl.DEFAULT.Port,
                    IPAddress.Any ) {
        }

        /// <summary>
        /// Create a new instance of the remote tag server using a non-default nic
        /// </summary>
        /// <param name="tags">tags collection to manage</param>
        /// <param name="local">nic to use for broadcasting</param>
        public RemoteTagServer( TagsManager tags, IPAddress local )
            : this( tags,
                    IPAddress.Parse( Multicast.DEFAULT.Group ),
                    Multicast.DEFAULT.Port,
                    Multicast.DEFAULT.TTL,
                    TagControl.DEFAULT.Port,
                    local ) {
        }

        /// <summary>
        /// tags must be a TagsManager; the cast throws InvalidCastException for any other
        /// ITagsManager. Nothing is opened here; sockets are created in Open.
        /// </summary>
        public RemoteTagServer( ITagsManager tags,
                                IPAddress group,
                                int multicastPort,
                                int ttl,
                                int controlPort,
                                IPAddress local ) {

            /*
             * Save the construction parameters
             * */
            _tags = (TagsManager)tags;
            _group = group;
            _local = local;
            _mport = multicastPort;
            _cport = controlPort;
            _ttl = ttl;
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  PROPERTIES                 │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Access the underlying TagControl server
        /// </summary>
        public TagControlServer TagControlServer {
            get {
                return _ctlServer;
            }
        }

        /// <summary>
        /// Access the underlying MultiCastTag server
        /// </summary>
        public MulticastTagServer MulticastTagServer {
            get {
                return _mcServer;
            }
        }

        /// <summary>
        /// Access to the tag collection that this remote server is using
        /// </summary>
        public TagsManager TagsManager {
            get {
                return _tags;
            }
        }


        /// <summary>
        /// Open connection for remoting tag services
        /// </summary>
        public void Open() {

            /*
             * Check to see if we are already open
             * */
            if( null != _ctlServer ) {
                // A non-null _ctlServer marks the server as open, so a second Open does nothing.
                return;
            }

            /*
             * Create the multicast communications
             * */
            _mcServer = new MulticastTagServer( _group, _local, _mport, _ttl );
            // Multicast is opened first so it already exists when the event handlers, subscribed
            // last, start sending.
            _mcServer.Open();

            /*
             * Create the control servers connection
             * */
            var handlers = new RemoteServerCommandHandlers( _tags );
            // The command handlers act on the same tag collection the events come from.
            _ctlServer = new TagControlServer( handlers, _local, _cport );
            _ctlServer.Open();

            /*
             * Bind to events that will produce traffic for 
             * all remote tagging
             * */
            _tags.OnTagValueUpdated += new EventHandler<TagEventArgs>( _tags_OnTagValueChanged );
            // Subscribing after both servers are open means no change is sent before they are
            // ready; each open and close cycle adds these handlers once.
            _tags.OnCreateTag += new EventHandler<TagEventArgs>( _tags_OnCreateTag );
            _tags.OnDeleteTag += new EventHandler<TagEventArgs>( _tags_OnDeleteTag );
            _tags.OnUpdateTag += new EventHandler<PropertyEventArgs>( _tags_OnUpdateTag );
        }


        /// <summary>
        /// Close the underlying connections
        /// </summary>
        public void Close() {
            // Close on a server that was never opened, or is already closed, does nothing.
            if( null == _ctlServer ) {
                return;
            }

            /*
             * First close down multicast
             * */
            try {
                // Each close sits in its own try block, so a failure here still lets the control
                // server close and the events unbind.
                if( null != _mcServer ) {
                    _mcServer.Close();
                }
            }
            catch {
            }
            finally {
                // The field is cleared even if Close throws, so the event handlers stop sending.
                _mcServer = null;
            }

            /*
             * Then close down the control server
             * */
            try {
                if( null != _ctlServer ) {
                    _ctlServer.Close();
                }
            }
            catch {
            }
            finally {
                // Clearing _ctlServer marks the server closed, so Open can create fresh servers.
                _ctlServer = null;
            }

            /*
             * Unbind from the local events
             * */
            _tags.OnTagValueChanged -= new EventHandler<TagEventArgs>( _tags_OnTagValueChanged );
            // Removing a new delegate instance works because delegates compare equal by target and
            // method.
            _tags.OnTagValueUpdated -= new EventHandler<TagEventArgs>( _tags_OnTagValueChanged );
            _tags.OnCreateTag -= new EventHandler<TagEventArgs>( _tags_OnCreateTag );
            _tags.OnDeleteTag -= new EventHandler<TagEventArgs>( _tags_OnDeleteTag );
            _tags.OnUpdateTag -= new EventHandler<PropertyEventArgs>( _tags_OnUpdateTag );
        }

        /*
         * Locally-generated tag update; create and send off the multicast message
         * */
        private void _tags_OnTagValueChanged( object sender, TagEventArgs e ) {
            // The null check drops events raised after Close cleared _mcServer.
            if( null != _mcServer ) {
                // The value is sent as its string form together with the validity flag and
                // last-update time.
                _mcServer.SendMessage(
                    new UpdateValueMessage( new TagValue( e.Tag.TagID,
                                                          e.Tag.IsValueValid,
                                                          e.Tag.ValueStr,
                                                          e.Tag.LastUpdated ) ) );
            }
        }

        /*
         * Local tag deleted; create and send off multicast messages
         * */
        private void _tags_OnDeleteTag( object sender, TagEventArgs e ) {
            if( null != _mcServer ) {
                _mcServer.SendMessage(
                    new DeleteTagMessage( e.Tag.TagID ) );
            }
        }

        /*
         * Local tag created; create and send off multicast
         * */
        private void _tags_OnCreateTag( object sender, TagEventArgs e ) {
            if( null != _mcServer ) {
                _mcServer.SendMessage(
                    new CreateTagMessage( e.Tag ) );
            }
        }

        /*
         * local tag property update; create and send off multicast
         * */
        private void _tags_OnUpdateTag( object sender, PropertyEventArgs e ) {
            if( null != _mcServer ) {
                _mcServer.SendMessage(
                    new UpdatePropertyMessage( e.Tag.TagID, e.Property, e.Value ) );
            }
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  MEMBERS                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /*
         * Associated tag collection
         * */
        private TagsManager _tags;

        /*
         * IP addresss setup for listening to multicast packets
         * from the network (note: we almost never use _local for
         * multicast)
         * */
        private IPAddress _group;
        /// <summary>
        /// _local is passed to both the multicast and the control server as the local interface.
        /// </summary>
        private IPAddress _local;

        /*
         * CTOR Parameters
         * */
        private int _mport;
        private int _cport;
        private int _ttl;

        /*
         * Underlying protocol implementation
         * */
        private MulticastTagServer _mcServer;
        /// <summary>
        /// Non-null only between Open and Close.
        /// </summary>
        private TagControlServer _ctlServer;
    }

}
