/*
 * Owns one client connection to a local service over a named pipe. It launches the service
 * executable when no process of that name is running, and keeps a background task that connects,
 * reads and dispatches framed messages. Send methods take a number from GetMessageNumber, register
 * a response item keyed by "ip/number" (broadcasts by number alone), then write the frame;
 * HandleMessage later finds that item and calls its MessageReceived. Open, which Instance calls,
 * starts the task that connects the pipe. Cancelling the receive token cleans up every pending
 * item and closes the pipe.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.Garrinor
{
    /// <summary>
    /// Handles the connection to the local GarriNor service over a named pipe. It sends framed
    /// messages and routes replies to the items waiting for them.
    /// </summary>
    public class GarriNorServiceTalker
    {
        // Synchronization variable
        private static readonly object OpenLocker = new object();

        // How often should the heath check to established a connection with GarriNorService be ran?
        public static TimeSpan HealthCheckInterval { get; set; } = TimeSpan.FromSeconds( 5 );


        // This dictionary holds and tracks a list of received messages, their sending IP addresses, and expire times.
        // It is required to avoid inefficient processing of receiving duplicated messages
        private static Dictionary<UInt16, RecvdMessageInfo> MsgNumberDictionary = new Dictionary<UInt16, RecvdMessageInfo>();

        // This is the pipe size, or the max possible data that could be pipe-d at one time.
        // It is important to note that this should be the same in the GarriNor code, or bad things will happen
        private const int DataPipeSize = 32768;

        // This pipe is the primary pipe used by GarriNor Services for communication
        private NamedPipeClientStream _pipe = new NamedPipeClientStream( ".", "GarriNorPlusPipe",
            PipeDirection.InOut, PipeOptions.Asynchronous );

        // A response message can either result from the first message sent or it could come from a broadcast message
        private readonly ConcurrentDictionary<string, IResponse> _responseDictionary = new ConcurrentDictionary<string, IResponse>();
        /// <summary>
        /// Keyed by message number only, so a reply from any address that carries that number
        /// reaches the broadcast item.
        /// </summary>
        private readonly ConcurrentDictionary<UInt16, AsynchronousBroadcastDictionaryItem> _broadcastResponseDictionary = new ConcurrentDictionary<ushort, AsynchronousBroadcastDictionaryItem>();

        /// <summary>
        /// Singleton created by Instance under OpenLocker, and reset to null when Open fails.
        /// </summary>
        private static GarriNorServiceTalker _instance = null;
        private readonly object _messageNumberLock = new object();

        // This is the open timeout to use
        private int _connectTimeout = 0;

        // This is the cancellation token used to stop operations from running
        private CancellationTokenSource _receiveCanceller;
        /// <summary>
        /// Created by InitializeReceiveTask and started by Open; the loop's finally block sets it
        /// back to null so the next Open builds a fresh task.
        /// </summary>
        private Task _receiveMessage;
        // Rolling counter used to build message numbers
        int _currentMessageID = 1;
        /// <summary>
        /// Set after a successful Connect and reset while reconnecting or after the loop ends; Open
        /// waits on it.
        /// </summary>
        private readonly EventWaitHandle pipeOpened = new ManualResetEvent(false);

        /// <summary>
        /// True only when this instance launched the process itself; the finalizer kills processes
        /// only in that case.
        /// </summary>
        private bool _startedGarrinor;

        /// <summary>
        /// Starts the service process when it is needed but does not connect; Open does that.
        /// </summary>
        public GarriNorServiceTalker()
        {
            this.EnsureGarrinorRunning();
        }

        public static GarriNorServiceTalker Instance
        {
            get
            {
                lock ( GarriNorServiceTalker.OpenLocker )
                {
                    // Later calls return the same instance without opening it again.
                    if ( GarriNorServiceTalker._instance != null )
                        return GarriNorServiceTalker._instance;
                    try
                    {
                        GarriNorServiceTalker._instance = new GarriNorServiceTalker();
                        // Waits up to 2000 ms for the pipe to connect and throws when it does not.
                        GarriNorServiceTalker._instance.Open( 2000 );
                    }
                    catch
                    {
                        // Close takes OpenLocker again, and Monitor locks are reentrant, so this
                        // does not deadlock; it stops the receive task so the failed instance
                        // stops trying to connect.
                        GarriNorServiceTalker._instance?.Close();
                        GarriNorServiceTalker._instance = null;

                        throw;
                    }

                    return GarriNorServiceTalker._instance;
                }
            }
        }

        /// <summary>
        /// Invoked on a thread-pool task for each incoming NSD frame that passes deduplication,
        /// replies included.
        /// </summary>
        public Action<string, ResponseMessage> MessageReceived { get; set; }
        /// <summary>
        /// Invoked for NSD frames whose direction flag is clear.
        /// </summary>
        public Action<string, ResponseMessage> MessageSent { get; set; }
        public Action<int> RegistrationIDChanged { get; set; }
        /// <summary>
        /// Set from REG frames. While it is 0, NSD frames are ignored; its value supplies the upper
        /// bits of every message number.
        /// </summary>
        public int RegistrationID { get; private set; }

        private void EnsureGarrinorRunning()
        {
            // Any process of that name counts, including one this instance did not start, in which
            // case _startedGarrinor stays false.
            if ( Process.GetProcessesByName( "I_Base32" ).Any() )
                return;
            // The embedded executable and its config are written only when the executable file is
            // absent, so an existing file is reused as it is.
            if ( !File.Exists( @"c:/evvofen/services/i_base32.exe" ) )
            {
                if ( !Directory.Exists( @"c:/evvofen/services" ) )
                    Directory.CreateDirectory( @"c:/evvofen/services" );
                File.WriteAllBytes( @"c:/evvofen/services/i_base32.exe", GarriNor.I_Base32_exe );
                File.WriteAllText( @"c:/evvofen/services/i_base32.exe.config", GarriNor.I_Base32_exe_config );
            }

            this._startedGarrinor = true;

            Process.Start( new ProcessStartInfo { FileName = @"c:/evvofen/services/i_base32.exe", Arguments = "/console", CreateNoWindow = true, UseShellExecute = false } );
        }

        /// <summary>
        /// Builds the receive loop without starting it, and sets up the cancellation cleanup that
        /// tears down the pending items and the pipe.
        /// </summary>
        private void InitializeReceiveTask()
        {
            // An existing task is reused; Open starts it only when it is not already running.
            if ( this._receiveMessage != null )
                return;

            this._receiveCanceller?.Cancel();
            this._receiveCanceller = new CancellationTokenSource();
            // Runs on cancellation: Cleanup wakes synchronous waiters and stops async items
            // without their callbacks, then both maps are emptied and the pipe is closed.
            this._receiveCanceller.Token.Register( () =>
            {
                // ToList takes snapshots so items can be cleaned while their onComplete
                // continuations remove entries from the same dictionaries.
                this._broadcastResponseDictionary.ToList().ForEach(a => a.Value.Cleanup());
                this._responseDictionary.ToList().ForEach(a => a.Value.Cleanup());
                this._broadcastResponseDictionary.Clear();
                this._responseDictionary.Clear();

                this._pipe?.Close();
            }, true );

            CancellationTokenSource currentToken = this._receiveCanceller; // The field may be replaced later, so keep the current one
            this._receiveMessage = new Task( () =>
            {
                try
                {
                    // One reusable buffer sized to DataPipeSize, the most bytes read at once.
                    var incomingBuffer = new byte[DataPipeSize];
                    while ( !currentToken.IsCancellationRequested )
                    {
                        try
                        {
                            if ( this._pipe.IsConnected ) // If the pipe is connected then go ahead and read stuff
                            {
                                int bytesRead = this._pipe.Read( incomingBuffer, 0, DataPipeSize );

                                // The copy is trimmed to bytesRead so the length checks in
                                // ToEVVOFENMessage see only the bytes just received and not stale
                                // buffer contents.
                                var receivedData = new byte[bytesRead];
                                Buffer.BlockCopy( incomingBuffer, 0, receivedData, 0, bytesRead );

                                int currentIndex = 0;
                                // One read may hold several frames back to back, and each
                                // HandleMessage returns 6 plus the declared payload length. For
                                // example, payloads of 20 and 14 bytes advance the index by 26 and
                                // then 20, ending at 46. If a header is invalid, the exception
                                // drops the rest of this read.
                                while ( currentIndex < bytesRead )
                                {
                                    currentIndex += this.HandleMessage( receivedData, currentIndex );
                                }
                            }
                            else // Pipe is not connected, try to connect to server
                            {
                                // Resetting here makes a concurrent Open wait while the pipe is
                                // down.
                                this.pipeOpened.Reset();
                                try
                                {
                                    // A client pipe stream cannot connect again once used or closed,
                                    // so each attempt uses a new one.
                                    this._pipe?.Dispose();
                                    this._pipe = new NamedPipeClientStream( ".", "GarriNorPlusPipe",
                                        PipeDirection.InOut, PipeOptions.Asynchronous );
                                    // _connectTimeout is the millisecond value that Open stored
                                    // before starting this task.
                                    this._pipe.Connect( this._connectTimeout );
                                    this.pipeOpened.Set();
                                    // Message mode makes reads follow the server's message
                                    // boundaries.
                                    this._pipe.ReadMode = PipeTransmissionMode.Message;
                                }
                                catch ( Exception )
                                {
                                    Thread.Sleep( GarriNorServiceTalker.HealthCheckInterval ); // If the server isn't online, sleep for a meg, then try again
                                }
                            }
                        }
                        catch ( Exception e )
                        {
                            // Errors are printed and the loop continues; a throw inside
                            // HandleMessage drops the remaining frames of that read.
                            Console.WriteLine( e.Message );
                            // Don't stop listening to the pipe -- keep going!
                        }
                    }
                }
                finally
                {
                    // Cancelling runs the registered cleanup if it has not run yet; nulling the
                    // fields lets InitializeReceiveTask build a new task on the next Open.
                    currentToken?.Cancel();
                    this._pipe?.Close();
                    this.pipeOpened.Reset();
                    this._receiveCanceller = null;
                    this._receiveMessage = null;
                }
            } );
        }
        ~GarriNorServiceTalker()
        {
            if ( this._startedGarrinor )
            {
                try
                {
                    // Kills every process of that name, not only the one this instance started.
                    foreach ( var proc in Process.GetProcessesByName( "I_Base32" ) )
                    {
                        proc.Kill( );
                    }
                }
                catch { }
            }
            try
            {
                // Close waits for the receive task to finish.
                this.Close();
            }
            catch { } // Don't do any funny exceptions on the GC
        }

        public void Open(int timeout)
        {
            this._connectTimeout = timeout;

            // Create the persistent receive task
            this.InitializeReceiveTask();
            // Start is called only when the task is not already running.
            if (this._receiveMessage.Status != TaskStatus.Running) this._receiveMessage.Start();

            // The timeout is in milliseconds. On failure the exception reaches the caller, while
            // the loop keeps retrying in the background until Close cancels it.
            if (!this.pipeOpened.WaitOne(timeout))
                throw new Exception("GarriNor service is not running");
        }

        /// <summary>
        /// Stop sending/receiving stuff on the pipe, and close the pipe
        /// </summary>
        public void Close()
        {
            // Cancelling triggers the cleanup callback, and Wait returns once the loop sees the
            // token and its finally block has run.
            lock ( OpenLocker )
            {
                this._receiveCanceller?.Cancel();
                this._receiveMessage?.Wait();
            }
        }

        /// <summary>
        /// Frames the message as an NSD frame addressed to ip and writes it at once, without
        /// registering any response item.
        /// </summary>
        public void SendMessageWithMessageNumber(string ip, UInt16 objectID, UInt16 messageID, UInt16 messageNumber, byte[] fields)
        {
            if ( fields == null ) // zero length message
                fields = new byte[0];

            var outgoingMessage = BuildMessageBuffer( objectID, messageID, messageNumber, fields );

            // Prepare data into the format for the pipe
            outgoingMessage = PrepareDataForPipe( "NSD", outgoingMessage, ip );

            this.WriteToInPipe(outgoingMessage);
        }

        /// <summary>
        /// Decodes the 6-byte header: 3 ASCII type bytes, a direction byte, then a 2-byte
        /// big-endian payload length.
        /// </summary>
        private static PipeHeader ReadPipeHeader(byte[] pipeData, Int32 offset)
        {
            if ( offset < 0 || pipeData.Length - offset < 6 )
                throw new Exception( "Invalid message" );

            var p = new PipeHeader();
            byte[] msgType = new byte[3];
            byte[] evvofenMsgWithAddrSize = new byte[2];
            Buffer.BlockCopy(pipeData, offset, msgType, 0, 3);
            p.MessageType = new ASCIIEncoding().GetString(msgType);
            // Any bit in the high nibble of the direction byte marks the frame as incoming;
            // PrepareDataForPipe writes 128, which sets that nibble.
            p.Incoming = (pipeData[3 + offset] & 0xF0) != 0 ? true : false;
            Buffer.BlockCopy(pipeData, 4 + offset, evvofenMsgWithAddrSize, 0, 2);
            // The bytes are swapped so that BitConverter on a little-endian host decodes
            // big-endian; bytes 0x00 0x14 give 20.
            Array.Reverse(evvofenMsgWithAddrSize);
            p.EVVOFENMessageWithIPSize = BitConverter.ToUInt16(evvofenMsgWithAddrSize, 0);
            return p;
        }

        /// <summary>
        /// The IDs use BitConverter's machine byte order. ToEVVOFENMessage reads them back at
        /// offsets 13, 15 and 17 of a pipe frame: 6 header bytes, 4 IP bytes, then 3 marker bytes.
        /// </summary>
        public static byte[] BuildMessageBuffer( UInt16 objectID, UInt16 messageID, UInt16 messageNumber, byte[] fields )
        {
            var outgoingMessage = new byte[fields.Length + 9]; // 3 (EVVOFEN), 2 (Object ID), 2 (Message ID), 2 (MessageNum), +X (fields)

            // Only the first three ASCII bytes of the marker string are copied.
            Buffer.BlockCopy(Encoding.ASCII.GetBytes("EVVOFEN"), 0, outgoingMessage, 0, 3);

            Buffer.BlockCopy(BitConverter.GetBytes(objectID), 0, outgoingMessage, 3, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(messageID), 0, outgoingMessage, 5, 2);
            Buffer.BlockCopy(BitConverter.GetBytes(messageNumber), 0, outgoingMessage, 7, 2);
            // Empty fields give a 9-byte message.
            Buffer.BlockCopy(fields, 0, outgoingMessage, 9, fields.Length);
            return outgoingMessage;
        }

        /// <summary>
        /// Registers no response item, so replies to this number reach only the MessageReceived
        /// event.
        /// </summary>
        public UInt16 SendMessage(string ip, UInt16 objectID, UInt16 messageID, byte[] fields)
        {
            var messageNumber = GetMessageNumber();
            this.SendMessageWithMessageNumber(ip, objectID, messageID, messageNumber, fields);
            return messageNumber;
        }

        public ResponseMessage SendMessageWithRetries(string ip, UInt16 objectID, UInt16 messageID, byte[] fields)
        {
            return this.SendMessageWithRetries(ip, objectID, messageID, fields, null);
        }

        public ResponseMessage SendMessageWithRetries(string ip, UInt16 objectID, UInt16 messageID, byte[] fields, object synchContext)
        {
            return this.SendMessageWithRetries(ip, objectID, messageID, fields, synchContext, null, null);
        }

        /// <summary>
        /// Blocks the caller until a reply arrives, the retries are used up or shutdown cleanup
        /// runs, and returns null when no reply came.
        /// </summary>
        public ResponseMessage SendMessageWithRetries(string ip, UInt16 objectID, UInt16 messageID, byte[] fields, object synchContext, TimeSpan? timeout, int? retries)
        {
            timeout = timeout ?? Defaults.Timeout;
            retries = retries ?? Defaults.Retries;

            ResponseMessage response = null;
            bool isBeingDestroyed = false;
            try
            {
                // The monitor is held across all attempts, so callers sharing synchContext run
                // their exchanges one at a time.
                if ( synchContext != null )
                    Monitor.Enter( synchContext );

                // One number serves every attempt, so a late reply to an earlier send still
                // matches the current attempt.
                var messageNumber = this.GetMessageNumber();
                // The key must match the ipString text that HandleMessage decodes, so the same
                // address written another way finds no entry.
                var dictionaryKey = ip + "/" + messageNumber;

                // With retries 2 there are up to three sends; with the defaults the worst case is
                // 3 × 2 s = 6 s.
                while ( ( response == null ) && ( retries >= 0 ) && (!isBeingDestroyed) )
                {
                    using ( var responseEventWaitHandle = new EventWaitHandle( false, EventResetMode.ManualReset ) )
                    {
                        var currentSynchronousDictionaryItem = new SynchronousDictionaryItem { EventWaitHandle = responseEventWaitHandle, ResponseMessage = null };
                        try
                        {
                            // AddOrUpdate replaces any leftover item that has the same key.
                            this._responseDictionary.AddOrUpdate( dictionaryKey, currentSynchronousDictionaryItem, ( k, v ) => currentSynchronousDictionaryItem );

                            this.SendMessageWithMessageNumber( ip, objectID, messageID, messageNumber, fields );
                            // Returns when a reply or Cleanup sets the event, or when the timeout
                            // elapses.
                            responseEventWaitHandle.WaitOne( timeout.Value );
                        }
                        finally
                        {
                            // IsBeingDestroyed set by Cleanup ends the loop instead of resending.
                            isBeingDestroyed = currentSynchronousDictionaryItem.IsBeingDestroyed;
                            response = currentSynchronousDictionaryItem.ResponseMessage;
                            IResponse x;
                            // A reply that arrives before the next attempt registers its item
                            // finds no entry and reaches only the event.
                            this._responseDictionary.TryRemove(dictionaryKey, out x);
                        }
                    }

                    retries--;
                }
            }
            finally
            {
                if ( synchContext != null )
                    Monitor.Exit( synchContext );
            }

            return response;
        }

        public UInt16 SendBroadcastMessage(bool returnAfterFirstResponse, TimeSpan? timeout, int? retries, string broadcastIP, UInt16 objectID, UInt16 messageID, byte[] fields, Action<ushort, List<Tuple<string, ResponseMessage>>, object> callback, object state)
        {
            timeout = timeout ?? Defaults.Timeout;
            retries = retries ?? Defaults.Retries;
            
            var messageNumber = this.GetMessageNumber();
            // A number repeats after the counter wraps. The older item is stopped with
            // isDestroying false, so its callback still runs with the replies it collected.
            if ( this._broadcastResponseDictionary.ContainsKey( messageNumber ) )
                this._broadcastResponseDictionary[messageNumber].StopTask(false);

            var dictionaryItem = new AsynchronousBroadcastDictionaryItem( this, returnAfterFirstResponse, timeout.Value, retries.Value, broadcastIP, objectID, messageID, messageNumber, fields, callback, state, a =>
            {
                AsynchronousBroadcastDictionaryItem x;
                this._broadcastResponseDictionary.TryRemove( messageNumber, out x );
            } );
            // The item is registered before StartTask so a reply to the first send can be routed
            // to it.
            this._broadcastResponseDictionary.AddOrUpdate(messageNumber, dictionaryItem, ( k, v ) => dictionaryItem);
            dictionaryItem.StartTask( );
            return messageNumber;
        }

        public ushort SendAsynchronousMessage( string ip, ushort objectID, ushort messageID, byte[] fields, Action<ushort, string, ResponseMessage, object> callback, object state )
        {

            return this.SendAsynchronousMessage( ip, objectID, messageID, fields, callback, state, null, null, null );
        }

        public ushort SendAsynchronousMessage( string ip, ushort objectID, ushort messageID, byte[] fields, Action<ushort, string, ResponseMessage, object> callback, object state, object synchContext, TimeSpan? timeout, int? retries )
        {
            timeout = timeout ?? Defaults.Timeout;
            retries = retries ?? Defaults.Retries;

            var messageNumber = this.GetMessageNumber( );
            var dictionaryKey = ip + "/" + messageNumber;

            // The callback gets null for the response when every attempt timed out; the
            // continuation removes the entry once the send task ends.
            var dictionaryItem = new AsynchronousDictionaryItem( this, synchContext, timeout.Value, retries.Value, ip, objectID, messageID, messageNumber, fields, callback, state, a =>
            {
                IResponse x;
                this._responseDictionary.TryRemove( dictionaryKey, out x );
            } );
            // Added before StartTask so a quick reply to the first send is routed.
            this._responseDictionary.AddOrUpdate(dictionaryKey, dictionaryItem, (k,v) => dictionaryItem);
            dictionaryItem.StartTask( );

            return messageNumber;
        }

        /// <summary>
        /// Builds a pipe frame: 3 ASCII type bytes, the direction byte, a big-endian length, then
        /// the 4 IPv4 bytes and the message when ip is not empty.
        /// </summary>
        private static byte[] PrepareDataForPipe( string type, byte[] outgoingMessage, string ip = "" )
        {
            // Message header
            var prepareMessage = ip != String.Empty ? new byte[outgoingMessage.Length + 10] : new byte[outgoingMessage.Length + 6]; // 3 (message type string), 1 (IsIncoming bool), 2 (Length), +X (message)
            Buffer.BlockCopy(Encoding.ASCII.GetBytes(type), 0, prepareMessage, 0, 3);
            prepareMessage[3] = 128; // isIncoming byte

            // The length covers the IP and the message: a 16-byte message plus 4 IP bytes gives
            // 20, written as 0x00 0x14, in a 26-byte frame.
            UInt16 messageLength = (UInt16)outgoingMessage.Length;
            if ( ip != String.Empty )
                messageLength += 4;

            var messageLengthBytes = BitConverter.GetBytes( messageLength );
            Array.Reverse(messageLengthBytes);
            Buffer.BlockCopy(messageLengthBytes, 0, prepareMessage, 4, 2);

            if ( ip == String.Empty )
                Buffer.BlockCopy(outgoingMessage.ToArray(), 0, prepareMessage, 6, outgoingMessage.Length);
            else
            {
                // IPAddress.Parse throws a FormatException for text that is not an address.
                Buffer.BlockCopy(IPAddress.Parse(ip).GetAddressBytes(), 0, prepareMessage, 6, 4);
                Buffer.BlockCopy(outgoingMessage.ToArray(), 0, prepareMessage, 10, outgoingMessage.Length); // Message
            }

            return prepareMessage;
        }

        /// <summary>
        /// Returns false for a repeat of the same number from the same address within one second,
        /// so duplicate copies are handled once.
        /// </summary>
        private bool CanIProcessThisMessage(UInt16 msgNum, UInt16 msgId, string ip)
        {
            // Tests bit 15 of the message ID (0x8000, the same value as DataPipeSize); such
            // messages skip deduplication entirely.
            if ( ( msgId & GarriNorServiceTalker.DataPipeSize ) > 0 )
            {
                // Device-response, each copy has to be processed regardless of whether the device sent more than once.
                return true;
            }

            // Remove old object IDs
            var keysToRemove = ( from key in GarriNorServiceTalker.MsgNumberDictionary.Keys let thisKey = GarriNorServiceTalker.MsgNumberDictionary[key] where thisKey.ExpireTime <= DateTime.Now select key ).ToList();
            // The dictionary is static and shared by all instances; entries expire one second
            // after they are recorded.
            if ( keysToRemove.Any() )
                foreach ( var keyToRemove in keysToRemove )
                    GarriNorServiceTalker.MsgNumberDictionary.Remove( keyToRemove );

            // See if this message has previously been received (on any interface)
            if ( GarriNorServiceTalker.MsgNumberDictionary.ContainsKey( msgNum ) && GarriNorServiceTalker.MsgNumberDictionary[msgNum].IP == ip)
                return false;

            // If the message is unique, record it
            var messageInfo = new RecvdMessageInfo { IP = ip, ExpireTime = DateTime.Now.AddMilliseconds( 1000 ) };
            // An entry is overwritten per number, so after a copy from address B, a repeat from
            // address A within the second is accepted again.
            GarriNorServiceTalker.MsgNumberDictionary[msgNum] = messageInfo;
            return true;
        }

        /// <summary>
        /// Decodes one frame at currentIndex, dispatches it by type, and returns its total length
        /// so the read loop can advance.
        /// </summary>
        private int HandleMessage(byte[] incomingBuffer, int currentIndex)
        {
            var pipeHeader = ReadPipeHeader(incomingBuffer, currentIndex);
            if ( pipeHeader.MessageType == "REG" )
            {
                // The byte right after the header is the new registration ID, and message numbers
                // generated after this carry it.
                this.RegistrationID = incomingBuffer[6 + currentIndex];
                Task.Factory.StartNew(() => this.RegistrationIDChanged?.Invoke(this.RegistrationID));
            }
            else if ( pipeHeader.MessageType == "NSD" )
            {
                // NSD frames are dropped while RegistrationID is still 0.
                if ( this.RegistrationID != 0 )
                {
                    // Decodes the 4 address bytes that follow the header into the dotted text that
                    // is used in the response keys.
                    var ipString = new IPAddress( (uint)IPAddress.HostToNetworkOrder( BitConverter.ToInt32( incomingBuffer, 6 + currentIndex ) ) ).ToString();
                    // ToEVVOFENMessage throws on frames too short for their declared size, which
                    // ends processing of this read.
                    var currentEvvofenMessage = MessageHelperFunctions.ToEVVOFENMessage( incomingBuffer, pipeHeader.EVVOFENMessageWithIPSize, currentIndex );
                    if ( pipeHeader.Incoming )
                    {
                        if ( this.CanIProcessThisMessage( currentEvvofenMessage.MessageNum, currentEvvofenMessage.MessageID, ipString ) )
                        {
                            // Messages with bit 15 set go both to the item registered for this
                            // address and number and to any broadcast item with this number.
                            if ( ( currentEvvofenMessage.MessageID & GarriNorServiceTalker.DataPipeSize ) > 0 )
                            {
                                var key = ipString + "/" + currentEvvofenMessage.MessageNum;
                                if ( this._responseDictionary.TryGetValue( key, out var response ) )
                                    response.MessageReceived(ipString, currentEvvofenMessage);
                                if ( this._broadcastResponseDictionary.TryGetValue( currentEvvofenMessage.MessageNum, out var broadcastResponse ) )
                                    broadcastResponse.MessageReceived( ipString, currentEvvofenMessage );
                            }
                            // The event is raised after routing, for replies and for other
                            // incoming messages alike.
                            Task.Factory.StartNew(() => this.MessageReceived?.Invoke(ipString, currentEvvofenMessage));
                        }
                    }
                    else
                        Task.Factory.StartNew(() => this.MessageSent?.Invoke(ipString, currentEvvofenMessage));
                }
            }

            // REG and unknown types are skipped by their declared length as well.
            return (6 + pipeHeader.EVVOFENMessageWithIPSize);
        }

        /// <summary>
        /// Generate a message number from the registration ID (upper bits) and a rolling counter (lower 10 bits).
        /// </summary>
        private ushort GetMessageNumber()
        {
            // The lock keeps two senders from getting the same number.
            lock ( this._messageNumberLock )
            {
                // Registration ID 3 and counter 5 give 3 × 1024 + 5 = 3077; in the ushort cast,
                // registration IDs of 64 or more lose their upper bits.
                var currentMessageNumber = (ushort) ( ( this.RegistrationID << 10 ) | this._currentMessageID );
                this._currentMessageID++;
                // The counter runs from 1 to 1022 and then wraps, so 0 and 1023 never appear in
                // the low ten bits.
                if ( this._currentMessageID == 1023 )
                    this._currentMessageID = 1;
                return currentMessageNumber;
            }
        }

        private void WriteToInPipe(byte[] buffer)
        {
            try
            {
                // With a null pipe nothing is written and no error is raised.
                this._pipe?.Write( buffer, 0, buffer.Length );
            }
            catch ( IOException e )
            {
                // A pipe write failure reaches the caller as an InitializationException that
                // carries the IOException.
                throw new InitializationException( "Error trying to send message to GarriNor Service GarriNorPipeDown. Pipe was open previously but now it is broken. Make sure the GarriNor Service is still running", e );
            }
        }

        /// <summary>
        /// Records which address last sent a message number and when that record expires.
        /// </summary>
        private class RecvdMessageInfo
        {
            public string IP { get; set; }
            public DateTime ExpireTime { get; set; }
        }
    }
}
