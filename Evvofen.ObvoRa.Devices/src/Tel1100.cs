/*
 * Wraps a telephone intercom service that is reached through a client built by ClientFactory. Most
 * settings live in one TelephoneConfigData object that the properties read and write. GetConfig
 * replaces that object from the service, and Save, SetNameAsync and SetLocationAsync upload it
 * through UpdateConfig, so property edits stay local until one of those runs. Intercom and monitor
 * requests start a call on the service, then a background loop polls GetIntercomStatus once a
 * second and reports changes to a callback until the status is Completed or Error. Several
 * explicit IDevice members only keep values locally or return completed tasks without contacting
 * the service.
 */
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Services.Contracts;
using Evvofen.ObvoRa.Services.Contracts.Telephone;
using Evvofen.ObvoRa.Services.Helpers;
using Evvofen.ObvoRa.Types;
using System;
using System.Collections.Generic;
using System.Net;
using System.ServiceModel;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// TEL-1100 intercom interface device
    /// </summary>
    public class Tel1100 : IVirtualDevice, IDevice
    {
        /// <summary>
        /// Assigned once by each constructor; every service call in this class goes through it.
        /// </summary>
        public readonly TelephoneClient ServiceClient;
        /// <summary>
        /// Backing store for most properties. GetConfig swaps in a new object, so any lists taken
        /// from the old one no longer belong to what Save uploads.
        /// </summary>
        private TelephoneConfigData _configdata = new TelephoneConfigData();

        #region Ctor
        /// <summary>
        /// IPAddress.Parse throws FormatException for an invalid string. This is the only
        /// constructor that sets IP; the other two leave it null.
        /// </summary>
        public Tel1100(string ip, int port)
        {
            this.IP = IPAddress.Parse(ip);
            ServiceClient = ClientFactory.CreateClient<TelephoneClient, ITelephoneService>(ip, port);
        }

        /// <summary>
        /// Builds the client from an endpoint string; IP stays null.
        /// </summary>
        public Tel1100(string serviceEndpoint)
        {
            ServiceClient = ClientFactory.CreateClient<TelephoneClient, ITelephoneService>(serviceEndpoint);
        }

        /// <summary>
        /// Uses the supplied client as is; IP stays null.
        /// </summary>
        public Tel1100(TelephoneClient client)
        {
            ServiceClient = client;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Derived from the sound card's IP string. A null or unparseable string makes TryParse
        /// leave parsedIP null, and Save treats that null as "no sound card". The setter calls
        /// value.ToString(), so assigning null throws NullReferenceException.
        /// </summary>
        public IPAddress SoundCardIP
        {
            get
            {
                IPAddress.TryParse(ASISoundCard.IP ?? string.Empty, out IPAddress parsedIP);
                return parsedIP;
            }
            set
            {
                ASISoundCard.IP = value.ToString();
            }
        }

        /// <summary>
        /// Held only on this object; it is not part of _configdata, so Save does not upload it.
        /// </summary>
        public IPAddress BroadcastRange { get; set; }

        /// <summary>
        /// Passes through to the config object. Unlike CallerGroups, no list is created here, so
        /// callers get whatever the config currently holds.
        /// </summary>
        public List<SIPExtension> Extensions
        {
            get
            {
                return _configdata.Extensions;
            }
            set
            {
                _configdata.Extensions = value;
            }
        }

        public List<Template> Templates
        {
            get
            {
                return _configdata.Templates;
            }
            set
            {
                _configdata.Templates = value;
            }
        }

        /// <summary>
        /// The getter creates an empty list on first read and stores it in the config. Callers can
        /// then add to it directly, and the additions are uploaded by Save.
        /// </summary>
        public List<CallerGroup> CallerGroups
        {
            get
            {
                _configdata.CallerGroups ??= new List<CallerGroup>();
                return _configdata.CallerGroups;
            }
            set
            {
                _configdata.CallerGroups = value;
            }
        }

        /// <summary>
        /// Kept as a string in the config, separate from the IPAddress-typed IP property.
        /// </summary>
        public string ControllerIP
        {
            get => _configdata.ControllerIP;
            set => _configdata.ControllerIP = value;
        }

        /// <summary>
        /// ASI transmitters
        /// </summary>
        public List<Transceiver> Transmitters
        {
            // Reading or writing goes through ASISoundCard, which creates the sound card section
            // if it is missing.
            get
            {
                return ASISoundCard.Transmitters;
            }
            set
            {
                ASISoundCard.Transmitters = value;
            }
        }

        /// <summary>
        /// ASI receivers
        /// </summary>
        public List<Transceiver> Receivers
        {
            get
            {
                return ASISoundCard.Receivers;
            }
            set
            {
                ASISoundCard.Receivers = value;
            }
        }

        /// <summary>
        /// Lazily creates the sound card section, so touching any sound card property adds one to
        /// _configdata. Save strips it again during upload when SoundCardIP is null.
        /// </summary>
        private ASISoundcardConfigData ASISoundCard => _configdata.ASISoundcard ?? (_configdata.ASISoundcard = new ASISoundcardConfigData());

        public int MenuRepeatCount
        {
            get => _configdata.MenuRepeatCount;
            set => _configdata.MenuRepeatCount = value;
        }

        public int DialoutRingingTimeoutMS
        {
            get => _configdata.DialoutRingingTimeoutMS;
            set => _configdata.DialoutRingingTimeoutMS = value;
        }

        public int DialoutUserInactivityTimeoutMS
        {
            get => _configdata.DialoutUserInactivityTimeoutMS;
            set => _configdata.DialoutUserInactivityTimeoutMS = value;
        }

        public int NoiseFloorLevel
        {
            get => _configdata.NoiseFloorLevel;
            set => _configdata.NoiseFloorLevel = value;
        }

        public int EchoCancellationTimeMS
        {
            get => _configdata.EchoCancellationTimeMS;
            set => _configdata.EchoCancellationTimeMS = value;
        }

        #endregion

        #region Interface Implementions
        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler<CameOnlineEventArgs> CameOnline;

        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler<CameOfflineEventArgs> CameOffline;

        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;

        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        // ReSharper disable twice UnusedMember.Global
        public IPAddress IP { get; set; }
        /// <summary>
        /// Name is stored as the config's Description field, so it is uploaded and refreshed with
        /// the config.
        /// </summary>
        public string Name
        {
            get => _configdata.Description;
            set => _configdata.Description = value;
        }

        /// <summary>
        /// A separate local value that is not linked to Name or to the config's Description.
        /// </summary>
        string IDevice.Description { get; set; }

        public string Location
        {
            get => _configdata.Location;
            set => _configdata.Location = value;
        }

        /// <summary>
        /// Stored locally only; GetMacAsync does not read it.
        /// </summary>
        string IDevice.Mac { get; set; }

        IPAddress IDevice.SubnetMask { get; set; }

        // ReSharper disable twice UnusedMember.Global
        public bool IsOnline { get; set; }
        public DateTime LastResponse { get; set; }
        public DateTime LastChange { get; set; }

        /// <summary>
        /// Does nothing; IP is not changed.
        /// </summary>
        Task IDevice.SetIPAsync(IPAddress ip)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Chains the two explicit IDevice setters through casts. Both return completed tasks, so
        /// neither IP nor the subnet mask changes.
        /// </summary>
        public async Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            await (this as IDevice).SetIPAsync(ip).ConfigureAwait(false);
            await (this as IDevice).SetSubnetMaskAsync(subnetMask).ConfigureAwait(false);
        }

        Task IDevice.SetSubnetMaskAsync(IPAddress subnetMask)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the locally stored SubnetMask, which SetSubnetMaskAsync never assigns.
        /// </summary>
        Task<IPAddress> IDevice.GetSubnetMaskAsync()
        {
            return Task.FromResult((this as IDevice).SubnetMask);
        }

        /// <summary>
        /// Always returns an empty string, regardless of IDevice.Mac.
        /// </summary>
        Task<string> IDevice.GetMacAsync()
        {
            return Task.FromResult(string.Empty);
        }

        // ReSharper disable once UnusedMember.Global
        public Task<string> GetLocationAsync()
        {
            // Fetches the whole config but copies only Location into the local config; the other
            // fetched fields are discarded.
            return Task.Run(() =>
            {
                using (new OperationContextScope(ServiceClient.InnerChannel))
                {
                    TelephoneConfigData configData = ServiceClient.GetConfig();
                    Location = configData.Location;
                    return Location;
                }
            });
        }

        /// <summary>
        /// Get the name of the Tel-1100 endpoint
        /// </summary>
        /// <returns>Name</returns>
        public Task<string> GetNameAsync()
        {
            // Fetches the whole config but copies only Description (exposed as Name) into the
            // local config.
            return Task.Run(() =>
            {
                using (new OperationContextScope(ServiceClient.InnerChannel))
                {
                    TelephoneConfigData configData = ServiceClient.GetConfig();
                    Name = configData.Description;
                    return Name;
                }
            });
        }

        // ReSharper disable once UnusedMember.Global
        Task IDevice.SetLocationAsync(string location)
        {
            // Sets Location locally and then uploads the entire _configdata, so any other unsaved
            // local edits are sent too. Unlike Save, the sound card section is not stripped and
            // the response is ignored.
            return Task.Run(() =>
            {
                using (new OperationContextScope(ServiceClient.InnerChannel))
                {
                    Location = location;
                    ServiceClient.UpdateConfig(_configdata);
                }
            });
        }

        /// <summary>
        /// Same pattern as SetLocationAsync: updates Name locally, then uploads the full config
        /// without checking the response.
        /// </summary>
        Task IDevice.SetNameAsync(string name)
        {
            return Task.Run(() =>
            {
                using (new OperationContextScope(ServiceClient.InnerChannel))
                {
                    Name = name;
                    ServiceClient.UpdateConfig(_configdata);
                }
            });
        }

        /// <summary>
        /// Verifies the remote device is a Tel-1100 port via web service connection
        /// </summary>
        public Task<bool> VerifyDeviceTypeAsync()
        {
            // Any exception from GetConfig, including a timeout or connection failure, yields
            // false, so false can mean either unreachable or not this service.
            return Task.Run(() =>
            {
                using (new OperationContextScope(ServiceClient.InnerChannel))
                {
                    try
                    {
                        ServiceClient.GetConfig();
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            });
        }

        IPAddress IDevice.Gateway { get; set; }

        /// <summary>
        /// The gateway argument is ignored; only the IP and mask path runs, and both of those steps
        /// are no-ops.
        /// </summary>
        Task IDevice.SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            return SetIPAsync(ip, subnetMask);
        }

        /// <summary>
        /// Kept locally only, and read back by GetGatewayAsync.
        /// </summary>
        Task IDevice.SetGatewayAsync(IPAddress gateway)
        {
            (this as IDevice).Gateway = gateway;
            return Task.CompletedTask;
        }

        Task<IPAddress> IDevice.GetGatewayAsync()
        {
            return Task.FromResult((this as IDevice).Gateway);
        }

        /// <summary>
        /// Completes immediately without contacting the service.
        /// </summary>
        Task IDevice.ResetAsync()
        {
            return Task.CompletedTask;
        }

        DeviceVersion IDevice.Version { get; set; }

        Task<DeviceVersion> IDevice.GetVersionAsync()
        {
            return Task.FromResult((this as IDevice).Version);
        }

        #endregion

        /// <summary>
        /// Maps to the config's ID, so GetConfig overwrites it with the service's value.
        /// </summary>
        public int UniqueID
        {
            get => _configdata.ID;
            set => _configdata.ID = value;
        }

        public void Save()
        {
            using (new OperationContextScope(ServiceClient.InnerChannel))
            {
                SimpleResponse simpleResponse;
                // With no valid sound card IP, the sound card section is left out of the upload.
                // It is put back afterwards, even if UpdateConfig throws, so local settings survive.
                if (SoundCardIP == null)
                {
                    // Holds the reference so the finally block can put the same section back after
                    // the upload.
                    ASISoundcardConfigData temp = ASISoundCard;
                    _configdata.ASISoundcard = null;
                    try
                    {
                        simpleResponse = ServiceClient.UpdateConfig(_configdata);
                    }
                    finally
                    {
                        _configdata.ASISoundcard = temp;
                    }
                }
                else
                {
                    simpleResponse = ServiceClient.UpdateConfig(_configdata);
                }

                // Only an Error code is treated as failure and raised as a plain Exception
                // carrying HelpfulMessage; all other codes count as success.
                if (simpleResponse.Code == StatusCodes.Error)
                {
                    throw new Exception(simpleResponse.HelpfulMessage);
                }
            }
        }

        /// <summary>
        /// If the service returns null, a fresh empty config is used instead. Either way every
        /// local value, including unsaved edits, is replaced.
        /// </summary>
        public void GetConfig()
        {
            _configdata = ServiceClient.GetConfig() ?? new TelephoneConfigData();
        }

        /// <summary>
        /// Internal raisers, so only code in this assembly can fire these events; each call is a
        /// no-op when no handler is attached.
        /// </summary>
        internal void OnRebootRequired(string reason)
        {
            RebootRequired?.Invoke(this, new RebootRequiredEventArgs(this, reason));
        }
        internal void OnCameOffline()
        {
            CameOffline?.Invoke(this, new CameOfflineEventArgs(this));
        }

        internal void OnCameOnline()
        {
            CameOnline?.Invoke(this, new CameOnlineEventArgs(this));
        }

        /// <summary>
        /// Task.Run with a lambda returning Task&lt;IntercomStatus&gt; unwraps the inner task, so
        /// the returned task completes only when polling ends. The handler first sees the initial
        /// status. Polling starts only when the code is not Error and RequestId &gt;= 0. For
        /// example, RequestId -1 with NoError is returned at once as the result.
        /// </summary>
        public Task<IntercomStatus> StartIntercomAsync(string[] phoneNumbers, int zoneID, string callerID, byte announcementClass, int chime, int tone, int toneIntervalSeconds, Action<IntercomStatus> statusUpdateHandler)
        {
            return Task.Run(() =>
            {
                using (new OperationContextScope(ServiceClient.InnerChannel))
                {
                    IntercomStatus dialingStatus = ServiceClient.StartIntercom(phoneNumbers, zoneID, callerID, announcementClass, chime, tone, toneIntervalSeconds);
                    statusUpdateHandler?.Invoke(dialingStatus);

                    if (dialingStatus.Status.Code != StatusCodes.Error && dialingStatus.RequestId >= 0)
                    {
                        return PollIntercomStatusAsync(statusUpdateHandler, dialingStatus.RequestId);
                    }

                    return Task.FromResult(dialingStatus);
                }
            });
        }

        /// <summary>
        /// Because an out parameter cannot be captured in a lambda, StartIntercom runs
        /// synchronously on the caller's thread. requestID is set even when the call fails.
        /// </summary>
        public Task<IntercomStatus> StartIntercomAsync(string[] phoneNumbers, int zoneID, string callerID, byte announcementClass, int chime, int tone, int toneIntervalSeconds, Action<IntercomStatus> statusUpdateHandler, out int requestID)
        {
            using (new OperationContextScope(ServiceClient.InnerChannel))
            {
                IntercomStatus dialingStatus = ServiceClient.StartIntercom(phoneNumbers, zoneID, callerID, announcementClass, chime, tone, toneIntervalSeconds);
                statusUpdateHandler?.Invoke(dialingStatus);
                requestID = dialingStatus.RequestId;

                if (dialingStatus.Status.Code != StatusCodes.Error && dialingStatus.RequestId >= 0)
                {
                    return PollIntercomStatusAsync(statusUpdateHandler, dialingStatus.RequestId);
                }

                // Wraps the initial status in an already-completed task, so callers await the same
                // type whether or not polling started.
                TaskCompletionSource<IntercomStatus> source = new TaskCompletionSource<IntercomStatus>();
                source.SetResult(dialingStatus);
                return source.Task;
            }
        }

        /// <summary>
        /// The seed status uses NoError, so the first poll reports only if the code or
        /// AnnouncementId differs from the seed. If the service returns NoError with the same
        /// AnnouncementId, the handler stays silent. The loop has no timeout, and an exception from
        /// GetIntercomStatus faults the returned task.
        /// </summary>
        private Task<IntercomStatus> PollIntercomStatusAsync(Action<IntercomStatus> statusUpdateHandler, int requestID)
        {
            return Task.Run(async () =>
            {
                IntercomStatus dialingStatus = new IntercomStatus(-1, new SimpleResponse(StatusCodes.NoError, "Not retrieved yet"));

                do
                {
                    // Waits before every query, so the first status request happens one second
                    // after the start.
                    await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
                    IntercomStatus lastStatus = dialingStatus;
                    dialingStatus = ServiceClient.GetIntercomStatus(requestID);

                    // report the intercom status when it changes
                    if (statusUpdateHandler != null && (lastStatus.Status.Code != dialingStatus.Status.Code || lastStatus.AnnouncementId != dialingStatus.AnnouncementId))
                    {
                        statusUpdateHandler(dialingStatus);
                    }
                }
                while (dialingStatus.Status.Code != StatusCodes.Completed && dialingStatus.Status.Code != StatusCodes.Error);

                return dialingStatus;
            });
        }

        /// <summary>
        /// Same flow as the out overload of StartIntercomAsync but calls StartMonitor, and shares
        /// the same polling loop.
        /// </summary>
        public Task<IntercomStatus> StartMonitorAsync(string[] phoneNumbers, int zoneID, string callerID, byte announcementClass, int chime, int tone, int toneIntervalSeconds, Action<IntercomStatus> statusUpdateHandler, out int requestID)
        {
            using (new OperationContextScope(ServiceClient.InnerChannel))
            {
                IntercomStatus dialingStatus = ServiceClient.StartMonitor(phoneNumbers, zoneID, callerID, announcementClass, chime, tone, toneIntervalSeconds);
                statusUpdateHandler?.Invoke(dialingStatus);
                requestID = dialingStatus.RequestId;

                if (dialingStatus.Status.Code != StatusCodes.Error && dialingStatus.RequestId >= 0)
                {
                    return PollIntercomStatusAsync(statusUpdateHandler, dialingStatus.RequestId);
                }

                TaskCompletionSource<IntercomStatus> source = new TaskCompletionSource<IntercomStatus>();
                source.SetResult(dialingStatus);
                return source.Task;
            }
        }

        /// <summary>
        /// A single synchronous query for a request id, with no polling or callback.
        /// </summary>
        public IntercomStatus GetIntercomStatus(int requestID)
        {
            using (new OperationContextScope(ServiceClient.InnerChannel))
            {
                return ServiceClient.GetIntercomStatus(requestID);
            }
        }

        /// <summary>
        /// Returns true for any code other than Error.
        /// </summary>
        public bool StopIntercom(int requestID)
        {
            using (new OperationContextScope(ServiceClient.InnerChannel))
            {
                return ServiceClient.StopIntercom(requestID).Code != StatusCodes.Error;
            }
        }

        /// <summary>
        /// Protected virtual so derived types can change how the event is raised.
        /// </summary>
        protected virtual void OnIPAddressChanged(IPChangedEventArgs e)
        {
            IPAddressChanged?.Invoke(this, e);
        }
    }
}
