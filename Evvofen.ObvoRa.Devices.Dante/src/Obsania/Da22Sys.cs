/*
 * Amplifier model on the shared Obsania amp base with one input channel, named after the Dante
 * device, and one masking output channel numbered 1. The base class gets this model's speaker-file
 * bytes and its patch map, which sets only SendMode to 0x00, from the two overrides.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Speaker_Files;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class Da22Sys : ObsaniaAmp<ObsaniaAmpInputChannel, ObsaniaAmpMaskingChannel>
{
    public Da22Sys(string danteServicePath, string danteName, string vendor)
        : base(danteServicePath, danteName, vendor)
    {
        // These getter-only properties can be assigned only in the constructor, so each collection
        // stays a one-element array.
        Inputs = [new ObsaniaAmpInputChannel(this, danteName)];
        Channels = [new ObsaniaAmpMaskingChannel(this, 1)];
    }

    public override IEnumerable<ObsaniaAmpMaskingChannel> Channels { get; }

    public override IEnumerable<ObsaniaAmpInputChannel> Inputs { get; }

    protected override byte[] GetSpeakerFile()
    {
        return ObsaniaSpeakerFiles.DA_22SYS_Speaker_V1_0;
    }

    protected override Dictionary<AccParameter, byte> GetPatchBytes()
    {
        return new Dictionary<AccParameter, byte>
        {
            [AccParameter.SendMode] = 0x00
        };
    }
}
