/*
 * Manages one WebSocket connection to an IPX endpoint and carries HTTP-style request and reply
 * messages over it. ConnectAsync opens the socket and starts a background loop that joins text
 * frames into whole messages, deserializes each into an HttpResponseMessage and raises
 * ReceivedMessage. Pending sends and registered event callbacks are all ReceivedMessage
 * subscribers: a send subscribes, transmits, then waits for the reply that matches its request,
 * while registered callbacks see every message. Sends are serialized by a single-slot semaphore,
 * and Disconnect cancels the shared token that stops the loop and every handler.
 */
using Evvofen.ObvoRa.Devices.IPX.Components;
using Evvofen.ObvoRa.Devices.IPX.Messages;
using Evvofen.ObvoRa.Devices.IPX.Model;
using Evvofen.ObvoRa.Devices.IPX.Model.Extensions;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.IPX
{
    public class IPXConnection: IDisposable
    {
        /// <summary>
        /// Set on the first Dispose call, so later calls and the finalizer do nothing more.
        /// </summary>
        private bool _disposedValue;
        /// <summary>
        /// Maps a caller-chosen name to the ReceivedMessage handler built for it, so that handler
        /// can be found again to unsubscribe.
        /// </summary>
        private readonly Dictionary<string, EventHandler<ReceivedMessageEventArgs>> _eventRegistrations = new Dictionary<string, EventHandler<ReceivedMessageEventArgs>>();
        /// <summary>
        /// Replaced on each ConnectAsync and set to null by Disconnect, so code that reads it must
        /// allow for null.
        /// </summary>
        private System.Net.WebSockets.ClientWebSocket _socket;
        /// <summary>
        /// Shared cancellation for the current connection: the receive loop, pending sends and
        /// every message handler check it, and Disconnect cancels it.
        /// </summary>
        private CancellationTokenSource _connectionCloser = new CancellationTokenSource();
        /// <summary>
        /// Updated on each received frame, each send and each matched reply.
        /// </summary>
        public DateTime LastAccessTime { get; set; } = DateTime.Now;
        /// <summary>
        /// One slot, so only one request-and-reply round trip runs at a time on this connection.
        /// </summary>
        private readonly SemaphoreSlim _sendLocker = new SemaphoreSlim(1);

        public IPXConnection(IPEndPoint endpoint) : this(IPXHelpers.ToIPXUri(endpoint))
        {
        }

        public IPXConnection(IPAddress address, int port) : this(IPXHelpers.ToIPXUri(address, port))
        {
        }

        public IPXConnection(Uri uri)
        {
            Uri = uri;
        }

        public Uri Uri { get; }

        /// <summary>
        /// True only while a socket exists and is Open; false before ConnectAsync and after
        /// Disconnect.
        /// </summary>
        public bool Valid => _socket?.State == WebSocketState.Open;

        #region " Socket Connection "

        public event EventHandler<ReceivedMessageEventArgs> ReceivedMessage;
        public event EventHandler<ErrorEventArgs> Errored;
        public event EventHandler Connected;
        public event EventHandler Disconnected;

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Registrations are cleared only on an explicit Dispose, but the socket is closed on both
        /// paths, including from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _disposedValue = true;

                if (disposing)
                {
                    _eventRegistrations.Clear();
                }

                Disconnect();
            }
        }

        ~IPXConnection()
        {
            Dispose(false);
        }

        public async Task ConnectAsync(TimeSpan? timeout = null)
        {
            // Disconnect raises Disconnected if an earlier socket existed; a fresh token source
            // then replaces the cancelled one.
            Disconnect(); // close any existing connection first
            _connectionCloser = new CancellationTokenSource();

            // Without a timeout this source never cancels, so the connect waits for as long as the
            // socket does.
            var timeoutCloser = new CancellationTokenSource();
            if (timeout.HasValue)
            {
                timeoutCloser.CancelAfter(timeout.Value);
            }

            _socket = new System.Net.WebSockets.ClientWebSocket();
            try
            {
                await _socket.ConnectAsync(Uri, timeoutCloser.Token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new TimeoutException($"Timed out connecting to IPX at {Uri}", e);
            }

            // Also reports a timeout when the connect returned but the timer had already fired.
            if (timeoutCloser.IsCancellationRequested)
            {
                throw new TimeoutException($"Timed out connecting to IPX at: {Uri}");
            }

            Connected?.Invoke(this, EventArgs.Empty);

            // The loop runs on its own long-running thread because JoinableTaskFactory.Run blocks
            // that thread on each ReceiveAsync.
            Task.Factory.StartNew(() =>
               {
                   var message = new StringBuilder();
                   // One decoder for the whole connection keeps a UTF-8 character that is split
                   // across two frames: bytes left over from a frame that does not end a message
                   // stay in the decoder until the next frame completes them.
                   var decoder = Encoding.UTF8.GetDecoder();
                   // A message longer than 4092 bytes arrives over several receives and is joined
                   // in the StringBuilder.
                   var buffer = new ArraySegment<byte>(new byte[4092]);
                   var ipxTaskFactory = new JoinableTaskFactory(new JoinableTaskContext());
                   // After a Close frame the socket leaves the Open state, so the loop ends at the
                   // next check.
                   while (!_connectionCloser.IsCancellationRequested && _socket?.State == WebSocketState.Open)
                   {
                       try
                       {
                           try
                           {
                               WebSocketReceiveResult result = ipxTaskFactory.Run(() => _socket.ReceiveAsync(buffer, _connectionCloser.Token));
                               LastAccessTime = DateTime.Now;

                               switch (result.MessageType)
                               {
                                   case WebSocketMessageType.Text:
                                       {
                                           if (buffer.Array != null)
                                           {
                                               // EndOfMessage is passed as the flush flag, so the
                                               // decoder emits trailing bytes only when the message
                                               // ends.
                                               var chars = new char[decoder.GetCharCount(buffer.Array, 0, result.Count, result.EndOfMessage)];
                                               var receivedContent = new string(chars, 0, decoder.GetChars(buffer.Array, 0, result.Count, chars, 0, result.EndOfMessage));
                                               message.Append(receivedContent);

                                               if (result.EndOfMessage)
                                               {
                                                   // Every subscriber, pending sends and registered
                                                   // events alike, sees each complete message; the
                                                   // factory is passed along for their content
                                                   // deserialization.
                                                   ReceivedMessage?.Invoke(this, new ReceivedMessageEventArgs(message.ToString().Deserialize(), ipxTaskFactory));
                                                   message.Clear();
                                               }
                                           }
                                           break;
                                       }
                                   case WebSocketMessageType.Close:
                                       Disconnected?.Invoke(this, EventArgs.Empty);
                                       break;
                               }
                           }
                           catch (AggregateException ae) when (ae.InnerException != null)
                           {
                               // Unwraps the AggregateException so the handlers below match on the
                               // real exception type.
                               throw ae.InnerException;
                           }
                       }
                       catch (WebSocketException ex) when (ex.InnerException is IOException)
                       {
                           Disconnect();
                           break;
                       }
                       catch (OperationCanceledException)
                       {
                           break;
                       }
                       catch (WebSocketException i) when (i.InnerException is ObjectDisposedException)
                       {
                           break;
                       }
                       catch (AggregateException i) when (i.InnerException is WebSocketException)
                       {
                           break;
                       }
                       catch (Exception e)
                       {
                           Logger.Exception(e);
                           Task.Run(Disconnect).Forget();
                           break;
                       }
                   }
               }, TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach).Forget();
        }

        /// <summary>
        /// Can be called repeatedly: Disconnected is raised only when a socket was actually
        /// present.
        /// </summary>
        public void Disconnect()
        {
            // Cancelling first makes the receive loop and all handlers stop before the socket is
            // disposed.
            _connectionCloser?.Cancel();

            if (_socket != null)
            {
                _socket?.Dispose();
                _socket = null;
                Disconnected?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion

        #region " Event Registration "

        /// <summary>
        /// Registering a name again replaces its earlier callback. The name is only a key for
        /// replacement and removal: each handler sees every received message and delivers any
        /// content that deserializes into a non-null TEventPayload.
        /// </summary>
        public void RegisterEvent<TEventPayload>(string eventName, Action<TEventPayload> callback)
            where TEventPayload : class
        {
            if (_eventRegistrations.ContainsKey(eventName))
            {
                UnregisterEvent(eventName);
            }

            EventHandler<ReceivedMessageEventArgs> handler = (_, e) =>
            {
                if (_connectionCloser.IsCancellationRequested)
                {
                    return;
                }

                if (e.Response.StatusCode != HttpStatusCode.OK)
                {
                    return;
                }

                // Only string content is passed on; other content types are dropped without
                // logging.
                if (e.Response.Content is StringContent content)
                {
                    Logger.Verbose("Received message from {Uri}: {Message}", Logger.LogParams(Uri, content));
                    try
                    {
                        // Failures are swallowed here because an exception would propagate out of
                        // the ReceivedMessage call in the receive loop, whose catch-all logs it
                        // and disconnects.
                        var payload = content.Deserialize<TEventPayload>(e.TaskFactory);
                        if (payload != null)
                        {
                            callback.BeginInvoke(payload, null, null);
                        }
                    }
                    catch { }
                }
            };

            _eventRegistrations[eventName] = handler;
            ReceivedMessage += handler;
        }

        /// <summary>
        /// Unknown names are ignored.
        /// </summary>
        public void UnregisterEvent(string eventName)
        {
            if (_eventRegistrations.ContainsKey(eventName))
            {
                var handler = _eventRegistrations[eventName];
                ReceivedMessage -= handler;
                _eventRegistrations.Remove(eventName);
            }
        }

        #endregion

        #region " Messageing "

        /// <summary>
        /// Sends one request and waits for its reply. Returns true only for a success status within
        /// timeoutMs; a null timeoutMs falls back to Configuration.Defaults.ConnectionBasedTimeout.
        /// </summary>
        public async Task<bool> SendMessageAsync(
            IPXRequestMessage message,
            IPXAuthentication authentication,
            int? timeoutMs = null,
            Action<StringBuilder> addHeaders = null)
        {
            // Converts the configured TimeSpan to milliseconds, e.g. 30 seconds becomes 30000.
            timeoutMs ??= (int)Configuration.Defaults.ConnectionBasedTimeout.TotalMilliseconds;
            try
            {
                LastAccessTime = DateTime.Now;
                // The same timeoutMs is given to the lock wait and again to the reply wait below,
                // so the two waits are bounded separately.
                using (await _sendLocker.LockAsync(timeoutMs.Value).ConfigureAwait(false))
                {
                    // An unauthenticated connection throws here, and the catch below reports it
                    // through Errored. A login request is what authenticates, so it goes without
                    // the token.
                    if (!(message is LoginMessage || message is Sb327LoginMessage))
                        message.Authenticate(authentication);
                    // The whole serialized request is sent as a single UTF-8 text frame.
                    var buffer = new ArraySegment<byte>(
                        Encoding.UTF8.GetBytes(await message.SerializeAsync(addHeaders).ConfigureAwait(false))
                    );

                    // Stays false on a timeout or a non-success reply.
                    var returnValue = false;

                    // Starts at zero and is released by the matching reply or by the delay below,
                    // whichever comes first.
                    using (var canceller = new SemaphoreSlim(0))
                    {
                        EventHandler<ReceivedMessageEventArgs> handleReceivedMessage = (_, e) =>
                        {
                            if (_connectionCloser.IsCancellationRequested)
                            {
                                return;
                            }

                            LastAccessTime = DateTime.Now;
                            // Replies to other requests are ignored; a matching reply ends the
                            // wait whatever its status, and only a success status makes the result
                            // true.
                            if (e.Response.For(message))
                            {
                                if (e.Response.IsSuccessStatusCode)
                                {
                                    returnValue = true;
                                }

                                canceller.Release();
                            }
                        };

                        // Subscribed before sending, so a reply that arrives quickly is not
                        // missed.
                        ReceivedMessage += handleReceivedMessage;

                        try
                        {
                            await _socket.SendAsync(buffer, WebSocketMessageType.Text, true, _connectionCloser.Token).ConfigureAwait(false);

                            // A second path that releases the semaphore after timeoutMs, alongside
                            // the timeout on WaitAsync itself.
                            async Task DelayCancel()
                            {
                                await Task.Delay(timeoutMs.Value).ConfigureAwait(false);
                                canceller.Release();
                            }

                            DelayCancel().Forget();

                            // The wait's own result is not checked; returnValue alone tells
                            // whether a successful reply arrived in time.
                            await canceller.WaitAsync(timeoutMs.Value).ConfigureAwait(false);
                        }
                        finally
                        {
                            // Unsubscribes even when the send throws, so the handler does not
                            // outlive this call.
                            ReceivedMessage -= handleReceivedMessage;
                        }
                    }

                    return returnValue;
                }
            }
            catch (InvalidOperationException e)
            {
                OnErrored(new ErrorEventArgs(e.Message));
                throw;
            }
            catch (OperationCanceledException e)
            {
                throw new TimeoutException("Websocket destroyed", e);
            }
            catch (AggregateException e) when (e.InnerException is WebSocketException || e.InnerException is TaskCanceledException)
            {
                throw new TimeoutException("Websocket destroyed", e.InnerException);
            }
        }

        /// <summary>
        /// Sends a request and returns its reply with the payload deserialized into TResponseModel,
        /// or null when the bool overload reports no successful reply.
        /// </summary>
        public async Task<WebSocketResponse<TResponseModel>> SendMessageAsync<TResponseModel>(
            IPXRequestMessage message,
            IPXAuthentication authentication,
            int? timeoutMs = null)
            where TResponseModel : class
        {
            timeoutMs ??= (int)Configuration.Defaults.ConnectionBasedTimeout.TotalMilliseconds;

            WebSocketResponse<TResponseModel> response = null;
            var returner = new SemaphoreSlim(0);
            Exception returnException = null;

            // Subscribed before the inner send, this handler runs ahead of the inner overload's
            // handler for the same message, so the response is already set by the time that
            // overload returns true.
            EventHandler<ReceivedMessageEventArgs> handler = (_, e) =>
            {
                if (_connectionCloser.IsCancellationRequested)
                {
                    return;
                }

                if (!e.Response.For(message))
                {
                    return;
                }

                if (e.Response.IsSuccessStatusCode)
                {
                    try
                    {
                        response = new WebSocketResponse<TResponseModel>(
                            e.Response,
                            (e?.Response?.Content as StringContent)?.Deserialize<TResponseModel>(e.TaskFactory));
                        returner.Release();
                    }
                    catch (JsonException)
                    {
                        response = new WebSocketResponse<TResponseModel>(e.Response, null);
                        returner.Release();
                    }
                    catch (Exception ex)
                    {
                        returnException = ex;
                        returner.Release();
                    }
                }
                else
                {
                    response = new WebSocketResponse<TResponseModel>(e.Response, null);
                    returner.Release();
                }
            };

            try
            {
                ReceivedMessage += handler;
                if (await SendMessageAsync(message, authentication, timeoutMs.Value).ConfigureAwait(false))
                {
                    // If no reply sets it in time, response stays null and null is returned.
                    await returner.WaitAsync(timeoutMs.Value).ConfigureAwait(false);

                    if (returnException != null)
                    {
                        throw returnException;
                    }

                    return response;
                }

                return null;
            }
            catch (InvalidOperationException e)
            {
                OnErrored(new ErrorEventArgs(e.Message));
                throw;
            }
            catch (TaskCanceledException e)
            {
                throw new TimeoutException("Websocket destroyed", e);
            }
            catch (AggregateException e) when (e.InnerException is WebSocketException || e.InnerException is TaskCanceledException)
            {
                throw new TimeoutException("Websocket destroyed", e.InnerException);
            }
            finally
            {
                // Unsubscribed on every path, including when the inner send throws.
                ReceivedMessage -= handler;
            }
        }

        public Task<WebSocketResponse<TResponse>> GetResponseAsync<TResponse>(string path, IPXAuthentication authentication)
            where TResponse : class
        {
            // A GET carries no body and uses the default timeout.
            var message = new IPXRequestMessage(HttpMethod.Get, path);

            return SendMessageAsync<TResponse>(message, authentication);
        }

        public async Task<TResponse> GetAsync<TResponse>(string path, IPXAuthentication authentication)
            where TResponse : class
        {
            var response = await GetResponseAsync<TResponse>(path, authentication).ConfigureAwait(false);
            // Null when no successful reply arrived.
            return response?.Payload;
        }

        public Task<WebSocketResponse<TResponse>> PostResponseAsync<TResponse>(
            string path,
            object content,
            IPXAuthentication authentication,
            int? timeoutMs = null,
            string xRequestId = null)
            where TResponse : class
        {
            var message = MessageHelpers.CreatePostMessage(path, content);

            // Only a non-null xRequestId replaces the message's XRequestID.
            if (xRequestId != null)
            {
                message.XRequestID = xRequestId;
            }

            return SendMessageAsync<TResponse>(message, authentication, timeoutMs);
        }

        public Task<bool> PostAsync(
            string path,
            object content,
            IPXAuthentication authentication,
            int? timeoutMs = null,
            Action<StringBuilder> addHeaders = null,
            string xRequestId = null,
            string queryParams = null)
        {
            // Query parameters, such as "save", are appended to the path after a '?'.
            var message = MessageHelpers.CreatePostMessage(queryParams == null ? path : path + "?" + queryParams, content);

            if (xRequestId != null)
            {
                message.XRequestID = xRequestId;
            }

            return SendMessageAsync(
                message,
                authentication,
                timeoutMs,
                addHeaders);
        }

        public async Task<TResponse> PostAsync<TResponse>(string path, object content, IPXAuthentication authentication)
            where TResponse : class
        {
            var response = await PostResponseAsync<TResponse>(path, content, authentication).ConfigureAwait(false);
            return response?.Payload;
        }

        public async Task<bool> DeleteAsync(string path, object content, IPXAuthentication authentication)
        {
            try
            {
                var message = MessageHelpers.CreateDeleteMessage(path, content);

                return await SendMessageAsync(
                    message,
                    authentication).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Awaiting the faulted task throws an Exception with the message "Error deleting
                // to IPX" that wraps the original, so every failure, timeouts included, reaches
                // the caller as that one type.
                return await Task.FromException<bool>(new Exception("Error deleting to IPX", e)).ConfigureAwait(false);
            }
        }

        protected virtual void OnErrored(ErrorEventArgs e)
        {
            // Errored subscribers run on the thread pool, and the caller does not wait for them
            // before its exception is rethrown.
            Task.Run(() => Errored?.Invoke(this, e)).Forget();
        }
        #endregion
    }
}
