/*
 * Connects to a live feed service at Host over HTTP. Each Send...Async method posts one message as
 * JSON to its own endpoint, and each ...Received event is backed by its own SignalR hub
 * connection. The first handler added to an event builds that hub's URL from Host, creates and
 * starts the connection synchronously, and registers a SignalR callback that wraps each incoming
 * message in a Live... object and raises the event with Sender as the sender. Removing the last
 * handler disposes the registration and the connection and clears the field, so the next add
 * starts afresh. Dispose and DisposeAsync close whichever connections are still held.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using Evvofen.ObvoRa.LiveFeed.FeedMessages;
using Evvofen.ObvoRa.LiveFeed.Messages;
using Flurl;
using Flurl.Http;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.VisualStudio.Threading;
using AmbientMessage = Evvofen.ObvoRa.LiveFeed.Messages.AmbientMessage;
using AnnouncementMessage = Evvofen.ObvoRa.LiveFeed.Messages.AnnouncementMessage;
using DeviceMessage = Evvofen.ObvoRa.LiveFeed.Messages.DeviceMessage;
using FaultMessage = Evvofen.ObvoRa.LiveFeed.Messages.FaultMessage;
using LifelineMessage = Evvofen.ObvoRa.LiveFeed.Messages.LifelineMessage;
using MeterMessage = Evvofen.ObvoRa.LiveFeed.Messages.MeterMessage;
using MonTestMessage = Evvofen.ObvoRa.LiveFeed.Messages.MonTestMessage;
using ScheduledToneMessage = Evvofen.ObvoRa.LiveFeed.Messages.ScheduledToneMessage;
using EventActivityMessage = Evvofen.ObvoRa.LiveFeed.Messages.EventActivityMessage;


namespace Evvofen.ObvoRa.LiveFeed
{
    /// <summary>
    /// Holds one hub connection per message kind, nine in all, and each event's accessors open and
    /// close their own connection independently of the others.
    /// </summary>
    public sealed class LiveDataFeed : IDisposable, System.IAsyncDisposable
    {
        #region Private Fields
        /// <summary>
        /// Each is null until a handler is added to its event, and again after its last handler is
        /// removed. It also stays null when CreateHub fails, so the next add tries again.
        /// </summary>
        private HubConnection _ambientHub, _announcementHub, _deviceHub, _faultHub, _lifelineHub, _meterHub,
            _monTestHub, _scheduledToneHub, _eventActivityHub;

        /// <summary>
        /// These are full hub URLs that InitializeSignalRPaths rebuilds from Host just before any
        /// hub is created. Only the CreateHub calls in the add accessors read them.
        /// </summary>
        private string _ambientHubPath, _announcementHubPath, _devicehubPath, _faultHubPath, _lifelineHubPath,
            _meterHubPath, _monTestHubPath, _scheduledToneHubPath, _eventActivityHubPath;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes each non-null hub in turn, awaiting one before starting the next. It does not
        /// clear the hub fields or the registrations.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            if (_ambientHub != null)
                await _ambientHub.DisposeAsync().ConfigureAwait(false);
            if (_announcementHub != null)
                await _announcementHub.DisposeAsync().ConfigureAwait(false);
            if (_deviceHub != null)
                await _deviceHub.DisposeAsync().ConfigureAwait(false);
            if (_faultHub != null)
                await _faultHub.DisposeAsync().ConfigureAwait(false);
            if (_lifelineHub != null)
                await _lifelineHub.DisposeAsync().ConfigureAwait(false);
            if (_meterHub != null)
                await _meterHub.DisposeAsync().ConfigureAwait(false);
            if (_monTestHub != null)
                await _monTestHub.DisposeAsync().ConfigureAwait(false);
            if (_scheduledToneHub != null)
                await _scheduledToneHub.DisposeAsync().ConfigureAwait(false);
            if (_eventActivityHub != null)
                await _eventActivityHub.DisposeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Releases the SignalR handler registrations, then closes whichever hub connections are
        /// open, blocking the calling thread until they are closed.
        /// </summary>
        public void Dispose()
        {
            _ambientSubscription?.Dispose();
            _announcementSubscription?.Dispose();
            _deviceSubscription?.Dispose();
            _faultSubscription?.Dispose();
            _lifelineSubscription?.Dispose();
            _meterSubscription?.Dispose();
            _monTestSubscription?.Dispose();
            _scheduledToneSubscription?.Dispose();
            _eventActivitySubscription?.Dispose();
            // The registrations are released first, so incoming messages no longer reach handlers
            // while the connections close. A new JoinableTaskContext is created just for this
            // blocking wait on DisposeAsync.
            new JoinableTaskFactory(new JoinableTaskContext()).Run(() => DisposeAsync().AsTask());
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Read on every send and whenever hub paths are built. Changing it affects later sends and
        /// hubs created afterwards, not connections already open.
        /// </summary>
        public string Host { get; set; } = "127.0.0.1";
        #endregion

        /// <summary>
        /// Rebuilds all nine URLs from the current Host, although each caller uses only one.
        /// Because it runs before every hub creation, a hub opened after Host changes connects to
        /// the new host, while hubs already open keep the old one.
        /// </summary>
        private void InitializeSignalRPaths()
        {
            _ambientHubPath =
                $"http://{Host}/livefeed/signalr/ambienthub";
            _announcementHubPath =
                $"http://{Host}/livefeed/signalr/announcementhub";
            _devicehubPath =
                $"http://{Host}/livefeed/signalr/devicehub";
            _faultHubPath =
                $"http://{Host}/livefeed/signalr/faulthub";
            _lifelineHubPath =
                $"http://{Host}/livefeed/signalr/lifelinehub";
            _meterHubPath =
                $"http://{Host}/livefeed/signalr/meterhub";
            _monTestHubPath =
                $"http://{Host}/livefeed/signalr/montesthub";
            _scheduledToneHubPath =
                $"http://{Host}/livefeed/signalr/scheduledtonehub";
            _eventActivityHubPath =
                $"http://{Host}/livefeed/signalr/eventactivityhub";
        }

        #region Ambient

        /// <summary>
        /// Sends one ambient message over plain HTTP rather than through a hub, reading Host at the
        /// time of the call.
        /// </summary>
        public async Task SendAmbientMessageAsync(Messages.AmbientMessage message)
        {
            // Flurl serializes the message as JSON and POSTs it. A non-success response surfaces
            // as a Flurl exception from this await, and the continuation resumes on the captured
            // context.
            await $"http://{Host}/livefeed/ambient".PostJsonAsync(message).ConfigureAwait(true);
        }
        #endregion Ambient

        #region Announcement

        /// <summary>
        /// Same pattern as SendAmbientMessageAsync, posting to the announcement endpoint.
        /// </summary>
        public async Task SendAnnouncementMessageAsync(AnnouncementMessage message)
        {
            await $"http://{Host}/livefeed/announcement".PostJsonAsync(message).ConfigureAwait(true);
        }

        #endregion

        #region Device

        /// <summary>
        /// Same pattern as SendAmbientMessageAsync, posting to the device endpoint.
        /// </summary>
        public async Task SendDeviceMessageAsync(DeviceMessage message)
        {
            await $"http://{Host}/livefeed/device".PostJsonAsync(message).ConfigureAwait(true);
        }

        #endregion Device

        #region Fault

        /// <summary>
        /// Same pattern as SendAmbientMessageAsync, posting to the fault endpoint.
        /// </summary>
        public async Task SendFaultMessageAsync(FaultMessage message)
        {
            await $"http://{Host}/livefeed/fault".PostJsonAsync(message).ConfigureAwait(true);
        }

        #endregion Fault

        #region Lifeline

        /// <summary>
        /// Same pattern as SendAmbientMessageAsync, posting to the lifeline endpoint.
        /// </summary>
        public async Task SendLifelineMessageAsync(LifelineMessage message)
        {
            await $"http://{Host}/livefeed/lifeline".PostJsonAsync(message).ConfigureAwait(true);
        }

        #endregion Lifeline

        #region Meter

        /// <summary>
        /// Same pattern as SendAmbientMessageAsync, posting to the meter endpoint.
        /// </summary>
        public async Task SendMeterMessageAsync(MeterMessage message)
        {
            await $"http://{Host}/livefeed/meter".PostJsonAsync(message).ConfigureAwait(true);
        }
        #endregion Meter

        #region MonTest
        /// <summary>
        /// Same pattern as SendAmbientMessageAsync, posting to the montest endpoint.
        /// </summary>
        public async Task SendMonTestMessageAsync(MonTestMessage message)
        {
            await $"http://{Host}/livefeed/montest".PostJsonAsync(message).ConfigureAwait(true);
        }

        #endregion MonTest

        #region ScheduledTone
        /// <summary>
        /// Same pattern as SendAmbientMessageAsync, posting to the scheduledtone endpoint.
        /// </summary>
        public async Task SendScheduledToneMessageAsync(ScheduledToneMessage message)
        {
            await $"http://{Host}/livefeed/scheduledtone".PostJsonAsync(message).ConfigureAwait(true);
        }

        #endregion ScheduledTone

        #region EventActivity
        /// <summary>
        /// Same pattern as SendAmbientMessageAsync, posting to the eventactivity endpoint.
        /// </summary>
        public async Task SendEventActivityMessageAsync(EventActivityMessage message)
        {
            await $"http://{Host}/livefeed/eventactivity".PostJsonAsync(message).ConfigureAwait(true);
        }

        #endregion EventActivity

        #region Helper Methods
        /// <summary>
        /// Synchronous wrapper for the event add accessors, which cannot await. It blocks on
        /// CreateHubAsync through a JoinableTaskFactory on a new context and returns null when the
        /// connection could not be built or started.
        /// </summary>
        private static HubConnection CreateHub(string hubPath, Action<HubConnection> doBefore)
        {
            var jtf = new JoinableTaskFactory(new JoinableTaskContext());
            return jtf.Run(() => CreateHubAsync(hubPath, doBefore));
        }

        private static async Task<HubConnection> CreateHubAsync(string hubPath, Action<HubConnection> doBefore)
        {
            try
            {
                // Once connected, the hub reconnects by itself after a dropped connection using
                // the SignalR client's default retry policy. The initial StartAsync is not covered
                // by that retry.
                var hub = new HubConnectionBuilder()
                    .WithAutomaticReconnect()
                    .WithUrl(hubPath)
                    .Build();

                // The callback is registered before StartAsync, so a message sent as soon as the
                // connection opens already has a callback to receive it.
                doBefore(hub);

                await hub.StartAsync().ConfigureAwait(false);

                return hub;
            }
            catch (Exception ex)
            {
                // Any failure, including an unreachable server at start, is logged and turned into
                // null. The caller therefore sees no exception, and its hub field stays null.
                Logging.Logger.Exception(ex);

                return null;
            }
        }
        #endregion Helper Methods

        #region Announcement Messages

        /// <summary>
        /// This is the registration returned by hub.On; disposing it removes the callback from the
        /// connection.
        /// </summary>
        private IDisposable _announcementSubscription;
        /// <summary>
        /// Backing delegate for AnnouncementReceived. The SignalR callback reads it for each
        /// message, so handlers added after the hub started still receive messages.
        /// </summary>
        private EventHandler<AnnouncementMessageReceiveEventArgs> _announcementReceived;

        public event EventHandler<AnnouncementMessageReceiveEventArgs> AnnouncementReceived
        {
            add
            {
                // Only the first handler creates the hub, or a later one if no hub could be
                // started. Later handlers share it and the single SignalR registration.
                if (_announcementHub == null)
                {
                    InitializeSignalRPaths();
                    _announcementHub = CreateHub(_announcementHubPath, hub =>
                    {
                        // Each incoming AnnouncementMessage is wrapped in a
                        // LiveAnnouncementMessage and raised with Sender, not this, as the sender.
                        // The null check skips messages that arrive after every handler is gone.
                        _announcementSubscription = hub.On<AnnouncementMessage>(
                            "AnnouncementMessageReceived",
                            a => _announcementReceived?.Invoke(Sender,
                                new AnnouncementMessageReceiveEventArgs(
                                    new LiveAnnouncementMessage(a))));

                    });
                }
                // The handler is added even when CreateHub returned null. It then stays registered
                // without a connection until a later add creates one.
                _announcementReceived += value;
            }
            remove
            {
                _announcementReceived -= value;

                // Removing a handler that was never added leaves the delegate unchanged. Once the
                // delegate becomes null, the registration and hub are torn down so no connection
                // stays open for an event with no listeners.
                if (_announcementReceived == null)
                {
                    _announcementSubscription?.Dispose();
                    _announcementSubscription = null;
                    // Disposal is started without waiting, using Forget from the threading
                    // library. The field is cleared at once, so a new add creates a fresh hub even
                    // while the old one is still closing.
                    _announcementHub?.DisposeAsync().AsTask().Forget();
                    _announcementHub = null;
                }
            }
        }


        #endregion

        #region Fault Messages
        private IDisposable _faultSubscription;
        private EventHandler<FaultMessageReceivedEventArgs> _faultReceived;

        /// <summary>
        /// Opens the fault hub on the first add and closes it when the last handler is removed,
        /// following the same steps as AnnouncementReceived.
        /// </summary>
        public event EventHandler<FaultMessageReceivedEventArgs> FaultReceived
        {
            add
            {
                if (_faultHub == null)
                {
                    InitializeSignalRPaths();
                    _faultHub = CreateHub(_faultHubPath, hub =>
                    {
                        // Wraps each FaultMessage in a LiveFaultMessage before raising
                        // FaultReceived with Sender.
                        _faultSubscription = hub.On<FaultMessage>(
                            "FaultMessageReceived",
                            f => _faultReceived?.Invoke(Sender,
                                new FaultMessageReceivedEventArgs(
                                    new LiveFaultMessage(f))));

                    });
                }
                _faultReceived += value;
            }
            remove
            {
                _faultReceived -= value;

                if (_faultReceived == null)
                {
                    _faultSubscription?.Dispose();
                    _faultSubscription = null;
                    // Closing is not awaited, and clearing the field lets the next add reconnect.
                    _faultHub?.DisposeAsync().AsTask().Forget();
                    _faultHub = null;
                }
            }
        }

        #endregion

        #region Lifeline Messages
        private IDisposable _lifelineSubscription;
        private EventHandler<LifelineMessageReceivedEventArgs> _lifelineReceived;

        /// <summary>
        /// Same lifecycle as AnnouncementReceived, using the lifeline hub and its own registration
        /// and delegate fields.
        /// </summary>
        public event EventHandler<LifelineMessageReceivedEventArgs> LifelineReceived
        {
            add
            {
                if (_lifelineHub == null)
                {
                    InitializeSignalRPaths();
                    _lifelineHub = CreateHub(_lifelineHubPath, hub =>
                    {
                        // Wraps each LifelineMessage in a LiveLifelineMessage before raising
                        // LifelineReceived with Sender.
                        _lifelineSubscription = hub.On<LifelineMessage>(
                            "LifelineMessageReceived",
                            l => _lifelineReceived?.Invoke(Sender,
                                new LifelineMessageReceivedEventArgs(
                                    new LiveLifelineMessage(l))));

                    });
                }
                _lifelineReceived += value;
            }
            remove
            {
                _lifelineReceived -= value;

                if (_lifelineReceived == null)
                {
                    _lifelineSubscription?.Dispose();
                    _lifelineSubscription = null;
                    _lifelineHub?.DisposeAsync().AsTask().Forget();
                    _lifelineHub = null;
                }
            }
        }

        #endregion

        #region Device Messages

        private IDisposable _deviceSubscription;
        private EventHandler<DeviceMessageReceivedEventArgs> _deviceReceived;

        /// <summary>
        /// Same lifecycle as AnnouncementReceived, using the device hub.
        /// </summary>
        public event EventHandler<DeviceMessageReceivedEventArgs> DeviceReceived
        {
            add
            {
                if (_deviceHub == null)
                {
                    InitializeSignalRPaths();
                    // The URL comes from _devicehubPath, which InitializeSignalRPaths has just set
                    // from Host.
                    _deviceHub = CreateHub(_devicehubPath, hub =>
                    {
                        _deviceSubscription = hub.On<DeviceMessage>(
                            "DeviceMessageReceived",
                            d => _deviceReceived?.Invoke(Sender,
                                new DeviceMessageReceivedEventArgs(
                                    new LiveDeviceMessage(d))));

                    });
                }
                _deviceReceived += value;
            }
            remove
            {
                _deviceReceived -= value;

                if (_deviceReceived == null)
                {
                    _deviceSubscription?.Dispose();
                    _deviceSubscription = null;
                    _deviceHub?.DisposeAsync().AsTask().Forget();
                    _deviceHub = null;
                }
            }
        }

        #endregion Device Messages

        #region Mon Test Messages
        private IDisposable _monTestSubscription;
        private EventHandler<MonTestMessageReceivedEventArgs> _monTestReceived;

        /// <summary>
        /// Same lifecycle as AnnouncementReceived, using the montest hub.
        /// </summary>
        public event EventHandler<MonTestMessageReceivedEventArgs> MonTestReceived
        {
            add
            {
                if (_monTestHub == null)
                {
                    InitializeSignalRPaths();
                    _monTestHub = CreateHub(_monTestHubPath, hub =>
                    {
                        // Wraps each MonTestMessage in a LiveMonTestMessage before raising
                        // MonTestReceived with Sender.
                        _monTestSubscription = hub.On<MonTestMessage>(
                            "MonTestMessageReceived",
                            m => _monTestReceived?.Invoke(Sender,
                                new MonTestMessageReceivedEventArgs(
                                    new LiveMonTestMessage(m))));

                    });
                }
                _monTestReceived += value;
            }
            remove
            {
                _monTestReceived -= value;

                if (_monTestReceived == null)
                {
                    _monTestSubscription?.Dispose();
                    _monTestSubscription = null;
                    _monTestHub?.DisposeAsync().AsTask().Forget();
                    _monTestHub = null;
                }
            }
        }
        #endregion

        #region Meter Messages
        private IDisposable _meterSubscription;
        private EventHandler<MeterMessageReceivedEventArgs> _meterReceived;

        /// <summary>
        /// Same lifecycle as AnnouncementReceived, using the meter hub.
        /// </summary>
        public event EventHandler<MeterMessageReceivedEventArgs> MeterReceived
        {
            add
            {
                if (_meterHub == null)
                {
                    InitializeSignalRPaths();
                    _meterHub = CreateHub(_meterHubPath, hub =>
                    {
                        // Wraps each MeterMessage in a LiveMeterMessage before raising
                        // MeterReceived with Sender.
                        _meterSubscription = hub.On<MeterMessage>(
                            "MeterMessageReceived",
                            m => _meterReceived?.Invoke(Sender,
                                new MeterMessageReceivedEventArgs(
                                    new LiveMeterMessage(m))));

                    });
                }
                _meterReceived += value;
            }
            remove
            {
                _meterReceived -= value;

                if (_meterReceived == null)
                {
                    _meterSubscription?.Dispose();
                    _meterSubscription = null;
                    _meterHub?.DisposeAsync().AsTask().Forget();
                    _meterHub = null;
                }
            }
        }
        #endregion
        
        #region Ambient Messages

        private IDisposable _ambientSubscription;
        private EventHandler<AmbientMessageReceivedEventArgs> _ambientReceived;

        /// <summary>
        /// Same lifecycle as AnnouncementReceived, using the ambient hub.
        /// </summary>
        public event EventHandler<AmbientMessageReceivedEventArgs> AmbientReceived
        {
            add
            {
                if (_ambientHub == null)
                {
                    InitializeSignalRPaths();
                    _ambientHub = CreateHub(_ambientHubPath, hub =>
                    {
                        // Wraps each AmbientMessage in a LiveAmbientMessage before raising
                        // AmbientReceived with Sender.
                        _ambientSubscription = hub.On<AmbientMessage>(
                            "AmbientMessageReceived",
                            a => _ambientReceived?.Invoke(Sender,
                                new AmbientMessageReceivedEventArgs(
                                    new LiveAmbientMessage(a))));

                    });
                }
                _ambientReceived += value;
            }
            remove
            {
                _ambientReceived -= value;

                if (_ambientReceived == null)
                {
                    _ambientSubscription?.Dispose();
                    _ambientSubscription = null;
                    _ambientHub?.DisposeAsync().AsTask().Forget();
                    _ambientHub = null;
                }
            }
        }
        #endregion

        #region Scheduled Tone Messages

        private IDisposable _scheduledToneSubscription;
        private EventHandler<ScheduledToneMessageReceivedEventArgs> _scheduledToneReceived;

        /// <summary>
        /// Same lifecycle as AnnouncementReceived, using the scheduled tone hub.
        /// </summary>
        public event EventHandler<ScheduledToneMessageReceivedEventArgs> ScheduledToneReceived
        {
            add
            {
                if (_scheduledToneHub == null)
                {
                    InitializeSignalRPaths();
                    _scheduledToneHub = CreateHub(_scheduledToneHubPath, hub =>
                    {
                        // Wraps each ScheduledToneMessage in a LiveScheduledToneMessage before
                        // raising ScheduledToneReceived with Sender.
                        _scheduledToneSubscription = hub.On<ScheduledToneMessage>(
                            "ScheduledToneMessageReceived",
                            t => _scheduledToneReceived?.Invoke(Sender,
                                new ScheduledToneMessageReceivedEventArgs(
                                    new LiveScheduledToneMessage(t))));

                    });
                }
                _scheduledToneReceived += value;
            }
            remove
            {
                _scheduledToneReceived -= value;

                if (_scheduledToneReceived == null)
                {
                    _scheduledToneSubscription?.Dispose();
                    _scheduledToneSubscription = null;
                    _scheduledToneHub?.DisposeAsync().AsTask().Forget();
                    _scheduledToneHub = null;
                }
            }
        }

        #endregion Scheduled Tone Messages

        #region Event Activity Messages
        private IDisposable _eventActivitySubscription;
        private EventHandler<EventActivityMessageReceivedEventArgs> _eventActivityReceived;

        /// <summary>
        /// Same lifecycle as AnnouncementReceived, using the event activity hub.
        /// </summary>
        public event EventHandler<EventActivityMessageReceivedEventArgs> EventActivityReceived
        {
            add
            {
                if (_eventActivityHub == null)
                {
                    InitializeSignalRPaths();
                    _eventActivityHub = CreateHub(_eventActivityHubPath, hub =>
                    {
                        // Wraps each EventActivityMessage in a LiveEventActivityMessage before
                        // raising EventActivityReceived with Sender.
                        _eventActivitySubscription = hub.On<EventActivityMessage>(
                            "EventActivityMessageReceived",
                            m => _eventActivityReceived?.Invoke(Sender,
                                new EventActivityMessageReceivedEventArgs(
                                    new LiveEventActivityMessage(m))));

                    });
                }
                _eventActivityReceived += value;
            }
            remove
            {
                _eventActivityReceived -= value;

                if (_eventActivityReceived == null)
                {
                    _eventActivitySubscription?.Dispose();
                    _eventActivitySubscription = null;
                    _eventActivityHub?.DisposeAsync().AsTask().Forget();
                    _eventActivityHub = null;
                }
            }
        }
        #endregion
        
        /// <summary>
        /// This one object is passed as the sender of every event raised here, instead of the
        /// LiveDataFeed instance, and it stays the same for the life of the feed.
        /// </summary>
        public object Sender { get; } = new object();
    }
}
