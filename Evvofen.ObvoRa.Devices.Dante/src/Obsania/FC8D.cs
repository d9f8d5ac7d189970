/*
 * Amplifier model on the ObsaniaAmpU base with one input channel named after the Dante device and
 * one primary output channel numbered 1, plus the IP address it was given. It hands the base class
 * its speaker-file bytes and a patch map holding only SendMode set to 0x00.
 */
using System.Collections;
using System.Net;
using Evvofen.ObvoRa.Devices.Configuration.Channels;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Speaker_Files;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class FC8D : ObsaniaAmpU<ObsaniaAmpInputChannelU, ObsaniaAmpPrimaryChannelU>
{
    public FC8D(string danteServicePath, string danteName, string vendor, IPAddress IP)
        : base(danteServicePath, danteName, vendor)
    {
        Inputs = [new ObsaniaAmpInputChannelU(this, danteName)];
        Channels = [new ObsaniaAmpPrimaryChannelU(this, 1)];
        this.IP = IP;
    }

    public override IEnumerable<ObsaniaAmpPrimaryChannelU> Channels { get; }

    public override IEnumerable<ObsaniaAmpInputChannelU> Inputs { get; }

    /// <summary>
    /// Returns a different ObsaniaSpeakerFiles entry from FC4D and FC6D. The rest of this class
    /// matches those two models.
    /// </summary>
    protected override byte[] GetSpeakerFile()
    {
        return ObsaniaSpeakerFiles.FC_8D_V1_0_16;
    }

    protected override Dictionary<AccParameter, byte> GetPatchBytes()
    {
        return new Dictionary<AccParameter, byte>
        {
            [AccParameter.SendMode] = 0x00
        };
    }
}
