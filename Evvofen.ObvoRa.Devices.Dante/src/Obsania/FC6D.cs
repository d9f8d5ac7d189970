/*
 * Amplifier model on the ObsaniaAmpU base that exposes one input channel named after the Dante
 * device and one primary output channel numbered 1. It records the given IP address on the
 * inherited IP property. It supplies the base class with its speaker-file bytes and with a patch
 * map whose single entry sets SendMode to 0x00.
 */
using System.Net;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Speaker_Files;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class FC6D : ObsaniaAmpU<ObsaniaAmpInputChannelU, ObsaniaAmpPrimaryChannelU>
{
    public FC6D(string danteServicePath, string danteName, string vendor, IPAddress IP)
        : base(danteServicePath, danteName, vendor)
    {
        Inputs = [new ObsaniaAmpInputChannelU(this, danteName)];
        // ObsaniaAmpPrimaryChannelU builds its own secondary channel and EQ bands, so this one
        // object covers both speaker outputs.
        Channels = [new ObsaniaAmpPrimaryChannelU(this, 1)];
        this.IP = IP;
    }

    public override IEnumerable<ObsaniaAmpPrimaryChannelU> Channels { get; }

    public override IEnumerable<ObsaniaAmpInputChannelU> Inputs { get; }

    protected override byte[] GetSpeakerFile()
    {
        return ObsaniaSpeakerFiles.FC_6D_V1_0_16;
    }

    protected override Dictionary<AccParameter, byte> GetPatchBytes()
    {
        return new Dictionary<AccParameter, byte>
        {
            [AccParameter.SendMode] = 0x00
        };
    }
}
