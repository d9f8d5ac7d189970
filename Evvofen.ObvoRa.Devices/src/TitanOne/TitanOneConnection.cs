using Evvofen.ObvoRa.Devices.IPX.Model.Extensions;
using Evvofen.ObvoRa.Devices.TitanOne.Components;
using Evvofen.ObvoRa.Devices.TitanOne.Messages;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    /// <summary>
    /// One web-socket link to a TitanOne frame, written after its IPX counterpart (IPXConnection):
    /// requests go as HTTP text over the socket, a background loop raises ReceivedMessage for each
    /// reply or notification, and each request waits for the reply with its X-Request-ID.
    /// ConnectAsync also logs in with the frame's username and password; every later request carries
    /// the session token.
    /// </summary>
    public class TitanOneConnection : IDisposable
    {
        private bool _disposedValue;
        private readonly Dictionary<string, EventHandler<ReceivedMessageEventArgs>> _eventRegistrations = new Dictionary<string, EventHandler<ReceivedMessageEventArgs>>();
        private ClientWebSocket _socket;
        private CancellationTokenSource _connectionCloser = new CancellationTokenSource();
        private readonly SemaphoreSlim _sendLocker = new SemaphoreSlim(1);
        private readonly string _username;
        private readonly string _password;

        public TitanOneConnection(IPEndPoint endpoint, string username, string password)
        {
            Address = endpoint.Address;
            Uri = endpoint.ToTitanOneUri();
            _username = username;
            _password = password;
            Authentication = new TitanOneAuthentication(this);
        }

        public IPAddress Address { get; }

        public Uri Uri { get; }

        public TitanOneAuthentication Authentication { get; }

        public DateTime LastAccessTime { get; set; } = DateTime.Now;

        public bool Valid => _socket?.State == WebSocketState.Open;

        public event EventHandler<ReceivedMessageEventArgs> ReceivedMessage;
        public event EventHandler<ErrorEventArgs> Errored;
        public event EventHandler Connected;
        public event EventHandler Disconnected;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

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

        ~TitanOneConnection()
        {
            Dispose(false);
        }

        /// <summary>
        /// Opens the socket, starts the receive loop and logs in. A failed login closes the socket and
        /// throws UnauthorizedAccessException.
        /// </summary>
        public async Task ConnectAsync(TimeSpan? timeout = null)
        {
            Disconnect();
            _connectionCloser = new CancellationTokenSource();

            var timeoutCloser = new CancellationTokenSource();
            if (timeout.HasValue)
            {
                timeoutCloser.CancelAfter(timeout.Value);
            }

            _socket = new ClientWebSocket();
            try
            {
                await _socket.ConnectAsync(Uri, timeoutCloser.Token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                throw new TimeoutException($"Timed out connecting to TitanOne at {Uri}", e);
            }

            Task.Factory.StartNew(ReceiveLoop, TaskCreationOptions.LongRunning | TaskCreationOptions.DenyChildAttach).Forget();

            if (!await Authentication.LoginAsync(_username, _password).ConfigureAwait(false) || !Authentication.Authenticated)
            {
                Disconnect();
                throw new UnauthorizedAccessException($"Login refused by TitanOne at {Uri}");
            }

            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void ReceiveLoop()
        {
            var message = new StringBuilder();
            var decoder = Encoding.UTF8.GetDecoder();
            var buffer = new ArraySegment<byte>(new byte[4092]);
            var taskFactory = new JoinableTaskFactory(new JoinableTaskContext());
            while (!_connectionCloser.IsCancellationRequested && _socket?.State == WebSocketState.Open)
            {
                try
                {
                    WebSocketReceiveResult result = taskFactory.Run(() => _socket.ReceiveAsync(buffer, _connectionCloser.Token));
                    LastAccessTime = DateTime.Now;
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        Disconnect();
                        break;
                    }

                    var chars = new char[decoder.GetCharCount(buffer.Array, 0, result.Count, result.EndOfMessage)];
                    message.Append(chars, 0, decoder.GetChars(buffer.Array, 0, result.Count, chars, 0, result.EndOfMessage));
                    if (result.EndOfMessage)
                    {
                        var response = message.ToString().Deserialize();
                        message.Clear();
                        if (response != null)
                        {
                            ReceivedMessage?.Invoke(this, new ReceivedMessageEventArgs(response, taskFactory));
                        }
                    }
                }
                catch (Exception e) when (e is OperationCanceledException || e is ObjectDisposedException || e is WebSocketException || e is IOException || e.InnerException is WebSocketException)
                {
                    Task.Run(Disconnect).Forget();
                    break;
                }
                catch (Exception e)
                {
                    Logger.Exception(e);
                    Task.Run(Disconnect).Forget();
                    break;
                }
            }
        }

        public void Disconnect()
        {
            _connectionCloser?.Cancel();
            var socket = _socket;
            _socket = null;
            if (socket != null)
            {
                socket.Dispose();
                Disconnected?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Calls back with each notification of the subscribed event; registering a name again
        /// replaces its callback.
        /// </summary>
        public void RegisterEvent<TEventPayload>(string eventName, Action<TEventPayload> callback)
            where TEventPayload : class
        {
            UnregisterEvent(eventName);

            EventHandler<ReceivedMessageEventArgs> handler = (_, e) =>
            {
                if (_connectionCloser.IsCancellationRequested || e.Response.StatusCode != HttpStatusCode.OK)
                {
                    return;
                }
                try
                {
                    var payload = e.Response.Content?.Deserialize<TEventPayload>(e.TaskFactory);
                    if (payload != null)
                    {
                        Task.Run(() => callback(payload)).Forget();
                    }
                }
                catch { }
            };

            _eventRegistrations[eventName] = handler;
            ReceivedMessage += handler;
        }

        public void UnregisterEvent(string eventName)
        {
            if (_eventRegistrations.TryGetValue(eventName, out var handler))
            {
                ReceivedMessage -= handler;
                _eventRegistrations.Remove(eventName);
            }
        }

        public Task<bool> SendMessageAsync(TitanOneRequestMessage message)
        {
            return SendMessageAsync(message, Authentication);
        }

        /// <summary>
        /// Sends one request and waits for its reply. True only for a success status within the
        /// connection timeout. The login request goes without a token; any other request on an
        /// unauthenticated connection throws InvalidOperationException (also reported by Errored).
        /// </summary>
        public Task<bool> SendMessageAsync(TitanOneRequestMessage message, TitanOneAuthentication authentication)
        {
            return SendMessageAsync(message, authentication, null);
        }

        private async Task<bool> SendMessageAsync(TitanOneRequestMessage message, TitanOneAuthentication authentication, EventHandler<ReceivedMessageEventArgs> onReply)
        {
            var timeoutMs = (int)Configuration.Defaults.ConnectionBasedTimeout.TotalMilliseconds;
            try
            {
                LastAccessTime = DateTime.Now;
                using (await _sendLocker.LockAsync(timeoutMs).ConfigureAwait(false))
                {
                    if (!(message is LoginMessage))
                    {
                        message.Authenticate(authentication);
                    }
                    var socket = _socket ?? throw new InvalidOperationException("The connection is not open");
                    var buffer = new ArraySegment<byte>(Encoding.UTF8.GetBytes(await message.SerializeAsync().ConfigureAwait(false)));
                    var returnValue = false;

                    using (var canceller = new SemaphoreSlim(0))
                    {
                        EventHandler<ReceivedMessageEventArgs> handleReceivedMessage = (s, e) =>
                        {
                            if (_connectionCloser.IsCancellationRequested || !e.Response.For(message))
                            {
                                return;
                            }
                            LastAccessTime = DateTime.Now;
                            returnValue = e.Response.IsSuccessStatusCode;
                            onReply?.Invoke(s, e);
                            canceller.Release();
                        };

                        ReceivedMessage += handleReceivedMessage;
                        try
                        {
                            await socket.SendAsync(buffer, WebSocketMessageType.Text, true, _connectionCloser.Token).ConfigureAwait(false);
                            await canceller.WaitAsync(timeoutMs).ConfigureAwait(false);
                        }
                        finally
                        {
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
            catch (WebSocketException e)
            {
                throw new TimeoutException("Websocket destroyed", e);
            }
        }

        /// <summary>
        /// Returns the reply's payload, or null on timeout, error status or parse failure.
        /// </summary>
        public async Task<TResponse> SendMessageAsync<TResponse>(TitanOneRequestMessage message)
            where TResponse : class
        {
            TResponse payload = null;
            await SendMessageAsync(message, Authentication, (_, e) =>
            {
                if (!e.Response.IsSuccessStatusCode) return;
                try
                {
                    payload = e.Response.Content?.Deserialize<TResponse>(e.TaskFactory);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }).ConfigureAwait(false);
            return payload;
        }

        public Task<TResponse> GetAsync<TResponse>(string path)
            where TResponse : class
        {
            return SendMessageAsync<TResponse>(new TitanOneRequestMessage(HttpMethod.Get, path));
        }

        public Task<bool> PostAsync(string path, object content, int? timeoutMs = null)
        {
            return SendMessageAsync(MessageHelpers.CreatePostMessage(path, content));
        }

        public Task<TResponse> PostAsync<TResponse>(string path, object content)
            where TResponse : class
        {
            return SendMessageAsync<TResponse>(MessageHelpers.CreatePostMessage(path, content));
        }

        public Task<bool> DeleteAsync(string path, object content = null)
        {
            return SendMessageAsync(content == null ? new TitanOneRequestMessage(HttpMethod.Delete, path) : MessageHelpers.CreateDeleteMessage(path, content));
        }

        protected virtual void OnErrored(ErrorEventArgs e)
        {
            Task.Run(() => Errored?.Invoke(this, e)).Forget();
        }
    }
}
