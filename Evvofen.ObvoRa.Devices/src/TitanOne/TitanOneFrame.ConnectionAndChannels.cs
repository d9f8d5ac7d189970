using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.TitanOne.Components;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Dsp;
using Evvofen.ObvoRa.Devices.TitanOne.Model.MonitorTest;
using Evvofen.ObvoRa.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MonitorPoint = Evvofen.ObvoRa.Devices.Configuration.MonitorPoint;

namespace Evvofen.ObvoRa.Devices.TitanOne
{
    /// <summary>
    /// Classes for dealing with the Titan One (4228)
    /// </summary>
    /// <remarks>Titan One Web Remote Control is just a glorified REST API </remarks>
    public abstract partial class TitanOneFrame : IInputDevice<ILogicInputChannel>, IDevice, IInputDevice<ISupervisedLogicInputChannel>, IIednetDevice, IInputDevice<IMutableAuxInputChannel>, IRequiresInitialization, IDisposable, IAuthorizable, IFactoryResettable, IWebConfigurable, IRequiresMakePermanent, IDhcpEnabled
    {
        /// <summary>
        /// Route the monitor selector and network output crossmuxes to their default sources
        /// </summary>
        /// <returns>true if the crossmuxes were set</returns>
        public async Task<bool> SetCrossmuxesAsync()
        {
            // Both crossmuxes are sent in one post, monitor selector first. This one has 24 muxes,
            // Ids "1" to "24", all on selection 14.
            CrossMux netOut = new CrossMux() { Id = "2", Muxes = new List<Mux>() };
            for (int muxNumber = 1; muxNumber <= 24; muxNumber++)
                netOut.Muxes.Add(new Mux() { Id = muxNumber.ToString(), Selection = 14 });

            // 18 muxes, Ids "1" to "18", all on selection 12.
            CrossMux monSel = new CrossMux() { Id = "1", Muxes = new List<Mux>() };
            for (int muxNumber = 1; muxNumber <= 18; muxNumber++)
                monSel.Muxes.Add(new Mux() { Id = muxNumber.ToString(), Selection = 12 });

            var posted = await (await GetConnectionAsync().ConfigureAwait(false)).PostAsync("/dsp/crossmuxes/", new[] { monSel, netOut }).ConfigureAwait(false);
            ClearMemoryCache(_crossMuxCache);
            return posted;
        }

        /// <summary>
        /// Save the current settings of the frame
        /// </summary>
        public async Task MakePermanentAsync()
        {
            // Read-modify-write: the whole supervisor is fetched and posted back with only
            // SaveSettings changed, so the other fields go back as read.
            TitanOneConnection connection = await GetConnectionAsync().ConfigureAwait(false);
            FrameSupervisor supervisor = await connection.GetAsync<FrameSupervisor>("/frameSupervisor").ConfigureAwait(false);
            if (supervisor == null)
                throw new Exception("Could not get frame supervisor");

            supervisor.SaveSettings = 1;
            if (!await connection.PostAsync("/frameSupervisor", supervisor).ConfigureAwait(false))
                throw new Exception("Could not make permanent");
        }

        /// <summary>
        /// Enable or disable the power save mode of the frame
        /// </summary>
        /// <param name="enable">whether power save mode is to be enabled</param>
        public async Task PowerSaveModeAsync(bool enable)
        {
            TitanOneConnection connection = await GetConnectionAsync().ConfigureAwait(false);
            FrameSupervisor supervisor = await connection.GetAsync<FrameSupervisor>("/frameSupervisor").ConfigureAwait(false);
            if (supervisor == null)
                throw new Exception("Could not get frame supervisor");

            // Enabling power save sets backup auto and both power groups to 0. Disabling sets them
            // to 1.
            supervisor.PowerBackupAuto = enable ? 0 : 1;
            supervisor.PowerGroup1 = enable ? 0 : 1;
            supervisor.PowerGroup2 = enable ? 0 : 1;
            if (!await connection.PostAsync("/frameSupervisor", supervisor).ConfigureAwait(false))
                throw new Exception("Could not changing power save mode");

            // Tests are changed only after the supervisor post succeeded. When it fails the method
            // throws before reaching them.
            foreach (Test test in await connection.GetAsync<Test[]>("/test/tests/").ConfigureAwait(false))
            {
                // While power save is on every test is disabled, and turning it off enables them
                // all again.
                test.Enabled = !enable;
                await connection.PostAsync($"/test/tests/{test.Id}", test).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Retrieve the faults of the frame
        /// </summary>
        /// <returns>list of faults</returns>
        public async Task<List<Fault>> GetFaultsAsync()
        {
            List<Fault> faults = await (await GetConnectionAsync().ConfigureAwait(false)).GetAsync<List<Fault>>("/faults").ConfigureAwait(false);
            // A null result is reported as a TimeoutException through a faulted task. An empty
            // list is returned as it is.
            if (faults == null)
                return await Task.FromException<List<Fault>>(new TimeoutException()).ConfigureAwait(false);

            return faults;
        }

        /// <summary>
        /// Retrieve the logic inputs of the frame
        /// </summary>
        /// <returns>list of logic inputs</returns>
        public async Task<List<LogicInput>> GetLogicInputsAsync()
        {
            // Unlike GetFaultsAsync, this result is passed through without a null check.
            return await (await GetConnectionAsync().ConfigureAwait(false)).GetAsync<List<LogicInput>>("/logicInputs").ConfigureAwait(false);
        }

        /// <summary>
        /// Retrieve the frame supervisor
        /// </summary>
        /// <returns>the frame supervisor</returns>
        public async Task<FrameSupervisor> GetFrameSupervisorAsync()
        {
            return await (await GetConnectionAsync().ConfigureAwait(false)).GetAsync<FrameSupervisor>("/frameSupervisor").ConfigureAwait(false);
        }

        /// <summary>
        /// Send the given frame supervisor to the frame
        /// </summary>
        /// <param name="supervisor">frame supervisor to send</param>
        public async Task UpdateFrameSupervisorAsync(FrameSupervisor supervisor)
        {
            await (await GetConnectionAsync().ConfigureAwait(false)).PostAsync("/frameSupervisor", supervisor).ConfigureAwait(false);
        }

        #region [ Path Functions: Get path for the matching API endpoints ]

        private static string PathSystem()
        {
            return "/system";
        }

        private static string PathFrameSupervisor()
        {
            return "/frameSupervisor";
        }

        private static string PathNetwork()
        {
            return "/network";
        }

        private static string PathTest()
        {
            return "/test";
        }

        private static string PathTestPoints()
        {
            return "/test/points";
        }

        private static string PathTests()
        {
            return "/test/tests";
        }

        #endregion

        /// <summary>
        /// Raise the IP address changed event
        /// </summary>
        protected virtual void OnIpAddressChanged(IPChangedEventArgs e)
        {
            IPAddressChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raise the reboot required event
        /// </summary>
        protected virtual void OnRebootRequired(RebootRequiredEventArgs e)
        {
            RebootRequired?.Invoke(this, e);
        }

        /// <summary>
        /// Runs the same cleanup as an explicit dispose, unless _disposed is already set.
        /// </summary>
        ~TitanOneFrame()
        {
            Dispose(false);
        }

        /// <summary>
        /// Clear the caches and release the connection
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are no-ops once the object is marked disposed.
            if (_disposed)
                return;

            // The disposing flag is not consulted, so the finalizer and an explicit dispose do the
            // same work.
            try
            {
                _ambientChannelCache?.Clear();
                _crossMuxCache?.Clear();
                _filterCache?.Clear();
                _gainCache?.Clear();
                _meterCache?.Clear();
                _selectorCache?.Clear();
                _testPointCache?.Clear();
                _delayCache?.Clear();
                _connection?.Dispose();
                _connection = null;
            }
            finally
            {
                // This runs even when a Clear or Dispose above throws, so the object always ends
                // up marked disposed with its handlers dropped.
                _logicInputStateChanged = null;
                _connection = null;
                _disposed = true;
            }
        }

        /// <summary>
        /// Make sure a valid connection exists
        /// </summary>
        public Task RepairConnectionAsync()
        {
            return GetConnectionAsync();
        }

        /// <summary>
        /// Close and release the current connection
        /// </summary>
        private async Task DisconnectAsync()
        {
            // This takes the same lock as GetConnectionAsync, so a disconnect never interleaves
            // with building a connection.
            if (!await _connectionLocker.WaitAsync(ConnectionTimeout).ConfigureAwait(false))
                throw new TimeoutException();

            try
            {
                if (_connection != null)
                {
                    // Handlers are detached first so events raised by Disconnect or Dispose no
                    // longer reach this frame.
                    _connection.Connected -= Connection_Connected;
                    _connection.Disconnected -= Connection_Disconnected;
                    _connection.Errored -= Connection_Errored;
                    _connection.Disconnect();
                    _connection.Dispose();
                }
            }
            catch (Exception ex)
            {
                // Errors while closing are logged and swallowed, so logging out always completes.
                Logger.Exception(ex);
            }
            finally
            {
                _connectionLocker.Release();
                _connection = null;
            }
        }

        /// <summary>
        /// Time to wait for the connection lock
        /// </summary>
        private TimeSpan ConnectionTimeout
        {
            // The lock wait has a floor of 15 seconds, so waiters don't give up while another
            // caller holds the lock during a connect. For example, 5 gives 15 s and 30 gives 30 s.
            // A value of zero or less also gives 15 s.
            get { return TimeSpan.FromSeconds(Math.Max(ConnectionTimeoutSeconds, 15)); }
        }

        /// <summary>
        /// Retrieve the current connection, creating a new one when there is no valid connection
        /// </summary>
        /// <returns>the connection; an exception is thrown when it could not be established</returns>
        protected internal virtual async Task<TitanOneConnection> GetConnectionAsync()
        {
            // Every caller is serialized on _connectionLocker. Failing to get the lock within
            // ConnectionTimeout throws; every other failure is logged and rethrown.
            if (!await _connectionLocker.WaitAsync(ConnectionTimeout).ConfigureAwait(false))
                throw new TimeoutException();

            try
            {
                Exception innerException = null;
                // An existing connection is reused only while Valid is true. A null or invalid one
                // is rebuilt.
                if (_connection?.Valid != true)
                {
                    // Exceptions cannot escape this lambda. They are caught and kept in
                    // innerException so the check after it can report the cause.
                    await WebSocketManager.SynchronizeCreationAsync(async () =>
                    {
                        try
                        {
                            _connection?.Dispose();
                            _connection = null;
                            IPAddress address = IP;
                            // CachedIpUntilReset overrides IP for the endpoint whenever it is set.
                            if (CachedIpUntilReset != null)
                                address = CachedIpUntilReset;

                            _connection = new TitanOneConnection(new IPEndPoint(address, TitanOneHelpers.Port), Username, Password);
                            _connection.Connected += Connection_Connected;
                            _connection.Disconnected += Connection_Disconnected;
                            _connection.Errored += Connection_Errored;
                            // A positive setting becomes the connect timeout. Zero or negative
                            // passes null instead.
                            if (ConnectionTimeoutSeconds > 0)
                                await _connection.ConnectAsync(TimeSpan.FromSeconds(ConnectionTimeoutSeconds)).ConfigureAwait(false);
                            else
                                await _connection.ConnectAsync(null).ConfigureAwait(false);

                            // This is set as soon as ConnectAsync returns without throwing. Both
                            // catch blocks set it back to false.
                            IsAuthorized = true;
                            await Task.Delay(TimeSpan.FromMilliseconds(100)).ConfigureAwait(false);
                            // Each new connection gets its own subscription, and that subscription
                            // starts with "autoTest".
                            Subscriber = new TitanOneSubscription(_connection);
                            Subscriber.Subscriptions.Add("autoTest");
                        }
                        catch (AggregateException ex)
                        {
                            IsAuthorized = false;
                            // The first inner exception is kept so the logged message shows the
                            // underlying cause. The aggregate itself is used only when it has no
                            // inner exceptions.
                            innerException = ex.InnerExceptions.FirstOrDefault() ?? ex;
                            _connection?.Dispose();
                            _connection = null;
                        }
                        catch (Exception ex)
                        {
                            IsAuthorized = false;
                            innerException = ex;
                            _connection?.Dispose();
                            _connection = null;
                        }
                    }).ConfigureAwait(false);
                }

                if (_connection == null)
                {
                    if (innerException == null)
                        throw new TimeoutException($"Could not establish connection with the TitanOne at {IP}");

                    throw new TimeoutException($"Could not establish connection with the TitanOne at {IP}. Innerexception = {innerException?.Message}", innerException);
                }

                // The access time is stamped on every successful fetch, including when an existing
                // connection is reused.
                _connection.LastAccessTime = DateTime.Now;
                return _connection;
            }
            catch (Exception ex)
            {
                // Failures end up here, including the TimeoutException thrown when creation left
                // no connection. They are logged and rethrown, so callers see the real failure.
                Logger.Exception(ex);
                throw;
            }
            finally
            {
                _connectionLocker.Release();
            }
        }

        /// <summary>
        /// This runs outside _connectionLocker. Dropping the connection makes the next
        /// GetConnectionAsync build a new one.
        /// </summary>
        private void Connection_Disconnected(object sender, EventArgs e)
        {
            Logger.Warning("Connection closed for {IP}", Logger.LogParams(IP));
            _connection?.Dispose();
            _connection = null;
            OnCameOffline(new CameOfflineEventArgs(this));
        }

        private void Connection_Connected(object sender, EventArgs e)
        {
            Logger.Verbose("Connection created for {IP}", Logger.LogParams(IP));
            // CameOnline is raised on a separate task, so the connection's Connected handler
            // returns without waiting for subscribers.
            Task.Factory.StartNew(() => OnCameOnline(new CameOnlineEventArgs(this))).ConfigureAwait(false);
        }

        private void Connection_Errored(object sender, ErrorEventArgs e)
        {
            Logger.Error("Error in connection for {IP}: {ErrorMessage}", Logger.LogParams(IP, e.ErrorMessage));
            TitanOneConnection connection = sender as TitanOneConnection;
            // An error from a connection that is already invalid does not tear down again or raise
            // CameOffline a second time.
            if (connection != null && connection.Valid)
            {
                _connection?.Dispose();
                _connection = null;
                OnCameOffline(new CameOfflineEventArgs(this));
            }
        }

        /// <summary>
        /// Address of the web configuration of the frame
        /// </summary>
        public Uri ConfigurationUri
        {
            // The web configuration is reached over plain http on the frame's IP.
            get { return new Uri($"http://{IP}"); }
        }

        /// <summary>
        /// Whether the last connection attempt succeeded
        /// </summary>
        public bool IsAuthorized { get; private set; }

        /// <summary>
        /// Connect to the frame
        /// </summary>
        /// <returns>whether the connection is authorized</returns>
        public async Task<bool> LogInAsync()
        {
            try
            {
                // A TimeoutException from the lock wait is swallowed here. The result is then
                // whatever IsAuthorized holds from the last creation attempt, which may be an
                // earlier one when the connection was reused or the lock timed out.
                await GetConnectionAsync();
            }
            catch
            {
            }

            return IsAuthorized;
        }

        /// <summary>
        /// Disconnect from the frame
        /// </summary>
        public async Task LogOutAsync()
        {
            // If DisconnectAsync cannot get the lock it throws, and IsAuthorized stays unchanged.
            await DisconnectAsync();
            IsAuthorized = false;
        }

        /// <summary>
        /// Default timeout in seconds
        /// When opening a new HTTP connection (this is the default)
        /// </summary>
        public static int ConnectionTimeoutSeconds { get; set; } = 5;

        #region Class: TitanOneAuxInputCHannel
        /// <summary>
        /// Input channel whose level and mute act on the frame gain named "Input Proc
        /// {InputNumber}.Local In Gain".
        /// </summary>
        public class TitanOneAuxInputChannel : IMutableAuxInputChannel
        {
            #region [ CTORS / DTOR ]

            /// <summary>
            /// CTOR
            /// </summary>
            /// <param name="owner">Owner/parent of this channel</param>
            /// <param name="inputNumber">Grahical/Hardcoded input number</param>
            public TitanOneAuxInputChannel(TitanOneFrame owner, int inputNumber)
            {
                Owner = owner;
                InputNumber = inputNumber;
            }

            #endregion
            #region [ PROPERTIES ]

            /// <summary>
            /// Retrieve the channel owner
            /// </summary>
            protected TitanOneFrame Owner { get; }

            /// <summary>
            /// Input Channel number
            /// </summary>
            public int InputNumber { get; }

            /// <summary>
            /// Get or set the channel aux level
            /// </summary>
            public double AuxLevel { get; set; }
            /// <summary>
            /// Set the aux level on the input to the given level
            /// </summary>
            /// <param name="level">Level to set it to</param>
            public async Task SetAuxLevelAsync(double level)
            {
                GainModule cachedGain = await GetCachedGainAsync().ConfigureAwait(false);
                var gain = new GainModule()
                {
                    Gain = level,
                };
                // The gain is addressed by the cached module's Id. On failure the gain cache is
                // cleared, so the next lookup fetches a fresh list in case that Id is stale.
                bool worked = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync("/dsp/gains/" + cachedGain.Id, gain).ConfigureAwait(false);
                if (!worked)
                {
                    ClearMemoryCache(Owner._gainCache);
                    throw new Exception("Could not set gain: " + cachedGain.Name);
                }

                // The local level is updated only after a successful post.
                AuxLevel = level;
            }

            /// <summary>
            /// Get the current gain setting of this input
            /// </summary>
            /// <returns>Value of the gain on this input</returns>
            public async Task<double> GetAuxLevelAsync()
            {
                GainModule cached = await GetCachedGainAsync().ConfigureAwait(false);
                GainModule gain = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).GetAsync<GainModule>("/dsp/gains/" + cached.Id).ConfigureAwait(false);
                if (gain == null)
                    return await Task.FromException<double>(new InvalidOperationException("Could not find gain")).ConfigureAwait(false);

                // A missing Gain reads as 0 and is stored in AuxLevel.
                return (AuxLevel = gain.Gain.GetValueOrDefault());
            }

            /// <summary>
            /// Get or set the mute state for this input
            /// </summary>
            public bool? MuteState { get; set; }

            /// <summary>
            /// Retrieve the mute state
            /// </summary>
            /// <returns>current mute state for this input</returns>
            public async Task<bool> GetMuteStateAsync()
            {
                GainModule gain = await GetCachedGainAsync().ConfigureAwait(false);
                GainModule current = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).GetAsync<GainModule>("/dsp/gains/" + gain.Id).ConfigureAwait(false);
                if (current == null)
                    return await Task.FromException<bool>(new InvalidOperationException("Could not find gain")).ConfigureAwait(false);

                // A null MuteOnOff counts as muted, because (int?)null != 0 is true. For example,
                // 0 reads false, 1 reads true and null reads true.
                return (MuteState = new bool?(current?.MuteOnOff != 0)).Value;
            }

            /// <summary>
            /// Set the mute state for this input to the given value
            /// </summary>
            /// <param name="muteState">state to set the state to</param>
            public async Task SetMuteStateAsync(bool muteState)
            {
                GainModule gain = await GetCachedGainAsync().ConfigureAwait(false);
                var newGain = new GainModule()
                {
                    MuteOnOff = muteState ? 1 : 0,
                };
                bool posted = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).PostAsync("/dsp/gains/" + gain.Id, newGain).ConfigureAwait(false);
                if (!posted)
                {
                    // Clearing the cache forces the next lookup to refetch the gains from the
                    // frame.
                    ClearMemoryCache(Owner._gainCache);
                    throw new Exception("Could not set mute for gain: " + gain.Name);
                }

                // The cached module is kept in step with the frame so later reads of the cache see
                // the new mute.
                gain.MuteOnOff = muteState ? 1 : 0;
                MuteState = muteState;
            }

            #endregion
            #region [ Private functions ]

            /// <summary>
            /// Retreive the gain for this input, from the frame ambients capabilities
            /// fallback hard coded
            /// </summary>
            /// <returns>Gain object</returns>
            private async Task<GainModule> GetCachedGainAsync()
            {
                // For example, InputNumber 3 looks up "Input Proc 3.Local In Gain". It throws when
                // the gain list is null or no name matches.
                return ((await Owner.GetCachedGainsAsync().ConfigureAwait(false))?.Find(g => g.Name == $"Input Proc {InputNumber}.Local In Gain")) ?? throw new InvalidOperationException("Could not find gain");
            }
            #endregion
        }
        #endregion
        #region Class: TitanOneLogicInputChannel
        /// <summary>
        /// Titan ONe logic input channel
        /// </summary>
        public class TitanOneLogicInputChannel : ISupervisedLogicInputChannel
        {
            public TitanOneLogicInputChannel(TitanOneFrame owner, int inputNumber)
            {
                Owner = owner;
                InputNumber = inputNumber;
            }

            /// <summary>
            /// Retrieve the parent frame
            /// </summary>
            private TitanOneFrame Owner { get; }

            /// <summary>
            /// Trigger to alert to ANY logic input state changes
            /// </summary>
            public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
            {
                // All channels share the owner's single event, so a handler fires for any logic
                // input on the frame, not only this one.
                add { Owner.LogicInputStateChanged += value; }
                remove { Owner.LogicInputStateChanged -= value; }
            }

            /// <summary>
            /// Retrieve the input number
            /// </summary>
            public int InputNumber { get; }

            /// <summary>
            /// Get or set the supervisor state
            /// </summary>
            public bool IsSupervised { get; set; }

            /// <summary>
            /// Get or set the state of the logic input
            /// </summary>
            public bool State { get; set; }
            #region [ FUNCTIONS ]

            /// <summary>
            /// Read the state of the logic input
            /// </summary>
            public async Task<bool> GetLogicInputStateAsync()
            {
                LogicInput input = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).GetAsync<LogicInput>($"/logicInputs/{InputNumber}").ConfigureAwait(false);
                // Only the exact string "on" counts as active. Anything else reads as false.
                bool state = input.State == "on";
                return State = state;
            }

            /// <summary>
            /// Read whether the input is supervised
            /// </summary>
            public async Task<bool> GetIsSupervisedAsync()
            {
                LogicInput input = await (await Owner.GetConnectionAsync().ConfigureAwait(false)).GetAsync<LogicInput>($"/logicInputs/{InputNumber}").ConfigureAwait(false);
                // Only the exact string "supervised" counts as supervised.
                bool isSup = input.Type == "supervised";
                return IsSupervised = isSup;
            }

            /// <summary>
            /// Set the input as supervised if true, else unsupervised
            /// </summary>
            /// <param name="isSupervised">whether the input is to be supervised</param>
            /// <exception cref="T:System.TimeoutException">Setting the input failed</exception>
            public async Task SetIsSupervisedAsync(bool isSupervised)
            {
                TitanOneConnection connection = await Owner.GetConnectionAsync().ConfigureAwait(false);
                // The posted input carries only Id and Type.
                LogicInput input = new LogicInput() { Id = InputNumber, Type = isSupervised ? "supervised" : "unsupervised" };
                // A failed post is reported as a TimeoutException. IsSupervised changes only on
                // success.
                if (await connection.PostAsync($"/logicInputs/{InputNumber}", input).ConfigureAwait(false))
                    IsSupervised = isSupervised;
                else
                    throw new TimeoutException();
            }
            #endregion
        }
        #endregion
        #region Class: TitanOneChannel
        /// <summary>
        /// Base class for titan one channels
        /// </summary>
        public partial class TitanOneChannel : ITitanOneChannel
        {
            protected TitanOneChannel(TitanOneFrame owner, int channelNumber)
            {
                Owner = owner;
                ChannelNumber = channelNumber;
            }

            #region [ Path Functions: Get path for the matching API endpoints ]

            private string PathAmbientChannel
            {
                get { return $"/ambientSupervisor/channels/{ChannelNumber}"; }
            }

            private string PathPagingChannel
            {
                get { return $"/pagesupervisor/pagingchannels/{ChannelNumber}"; }
            }

            #endregion

            #region [ IMonitorableChannel ]

            /// <summary>
            /// Set the monitor point for the titan one
            /// </summary>
            /// <param name="point">monitor point to enable, or null to clear the monitor point</param>
            public async Task SetMonitorPointAsync(MonitorPoint? point)
            {
                TitanOneConnection connection = await Owner.GetConnectionAsync().ConfigureAwait(false);
                if (point == null)
                {
                    // Clearing the monitor point is sent as PointId 0.
                    Model.MonitorTest.MonitorPoint monitor = new Model.MonitorTest.MonitorPoint() { PointId = 0 };
                    if (!await connection.PostAsync("/test/monitor", monitor).ConfigureAwait(false))
                    {
                        // The test point cache is cleared on failure, so the next lookup refetches
                        // the points.
                        ClearMemoryCache(Owner._testPointCache);
                        throw new InvalidOperationException("Failed setting monitor point");
                    }

                    return;
                }

                // The first point is taken that matches this channel number, an internal collector
                // and the requested measurement type.
                TestPoint p = (await Owner.GetCachedTestPointsAsync().ConfigureAwait(false)).Find(x => x.CollectorChannel == ChannelNumber && x.Collector == TestPoint.CollectorTypes.Internal && x.MeasurementType == PointTypeToMeasurementType((MonitorPoint)point));
                if (p == null)
                    throw new InvalidOperationException("Could not find point");

                Model.MonitorTest.MonitorPoint mp = new Model.MonitorTest.MonitorPoint()
                {
                    PointId = p.Id
                };
                if (!await connection.PostAsync("/test/monitor", mp).ConfigureAwait(false))
                {
                    ClearMemoryCache(Owner._testPointCache);
                    throw new InvalidOperationException("Failed setting monitor point");
                }
            }

            /// <summary>
            /// Convert the requested monitor point into a measurement type
            /// </summary>
            /// <param name="point">point to convert</param>
            /// <returns>the matching measurement type</returns>
            private static TestPoint.MeasurementTypes PointTypeToMeasurementType(MonitorPoint point)
            {
                TestPoint.MeasurementTypes type;
                switch (point)
                {
                    case MonitorPoint.AmpIn:
                        type = TestPoint.MeasurementTypes.AmplifierInput;
                        break;
                    case MonitorPoint.AmpVoltage:
                        type = TestPoint.MeasurementTypes.AmplifierVoltage;
                        break;
                    case MonitorPoint.SpeakerCurrent:
                        type = TestPoint.MeasurementTypes.SpeakerCurrent;
                        break;
                    // Any other monitor point maps to Other and only matches points of that type.
                    default:
                        type = TestPoint.MeasurementTypes.Other;
                        break;
                }

                return type;
            }
            #endregion

            #region [ ISoundmaskingChannel ]

            /// <summary>
            /// Sound masking bands
            /// </summary>
            private List<IEQCurveBand> _soundmaskBands;

            /// <summary>
            /// Get or set the soundmasking noise curve
            /// <remarks>Must be 1/3 bands</remarks>
            /// </summary>
            public IEnumerable<IEQCurveBand> SoundmaskBands
            {
                get
                {
                    return _soundmaskBands;
                }
                protected set
                {
                    // The bands are copied into a new list, so later changes to the caller's
                    // sequence do not affect them. Null stays null.
                    _soundmaskBands = value != null ? value.ToList() : null;
                }
            }

            /// <summary>
            /// Get or set the noise level of the soundmasking output.
            /// </summary>
            public double NoiseLevel { get; set; }

            #endregion

            #region [ IEqChannel ]

            /// <summary>
            /// Backing store for EQ bands
            /// </summary>
            private List<IEQCurveBand> _eqBands;

            #endregion
        }
        #endregion
    }
}
