/*
 * Amplifier model on the Obsania amp base that exposes one input channel named after the Dante
 * device and one masking output channel numbered 1. It differs from Da22Sys only in the
 * speaker-file table it returns to the base class. Its patch map sets just SendMode to 0x00.
 */
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Speaker_Files;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class Da63 : ObsaniaAmp<ObsaniaAmpInputChannel, ObsaniaAmpMaskingChannel>
{
    public Da63(string danteServicePath, string danteName, string vendor)
        : base(danteServicePath, danteName, vendor)
    {
        // The channel lists are assigned once here, and the getter-only overrides allow no later
        // change.
        Inputs = [new ObsaniaAmpInputChannel(this, danteName)];
        Channels = [new ObsaniaAmpMaskingChannel(this, 1)];
    }

    public override IEnumerable<ObsaniaAmpMaskingChannel> Channels { get; }

    public override IEnumerable<ObsaniaAmpInputChannel> Inputs { get; }


    protected override byte[] GetSpeakerFile()
    {
        return ObsaniaSpeakerFiles.DA_63_SPEAKER_V1_0_1;
    }

    protected override Dictionary<AccParameter, byte> GetPatchBytes()
    {
        return new Dictionary<AccParameter, byte>
        {
            [AccParameter.SendMode] = 0x00
        };
    }
}
