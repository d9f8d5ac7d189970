/*
 * Describes an amplifier model with one input channel and one output channel of the masking type.
 * That channel type adds soundmasking level, mute and EQ control on top of the primary-channel
 * behaviour inherited from ObsaniaAmpPrimaryChannel.
 */
using Evvofen.ObvoRa.Devices.Configuration;

using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Speaker_Files;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class DaPm8Gd : ObsaniaAmp<ObsaniaAmpInputChannel, ObsaniaAmpMaskingChannel>
{
    public DaPm8Gd(string danteServicePath, string danteName, string vendor) : base(danteServicePath, danteName, vendor)
    {
        Inputs = new[] { new ObsaniaAmpInputChannel(this, danteName) };
        Channels = new[] { new ObsaniaAmpMaskingChannel(this, 1) };
    }

    public override IEnumerable<ObsaniaAmpMaskingChannel> Channels { get; }

    public override IEnumerable<ObsaniaAmpInputChannel> Inputs { get; }

    protected override byte[] GetSpeakerFile() => ObsaniaSpeakerFiles.DA_PM8GD_Speaker_V1_0;

    /// <summary>
    /// Returns an empty dictionary, so this model gives the base class no fixed parameter bytes.
    /// </summary>
    protected override Dictionary<AccParameter, byte> GetPatchBytes() => new();
}
