using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.Garrinor.Messages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// MS-524 telephone station device.
    /// </summary>
    public class MS524 : CobranetDevice<CobranetMib>, IIednetDevice, IMicStation, IControllerGroupMember, II24Destination
    {
        /// <summary>
        /// Unique ID of the manufacturer
        /// </summary>
        public const int ManufacturerID = 22;
        /// <summary>
        /// Unique ID of the product
        /// </summary>
        public const int ProductID = 4;

        /// <summary>
        /// TIM, Titan or I24Device
        /// </summary>
        public SystemTypes SystemTypeID => SystemTypes.Mic524;

        /// <summary>
        /// Firmware version of device
        /// </summary>
        public Version FirmwareVersion { get; set; }

        public ushort DeviceHandle { get; set; } = 32752;

        /// <summary>
        /// The similar CobraCad card type.
        /// </summary>
        public override CobranetModule CobranetModule { get; } = CobranetModule.CM2;

        /// <summary>
        /// Creates a new MS-524 device.
        /// </summary>
        public MS524()
        {
            // The device exposes exactly one Cobranet transmitter, numbered from 1 rather than 0.
            var items = new List<SnmpCobranetTransmitter>();
            for (int i = 0; i < 1; i++)
            {
                items.Add(new SnmpCobranetTransmitter(this, i + 1));
            }
            transmitters = items;
        }

        /// <summary>
        /// Gets the device version info
        /// </summary>
        /// <returns></returns>
        public override Task<DeviceVersion> GetVersionAsync()
        {
            // Returns the cached Version value; no request is made to the device.
            return Task.FromResult(Version);
        }

        /// <summary>
        /// Returns the name of the device type
        /// </summary>
        public override string ToString()
        {
            return "MS524";
        }

        /// <summary>
        /// Sends a network status request and parses the mic and group numbers out of the reply's
        /// computer name. A null reply is treated as a timeout and faults the returned task.
        /// </summary>
        public Task GetMicAndGroupNumberAsync()
        {
            return Task.Run(() =>
            {
                // Create a Status Message
                RequestNetworkStatusResponse response = new RequestNetworkStatus().Send(IP.ToString(), this);

                if (response != null)
                {
                    Parse524MicStatusMessage(response.ComputerName);
                }
                else
                {
                    throw new TimeoutException($"Error getting mic and group number for device {IP} timeout");
                }
            });
        }
        /// <summary>
        /// Gets the JPS-3 mic number.
        /// </summary>
        public async Task<ushort> GetMicNumberAsync()
        {
            // Refreshes both numbers from the device before returning, so every call costs one
            // network status round trip.
            await GetMicAndGroupNumberAsync().ConfigureAwait(false);
            return MicNumber;
        }

        /// <summary>
        /// This model's mic number is read from the device and cannot be set here; the call
        /// completes without doing anything.
        /// </summary>
        Task IMicStation.SetMicNumberAsync(ushort micNumber)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gets the JPS-3 group number, from 0-254.
        /// </summary>
        public async Task<byte> GetGroupNumberAsync()
        {
            await GetMicAndGroupNumberAsync().ConfigureAwait(false);
            return GroupNumber;
        }

        /// <summary>
        /// The group number is read only; setting it completes without doing anything.
        /// </summary>
        Task IControllerGroupMember.SetGroupNumberAsync(byte groupNumber)
        {
            return Task.CompletedTask;
        }

        private void Parse524MicStatusMessage(string message)
        {
            // Adding 7 skips "NUMBER ". If the text is missing, IndexOf returns -1 and startIndex
            // becomes 6, so the "> 7" test falls back to 0. The mic number runs up to the first
            // comma, so "Mic Number 12, Group 3" gives 12.
            int startIndex = message.ToUpper().IndexOf("NUMBER ", StringComparison.Ordinal) + 7;
            int micNumber = startIndex > 7 ? Convert.ToInt32(message.Substring(startIndex, message.IndexOf(',') - startIndex)) : 0;

            // Same pattern: -1 + 6 = 5 fails the "> 6" test. The group number runs to the end of
            // the string, so "..., Group 3" gives 3.
            int groupIndex = message.ToUpper().IndexOf("GROUP ", StringComparison.Ordinal) + 6;
            int groupNumber = groupIndex > 6 ? Convert.ToInt32(message.Substring(groupIndex, message.Length - groupIndex)) : 0;

            // The casts truncate silently: a parsed group of 300 is stored as 44, and a mic number
            // above 65535 wraps around.
            GroupNumber = (byte)groupNumber;
            MicNumber = (ushort)micNumber;
        }

        public ushort MicNumber { get; set; } = 0;

        public byte GroupNumber { get; set; } = 0;

        /// <summary>
        /// The device handle is not pushed to the device; only the local DeviceHandle property
        /// holds it.
        /// </summary>
        Task II24Destination.SetDeviceHandleAsync(ushort handle)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Verifies that the remote device type matches this device type by retrieving the remote MIB's ManufacturerID and ProductID and checking it against the predetermined class const values
        /// </summary>
        public override async Task<bool> VerifyDeviceTypeAsync()
        {

            // Both IDs are read from the remote MIB, and the device matches only when both equal
            // the class constants 22 and 4.
            int mfgid = (int)(await Mib.ManufacturerID.GetAsync().ConfigureAwait(false)),
                prodid = (int)(await Mib.ProductID.GetAsync().ConfigureAwait(false));
            return (mfgid == ManufacturerID && prodid == ProductID);
        }
    }
}
