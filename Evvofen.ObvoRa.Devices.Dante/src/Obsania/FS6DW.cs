/*
 * Defines an ObsaniaAmpU model with one Dante input and one primary channel numbered 1, and it
 * stores the IP address passed in. The base class receives the FS_6D_W_V1_0_16 speaker data and a
 * single-entry patch map that sets Patching to 0.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Speaker_Files;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
    public class FS6DW : ObsaniaAmpU<ObsaniaAmpInputChannelU, ObsaniaAmpPrimaryChannelU>
    {
        public FS6DW(string danteServicePath, string danteName, string vendor, System.Net.IPAddress IP)
            : base(danteServicePath, danteName, vendor)
        {
            Inputs = new ObsaniaAmpInputChannelU[] { new ObsaniaAmpInputChannelU(this, danteName) };
            Channels = new ObsaniaAmpPrimaryChannelU[] { new ObsaniaAmpPrimaryChannelU(this, 1) };
            // The IP is assigned only after the input and channel arrays have been built around
            // this instance.
            this.IP = IP;
        }

        public override System.Collections.Generic.IEnumerable<ObsaniaAmpPrimaryChannelU> Channels { get; }

        public override System.Collections.Generic.IEnumerable<ObsaniaAmpInputChannelU> Inputs { get; }

        protected override byte[] GetSpeakerFile()
        {
            // FP6DW returns this same speaker data.
            return ObsaniaSpeakerFiles.FS_6D_W_V1_0_16;
        }

        protected override System.Collections.Generic.Dictionary<Types.AccParameter, byte> GetPatchBytes()
        {
            // A new dictionary with the one entry Patching = 0 is created per call.
            return new System.Collections.Generic.Dictionary<Types.AccParameter, byte>
            {
                { Types.AccParameter.Patching,0 }
            };
        }
    }
}
