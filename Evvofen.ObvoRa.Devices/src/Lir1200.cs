/*
 * Wraps a unit with eight buttons and eight relays that is reached two ways. Its persistent
 * configuration is read and written through an ILirService client. Button states, relay states and
 * button report subscriptions go as Garrinor messages to the unit's IP. Configuration is held in a
 * local LirConfigData that GetConfig replaces and Save uploads, and ID and FaultCollectorIp edit
 * that copy. The LogicInputStateChanged event creates a callback aggregator for the first
 * subscriber, and ReportReceived turns this unit's button reports into event calls.
 */
using System;
using System.Linq;

using System.Threading.Tasks;

using System.Net;

using Evvofen.ObvoRa.Services.Contracts.Lir;
using Evvofen.ObvoRa.Services.Helpers;

using Evvofen.ObvoRa.Logging;

using Evvofen.Garrinor;

using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.AnnouncementManager;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.ButtonActivity;
using Evvofen.Garrinor.Messages.Objects.Reporter;

namespace Evvofen.ObvoRa.Devices
{
    public class Lir1200 : Abstract.IednetDevice, IVirtualDevice
    {
        /// <summary>
        /// Each instance has its own aggregator. Removing the last handler disposes it.
        /// </summary>
        private GarrinorCallbackAggregator _aggregator;

        /// <summary>
        /// Used for configuration calls only; either constructor sets it.
        /// </summary>
        private readonly ILirService _serviceclient;
        /// <summary>
        /// Starts as an empty config, so ID reads its default until GetConfig is called.
        /// </summary>
        private LirConfigData _configdata = new LirConfigData();

        public Lir1200(string ip, int port)
        {
            // Only this constructor sets IP. With the client constructor, IP must be set before
            // any Garrinor request, since those requests call IP.ToString().
            IP = IPAddress.Parse(ip);
            _serviceclient = ClientFactory.CreateClient<LirClient, ILirService>(ip, port);
        }

        public Lir1200(ILirService client)
        {
            _serviceclient = client;
        }

        public uint ID
        {
            get
            {
                return _configdata.DeviceId;
            }
            set
            {
                _configdata.DeviceId = value;
            }
        }

        public IPEndPoint FaultCollectorIp
        {
            get
            {
                var parts = _configdata.FaultCollectorIp.Split(':');

                if (parts.Length == 2)
                {
                    return new IPEndPoint(IPAddress.Parse(parts[0]), int.Parse(parts[1]));
                }

                // this should never happen but if it does default to port 8088.
                return new IPEndPoint(IPAddress.Parse(parts[0]), 8088);
            }
            set
            {
                // Written back in the same address:port form that the getter splits; the change
                // stays in the local copy until Save.
                _configdata.FaultCollectorIp = value.Address + ":" + value.Port;
            }
        }

        public override SystemTypes SystemTypeID
        {
            get
            {
                return SystemTypes.Lir1012;
            }
        }


        // This virtual device ID is just the local UniqueID from the persistent config.
        int IVirtualDevice.UniqueID
        {
            get
            {
                // The uint ID and the int UniqueID are converted by plain casts in both
                // directions.
                return (int)ID;
            }

            set
            {
                ID = (uint)value;
            }
        }

        public void SubscribeToButtonActivityReports()
        {
            // A null reply from Send is treated as a timeout, and a reply with a nonzero
            // StatusCode means the unit refused the request.
            var response = new SubscribeToReports { ReportsToSubscribeTo = Reports.ButtonActivity }.Send(IP.ToString(), this) ?? throw new TimeoutException();

            if (response.StatusCode != 0)
            {
                throw new Exception("Subscribe to reports request was NACKed");
            }
        }

        public void UnsubscribeToButtonActivityReports()
        {
            // Follows the same rules as subscribing: a null reply throws TimeoutException, and a
            // nonzero StatusCode throws.
            var response = new UnsubscribeToReports { ReportsToUnsubscribeFrom = Reports.ButtonActivity }.Send(IP.ToString(), this) ?? throw new TimeoutException();

            if (response.StatusCode != 0)
            {
                throw new Exception("Subscribe to reports request was NACKed");
            }
        }

        public virtual bool[] GetButtonStates()
        {
            // One request returns all pushed buttons at once, with button numbers starting at 1.
            var response = new DigitalDeviceInputStatusRequest().Send(IP.ToString(), this);

            var data = new bool[8];
            for (var i = 0; i < 8; i++)
            {
                // Index i is true when button i + 1 is listed as pushed. For example, pushed
                // buttons {1, 3} give true at indexes 0 and 2, and a null reply leaves all eight
                // false.
                data[i] = response == null ? false : response.PushedButtons.Contains((byte)(i + 1));
            }

            return data;
        }

        /// <summary>
        /// Backing delegate for the event. Null means there are no subscribers, which the accessors
        /// test to decide when to attach and detach ReportReceived.
        /// </summary>
        EventHandler<LogicInputStateChangedEventArgs> _logicInputStateChanged = null;

        public virtual event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
        {
            add
            {
                try
                {
                    // ReportReceived is registered only on the first subscription, so each report
                    // is handled once however many handlers are attached.
                    if (_logicInputStateChanged == null)
                    {
                        if (_aggregator == null)
                        {
                            // Created only when needed, over the shared GarriNorServiceTalker
                            // instance.
                            _aggregator = new GarrinorCallbackAggregator(GarriNorServiceTalker.Instance);
                        }

                        _aggregator.AddHandler<ReportMessage<ButtonActivity>>(ReportReceived);
                    }

                    _logicInputStateChanged += value;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    // If setting up the aggregator failed, the handler is removed again, leaving
                    // the caller unsubscribed; the exception is only logged.
                    _logicInputStateChanged -= value;
                }
            }
            remove
            {
                try
                {
                    _logicInputStateChanged -= value;
                    // When the last subscriber leaves, the handler is unregistered and the
                    // aggregator is disposed.
                    if (_logicInputStateChanged == null && _aggregator != null)
                    {
                        _aggregator.RemoveHandler<ReportMessage<ButtonActivity>>(ReportReceived);

                        _aggregator.Dispose();
                        _aggregator = null;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// The event flag is true for a press and false for any other action, and the button ID is
        /// passed through unchanged.
        /// </summary>
        private void ReportReceived(string ip, ReportMessage<ButtonActivity> msg)
        {
            // Only reports from this unit's own IP are raised; reports from other units are ignored.
            if (ip == IP?.ToString())
                _logicInputStateChanged?.Invoke(this, new LogicInputStateChangedEventArgs(msg.Report.ButtonID, (msg.Report.Action == ButtonAction.Press)));
        }

        public virtual bool[] GetRelayStates()
        {
            var data = new bool[8];
            for (byte i = 0; i < 8; i++)
            {
                // Each relay, numbered 1 to 8, is queried separately, giving eight round trips. A
                // relay counts as on when its ActionID is above 0, and a missing reply counts as
                // off.
                var response = new RelayStatusRequest { RelayNumber = (byte)(i + 1) }.Send(IP.ToString(), this);
                data[i] = (response?.ActionID ?? 0) > 0;
            }


            return data;
        }

        public override Task SetIPAsync(IPAddress ip)
        {
            return Task.CompletedTask;
        }

        public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask)
        {
            return Task.CompletedTask;
        }

        public override Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway)
        {
            // Forwards to the two-argument overload, which does nothing, so the gateway given here
            // is not stored.
            return SetIPAsync(ip, subnetMask);
        }

        public override Task SetSubnetMaskAsync(IPAddress subnetMask)
        {
            return Task.CompletedTask;
        }

        public override Task<IPAddress> GetSubnetMaskAsync()
        {
            // Subnet masks are not tracked for this unit, so the result is always null.
            return Task.FromResult<IPAddress>(null);
        }

        public override Task<string> GetMacAsync()
        {
            return Task.FromResult(Mac);
        }

        public override Task<string> GetLocationAsync()
        {
            return Task.FromResult(Location);
        }

        public override Task<string> GetNameAsync()
        {
            return Task.FromResult(Name);
        }

        public override Task SetLocationAsync(string location)
        {
            // Location and Name stay on this object; Save uploads only _configdata, which these
            // setters do not touch.
            Location = location;
            return Task.CompletedTask;
        }

        public override Task SetNameAsync(string name)
        {
            Name = name;
            return Task.CompletedTask;
        }

        public void Save()
        {
            // Uploads the whole local LirConfigData, including any edits made through ID or
            // FaultCollectorIp.
            _serviceclient.UpdateConfig(_configdata);
        }

        public void GetConfig()
        {
            // Replaces the local copy outright, discarding unsaved edits to ID or
            // FaultCollectorIp.
            _configdata = _serviceclient.GetConfig();
        }

        public override Task<bool> VerifyDeviceTypeAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // A successful config read is the whole test. Its result is discarded, so
                    // _configdata is left unchanged, and any exception yields false.
                    _serviceclient.GetConfig();
                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }

        public override Task SetGatewayAsync(IPAddress gateway)
        {
            // Kept on this object only; it is not part of the config that Save uploads.
            Gateway = gateway;
            return Task.CompletedTask;
        }

        public override Task<IPAddress> GetGatewayAsync()
        {
            return Task.FromResult(Gateway);
        }
    }
}
