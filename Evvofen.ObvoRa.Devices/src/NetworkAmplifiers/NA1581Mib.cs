using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Dsp;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Configuration.SNMP.Types;

namespace Evvofen.ObvoRa.Devices.NetworkAmplifiers
{
    /// <summary>
    /// MIB model for the single-channel NA1581, laid out as the NA1542's channel 1: every gain,
    /// ducker, meter and filter is looked up by block path in the DSP description loaded from the
    /// resource file beside the assembly.
    /// </summary>
    public class NA1581Mib : CobranetDspMib
    {
        private static readonly XElement dspXml;

        static NA1581Mib()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase) + @"\Resources\EVVOFEN_NA1581.xml";
            dspXml = XElement.Load(path);
        }

        public NxMMixer Mixer { get; } = new NxMMixer(9, 10);

        public NA1581Mib()
            : base(dspXml)
        {
            Mixer.Path = "Main Mixer";
            Mixer.Mib = this;
        }

        public IEnumerable<SnmpProperty<Gain>> ChannelGains
        {
            get
            {
                yield return InstantiateProperty<Gain>("CH1 Output Processing/Gain", "gain", "g");
            }
        }

        public IEnumerable<SnmpProperty<FixedPoint8X23>> ChannelBgmDuckLevels
        {
            get
            {
                yield return InstantiateProperty<FixedPoint8X23>("BGM 1 Ducker/Ducker", "dynamic_ducker", "dsp_depth");
            }
        }

        /// <summary>
        /// One meter per CobraNet transmitter, ms_1 to ms_4.
        /// </summary>
        public IEnumerable<ReadOnlySnmpProperty<MeterLevel>> TransmitterMeters
        {
            get
            {
                for (int i = 1; i <= 4; i++)
                    yield return InstantiateReadOnlyProperty<MeterLevel>("CN Out Meters", "meter_N_true_peak_and_RMS", "ms_" + i);
            }
        }

        public IEnumerable<IEnumerable<IEQCurveBand>> EQs
        {
            get
            {
                yield return Channel1EQ;
            }
        }

        /// <summary>
        /// Eight parametric bands, then the high pass, then the low pass.
        /// </summary>
        private IEnumerable<IEQCurveBand> Channel1EQ
        {
            get
            {
                for (int i = 1; i <= 8; i++)
                    yield return InstantiateDspObject<ParametricEQFilter>("CH1 Output Processing/Parametric " + i, "equalizer_parametric_transposed_direct_II");
                yield return InstantiateDspObject<HighPassEQFilter>("CH1 Output Processing/High Pass", "filter_highpass_transposed_direct_II");
                yield return InstantiateDspObject<LowPassEQFilter>("CH1 Output Processing/Low Pass", "filter_lowpass_transposed_direct_II");
            }
        }
    }
}
