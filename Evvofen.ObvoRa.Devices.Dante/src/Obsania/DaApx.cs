/*
 * Describes a one-in, one-out amplifier model on top of the shared ObsaniaAmp base. The
 * constructor creates one input channel named after the Dante device and one primary output
 * channel numbered 1. The two protected overrides give the base class this model's speaker-file
 * bytes and a fixed table of parameter bytes; being protected, they are reached only from the base
 * class or subclasses.
 */
using Evvofen.ObvoRa.Devices.Configuration;

using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Speaker_Files;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public class DaApx : ObsaniaAmp<ObsaniaAmpInputChannel, ObsaniaAmpPrimaryChannel>
{
    public DaApx(string danteServicePath, string danteName, string vendor) : base(danteServicePath, danteName, vendor)
    {
        // Inputs and Channels are get-only, so this constructor is the only place they can be set,
        // and each holds exactly one element.
        Inputs = new[] { new ObsaniaAmpInputChannel(this, danteName) };
        Channels = new[] { new ObsaniaAmpPrimaryChannel(this, 1) };
    }

    public override IEnumerable<ObsaniaAmpPrimaryChannel> Channels { get; }

    public override IEnumerable<ObsaniaAmpInputChannel> Inputs { get; }

    /// <summary>
    /// Supplies this model's speaker file from ObsaniaSpeakerFiles.
    /// </summary>
    protected override byte[] GetSpeakerFile() => ObsaniaSpeakerFiles.DA_APX_Speaker_V2_0;

    /// <summary>
    /// Expression-bodied, so each call builds a new dictionary and a caller that changes one result
    /// does not affect later calls. It holds 40 entries, mostly for channel 1 with a few for
    /// channel 2 and the AL indicators. Every value must fit in a byte (0 to 255). Because an index
    /// initializer is used, a repeated key would overwrite the earlier value instead of throwing.
    /// </summary>
    protected override Dictionary<AccParameter, byte> GetPatchBytes() => new()
    {
        [AccParameter.BALANCE_L_COARSE__CH1] = 50,
        [AccParameter.DELAY_TIME_CH1] = 44,
        [AccParameter.FILTER_FREQ_HIGH_CH1] = 1,
        [AccParameter.BALANCE_L_FINE__CH1] = 144,
        [AccParameter.DELAY_TIME_FINE__CH1] = 2,
        [AccParameter.GAIN_2_CH1] = 29,
        [AccParameter.FILTER_BAND_2_CH1] = 76,
        [AccParameter.GATE_ON_2_CH1] = 0,
        [AccParameter.FILTER_gain_2__CH1] = 84,
        [AccParameter.FILTER_BAND_LOW_CH1] = 44,
        [AccParameter.FILTER_BANKA_CH1] = 48,
        [AccParameter.FILTER_BANKB_CH1] = 57,
        [AccParameter.FILTER_BANKC_CH1] = 62,
        [AccParameter.FILTER_BANKD_CH1] = 64,
        [AccParameter.FILTER_LOW2_OO__CH1] = 0,
        [AccParameter.FILTER_LOW3_OO__CH1] = 1,
        [AccParameter.FILTER_LOW_CH1] = 0,
        [AccParameter.VOLUME__CH1] = 100,
        [AccParameter._3WSP_L__P__CH1] = 43,
        [AccParameter.FILTER_VALUE_CH1] = 113,
        [AccParameter.AUTOMIXER__MIXER_GAIN_GPO__CH1] = 0,
        [AccParameter.ON_OFF_SIGNALSDI1_CH1] = 19,
        [AccParameter.SIGNALSDMODE_1__CH1] = 3,
        [AccParameter.SIGNALSDO_1_VALUE_CH1] = 20,
        [AccParameter.VCAMODE__LIMIT_CH1] = 120,
        [AccParameter.AL1_INDI_1] = 136,
        [AccParameter.AL2_INDI_1] = 220,
        [AccParameter.AL3_INDI_1] = 124,
        [AccParameter.BALANCE_L_COARSE__CH2] = 20,
        [AccParameter.DELAY_TIME_CH2] = 22,
        [AccParameter.BALANCE_L_FINE__CH2] = 20,
        [AccParameter.VOLUME__CH2] = 84,
        [AccParameter.A__CH1] = 0,
        [AccParameter.B__CH1] = 129,
        [AccParameter.MIXER_LEVEL_CH1] = 8,
        [AccParameter.GAIN_CH1] = 7,
        [AccParameter.GPIO_SET_CH1] = 0,
        [AccParameter.FILTER_BYPASS_LOW_GAIN_CH1] = 0,
        [AccParameter.FILTER_BYPASS_2_GAIN_CH2] = 0,
        [AccParameter.FILTER_BYPASS_2_GAIN_CH1] = 0
    };
}
