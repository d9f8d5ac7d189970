/*
 * Models a logic input module with 16 inputs, or 32 when the expansion board is enabled.
 * GetLogicInputStatesAsync polls the device for all input states. The LogicInputStateChanged event
 * hooks the shared GarriNorServiceTalker message stream and subscribes to button activity reports
 * while at least one handler is attached. Incoming reports update the cached State of the matching
 * channel from Inputs and raise the event only on a change. The expansion flag comes from the
 * device's properties and can be changed with a plain HTTP request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Inputs;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.AnnouncementManager;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor.Messages.Objects.Reporter;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// EVVOFEN_NET Logic Input Module
    /// </summary>
    public class LI1516 : NetconDevice, IInputDevice<ILogicInputChannel>
    {
        #region Properties

        /// <summary>
        /// Whether the logic expansion board is used.  Requires a reboot to take effect.
        /// </summary>
        public bool HasExpansion { get; set; }

        #endregion
         
        #region IDevice
        
        /// <summary>
        /// Allows an LI1516 device to automatically be identified.
        /// </summary>
        public override SystemTypes SystemTypeID => SystemTypes.LI1516;

        #endregion

        /// <summary>
        /// Set whether or not the expansion board will be used.
        /// </summary>
        public void SetHasExpansion(bool hasExpansion)
        {
            // Blocking call: opens a TCP connection to port 80 and writes a raw HTTP GET. The
            // response is never read, so the request is only known to have been sent.
            using (TcpClient tcpClient = new TcpClient())
            {
                tcpClient.Connect(IP.ToString(), 80);
                using (var stream = tcpClient.GetStream())
                {
                    var data = Encoding.UTF8.GetBytes(string.Format(
                        "GET /cmd?UseExpansion={0} HTTP/1.1\r\nHost: {1}\r\nCache-Control: no-cache\r\n\r\n",
                        hasExpansion ? "On" : "Off", IP));
                    stream.Write(data, 0, data.Length);

                    // The cached flag and the reboot notice change only when the value differs, so
                    // repeating the same setting raises no notice.
                    if (HasExpansion != hasExpansion)
                    {
                        HasExpansion = hasExpansion;
                        OnRebootRequired("Settings don't take effect until LI is rebooted");
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether or not the expansion board will be used.
        /// </summary>
        public async Task<bool> GetHasExpansionAsync()
        {
            // Refreshes first so that HasExpansion reflects what ApplyProperties last read from
            // the device.
            await RefreshAsync()
                .ConfigureAwait(false);
            return HasExpansion;
        }

        /// <summary>
        /// Backing delegate; null means no listeners, which decides when to subscribe to or
        /// unsubscribe from device reports.
        /// </summary>
        private EventHandler<LogicInputStateChangedEventArgs> logicInputStateChanged;

        /// <summary>
        /// Notifies listeners any time a logic input is toggled on or off
        /// </summary>
        public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
        {
            add
            {
                // listenerLock serialises add and remove, so the null check and the subscription
                // stay consistent when handlers attach from several threads.
                lock (listenerLock)
                {
                    try
                    {
                        bool subscribe = false;
                        if (logicInputStateChanged == null)
                        {
                            // Only the first handler hooks the shared message stream, so
                            // IBase_MessageReceived is attached once per device however many
                            // listeners there are.
                            GarriNorServiceTalker.Instance.MessageReceived +=
                                IBase_MessageReceived;
                            subscribe = true;
                        }

                        logicInputStateChanged += value;

                        if (subscribe)
                        {
                            // SendAsync is not awaited, so the subscription request runs in the
                            // background and its failure is not seen here.
                            new SubscribeToReports()
                            {
                                ReportsToSubscribeTo = Reports.ButtonActivity
                            }.SendAsync(IP.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                        // Undoes the add so that a failed subscription does not leave the handler
                        // registered.
                        logicInputStateChanged -= value;
                    }
                }
            }
            remove
            {
                lock (listenerLock)
                {
                    try
                    {
                        logicInputStateChanged -= value;

                        // Once the last handler is removed, both the message hook and the device
                        // report subscription are dropped.
                        if (logicInputStateChanged == null)
                        {
                            GarriNorServiceTalker.Instance.MessageReceived -=
                                IBase_MessageReceived;

                            new UnsubscribeToReports()
                            {
                                ReportsToUnsubscribeFrom = Reports.ButtonActivity
                            }.SendAsync(IP.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                    }
                }
            }
        }

        public Task<Dictionary<int, bool>> GetLogicInputStatesAsync()
        {
            // Use Task.Run to make this asynchronous since Talker.Send is synchronous
            return Task.Run(() =>
            {
                // Sends the request through the talker. The result maps input numbers to on/off
                // states, and each channel's GetLogicInputStateAsync indexes into it.
                var response = new DigitalDeviceInputStatusRequest(false).Send(IP.ToString(), this);
                return response.States;
            });
        }

        /// <summary>
        /// Guards logicInputStateChanged and the device report subscription.
        /// </summary>
        private readonly object listenerLock = new object();

        private void IBase_MessageReceived(string ip, ResponseMessage message)
        {
            // Accepts only messages from this device's IP with object 0x4200, message 1 and report
            // kind 8; all other traffic on the shared stream is ignored.
            if (ip == IP.ToString() && message.ObjectID == 0x4200 &&
                message.MessageID == 1 &&
                message.Fields[1] == 8)
            {
                // Field 0 holds the report length and field 1 the report kind; field 2 holds the
                // on/off state and field 3 the input number.
                var newState = message.Fields[2] == 0x50;
                var inputNumber = message.Fields[3];

                // The cached channel state suppresses repeats, so a report that restates the
                // current state raises no event.
                if (this[inputNumber].State != newState)
                {
                    this[inputNumber].State = newState;
                    logicInputStateChanged?.Invoke(this, new LogicInputStateChangedEventArgs(inputNumber, newState));
                }
            }
        }

        protected override void ApplyProperties(ref Dictionary<string, object> properties)
        {
            base.ApplyProperties(ref properties);

            if (properties == null)
            {
                return;
            }

            // Indicates whether the module is an LI 16/32
            if (properties.ContainsKey("Expansion Board"))
            {
                // Any value other than the exact text Enabled turns the flag off; a missing key
                // leaves it unchanged.
                HasExpansion = properties["Expansion Board"].ToString() == "Enabled";
            }
        }

        /// <summary>
        /// Channel cache built lazily by Inputs. Channel objects are reused, so their cached State
        /// survives between reads.
        /// </summary>
        private readonly List<ILogicInputChannel> _inputs = new List<ILogicInputChannel>();

        #region IInputDevice

        /// <summary>
        /// Channel view over one input: State is a cache updated by the owner's message handler,
        /// while GetLogicInputStateAsync asks the device.
        /// </summary>
        private sealed class LI1516LogicInputChannel : ILogicInputChannel
        {
            private readonly LI1516 _owner;

            public LI1516LogicInputChannel(LI1516 owner, int inputNumber)
            {
                _owner = owner;
                InputNumber = inputNumber;
            }

            public bool State { get; set; }

            public int InputNumber { get; }
            /// <summary>
            /// Forwards to the owner's event, so a handler added through any channel receives
            /// changes for every input, not only this one.
            /// </summary>
            public event EventHandler<LogicInputStateChangedEventArgs> LogicInputStateChanged
            {
                add => _owner.LogicInputStateChanged += value;
                remove => _owner.LogicInputStateChanged -= value;
            }

            public async Task<bool> GetLogicInputStateAsync()
            {
                var states = await _owner.GetLogicInputStatesAsync()
                                         .ConfigureAwait(false);
                // Polls every input and picks this channel's number out of the returned states.
                return states[InputNumber];
            }
        }

        public IEnumerable<ILogicInputChannel> Inputs
        {
            get
            {
                // The first read creates inputs 1 to 16.
                if (_inputs.Count == 0)
                {
                    for (var i = 0; i < 16; i++)
                    {
                        _inputs.Add(new LI1516LogicInputChannel(this, i + 1));
                    }
                }

                // Without expansion, channels above 16 are dropped; enabling and then disabling
                // expansion takes the list from 32 back to 16.
                if (HasExpansion == false)
                {
                    _inputs.RemoveAll(a => a.InputNumber > 16);
                }
                else if (_inputs.Count < 32)
                {
                    // Adds whichever numbers from 16 to 32 are missing. 16 always exists by now,
                    // so this fills 17 to 32 and brings the count to 32.
                    for (var i = 16; i <= 32; i++)
                    {
                        // Skips a number that some channel already has.
                        if (!_inputs.All(a => a.InputNumber != i))
                        {
                            continue;
                        }

                        _inputs.Add(new LI1516LogicInputChannel(this, i));
                    }
                }

                // Returns the cached list itself, not a copy.
                return _inputs;
            }
        }

        /// <summary>
        /// Pass in the input number to get the state of an input.
        /// </summary>
        /// <param name="inputNumber">The input to get the state of.</param>
        /// <returns>True = On(closed), False = Off(open)</returns>
        public ILogicInputChannel this[int inputNumber] => Inputs.FirstOrDefault(a => a.InputNumber == inputNumber);

        #endregion
    }
}
