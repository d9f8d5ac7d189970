/*
 * Models a network console device as an in-memory record: its address, identity and status live in
 * settable properties, and the asynchronous getters required by the device interfaces wrap those
 * property values in already-completed tasks, so awaiting them never waits on the network. Callers
 * fill in the remaining properties after construction. The configuration address is derived from
 * the current IP each time it is read.
 */
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.IPX {
    public class IPConsole : IDevice, ISerialNumberIdentifiable, IModelDistinguishable, IWebConfigurable {
        public IPAddress IP { get; set; }
        public IPAddress SubnetMask { get; set; }
        public IPAddress Gateway { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string Mac { get; set; }
        public bool IsOnline { get; set; }
        public DateTime LastResponse { get; set; }
        public DateTime LastChange { get; set; }

        public DeviceVersion Version { get; set; }

        public event EventHandler<CameOnlineEventArgs> CameOnline;
        public event EventHandler<CameOfflineEventArgs> CameOffline;
        public event EventHandler<RebootRequiredEventArgs> RebootRequired;
        public event EventHandler<IPChangedEventArgs> IPAddressChanged;

        /// <summary>
        /// Only the address and MAC are set here; the other strings and addresses stay null,
        /// IsOnline stays false and the timestamps stay at DateTime.MinValue until assigned.
        /// </summary>
        public IPConsole(IPAddress ipAddress, string macAddress) { 
            IP = ipAddress;
            Mac = macAddress;
        }

        /// <summary>
        /// Returns a completed task holding whatever Gateway holds at call time, which is null if
        /// it was never assigned.
        /// </summary>
        public Task<IPAddress> GetGatewayAsync() {
            return Task.FromResult(Gateway);
        }

        public Task<string> GetLocationAsync() {
            return Task.FromResult(Location);
        }

        public Task<string> GetMacAsync() {
            return Task.FromResult(Mac);
        }

        public Task<string> GetNameAsync() {
            return Task.FromResult(Name);
        }

        public Task<IPAddress> GetSubnetMaskAsync() {
            return Task.FromResult(SubnetMask);
        }

        public Task<DeviceVersion> GetVersionAsync() {
            return Task.FromResult(Version);
        }

        public Task ResetAsync() {
            return Task.CompletedTask;
        }

        public Task SetGatewayAsync(IPAddress gateway) {
            return Task.CompletedTask;
        }

        public Task SetIPAsync(IPAddress ip) {
            return Task.CompletedTask;
        }

        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask) {
            return Task.CompletedTask;
        }

        public Task SetIPAsync(IPAddress ip, IPAddress subnetMask, IPAddress gateway) {
            return Task.CompletedTask;

        }

        public Task SetLocationAsync(string location) {
            return Task.CompletedTask;
        }

        public Task SetNameAsync(string name) {
            return Task.CompletedTask;
        }

        public Task SetSubnetMaskAsync(IPAddress subnetMask) {
            return Task.CompletedTask;
        }

        public Task<bool> VerifyDeviceTypeAsync() {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Like the other getters, this reads a property, so it reflects the last value assigned
        /// rather than asking the device.
        /// </summary>
        public Task<string> GetSerialNumberAsync() {
            return Task.FromResult(SerialNumber);
        }

        public Task<string> GetModelAsync() {
            return Task.FromResult(Model);
        }

        public string SerialNumber { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// The iterator yields one model string and is re-created on every read of the property.
        /// </summary>
        public IEnumerable<string> ValidModels {
            get {
                yield return "IP-CONSOLE-GH";
            }
        }
        public Uri ConfigurationUri => new Uri($"http://{IP}");
    }
}
