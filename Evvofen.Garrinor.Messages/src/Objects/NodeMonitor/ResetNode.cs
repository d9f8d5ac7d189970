/*
 * Node reset command for object 0x0100, message 0x000A, with a GenericResponse reply. It holds one
 * command byte and a reset time as eight ASCII characters, nine bytes in all.
 */
using System;
using System.Globalization;

namespace Evvofen.Garrinor.Messages.Objects.NodeMonitor
{
    public sealed class ResetNode : GarrinorMessageBase<GenericResponse>
    {
        public enum NodeResetCommands : int
        {
            ChangeAutoRebootTime = 0x01,
            DisableAutomaticRebooting = 0x02,
            ForceHardReboot = 0x03
        }

        public NodeResetCommands NodeResetCommand { get; set; }

        public TimeSpan ResetTime { get; set; }

        public override byte[] GetFields()
        {
            var b = new byte[9];
            b[0] = (byte)NodeResetCommand;
            var dtStr = ResetTime.Hours.ToString("D2") + ":" + ResetTime.Minutes.ToString("D2") + ":" + ResetTime.Seconds.ToString("D2");
            // Copies exactly the eight characters of HH:mm:ss into bytes 1 to 8, after the command
            // byte.
            System.Text.Encoding.ASCII.GetBytes(dtStr, 0, 8, b, 1);
            return b;
        }

        public override void SetFields(byte[] fields)
        {
            if (fields == null || fields.Length == 0)
                return;
            // The command is taken from the first byte even if no time follows; the time needs
            // nine bytes.
            NodeResetCommand = (NodeResetCommands)fields[0];
            if (fields.Length >= 9)
            {
                var timeStr = System.Text.Encoding.ASCII.GetString(fields, 1, 8);
                ResetTime = TimeSpan.Parse(timeStr, CultureInfo.InvariantCulture);
            }
        }

        public override ushort ObjectID => 0x0100;

        public override ushort MessageID => 0x000A;
    }
}
