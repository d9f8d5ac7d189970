/*
 * Keeps one TCP connection per live feed message type to a local feed host and turns the bytes
 * that arrive on each into typed events. Subscribing to any of the nine public events opens that
 * type's socket when none is open, and removing the last handler closes it. All connections share
 * one completion path. The connect completion posts a receive, and each receive appends bytes to a
 * per-connection pending list. It then decodes everything up to the last ETX byte, raises the
 * matching event for each parsed message and posts the next receive. Subscription changes and
 * completions all serialize on one lock on the LiveDataFeed type.
 */
using Evvofen.ObvoRa.LiveFeed.Messages;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// allows live feed messages to be registered by event call back to respond to status messages
    /// </summary>
    public static class LiveDataFeed {

        /// <summary>
        /// Passed as the sender of every raised event; it is one fixed object instance, so handlers
        /// can compare against it, but it carries no data.
        /// </summary>
        public static  object Sender { get; } = new object();

        /// <summary>
        /// Read only when a socket is created, so changing it affects connections opened afterwards
        /// and leaves already open ones on their old host.
        /// </summary>
        public static string Host = "127.0.0.1";

        /// <summary>
        /// Each message type has its own port on Host. The port decides only where a connection
        /// goes, since dispatch later routes a parsed message by its type, not by the socket it
        /// came in on.
        /// </summary>
        private const int AnnouncementPort = 4502;
        private const int LifelinePort = 4506;
        private const int DevicePort = 4507;
        private const int FaultPort = 4508;
        private const int MonTestPort = 4509;
        private const int MeterPort = 4510;
        private const int AmbientPort = 4511;
        private const int ScheduledTonePort = 4512;
        private const int BarbPort = 4513;

        /// <summary>
        /// Backing delegates for the public events; a null value means no subscribers, which is the
        /// condition DisconnectSocket checks before closing the matching socket.
        /// </summary>
        private static event EventHandler<AnnouncementMessageReceivedArgs> _AnnouncementReceived;
        private static EventHandler<FaultMessageReceivedArgs> _FaultReceived = null;
        private static EventHandler<LifelineMessageReceivedArgs> _LifelineReceived = null;
        private static EventHandler<DeviceMessageReceivedArgs> _DeviceReceived = null;
        private static EventHandler<MonTestMessageReceivedArgs> _MonTestReceived = null;
        private static EventHandler<MeterMessageReceivedArgs> _MeterReceived = null;
        private static EventHandler<AmbientMessageReceivedArgs> _AmbientReceived = null;
        private static EventHandler<ScheduledToneMessageReceivedArgs> _ScheduledToneReceived = null;
        private static EventHandler<BarbMessageReceivedArgs> _BarbReceived = null;

        /// <summary>
        /// Null when a feed is not connected or has been closed. SetupSocket opens a connection
        /// only while its field is null, and SocketEventCompleted sets it back to null after a
        /// socket error.
        /// </summary>
        private static Socket AnnouncementSocket;
        private static Socket LifelineSocket;
        private static Socket DeviceSocket;
        private static Socket FaultSocket;
        private static Socket MonTestSocket;
        private static Socket MeterSocket;
        private static Socket AmbientSocket;
        private static Socket ScheduledToneSocket;
        private static Socket BarbSocket;

        /// <summary>
        /// Replaced with a new instance on every connection attempt; SocketEventCompleted compares
        /// each incoming completion against the current value to drop completions from older
        /// connections.
        /// </summary>
        private static SocketAsyncEventArgs AnnouncementArgs;
        private static SocketAsyncEventArgs LifelineArgs;
        private static SocketAsyncEventArgs DeviceArgs;
        private static SocketAsyncEventArgs FaultArgs;
        private static SocketAsyncEventArgs MonTestArgs;
        private static SocketAsyncEventArgs MeterArgs;
        private static SocketAsyncEventArgs AmbientArgs;
        private static SocketAsyncEventArgs ScheduledToneArgs;
        private static SocketAsyncEventArgs BarbArgs;

       

        /// <summary>
        /// Raised when a Announcement live feed message is received by the application
        /// </summary>
        public static event EventHandler<AnnouncementMessageReceivedArgs> AnnouncementReceived
        {
            // The handler is combined before the socket is set up, so it is already in place when
            // the first messages are dispatched. Only an add made while the socket is null opens a
            // connection; later adds just extend the list. Adding the same handler twice makes it
            // run twice per message.
            add
            {
                // The whole setup, including SetupSocket's waits, runs under the type lock, and
                // the connect completion takes the same lock, so the first receive is posted only
                // after this accessor returns.
                lock (typeof(LiveDataFeed))
                {
                    _AnnouncementReceived += value;
                    
                    SetupSocket( ref AnnouncementSocket, ref AnnouncementArgs, AnnouncementArgs_Completed, AnnouncementPort );

                }
            }
            // Removing the last handler leaves the delegate null, and that is what makes
            // DisconnectSocket close the socket; removing a handler that was never added changes
            // nothing.
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _AnnouncementReceived -= value;
                    DisconnectSocket( _AnnouncementReceived, ref AnnouncementSocket );
                }

            }
        }

        /// <summary>
        /// Raised when a Fault live feed message is received by the application
        /// </summary>
        public static event EventHandler<FaultMessageReceivedArgs> FaultReceived
        {
            add
            {
                lock (typeof(LiveDataFeed))
                {
                    _FaultReceived += value;
                    
                    // FaultSocketArgs_Completed is this feed's completion handler and passes
                    // FaultSocket and FaultArgs on to the shared completion code.
                    SetupSocket( ref FaultSocket, ref FaultArgs, FaultSocketArgs_Completed, FaultPort );

                }
            }
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _FaultReceived -= value;
                    DisconnectSocket( _FaultReceived, ref FaultSocket );
                }

            }
        }

        /// <summary>
        /// Raised when a Lifeline live feed message is received by the application
        /// </summary>
        public static event EventHandler<LifelineMessageReceivedArgs> LifelineReceived
        {
            add
            {
                lock (typeof(LiveDataFeed))
                {
                    _LifelineReceived += value;

                    SetupSocket( ref LifelineSocket, ref LifelineArgs, LifelineArgs_Completed, LifelinePort );

                }
            }
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _LifelineReceived -= value;
                    DisconnectSocket( _LifelineReceived, ref LifelineSocket );
                }

            }
        }

        /// <summary>
        /// Raised when a Device live feed message is received by the application
        /// </summary>
        public static event EventHandler<DeviceMessageReceivedArgs> DeviceReceived
        {
            add
            {
                lock (typeof(LiveDataFeed))
                {
                    _DeviceReceived += value;

                    SetupSocket( ref DeviceSocket, ref DeviceArgs, DeviceArgs_Completed, DevicePort );

                }
            }
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _DeviceReceived -= value;
                    DisconnectSocket( _DeviceReceived, ref DeviceSocket );
                }

            }
        }

        /// <summary>
        /// Raised when a MonTest live feed message is received by the application
        /// </summary>
        public static event EventHandler<MonTestMessageReceivedArgs> MonTestReceived
        {
            add
            {
                lock (typeof(LiveDataFeed))
                {
                    _MonTestReceived += value;

                    SetupSocket( ref MonTestSocket, ref MonTestArgs, MonTestSocketArgs_Completed, MonTestPort );

                }
            }
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _MonTestReceived -= value;
                    DisconnectSocket( _MonTestReceived, ref MonTestSocket );
                }

            }
        }

        /// <summary>
        /// Raised when a Meter live feed message is received by the application
        /// </summary>
        public static event EventHandler<MeterMessageReceivedArgs> MeterReceived
        {
            add
            {
                lock (typeof(LiveDataFeed))
                {
                    _MeterReceived += value;

                    SetupSocket( ref MeterSocket, ref MeterArgs, MeterArgs_Completed, MeterPort );

                }
            }
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _MeterReceived -= value;
                    DisconnectSocket( _MeterReceived, ref MeterSocket );
                }

            }
        }

        /// <summary>
        /// Raised when a Ambient live feed message is received by the application
        /// </summary>
        public static event EventHandler<AmbientMessageReceivedArgs> AmbientReceived
        {
            add
            {
                lock (typeof(LiveDataFeed))
                {
                    _AmbientReceived += value;

                    SetupSocket( ref AmbientSocket, ref AmbientArgs, AmbientArgs_Completed, AmbientPort );

                }
            }
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _AmbientReceived -= value;
                    DisconnectSocket( _AmbientReceived, ref AmbientSocket );
                }

            }
        }

        /// <summary>
        /// Raised when a Scheduled Tone live feed message is received by the application
        /// </summary>
        public static event EventHandler<ScheduledToneMessageReceivedArgs> ScheduledToneReceived
        {
            add
            {
                lock (typeof(LiveDataFeed))
                {
                    _ScheduledToneReceived += value;

                    SetupSocket( ref ScheduledToneSocket, ref ScheduledToneArgs, ScheduledToneArgs_Completed, ScheduledTonePort );

                }
            }
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _ScheduledToneReceived -= value;
                    DisconnectSocket( _ScheduledToneReceived, ref ScheduledToneSocket );
                }

            }
        }

        /// <summary>
        /// Raised when a Barb live feed message is received by the application
        /// </summary>
        public static event EventHandler<BarbMessageReceivedArgs> BarbReceived
        {
            add
            {
                lock (typeof(LiveDataFeed))
                {
                    _BarbReceived += value;

                    SetupSocket( ref BarbSocket, ref BarbArgs, BarbArgs_Completed, BarbPort );

                }
            }
            remove
            {
                lock (typeof(LiveDataFeed))
                {
                    _BarbReceived -= value;
                    DisconnectSocket( _BarbReceived, ref BarbSocket );
                }

            }
        }

        #region Socket Setup

        /// <summary>
        /// Closes a feed's socket only when its event has no handlers left. The ref parameter is
        /// the static socket field itself, so setting it to null lets the next subscription
        /// reconnect and makes any late completion for the old socket return early.
        /// </summary>
        private static void DisconnectSocket( Delegate AssociatedEvent, ref Socket EventSocket )
        {
            //if there are no registered callbacks for this socket then close it
            if ( AssociatedEvent == null && EventSocket != null )
            {
                // Exceptions from Close are discarded, so the field is cleared even if closing
                // fails.
                try
                {
                    EventSocket.Close();
                }
                catch
                {

                }

                EventSocket = null;
            }
        }

        /// <summary>
        /// Starts an asynchronous connect for one feed if its socket field is null. It then blocks
        /// the caller until the socket reports connected or about one second passes, followed by
        /// another half second. It does not report failure: a connect that fails later reaches
        /// SocketEventCompleted, which closes the socket and clears the field. PortNumber defaults
        /// to 0, but every caller passes its feed's port.
        /// </summary>
        private static void SetupSocket( ref Socket MessageSocket, ref SocketAsyncEventArgs MessageArgs,
                             EventHandler<SocketAsyncEventArgs> MessageCompletedDelegate, int PortNumber = 0 )
        {
            if ( MessageSocket == null )
            {

                // A fresh args object per connection, stored through the ref into the static field
                // that the completion handlers compare against.
                MessageArgs = new SocketAsyncEventArgs();
                MessageArgs.RemoteEndPoint = new DnsEndPoint( Host, PortNumber );
                // MessageSocket is still null at this point, so the token starts null; the
                // connect sets it to the list of bytes waiting for their ETX.
                MessageArgs.UserToken = MessageSocket;

                // The per-feed handler is attached so that the connect and every later receive on
                // these args complete into SocketEventCompleted with this feed's fields.
                MessageArgs.Completed += MessageCompletedDelegate;

                MessageSocket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
                // Disables Nagle's coalescing of small outgoing segments on this socket.
                MessageSocket.NoDelay = true;

                // The connect result arrives on the Completed handler, not here; the loop below
                // only polls Connected.
                MessageSocket.ConnectAsync( MessageArgs );

                

                // Example: the counter reaches 1020 after 51 sleeps of 20 ms, which passes the
                // 1000 limit and breaks. The wait is therefore at most about 1.02 s plus the 500
                // ms pause below, all while the type lock is held and every feed's completions are
                // waiting.
                int ConnectionTimeout = 0; //will wait upto 1 second in 20ms increments

                // Leaving the loop on timeout still keeps the socket in the field, so further
                // subscriptions do not start another connect while this one is pending.
                while ( !MessageSocket.Connected )
                {

                    Thread.Sleep( 20 );
                    ConnectionTimeout += 20;

                    if ( ConnectionTimeout > 1000 )
                    {
                        break;
                    }

                }


                //wait half a second after opening a connection before going further
                Thread.Sleep( 500 );
            }
        }

        /// <summary>
        /// Each of the nine completion handlers takes the type lock and hands the shared routine
        /// its own feed's socket field by ref and its current args, which keeps each socket paired
        /// with its args in one place per feed.
        /// </summary>
        private static void BarbArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref BarbSocket, BarbArgs );
            }
        }

        private static void ScheduledToneArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref ScheduledToneSocket, ScheduledToneArgs );
            }
        }

        private static void AmbientArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref AmbientSocket, AmbientArgs );
            }
        }

        private static void MeterArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref MeterSocket, MeterArgs );
            }
        }

        private static void LifelineArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref LifelineSocket, LifelineArgs );
            }
        }

        private static void DeviceArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref DeviceSocket, DeviceArgs );
            }
        }

        private static void FaultSocketArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref FaultSocket, FaultArgs );
            }
        }

        private static void MonTestSocketArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref MonTestSocket, MonTestArgs );
            }
        }

        private static void AnnouncementArgs_Completed( object sender, SocketAsyncEventArgs e )
        {
            lock ( typeof(LiveDataFeed) )
            {
                SocketEventCompleted( e, ref AnnouncementSocket, AnnouncementArgs );
            }
        }

        /// <summary>
        /// Handles every connect and receive completion for all feeds. PassThru is the args that
        /// completed, socket is the feed's static socket field by ref, and StaticArgs is the feed's
        /// current args. A socket error or a zero-byte receive closes the socket and clears the
        /// field. Any other exception posts a fresh receive on the same args, and anything thrown
        /// by that recovery is discarded by the outer catch.
        /// </summary>
        private static void SocketEventCompleted( SocketAsyncEventArgs PassThru, ref Socket socket, SocketAsyncEventArgs StaticArgs )
        {

            try
            {
                try
                {
                    // The socket was closed by a remove, or the completion belongs to an older
                    // connection, so the completion is dropped and no new receive starts.
                    if ( socket == null || PassThru != StaticArgs )
                    {
                        return;
                    }

                    else if ( PassThru.SocketError == SocketError.Success )
                    {
                        //if you get here, you got connected

                        if ( PassThru.LastOperation == SocketAsyncOperation.Connect )
                        {
                            // Allocated once per connection; each receive reads at most 10000
                            // bytes, and bytes after the last ETX wait in the token for the next read.
                            byte[] buffer = new byte[ 10000 ];

                            // The buffer is bound to the args once and reused by every receive on
                            // this connection.
                            StaticArgs.SetBuffer( buffer, 0, buffer.Length );
                            // A new pending list per connection, so no partial bytes carry over
                            // from an earlier socket.
                            StaticArgs.UserToken = new List<byte>();
                            socket.ReceiveAsync( StaticArgs );
                        }

                        //if you get here, you got a message 
                        else if ( PassThru.LastOperation == SocketAsyncOperation.Receive )
                        {
                            //if you readasync with 0 bytes left, and you are not yet completed, you are waiting to recieve something, close the socket 
                            if ( PassThru.BytesTransferred == 0 )
                            {
                                // A receive that completes successfully with zero bytes means the
                                // peer ended the connection; throwing a SocketException sends it
                                // to the catch that closes the socket and clears the field.
                                throw new SocketException( 10101 );
                            }

                            var pending = (List<byte>)StaticArgs.UserToken;
                            // Only the bytes this receive delivered, BytesTransferred of them from
                            // the buffer's offset, are appended after any bytes left over from
                            // earlier reads.
                            pending.AddRange( new ArraySegment<byte>( PassThru.Buffer, PassThru.Offset, PassThru.BytesTransferred ) );
                            // Example: pending holds 10 bytes with ETX at indexes 2 and 6, so
                            // LastIndexOf gives 6 and end is 7; bytes 0 to 6 are decoded and
                            // removed, and bytes 7 to 9 wait for the next read. With no ETX,
                            // LastIndexOf gives -1, end is 0 and nothing is parsed.
                            int end = pending.LastIndexOf( 3 ) + 1;

                            if ( end > 0 )
                            {
                                // Only whole messages, up to the last ETX, are parsed; the rest
                                // stays pending, and the next receive is still posted.
                                var text = Encoding.UTF8.GetString( pending.ToArray(), 0, end ).Trim();
                                // The bytes are removed before parsing, so if parsing throws, the
                                // generic catch posts a new receive and that chunk is dropped, not
                                // retried.
                                pending.RemoveRange( 0, end );
                                // Trim strips surrounding whitespace but keeps the ETX bytes,
                                // since character 3 is not whitespace, so the parser gets text
                                // that still holds its delimiters.
                                var messages =  LiveFeedMessage.CreateEVVOFENLiveFeedMessages( text );
                                
                                // Handlers run on the completion thread while the type lock is
                                // held. If one throws, the rest of this batch is not raised; a
                                // SocketException from a handler closes this feed's socket, and
                                // any other exception reposts the receive.
                                foreach (var i in messages ) 
                                {
                                    // A message whose type has no subscriber falls through the
                                    // chain and is dropped. The checks look only at the message's
                                    // type, so a message arriving on any of the nine sockets still
                                    // reaches its own event.
                                    if ( i is LiveFaultMessage && _FaultReceived != null )
                                    {
                                        _FaultReceived( Sender, new FaultMessageReceivedArgs( (LiveFaultMessage)i ) );
                                    }

                                    else if ( i is LiveAnnouncementMessage && _AnnouncementReceived != null )
                                    {
                                        _AnnouncementReceived( Sender, new AnnouncementMessageReceivedArgs( (LiveAnnouncementMessage)i ) );
                                    }

                                    else if ( i is LiveLifelineMessage && _LifelineReceived != null )
                                    {
                                        _LifelineReceived( Sender, new LifelineMessageReceivedArgs( (LiveLifelineMessage)i ) );
                                    }

                                    else if ( i is LiveDeviceMessage && _DeviceReceived != null )
                                    {

                                        _DeviceReceived( Sender, new DeviceMessageReceivedArgs( (LiveDeviceMessage)i ) );
                                    }

                                    else if ( i is LiveMonTestMessage && _MonTestReceived != null )
                                    {
                                        _MonTestReceived( Sender, new MonTestMessageReceivedArgs( (LiveMonTestMessage)i ) );
                                    }

                                    else if ( i is LiveMeterMessage && _MeterReceived != null )
                                    {
                                        _MeterReceived( Sender, new MeterMessageReceivedArgs( (LiveMeterMessage)i ) );
                                    }

                                    else if ( i is LiveAmbientMessage && _AmbientReceived != null )
                                    {
                                        _AmbientReceived( Sender, new AmbientMessageReceivedArgs( (LiveAmbientMessage)i ) );
                                    }

                                    else if ( i is LiveScheduledToneMessage && _ScheduledToneReceived != null )
                                    {
                                        _ScheduledToneReceived( Sender, new ScheduledToneMessageReceivedArgs( (LiveScheduledToneMessage)i ) );
                                    }

                                    else if ( i is LiveBarbMessage )
                                    {
                                        // Here the null check sits in the conditional call instead
                                        // of the condition; as the last branch, it has the same
                                        // effect of skipping the event when nobody is subscribed.
                                        _BarbReceived?.Invoke( Sender, new BarbMessageReceivedArgs( (LiveBarbMessage)i ) );
                                    }

                                }

                            }
                            // The next receive is posted after every successful read, whether or
                            // not it completed a message, on the same args and buffer.
                            socket.ReceiveAsync( StaticArgs );

                        }

                    }
                    else
                    {
                        // Any non-success status, whether from the connect or from a receive,
                        // becomes a SocketException so that one catch handles closing.
                        throw new SocketException( (int)PassThru.SocketError );
                    }

                }
                catch ( SocketException ) //always close the socket
                {
                    // socket is the static field itself, so clearing it lets the next add
                    // reconnect and makes late completions for this connection return early.
                    socket?.Close();
                    socket = null;
                }
                catch ( Exception )
                {
                    //restart parsing
                    socket?.ReceiveAsync( StaticArgs );
                }
            }
            catch
            {
            }
        }


        #endregion

    }
}
