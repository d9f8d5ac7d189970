/*
 * Defines a single-channel sound-masking amplifier that has one Dante input, named after the Dante
 * device, and one masking output numbered 1. It supplies speaker-file data and patch settings to
 * its base class through two overrides.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    /// <summary>
    /// Sound-masking amplifier built on ObsaniaAmp rather than ObsaniaAmpU, and it takes no IP address.
    /// </summary>
    public class AL003M : ObsaniaAmp<ObsaniaAmpInputChannel, ObsaniaAmpMaskingChannel>
    {
        public AL003M(string danteServicePath, string danteName, string vendor)
            : base(danteServicePath, danteName, vendor)
        {
            Inputs = new ObsaniaAmpInputChannel[] { new ObsaniaAmpInputChannel(this, danteName) };
            Channels = new ObsaniaAmpMaskingChannel[] { new ObsaniaAmpMaskingChannel(this, 1) };
        }

        public override System.Collections.Generic.IEnumerable<ObsaniaAmpMaskingChannel> Channels { get; }

        public override System.Collections.Generic.IEnumerable<ObsaniaAmpInputChannel> Inputs { get; }

        protected override byte[] GetSpeakerFile()
        {

            // This always throws, so any base-class path that requests the speaker file fails for
            // this model.
            throw new InvalidOperationException("AL003M card hasn't been factory certified yet");
        }

        protected override Dictionary<Types.AccParameter, byte> GetPatchBytes()
        {
            // No patch parameters are supplied, so the dictionary is empty.
            return new Dictionary<AccParameter, byte>();
        }
    }
}
