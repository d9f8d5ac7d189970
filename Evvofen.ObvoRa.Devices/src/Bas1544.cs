/*
 * Drives a Bas1544 by opening a new TCP connection to port 80 for each change and sending a
 * one-line HTTP GET command. It keeps the last sent relay and closure settings locally. Getters
 * call RefreshAsync first and then return the cached value, and ApplyProperties takes the closure
 * setting from the "Closure" property. A change to the closure setting raises a reboot-required
 * notice.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
    public class Bas1544 : NetconDevice
    {
        public override SystemTypes SystemTypeID { get { return SystemTypes.Bas1544; } }

        public Bas1544()
            : base()
        {
            // Four relays; callers number them 1 to 4, stored at index relayNumber - 1.
            this.RelayEnabled = new bool[4];
        }

        public bool ClosureEnabled { get; set; }

        public bool[] RelayEnabled { get; }

        /// <summary>
        /// Runs on the thread pool because Connect and Write block; relay 2 on sends GET
        /// /cmd?Relay2=On. The array is updated after the write, so relayNumber 0 or above 4 still
        /// sends the request and then faults the task with IndexOutOfRangeException.
        /// </summary>
        public Task SetRelayEnabledAsync(UInt16 relayNumber, bool relayEnabled)
        {
            return Task.Run(() =>
            {
                using (var deviceCmmandReciveStream = new TcpClient())
                {
                    deviceCmmandReciveStream.Connect(this.IP.ToString(), 80);
                    using (var sendStream = deviceCmmandReciveStream.GetStream())
                    {
                        var sendStreamMessageBuilder = new StringBuilder();
                        // The request line and headers are joined with CRLF, and no
                        // response is read.
                        sendStreamMessageBuilder.Append($"GET /cmd?Relay{relayNumber}={(relayEnabled ? "On" : "Off")} HTTP/1.1\r\n" +
                                                        $"Host: {this.IP}\r\n" +
                                                        "Cache-Control: no-cache\r\n\r\n");
                        var sendStreamMessageBytes = Encoding.UTF8.GetBytes(sendStreamMessageBuilder.ToString());
                        sendStream.Write(sendStreamMessageBytes, 0, sendStreamMessageBytes.Length);
                        this.RelayEnabled[relayNumber - 1] = relayEnabled;
                    }
                }
            });
        }

        /// <summary>
        /// Refreshes from the device and then reads the cached entry at relayNumber - 1, so the
        /// same 1-to-4 range applies.
        /// </summary>
        public async Task<bool> GetRelayEnabledAsync(UInt16 relayNumber)
        {
            await this.RefreshAsync().ConfigureAwait(continueOnCapturedContext: false);

            return this.RelayEnabled[relayNumber - 1];
        }

        /// <summary>
        /// Sends UseClosure=On or Off over a new connection, in the same way as the relay command.
        /// </summary>
        public Task SetClosureEnabledAsync(bool closureEnabled)
        {
            return Task.Run(() =>
            {
                using (var deviceCmmandReciveStream = new TcpClient())
                {
                    deviceCmmandReciveStream.Connect(this.IP.ToString(), 80);
                    using (var sendStream = deviceCmmandReciveStream.GetStream())
                    {
                        var sendStreamMessageBuilder = new StringBuilder();
                        sendStreamMessageBuilder.Append($"GET /cmd?UseClosure={(closureEnabled ? "On" : "Off")} HTTP/1.1\r\n" +
                                                        $"Host: {this.IP}\r\n" +
                                                        "Cache-Control: no-cache\r\n\r\n");
                        var sendStreamMessageBytes = Encoding.UTF8.GetBytes(sendStreamMessageBuilder.ToString());
                        sendStream.Write(sendStreamMessageBytes, 0, sendStreamMessageBytes.Length);
                        // Only a change from the cached value updates ClosureEnabled and raises
                        // the reboot notice; sending the current setting again raises nothing.
                        if (this.ClosureEnabled != closureEnabled)
                        {
                            this.ClosureEnabled = closureEnabled;
                            this.OnRebootRequired("Settings don't take effect until BAS is rebooted");
                            this.OnRebootRequired("Settings don't take effect until BAS is rebooted");
                        }
                    }
                }
            });
        }

        public async Task<bool> GetClosureEnabledAsync()
        {
            await this.RefreshAsync().ConfigureAwait(continueOnCapturedContext: false);

            return this.ClosureEnabled;
        }

        /// <summary>
        /// The null check follows the base call, which receives the dictionary by ref. Any Closure
        /// value other than the exact text Enabled, compared case-sensitively, sets ClosureEnabled
        /// to false; a missing key leaves it unchanged.
        /// </summary>
        protected override void ApplyProperties(ref System.Collections.Generic.Dictionary<string, object> properties)
        {
            base.ApplyProperties(ref properties);

            if (properties == null)
            {
                return;
            }

            if (properties.ContainsKey("Closure"))
            {
                this.ClosureEnabled = properties["Closure"].ToString() == "Enabled";
            }
        }
    }
}
