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
    /// Client side of the remote tags. A TCP control connection loads definitions and sends local
    /// changes, and an update listener applies server changes to a local TagsManager. The listener
    /// is multicast, or in remote HMI mode an UpdateChannelTagClient on the control address.
    /// </summary>
    public class RemoteTagClient {

        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                 CONSTRUCTORS                │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Create an instance of the remote tag client using the
        /// remoteServerIp to connect to the server by multicast
        /// and to make control requests
        /// </summary>
        /// <param name="remoteServerIp">remote server ip to connect to</param>
        public RemoteTagClient( IPAddress remoteServerIp )
            : this( IPAddress.Parse( Multicast.DEFAULT.Group ),
                    Multicast.DEFAULT.Port,
                    Multicast.DEFAULT.TTL,
                    remoteServerIp,
                    TagControl.DEFAULT.Port ) {
        }


        public RemoteTagClient( 
            IPAddress multicastGroup,
            int multicastPort,
            int ttl,
            IPAddress controlIp,
            int controlPort ) {

            _mGroup = multicastGroup;
            _mPort = multicastPort;
            _ttl = ttl;
            _cIp = controlIp;
            _cPort = controlPort;
            _isRemoteHMI = false;
        }

        /// <summary>
        /// Remote HMI mode: updates come from the control address on updatePort rather than from a
        /// multicast group, so _mGroup stays null and _ttl stays 0.
        /// </summary>
        public RemoteTagClient( IPAddress ip, int controlPort, int updatePort ) {
            _cIp = ip;
            _cPort = controlPort;
            _mPort = updatePort;
            _isRemoteHMI = true;
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  PROPERTIES                 │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Access the underlying tag control client
        /// </summary>
        public TagControlClient TagControlClient {
            get {
                return _ctlTags;
            }
        }

        /// <summary>
        /// Access the underlying multicast tag client
        /// </summary>
        public MulticastTagClient MulticastTagClient {
            get {
                return _mcTags;
            }
        }

        /// <summary>
        /// Access the client tag manager that handles all remote tags
        /// </summary>
        public ITagsManager Tags {
            get {
                if( _isRemoteHMI ) {
                    // Tags counts as connected only while the listener of the active mode is
                    // running, not merely once definitions are loaded.
                    if( null == _tags || !_ucTags.IsRunning ) {
                        throw new NotConnectedException();
                    }
                }
                else if( null == _tags || !_mcTags.IsRunning ) {
                    throw new NotConnectedException();
                }
                return _tags;
            }
            private set {
                // Only a TagsManager can be stored here. Any other ITagsManager throws
                // InvalidCastException.
                _tags = (TagsManager)value;
            }
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  INTERFACE                  │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /// <summary>
        /// Call this method to connect to the remote tag server, this will
        /// populate the client's tag collection and then start listening to
        /// updates broadcast-ed at postings
        /// </summary>
        public void Connect() {
            Connect( false );
        }

        /// <summary>
        /// Call this method to connect to the remote tag server, this will
        /// populate the clients's tag collection and then start listening to
        /// updates broadcast-ed at posting.  If the getValues flag is true
        /// then it will also populate the local client's tag collection
        /// with the current update values
        /// </summary>
        /// <param name="getValues">retrieve values for the tags</param>
        public void Connect( bool getValues ) {
            /*
             * Check to see if already connected
             * */
            if( null != _tags ) {
                // _tags is set during Connect and cleared by Close, including after a failed
                // connect, so a repeat Connect does nothing only while connected.
                return;
            }

            /*
             * If not, try to connect
             * */
            try {
                /*
                 * Create the control socket to allow for
                 * messages between server and client (note: TCP)
                 * */
                _ctlTags = new TagControlClient(
                    _cIp,
                    _cPort );
                
                /*
                 * Ask the control server to give us all the tag
                 * definitions (i.e. create tags like it does at
                 * the start)
                 * */
                var definitions = new GetAllTagDefinition();
                _ctlTags.SendCommand( definitions );
                // Definitions are loaded first, because the value lookup below and the event
                // handlers both need the tag manager.
                _tags = definitions.Tags;

                /*
                 * If we want to also get the current values
                 * then we should send another control message
                 * and get them now, instead of waiting for the
                 * field to broadcast them to us
                 * */
                if( true == getValues ) {
                    var values = new GetAllTagValues();
                    _ctlTags.SendCommand( values );
                    // Ids with no matching tag are skipped, and a failure on one tag does not stop
                    // the rest from being set.
                    foreach( var tv in values.TagValues ) {
                        try {
                            var tag = _tags.FindById( tv.Id ) as Tag;
                            if( null != tag ) {
                                tag.RemotingClientSetValue( tv.IsValueValid, tv.Value, tv.Timestamp );
                            }
                        }
                        catch( Exception ) {
                        }
                    }
                }

                /*
                 * Set up the event handlers needed to send updates
                 * to the server (request)
                 * */
                _tags.OnClientTagValueChanged +=
                    new EventHandler<TagValueArgs>( _tags_OnClientTagValueUpdate );
                // All four handlers are attached only after the initial load, so anything raised
                // while the values above were set is not sent back to the server.
                _tags.OnClientCreateTag +=
                    new EventHandler<TagEventArgs>( _tags_OnClientCreateTag );
                _tags.OnClientDeleteTag +=
                    new EventHandler<TagEventArgs>( _tags_OnClientDeleteTag );
                _tags.OnClientUpdateTag +=
                    new EventHandler<PropertyEventArgs>( _tags_OnClientTagPropertyUpdate );

                /*
                 * And we need to create the multicast message handlers that
                 * will do something with the messages coming back to us, and
                 * then we need to initialize the multicast client to start
                 * listening to those messages.
                 * */
                if( true == _isRemoteHMI ) {
                    // The listener starts last, after the tags are loaded and hooked up, so
                    // incoming updates always find a populated manager.
                    var handlers = new RemoteClientMessageHandlers( _tags );
                    _ucTags = new UpdateChannelTagClient(
                        handlers,
                        _cIp,
                        _mPort );
                        _ucTags.Open();
                }
                else {
                    var handlers = new RemoteClientMessageHandlers( _tags );
                    // With a loopback control address the group is joined on the loopback
                    // interface. Otherwise IPAddress.Any lets the OS choose the NIC.
                    var localIp = _cIp.Equals( IPAddress.Loopback )
                                    ? IPAddress.Loopback
                                    : IPAddress.Any;
                    _mcTags = new MulticastTagClient(
                        handlers,
                        localIp,
                        _mGroup,
                        _mPort,
                        _ttl );
                    _mcTags.Open();
                }
            }

            /*
             * On any failure, report it as a failure   
             * to connect.
             * */
            catch( Exception ex ) {
                // Close copes with a partly built connection, since every step is null-checked or
                // has its exceptions swallowed. The original error is what gets wrapped.
                Close();
                throw new ConnectionFailureException(
                    "Failed to connect to remote-tag server", ex );
            }
        }

        /// <summary>
        /// Call this method when we need to disconnect
        /// from the remote tag server
        /// </summary>
        public void Close() {
            /*
             * Start with the multicast client, as it is simplist, and
             * make sure it is gone before we shut down the control socket
             * */
            try {
                // Listeners stop first, so no update arrives while the tag manager is being
                // unhooked and disposed.
                if( null != _mcTags ) {
                    _mcTags.Close();
                }
                if( null != _ucTags ) {
                    _ucTags.Close();
                }
            }
            catch {
            }
            finally {
                _mcTags = null;
                // Clearing _ctlTags makes the event handlers below drop any change raised during
                // or after shutdown.
                _ctlTags = null;
                _ucTags = null;
            }

            /*
             * Close the update channels so that we will not have to 
             * deal with any updates being announced while closing down
             * the tag manager
             * */
            try {
                // Using -= with a new delegate removes the earlier subscription, since delegates
                // compare equal when target and method match.
                _tags.OnClientTagValueChanged -=
                    new EventHandler<TagValueArgs>( _tags_OnClientTagValueUpdate );
                _tags.OnClientCreateTag -=
                    new EventHandler<TagEventArgs>( _tags_OnClientCreateTag );
                _tags.OnClientDeleteTag -=
                    new EventHandler<TagEventArgs>( _tags_OnClientDeleteTag );
                _tags.OnClientUpdateTag -=
                    new EventHandler<PropertyEventArgs>( _tags_OnClientTagPropertyUpdate );

                /*
                 * Get rid of the tag manager
                 * */
                _tags.Dispose();
            }
            catch {
            }
            finally {
                // Reset even if Dispose throws, so a later Connect starts from scratch.
                _tags = null;
            }
        }

        /*
         * Send any value updates made by the client back to
         * the server (yeah, this is going to be bad for performance)
         * */
        private void _tags_OnClientTagValueUpdate( object sender, TagValueArgs e ) {
            // Each client-side change becomes its own control command. Nothing is sent once Close
            // has cleared _ctlTags.
            if( null != _ctlTags ) {
                _ctlTags.SendCommand(
                    new SetTagValue( e.Tag.TagID, e.Tag.IsValueValid, e.Value, e.ModifiedOn ) );
            }
        }

        /*
         * Send any property changes made by the client back to the server
         * */
        private void _tags_OnClientTagPropertyUpdate( object sender, PropertyEventArgs e ) {
            if( null != _ctlTags ) {
                _ctlTags.SendCommand(
                    new UpdateTagProperty( e.Tag.TagID, e.Property, e.Value ) );
            }
        }

        /*
         * Sent any deleted tags back to the server
         * */
        private void _tags_OnClientDeleteTag( object sender, TagEventArgs e ) {
            if( null != _ctlTags ) {
                _ctlTags.SendCommand( new DeleteTag( e.Tag.TagID ) );
            }
        }

        /*
         * This can be hairy.  Tags should not really be created
         * on the client, but who knows...  At any rate, cross
         * your fingers that "Remote" property gets set first, so
         * that this call does not disrupt group tags on the server.
         * */
        private void _tags_OnClientCreateTag( object sender, TagEventArgs e ) {
            if( null != _ctlTags ) {
                // Only Tag instances are turned into a CreateTag command; anything else is not
                // sent.
                var tag = e.Tag as Tag;
                if( null != tag ) {
                    _ctlTags.SendCommand( new CreateTag( tag ) );
                }
            }
        }



        /**************************************************/
        /*┌─────────────────────────────────────────────┐ */
        /*│                  MEMBERS                    │ */
        /*└─────────────────────────────────────────────┘ */
        /**************************************************/

        /*
         * Controls the type of connection
         * */
        private bool _isRemoteHMI;

        /*
         * server ip and port for multicast messages
         * */
        private IPAddress _mGroup;
        private IPAddress _cIp;
        private int _mPort;
        private int _cPort;
        private int _ttl;

        /*
         * The client for recieving multicast tag update messages from
         * the server
         * */
        private MulticastTagClient _mcTags;

        /*
         * The control client for making control requests and commands
         * to the server
         * */
        private UpdateChannelTagClient _ucTags;
        private TagControlClient _ctlTags;

        /*
         * The local client copy of tags
         * */
        private TagsManager _tags;
    }

}
