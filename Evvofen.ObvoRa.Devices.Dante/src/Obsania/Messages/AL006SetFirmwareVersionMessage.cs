/*
 * Writes an amplifier firmware version through the firmware-storage base message. It sends the
 * storage type, the function, the four version parts and a closing zero byte.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{
    internal class AL006SetFirmwareVersionMessage : AL006ControlFirmwareStorageMessage
    {
        internal AL006SetFirmwareVersionMessage(System.Version version) : base(AccHeader.ACC_HEADER_WRITE, AccFirmwareStorageType.Amplifier, AccFirmwareStorageFunction.Version)
        {
            Version = version;
        }

        public System.Version Version { get; }

        protected override ushort PayloadSize => 13;
        protected override byte[] BuildPayload()
        {
            var data = new List<byte>
            {
                (byte)StorageType,
                (byte)Function,
                byte.Parse(Version.Major.ToString(), System.Globalization.NumberStyles.HexNumber),
                byte.Parse(Version.Minor.ToString(),System.Globalization.NumberStyles.HexNumber),
                byte.Parse(Version.Build.ToString(),System.Globalization.NumberStyles.HexNumber),
                byte.Parse(Version.Revision.ToString(),System.Globalization.NumberStyles.HexNumber),
                0
            };
            return data.ToArray();
        }
    }
}
