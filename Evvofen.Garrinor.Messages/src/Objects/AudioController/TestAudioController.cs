using System;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    /// <summary>
    /// Test sub system for a specific EVVOFEN device
    /// </summary>
    public sealed class TestAudioController : GarrinorMessageBase<GenericResponse>
    {
        /// <summary>
        /// Sub system to test as part of the test.  Look at device manual for number descriptions if applicable
        /// </summary>
        public ushort SubsystemToTest { get; set; }

        /// <summary>
        /// Ignore the <see cref="SubsystemToTest"/> field and test all devices on the unit.
        /// </summary>
        public bool RunSystemSet { get; set; }

        /// <summary>
        /// Only the low byte of SubsystemToTest is sent, and bit 0x80 of that byte marks the
        /// test-all request.
        /// </summary>
        public override byte[] GetFields()
        {
            var results = new byte[] {(byte)SubsystemToTest};
            // set the first bit
            if (RunSystemSet)
            {
                results[0] |= 0x80;     // set the msb
            }
            return results;
        }

        /// <summary>
        /// Decodes the single byte that GetFields writes. The
        /// flag is read from bit 0x80 of the value.
        /// </summary>
        public override void SetFields(byte[] fields)
        {
            if (fields != null && fields.Length >= 1)
            {
                SubsystemToTest = fields[0];
                RunSystemSet = (SubsystemToTest & 0x80) != 0;
            }
        }

        public override ushort ObjectID
        {
            get { return 0x1100; } // 4352
        }

        public override ushort MessageID
        {
            get { return 0x0100; }
        }
    }
}
