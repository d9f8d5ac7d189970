/*
 * Parses the reply for object 0x1000, message 0x8027, into raw bitmap bytes and a map from 1-based
 * bit number to on/off. Only SetFields is overridden, so writing uses ResponseBase.
 */
using System;
using System.Collections.Generic;

namespace Evvofen.Garrinor.Messages.Objects.AnnouncementManager
{
    public sealed class DigitalDeviceInputStatusRequestResponse : ResponseBase
    {
        public override ushort ObjectID => 0x1000;

        public override ushort MessageID => 0x8027;

        public byte[] PushedButtons { get; private set; }
        public Dictionary<int, bool> States { get; set; }

        #region Interface Implementations
        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            if (fields.Length >= 2)
            {
                // Byte 1 counts the bitmap bytes, clamped to how many are present. For example,
                // [s, 3, 0x05, 0x00] gives 2 bytes and keys 1–16, with keys 1 and 3 true. A buffer
                // under 2 bytes leaves both properties as they were.
                byte buttonsCount = (byte)Math.Min(fields[1], fields.Length - 2);
                States = new Dictionary<int, bool>();

                PushedButtons = new byte[buttonsCount];
                for (var i = 0; i < buttonsCount; i++)
                {
                    for (var j = 0; j < 8; j++)
                    { States.Add((i * 8) + j + 1, ((fields[i + 2] >> j) & 0x1) != 0); }
                    PushedButtons[i] = fields[i + 2];
                }
            }
        }
        #endregion
    }
}
