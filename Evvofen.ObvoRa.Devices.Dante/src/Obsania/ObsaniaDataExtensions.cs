/*
 * Converts between the device's one-byte AccParameter values and filter and equalizer settings
 * such as frequency, slope, on/off, gain and bandwidth, and reads those parameters from an
 * ObsaniaAmp. Static tables map each setting to its parameter keys, and a 16-bit value is split
 * across an H parameter holding the high byte and an L parameter holding the low byte. Decoders
 * read a Dictionary<AccParameter, byte> reply, and encoders build a new dictionary holding the
 * bytes for one setting. Each Async reader asks GetPropertiesAsync for exactly the keys its
 * decoder needs and then decodes the reply. GetPropertiesRangeAsync reads a contiguous span of
 * parameters in batches, and the checksum helpers sum firmware chunk bytes in 16 bits.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

internal static class ObsaniaDataExtensions
{
    /// <summary>
    /// In each two-element array the high-byte parameter comes first and the low-byte one second.
    /// Readers shift element 0 left by 8 and add element 1, and writers put the high byte under
    /// element 0.
    /// </summary>
    internal static readonly AccParameter[] DanteHighPassFrequencyIndexes = { AccParameter.HIPASS_FREQ_H_DANTE, AccParameter.HIPASS_FREQ_L_DANTE };
    internal static readonly AccParameter[] MaskingHighPassFrequencyIndexes = { AccParameter.HIPASS_FREQ_H_MASKING, AccParameter.HIPASS_FREQ_L_MASKING };
    internal static readonly AccParameter[] MaskingLowPassFrequencyIndexes = { AccParameter.LOPASS_FREQ_H_MASKING, AccParameter.LOPASS_FREQ_L_MASKING };
    /// <summary>
    /// Single-byte parameters: a slope code and an on/off switch for each filter, decoded by the
    /// Slope and Enabled helpers below.
    /// </summary>
    internal static readonly AccParameter DanteHighPassSlopeIndex = AccParameter.HIPASS_SLOPE_DANTE;
    internal static readonly AccParameter MaskingHighPassSlopeIndex = AccParameter.HIPASS_SLOPE_MASKING;
    internal static readonly AccParameter MaskingLowPassSlopeIndex = AccParameter.LOPASS_SLOPE_MASKING;
    internal static readonly AccParameter DanteHighPassEnabledIndex = AccParameter.HIPASS_SWITCH_DANTE;
    internal static readonly AccParameter MaskingHighPassEnabledIndex = AccParameter.HIPASS_SWITCH_MASKING;
    internal static readonly AccParameter MaskingLowPassEnabledIndex = AccParameter.LOPASS_SWITCH_MASKING;
    /// <summary>
    /// 18 tuples, each naming the H and L parameter of one 16-bit value. The two halves are
    /// separate parameters, so both must be read or written to form one value.
    /// </summary>
    internal static readonly (AccParameter H, AccParameter L)[] MaskingParametricFrequencyIndexes = 
    { 
        ((AccParameter)0x00A6, (AccParameter)0x00c4),
        ((AccParameter)0x00A7, (AccParameter)0x00c5),
        ((AccParameter)0x00A8, (AccParameter)0x00c6),
        ((AccParameter)0x00A9, (AccParameter)0x00c7),
        ((AccParameter)0x00AA, (AccParameter)0x00c8),
        ((AccParameter)0x00AB, (AccParameter)0x00c9),
        ((AccParameter)0x00AC, (AccParameter)0x00ca),
        ((AccParameter)0x00AD, (AccParameter)0x00cb),
        ((AccParameter)0x00AE, (AccParameter)0x00cc),
        ((AccParameter)0x00AF, (AccParameter)0x00cd),
        ((AccParameter)0x00B0, (AccParameter)0x00ce),
        ((AccParameter)0x00B1, (AccParameter)0x00cf),
        ((AccParameter)0x00B2, (AccParameter)0x00d0),
        ((AccParameter)0x00B3, (AccParameter)0x00d1),
        ((AccParameter)0x00B4, (AccParameter)0x00d2),
        ((AccParameter)0x00B5, (AccParameter)0x00d3),
        ((AccParameter)0x00B6, (AccParameter)0x00d4),
        ((AccParameter)0x00B7, (AccParameter)0x00d5)
    };
    /// <summary>
    /// 18 tuples laid out like the frequency table above, with H first and L second in each pair.
    /// </summary>
    internal static readonly (AccParameter H, AccParameter L)[] MaskingParametricQIndexes =
    {
        ((AccParameter)0x006A, (AccParameter)0x0088),
        ((AccParameter)0x006B, (AccParameter)0x0089),
        ((AccParameter)0x006C, (AccParameter)0x008A),
        ((AccParameter)0x006D, (AccParameter)0x008B),
        ((AccParameter)0x006E, (AccParameter)0x008C),
        ((AccParameter)0x006F, (AccParameter)0x008D),
        ((AccParameter)0x0070, (AccParameter)0x008E),
        ((AccParameter)0x0071, (AccParameter)0x008F),
        ((AccParameter)0x0072, (AccParameter)0x0090),
        ((AccParameter)0x0073, (AccParameter)0x0091),
        ((AccParameter)0x0074, (AccParameter)0x0092),
        ((AccParameter)0x0075, (AccParameter)0x0093),
        ((AccParameter)0x0076, (AccParameter)0x0094),
        ((AccParameter)0x0077, (AccParameter)0x0095),
        ((AccParameter)0x0078, (AccParameter)0x0096),
        ((AccParameter)0x0079, (AccParameter)0x0097),
        ((AccParameter)0x007A, (AccParameter)0x0098),
        ((AccParameter)0x007B, (AccParameter)0x0099),
    };
    /// <summary>
    /// One single-byte gain parameter per entry, 18 entries in all.
    /// </summary>
    internal static readonly AccParameter[] MaskingGainIndexes =
    {
        AccParameter.C11_GAIN_MASKING,
        AccParameter.C12_GAIN_MASKING,
        AccParameter.C13_GAIN_MASKING,
        AccParameter.C14_GAIN_MASKING,
        AccParameter.C15_GAIN_MASKING,
        AccParameter.C16_GAIN_MASKING,
        AccParameter.C17_GAIN_MASKING,
        AccParameter.C18_GAIN_MASKING,
        AccParameter.C19_GAIN_MASKING,
        AccParameter.C20_GAIN_MASKING,
        AccParameter.C21_GAIN_MASKING,
        AccParameter.C22_GAIN_MASKING,
        AccParameter.C23_GAIN_MASKING,
        AccParameter.C24_GAIN_MASKING,
        AccParameter.C25_GAIN_MASKING,
        AccParameter.C26_GAIN_MASKING,
        AccParameter.C27_GAIN_MASKING,
        AccParameter.C28_GAIN_MASKING
    };
    internal static readonly AccParameter[] DanteParametric1FrequencyIndexes = { AccParameter.C6_FREQ_H_DANTE, AccParameter.C6_FREQ_L_DANTE };
    internal static readonly AccParameter[] DanteParametric2FrequencyIndexes = { AccParameter.C7_FREQ_H_DANTE, AccParameter.C7_FREQ_L_DANTE };
    internal static readonly AccParameter[] DanteParametric3FrequencyIndexes = { AccParameter.C8_FREQ_H_DANTE, AccParameter.C8_FREQ_L_DANTE };
    /// <summary>
    /// Jagged table indexed by band 0..2, so DanteParametricFrequencyIndexes[1] is the H/L pair of
    /// the second band. An index outside 0..2 throws IndexOutOfRangeException in every method below
    /// that takes index.
    /// </summary>
    internal static readonly AccParameter[][] DanteParametricFrequencyIndexes = { DanteParametric1FrequencyIndexes, DanteParametric2FrequencyIndexes, DanteParametric3FrequencyIndexes };
    internal static readonly AccParameter DanteParametric1EnabledIndex = AccParameter.C6_SWITCH_DANTE;
    internal static readonly AccParameter DanteParametric2EnabledIndex = AccParameter.C7_SWITCH_DANTE;
    internal static readonly AccParameter DanteParametric3EnabledIndex = AccParameter.C8_SWITCH_DANTE;
    /// <summary>
    /// Band-indexed like the frequency table: element 0 is the first band's switch.
    /// </summary>
    internal static readonly AccParameter[] DanteParametricEnabledIndexes = { DanteParametric1EnabledIndex, DanteParametric2EnabledIndex, DanteParametric3EnabledIndex };
    internal static readonly AccParameter DanteParametric1GainIndex = AccParameter.C6_GAIN_DANTE;
    internal static readonly AccParameter DanteParametric2GainIndex = AccParameter.C7_GAIN_DANTE;
    internal static readonly AccParameter DanteParametric3GainIndex = AccParameter.C8_GAIN_DANTE;
    internal static readonly AccParameter[] DanteParametricGainIndexes = { DanteParametric1GainIndex, DanteParametric2GainIndex, DanteParametric3GainIndex };
    internal static readonly AccParameter[] DanteParametric1QIndexes = { AccParameter.C6_Q_H_DANTE, AccParameter.C6_Q_L_DANTE };
    internal static readonly AccParameter[] DanteParametric2QIndexes = { AccParameter.C7_Q_H_DANTE, AccParameter.C7_Q_L_DANTE };
    internal static readonly AccParameter[] DanteParametric3QIndexes = { AccParameter.C8_Q_H_DANTE, AccParameter.C8_Q_L_DANTE };
    /// <summary>
    /// Band-indexed H/L pairs for the stored Q value that the bandwidth helpers convert.
    /// </summary>
    internal static readonly AccParameter[][] DanteParametricQIndexes = { DanteParametric1QIndexes, DanteParametric2QIndexes, DanteParametric3QIndexes };

    /// <summary>
    /// Both keys must be present in data, or the indexer throws KeyNotFoundException. For example,
    /// H = 0x03 and L = 0xE8 give (3 &lt;&lt; 8) + 232 = 1000.
    /// </summary>
    internal static int GetDanteHighPassCenterFrequency(this Dictionary<AccParameter, byte> data)
    {
        return (data[ObsaniaDataExtensions.DanteHighPassFrequencyIndexes[0]] << 8) +
               data[ObsaniaDataExtensions.DanteHighPassFrequencyIndexes[1]];
    }
    
    internal static int GetMaskingHighPassCenterFrequency(this Dictionary<AccParameter, byte> data)
    {
        return (data[ObsaniaDataExtensions.MaskingHighPassFrequencyIndexes[0]] << 8) +
               data[ObsaniaDataExtensions.MaskingHighPassFrequencyIndexes[1]];
    }
    
    internal static int GetMaskingLowPassCenterFrequency(this Dictionary<AccParameter, byte> data)
    {
        return (data[ObsaniaDataExtensions.MaskingLowPassFrequencyIndexes[0]] << 8) +
               data[ObsaniaDataExtensions.MaskingLowPassFrequencyIndexes[1]];
    }
    
    /// <summary>
    /// The cast to ushort drops the fraction, so 1000.7 becomes 1000 (0x03E8). On a little-endian
    /// host BitConverter puts the low byte at bitArray[0], so H gets 0x03 and L gets 0xE8, the same
    /// split that GetMaskingHighPassCenterFrequency reverses.
    /// </summary>
    internal static Dictionary<AccParameter, byte> ToMaskingHighPassCenterFrequencyProperties(this double centerFrequency)
    {
        var bitArray = BitConverter.GetBytes((ushort) centerFrequency);
        return new Dictionary<AccParameter, byte>()
        {
            {ObsaniaDataExtensions.MaskingHighPassFrequencyIndexes[0], bitArray[1]},
            {ObsaniaDataExtensions.MaskingHighPassFrequencyIndexes[1], bitArray[0]}
        };
    }
    
    /// <summary>
    /// Same split as the high-pass writer, keyed to the low-pass H/L parameters.
    /// </summary>
    internal static Dictionary<AccParameter, byte> ToMaskingLowPassCenterFrequencyProperties(this double centerFrequency)
    {
        var bitArray = BitConverter.GetBytes((ushort) centerFrequency);
        return new Dictionary<AccParameter, byte>()
        {
            {ObsaniaDataExtensions.MaskingLowPassFrequencyIndexes[0], bitArray[1]},
            {ObsaniaDataExtensions.MaskingLowPassFrequencyIndexes[1], bitArray[0]}
        };
    }

    /// <summary>
    /// Requests only the H and L parameters and decodes the reply. ConfigureAwait(false) lets the
    /// continuation run without returning to the caller's synchronization context.
    /// </summary>
    internal static async Task<int> GetDanteHighPassCenterFrequencyAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.DanteHighPassFrequencyIndexes)
            .ConfigureAwait(false)).GetDanteHighPassCenterFrequency();
    }

    internal static async Task<int> GetMaskingHighPassCenterFrequencyAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.MaskingHighPassFrequencyIndexes)
            .ConfigureAwait(false)).GetMaskingHighPassCenterFrequency();
    }

    internal static async Task<int> GetMaskingLowPassCenterFrequencyAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.MaskingLowPassFrequencyIndexes)
            .ConfigureAwait(false)).GetMaskingLowPassCenterFrequency();
    }

    /// <summary>
    /// The stored byte is a zero-based slope code in steps of 6: code 0 gives 6 and code 3 gives (3
    /// + 1) * 6 = 24.
    /// </summary>
    internal static int GetDanteHighPassSlope(this Dictionary<AccParameter, byte> data)
    { 
        return (data[ObsaniaDataExtensions.DanteHighPassSlopeIndex] + 1) * 6;
    }
    
    internal static int GetMaskingHighPassSlope(this Dictionary<AccParameter, byte> data)
    {
        return (data[ObsaniaDataExtensions.MaskingHighPassSlopeIndex] + 1) * 6;
    }
    
    internal static int GetMaskingLowPassSlope(this Dictionary<AccParameter, byte> data)
    {
        return (data[ObsaniaDataExtensions.MaskingLowPassSlopeIndex] + 1) * 6;
    }
        
    
    /// <summary>
    /// Inverse of the slope reader using integer division: 24 gives 24 / 6 - 1 = 3. A slope that is
    /// not a multiple of 6 rounds down first, so 20 stores 2 and reads back as 18.
    /// </summary>
    internal static Dictionary<AccParameter, byte> ToDanteHighPassSlopeProperty(this int slope)
    {
        return new Dictionary<AccParameter, byte>()
        {
            { ObsaniaDataExtensions.DanteHighPassSlopeIndex, (byte) ((slope/6)-1) }
        };
    }
    
    internal static Dictionary<AccParameter, byte> ToMaskingHighPassSlopeProperty(this int slope)
    {
        return new Dictionary<AccParameter, byte>()
        {
            { ObsaniaDataExtensions.MaskingHighPassSlopeIndex, (byte) ((slope/6)-1) }
        };
    }
    
    internal static Dictionary<AccParameter, byte> ToMaskingLowPassSlopeProperty(this int slope)
    {
        return new Dictionary<AccParameter, byte>()
        {
            { ObsaniaDataExtensions.MaskingLowPassSlopeIndex, (byte) ((slope/6)-1) }
        };
    }
    
    /// <summary>
    /// Fetches the single slope parameter and decodes it as a multiple of 6.
    /// </summary>
    internal static async Task<int> GetDanteHighPassSlopeAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.DanteHighPassSlopeIndex)
            .ConfigureAwait(false)).GetDanteHighPassSlope();
    }
    
    internal static async Task<int> GetMaskingHighPassSlopeAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.MaskingHighPassSlopeIndex)
            .ConfigureAwait(false)).GetMaskingHighPassSlope();
    }
    
    internal static async Task<int> GetMaskingLowPassSlopeAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.MaskingLowPassSlopeIndex)
            .ConfigureAwait(false)).GetMaskingLowPassSlope();
    }
        
    /// <summary>
    /// Only the exact byte 0x01 counts as enabled. Zero and every other value read as false.
    /// </summary>
    internal static bool GetDanteHighPassEnabled(this Dictionary<AccParameter, byte> data)
    {
        return data[ObsaniaDataExtensions.DanteHighPassEnabledIndex] == 0x01;
    }
    
    internal static bool GetMaskingHighPassEnabled(this Dictionary<AccParameter, byte> data)
    {
        return data[ObsaniaDataExtensions.MaskingHighPassEnabledIndex] == 0x01;
    }
    
    internal static bool GetMaskingLowPassEnabled(this Dictionary<AccParameter, byte> data)
    {
        return data[ObsaniaDataExtensions.MaskingLowPassEnabledIndex] == 0x01;
    }
    
    /// <summary>
    /// Writes 1 for true and 0 for false, which the matching reader turns back into the same bool.
    /// </summary>
    internal static Dictionary<AccParameter, byte> ToDanteHighPassEnabledProperty(this bool enabled)
    {
        return new Dictionary<AccParameter, byte>()
        {
            { ObsaniaDataExtensions.DanteHighPassEnabledIndex, (byte) (enabled ? 1 : 0) }
        };
    }
    
    internal static Dictionary<AccParameter, byte> ToMaskingHighPassEnabledProperty(this bool enabled)
    {
        return new Dictionary<AccParameter, byte>()
        {
            { ObsaniaDataExtensions.MaskingHighPassEnabledIndex, (byte) (enabled ? 1 : 0) }
        };
    }
    
    internal static Dictionary<AccParameter, byte> ToMaskingLowPassEnabledProperty(this bool enabled)
    {
        return new Dictionary<AccParameter, byte>()
        {
            { ObsaniaDataExtensions.MaskingLowPassEnabledIndex, (byte) (enabled ? 1 : 0) }
        };
    }

    /// <summary>
    /// Fetches one switch parameter and compares it with 0x01.
    /// </summary>
    internal static async Task<bool> GetDanteHighPassEnabledAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.DanteHighPassEnabledIndex)
            .ConfigureAwait(false)).GetDanteHighPassEnabled();
    }

    internal static async Task<bool> GetMaskingHighPassEnabledAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.MaskingHighPassEnabledIndex)
            .ConfigureAwait(false)).GetMaskingHighPassEnabled();
    }

    internal static async Task<bool> GetMaskingLowPassEnabledAsync(this ObsaniaAmp amp)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.MaskingLowPassEnabledIndex)
            .ConfigureAwait(false)).GetMaskingLowPassEnabled();
    }
        
    /// <summary>
    /// Same high-byte/low-byte join as the filter readers, with index choosing the band's H/L pair.
    /// </summary>
    internal static int GetDanteParametricCenterFrequency(this Dictionary<AccParameter, byte> data, int index)
    {
        return (data[ObsaniaDataExtensions.DanteParametricFrequencyIndexes[index][0]] << 8) +
               data[ObsaniaDataExtensions.DanteParametricFrequencyIndexes[index][1]];
    }
    
    /// <summary>
    /// Truncates to ushort and splits it into H and L for the chosen band. On a little-endian host
    /// 1000 gives H = 0x03 and L = 0xE8.
    /// </summary>
    internal static Dictionary<AccParameter, byte> ToDanteParametricCenterFrequencyProperties(this double centerFrequency, int index)
    {
        var bitArray = BitConverter.GetBytes((ushort) centerFrequency);
        return new Dictionary<AccParameter, byte>()
        {
            {ObsaniaDataExtensions.DanteParametricFrequencyIndexes[index][0], bitArray[1]},
            {ObsaniaDataExtensions.DanteParametricFrequencyIndexes[index][1], bitArray[0]}
        };
    }
   
    /// <summary>
    /// The same index picks both the keys to request and the keys to decode, so the reply always
    /// holds what the decoder looks up.
    /// </summary>
    internal static async Task<int> GetDanteParametricCenterFrequencyAsync(this ObsaniaAmp amp, int index)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.DanteParametricFrequencyIndexes[index])
            .ConfigureAwait(false)).GetDanteParametricCenterFrequency(index);
    }
        
    internal static bool GetDanteParametricEnabled(this Dictionary<AccParameter, byte> data, int index)
    {
        return data[ObsaniaDataExtensions.DanteParametricEnabledIndexes[index]] == 0x01;
    }
    
    /// <summary>
    /// Builds a one-entry dictionary with 1 or 0 under the chosen band's switch parameter.
    /// </summary>
    internal static Dictionary<AccParameter, byte> ToDanteParametricEnabledProperty(this bool enabled, int index)
    {
        return new Dictionary<AccParameter, byte>()
        {
            {ObsaniaDataExtensions.DanteParametricEnabledIndexes[index], (byte) (enabled ? 1 : 0)}
        };
    }
    
    internal static async Task<bool> GetDanteParametricEnabledAsync(this ObsaniaAmp amp, int index)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.DanteParametricEnabledIndexes[index])
            .ConfigureAwait(false)).GetDanteParametricEnabled(index);
    }
    
    /// <summary>
    /// The division and subtraction use int arithmetic, and the result is then widened to double.
    /// Byte 46 gives 46 / 2 - 20 = 3, the inverse of the gain writer's example.
    /// </summary>
    internal static double GetDanteParametricGain(this Dictionary<AccParameter, byte> data, int index)
    {
        return data[ObsaniaDataExtensions.DanteParametricGainIndexes[index]] / 2 - 20;
    }
        
    /// <summary>
    /// Turns the stored Q into a bandwidth in octaves with N = (2 / ln 2) * asinh(1 / (2Q)). For
    /// example, raw 141 gives Q = 1.41, then 1 / 2.82 ≈ 0.3546, asinh ≈ 0.3475, and times 2.885
    /// that is about 1.003 octaves.
    /// </summary>
    internal static double GetDanteParametricBandwidth(this Dictionary<AccParameter, byte> data, int index)
    {
        var Q = ((double) (data[ObsaniaDataExtensions.DanteParametricQIndexes[index][0]] << 8) +
                 data[ObsaniaDataExtensions.DanteParametricQIndexes[index][1]]);
        // The device holds Q times 100 as a 16-bit integer, so dividing restores two decimal
        // places.
        Q /= 100;
        return (2/Math.Log(2))*InverseHyperbolicSine(1/(2*Q));
    }

    /// <summary>
    /// Computes asinh(x) as ln(x + sqrt(x² + 1)), the standard identity for the inverse hyperbolic
    /// sine.
    /// </summary>
    static double InverseHyperbolicSine(double x)
    {
        return Math.Log(x + Math.Sqrt(x * x + 1.0));
    }
    
    internal static Dictionary<AccParameter, byte> ToDanteParametricGainProperty(this double gain, int index)
    {
        // For example, gain 3 gives byte 46. The result is cast straight to byte, so values
        // outside 0..255 wrap.
        var bitOffset = (byte) ((20+gain)*2);
        return new Dictionary<AccParameter, byte>()
        {
            {ObsaniaDataExtensions.DanteParametricGainIndexes[index], bitOffset}
        };
    }
    
    /// <summary>
    /// Converts a bandwidth in octaves back to Q with Q = sqrt(2^N) / (2^N - 1). The bandwidth must
    /// be greater than zero, because 2^0 - 1 is zero.
    /// </summary>
    internal static Dictionary<AccParameter, byte> ToDanteParametricQProperty(this double bandwidth, int index)
    {
        var Q = Math.Sqrt(Math.Pow(2, bandwidth)) / (Math.Pow(2, bandwidth) - 1);
        // Bandwidth 1 gives Q = 1.4142. Scaled by 100 and truncated by the ushort cast that is
        // 141, stored as H = 0 and L = 141, which the bandwidth reader turns back into about 1.003
        // octaves.
        Q *= 100;
        var bitArray = BitConverter.GetBytes((ushort) Q);
        return new Dictionary<AccParameter, byte>()
        {
            {ObsaniaDataExtensions.DanteParametricQIndexes[index][0], bitArray[1]},
            {ObsaniaDataExtensions.DanteParametricQIndexes[index][1], bitArray[0]}
        };
    }

    /// <summary>
    /// Fetches one gain byte for the band and maps it back to a gain value.
    /// </summary>
    internal static async Task<double> GetDanteParametricGainAsync(this ObsaniaAmp amp, int index)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.DanteParametricGainIndexes[index])
            .ConfigureAwait(false)).GetDanteParametricGain(index);
    }
        
    
    /// <summary>
    /// Requests the band's two Q parameters together so the decoder can rebuild the 16-bit value.
    /// </summary>
    internal static async Task<double> GetDanteParametricBandwidthAsync(this ObsaniaAmp amp, int index)
    {
        return (await amp.GetPropertiesAsync(ObsaniaDataExtensions.DanteParametricQIndexes[index])
            .ConfigureAwait(false)).GetDanteParametricBandwidth(index);
    }
        
    /// <summary>
    /// Reads every parameter from startParameter to endParameter inclusive, in requests of at most
    /// 200 parameters. For example, start 0 and end 449 give 450 parameters. If each reply ends at
    /// the last key it was asked for, the requests cover 0..199, 200..399 and 400..449.
    /// </summary>
    internal static async Task<Dictionary<AccParameter, byte>> GetPropertiesRangeAsync(this ObsaniaAmp amp, AccParameter startParameter, AccParameter endParameter)
    {
        var responseBlob = new Dictionary<AccParameter, byte>();
        var curIndex = startParameter;
        // Both operands are promoted to int before the subtraction, so an endParameter below
        // startParameter gives a negative count, which the next line rejects.
        var numProperties = (UInt16) endParameter - (UInt16) startParameter + 1;
        // if numProperties is 0, we'll try to query for no parameters which the device doesn't like
        if (numProperties <= 0) throw new ArgumentOutOfRangeException(nameof(endParameter));

    
        // The loop stops once curIndex passes endParameter.
        while ((UInt16) curIndex <= (UInt16) endParameter)
        {
            // Caps each request at 200 parameters, or at the number left when fewer remain.
            var total = Math.Min(200, (UInt16) endParameter - ((UInt16) curIndex) + 1);
            if (total == 0)
                return responseBlob;
            // amp.DanteName is checked on every request. A null name throws
            // InvalidOperationException before anything is sent.
            var currentProperties = await new AL003MReadSpecifiyParameterMessage(curIndex, total).GetPropertiesAsync(
                amp.DanteServicePath, 
                amp.DanteName ?? throw new InvalidOperationException("Must provide dante name"), 
                amp.Vendor, 
                amp.CommunicationLocker
            ).ConfigureAwait(false);
        
            // Received values are merged into one dictionary, and a later reply overwrites an
            // earlier one for the same key. curIndex moves just past the last key in the reply,
            // so the next request starts there; a reply that does not move past the start ends
            // the loop.
            var requestStart = curIndex;
            foreach (var entry in currentProperties)
            {
                responseBlob[entry.Key] = entry.Value;
                curIndex = (AccParameter) ((UInt16) entry.Key + 1);
            }
            if ((UInt16) curIndex <= (UInt16) requestStart)
                return responseBlob;
        }
            
        return responseBlob;
    }
        
    /// <summary>
    /// Sends one read request for exactly the given parameters and returns the device's reply as
    /// parameter/byte pairs. A null DanteName throws InvalidOperationException.
    /// </summary>
    internal static async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(this ObsaniaAmp amp, params AccParameter[] indexes)
    {
        return await new AL003MReadUserParameterMessage(indexes).GetPropertiesAsync(
                amp.DanteServicePath, 
                amp.DanteName ?? throw new InvalidOperationException("Must provide dante name"), 
                amp.Vendor, 
                amp.CommunicationLocker
        ).ConfigureAwait(false);
    }
        
    /// <summary>
    /// Checksums the whole chunk by passing its full length as total.
    /// </summary>
    internal static UInt16 GetFirmwareChunkStripedChecksum(this byte[] chunk)
    {
        return chunk.GetFirmwareChunkStripedChecksum(chunk.Length);
    }
        
    /// <summary>
    /// Sums 16-bit words at offsets 0, 4, 8 and so on below total, skipping the two bytes after
    /// each word. On a little-endian host the bytes 01 02 03 04 05 06 give 0x0201 + 0x0605 =
    /// 0x0806.
    /// </summary>
    internal static UInt16 GetFirmwareChunkStripedChecksum(this byte[] chunk, int total)
    {
        UInt16 checksum = 0;
        var i = 0;
        while (i < total)
        {
            // i advances by 2 but only offsets divisible by 4 are added, so each 4-byte group adds
            // just its first two bytes.
            if (i % 4 == 0)
            {
                // The word read here needs bytes i and i + 1, so chunk must hold one byte past the
                // last offset read. Otherwise BitConverter throws ArgumentException.
                var data = BitConverter.ToUInt16(chunk, i);
                // The sum stays 16 bits wide. In an unchecked context it wraps modulo 65536 rather
                // than growing.
                checksum += data;
            }

            i += 2;
        }
        return checksum;
    }
    
    /// <summary>
    /// Adds every byte of the chunk as an unsigned value into a 16-bit total. In an unchecked
    /// context 300 bytes of 0xFF sum to 76500, which wraps to 10964. An empty chunk gives 0.
    /// </summary>
    internal static UInt16 GetFirmwareChunkChecksum(this byte[] chunk)
    {
        UInt16 checksum = 0;
        var i = 0;
        while (i < chunk.Length)
        {
            checksum += chunk[i];
            i++;
        }
        return checksum;
    }
}
