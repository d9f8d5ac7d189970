/*
 * Extension methods that translate between a map of amplifier parameter keys to single bytes and
 * the numeric filter settings they hold: on/off flags, center and shelving frequencies, slopes,
 * gains and Q/bandwidth for the Dante and masking filter sets. The static index fields name the
 * keys for each setting. Each decoder reads those keys from a map. Each To…Property encoder builds
 * a new map of the bytes to send. Each async getter reads just those keys through
 * GetPropertiesAsync and then hands the result to the matching decoder. The file also reads a
 * contiguous parameter range in bounded chunks and computes a 16-bit firmware chunk checksum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania
{
	internal static class ObsaniaDataExtensionsU
	{
		#region Io Frequency Indexes

		/// <summary>
		/// Each two-key array lists the high-byte key first and the low-byte key second; the
		/// frequency decoders and encoders below rely on that order.
		/// </summary>
		internal static readonly AccParameter[] DanteHighPassFrequencyIndexesU = new[] { AccParameter.HIPASS_FREQ_H_DANTE, AccParameter.HIPASS_FREQ_L_DANTE };
		internal static readonly AccParameter[] DanteLowPassFrequencyIndexesU = new[] { AccParameter.LOPASS_FREQ_H_DANTE, AccParameter.LOPASS_FREQ_L_DANTE };
		internal static readonly AccParameter[] MaskingHighPassFrequencyIndexesU = new[] { AccParameter.HIPASS_FREQ_H_MASKING, AccParameter.HIPASS_FREQ_L_MASKING };
		internal static readonly AccParameter[] MaskingLowPassFrequencyIndexesU = new[] { AccParameter.LOPASS_FREQ_H_MASKING, AccParameter.LOPASS_FREQ_L_MASKING };

		/// <summary>
		/// Combines the two bytes big-endian, high byte shifted left by 8 plus the low byte. For
		/// example, 0x03 and 0xE8 give 1000, and the result always lies in 0..65535. A key missing
		/// from data makes the dictionary indexer throw KeyNotFoundException.
		/// </summary>
		internal static int GetDanteHighPassCenterFrequencyU(this Dictionary<AccParameter, byte> data)
		{
			return (data[DanteHighPassFrequencyIndexesU[0]] << 8) + data[DanteHighPassFrequencyIndexesU[1]];
		}
		/// <summary>
		/// Same big-endian combination as the center frequency, using the channel-1 shelving key
		/// pair declared in the shelving region.
		/// </summary>
		internal static int GetDanteHighPassShelvingFrequencyCH1U(this Dictionary<AccParameter, byte> data)
		{
			return (data[DanteHighPassShelvingFrequencyIndexesCH1U[0]] << 8) + data[DanteHighPassShelvingFrequencyIndexesCH1U[1]];
		}
		internal static int GetDanteLowPassShelvingFrequencyCH1U(this Dictionary<AccParameter, byte> data)
		{
			return (data[DanteLowPassShelvingFrequencyIndexesCH1U[0]] << 8) + data[DanteLowPassShelvingFrequencyIndexesCH1U[1]];
		}
		/// <summary>
		/// This overload returns the raw stored byte. The overload of the same name that takes an
		/// index converts that byte to decibels instead.
		/// </summary>
		internal static int GetDanteHighPassShelvingGainCH1U(this Dictionary<AccParameter, byte> data)
		{
			return data[DanteHighPassShelvingGainIndexesCH1U[0]];
		}
		internal static int GetDanteLowPassShelvingGainCH1U(this Dictionary<AccParameter, byte> data)
		{
			return data[DanteLowPassShelvingGainIndexesCH1U[0]];
		}
		internal static int GetMaskingHighPassCenterFrequencyU(this Dictionary<AccParameter, byte> data)
		{
			return (data[MaskingHighPassFrequencyIndexesU[0]] << 8) + data[MaskingHighPassFrequencyIndexesU[1]];
		}
		internal static int GetMaskingLowPassCenterFrequencyU(this Dictionary<AccParameter, byte> data)
		{
			return (data[MaskingLowPassFrequencyIndexesU[0]] << 8) + data[MaskingLowPassFrequencyIndexesU[1]];
		}
		/// <summary>
		/// The cast truncates toward zero, so 1000.7 is sent as 1000. On a little-endian host
		/// BitConverter puts the low byte at bytes[0], so bytes[1] goes to the high key to keep the
		/// wire order big-endian.
		/// </summary>
		internal static Dictionary<AccParameter, byte> ToMaskingHighPassCenterFrequencyPropertiesU(this double centerFrequency)
		{
			var bytes = BitConverter.GetBytes((UInt16)centerFrequency);
			return new Dictionary<AccParameter, byte>()
			{
				[MaskingHighPassFrequencyIndexesU[0]] = bytes[1],
				[MaskingHighPassFrequencyIndexesU[1]] = bytes[0],
			};
		}
		internal static Dictionary<AccParameter, byte> ToMaskingLowPassCenterFrequencyPropertiesU(this double centerFrequency)
		{
			var bytes = BitConverter.GetBytes((UInt16)centerFrequency);
			return new Dictionary<AccParameter, byte>()
			{
				[MaskingLowPassFrequencyIndexesU[0]] = bytes[1],
				[MaskingLowPassFrequencyIndexesU[1]] = bytes[0],
			};
		}
		/// <summary>
		/// Both frequency keys are fetched in a single request so that the decoder finds high and
		/// low bytes together.
		/// </summary>
		internal static async Task<int> GetDanteHighPassCenterFrequencyAsyncU(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(DanteHighPassFrequencyIndexesU).ConfigureAwait(false);
			return data.GetDanteHighPassCenterFrequencyU();
		}
		#endregion

		#region Io Shelving Parameters
		internal static readonly AccParameter DanteHighPassShelvingEnabledIndexCH1U = AccParameter.HIPASS_SHELVING_ENABLED_DANTE_CH1;
		internal static readonly AccParameter DanteLowPassShelvingEnabledIndexCH1U = AccParameter.LOPASS_SHELVING_ENABLED_DANTE_CH1;
		internal static readonly AccParameter[] DanteHighPassShelvingFrequencyIndexesCH1U = new[] { AccParameter.HIPASS_SHELVING_FREQ_H_DANTE_CH1, AccParameter.HIPASS_SHELVING_FREQ_L_DANTE_CH1 };
		internal static readonly AccParameter[] DanteLowPassShelvingFrequencyIndexesCH1U = new[] { AccParameter.LOPASS_SHELVING_FREQ_H_DANTE_CH1, AccParameter.LOPASS_SHELVING_FREQ_L_DANTE_CH1 };
		internal static readonly AccParameter HighPassShelfSlopeIndexU = AccParameter.USER_HIPASS_SHELVING_SLOPE_DANTE_CH1;
		internal static readonly AccParameter LowPassShelfSlopeIndexU = AccParameter.USER_LOPASS_SHELVING_SLOPE_DANTE_CH1;
		/// <summary>
		/// The gain arrays hold one key each, so 0 is the only index the index-taking gain methods
		/// accept; any other index throws IndexOutOfRangeException.
		/// </summary>
		internal static readonly AccParameter[] DanteHighPassShelvingGainIndexesCH1U = new[] { AccParameter.HIPASS_SHELVING_GAIN_L_DANTE_CH1 };
		internal static readonly AccParameter[] DanteLowPassShelvingGainIndexesCH1U = new[] { AccParameter.LOPASS_SHELVING_GAIN_L_DANTE_CH1 };

		/// <summary>
		/// True is encoded as 1 and false as 0, matching the reader, which tests for exactly 1.
		/// </summary>
		internal static Dictionary<AccParameter, byte> ToDanteHighPassShelvingEnabledPropertyCH1U(this bool enabled)
		{
			return new Dictionary<AccParameter, byte>()
			{
				[DanteHighPassShelvingEnabledIndexCH1U] = (byte)(enabled ? 1 : 0),
			};
		}
		internal static Dictionary<AccParameter, byte> ToDanteLowPassShelvingEnabledPropertyCH1U(this bool enabled)
		{
			return new Dictionary<AccParameter, byte>()
			{
				[DanteLowPassShelvingEnabledIndexCH1U] = (byte)(enabled ? 1 : 0),
			};
		}
		/// <summary>
		/// Only a stored 1 reads as enabled; any other byte, for example 2, reads as false.
		/// </summary>
		internal static bool GetDanteHighPassShelvingEnabledCH1U(this Dictionary<AccParameter, byte> data)
		{
			return data[DanteHighPassShelvingEnabledIndexCH1U] == 1;
		}
		internal static bool GetDanteLowPassShelvingEnabledCH1U(this Dictionary<AccParameter, byte> data)
		{
			return data[DanteLowPassShelvingEnabledIndexCH1U] == 1;
		}
		/// <summary>
		/// The single key is wrapped in an array because GetPropertiesAsync takes a list of keys.
		/// </summary>
		internal static async Task<bool> GetDanteHighPassShelvingEnabledAsyncCH1U(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(new[] { DanteHighPassShelvingEnabledIndexCH1U }).ConfigureAwait(false);
			return data.GetDanteHighPassShelvingEnabledCH1U();
		}
		internal static async Task<bool> GetDanteLowPassShelvingEnabledAsyncCH1U(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(new[] { DanteLowPassShelvingEnabledIndexCH1U }).ConfigureAwait(false);
			return data.GetDanteLowPassShelvingEnabledCH1U();
		}
		internal static async Task<int> GetDanteHighPassShelvingFrequencyAsyncCH1U(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(DanteHighPassShelvingFrequencyIndexesCH1U).ConfigureAwait(false);
			return data.GetDanteHighPassShelvingFrequencyCH1U();
		}
		internal static async Task<int> GetDanteLowPassShelvingFrequencyAsyncCH1U(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(DanteLowPassShelvingFrequencyIndexesCH1U).ConfigureAwait(false);
			return data.GetDanteLowPassShelvingFrequencyCH1U();
		}
		internal static async Task<int> GetDanteHighPassShelvingGainAsyncCH1U(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(DanteHighPassShelvingGainIndexesCH1U).ConfigureAwait(false);
			return data.GetDanteHighPassShelvingGainCH1U();
		}
		internal static async Task<int> GetDanteLowPassShelvingGainAsyncCH1U(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(DanteLowPassShelvingGainIndexesCH1U).ConfigureAwait(false);
			return data.GetDanteLowPassShelvingGainCH1U();
		}
		internal static double GetDanteHighPassShelvingGainCH1U(this Dictionary<AccParameter, byte> data, int index)
		{
			// Tenths of a decibel offset by 120, as the shelf filter reads it, which inverts the
			// encode below. For example, 150 gives 3, and 0 gives -12.
			return (data[DanteHighPassShelvingGainIndexesCH1U[index]] - 120) / 10.0;
		}
		internal static Dictionary<AccParameter, byte> ToDanteHighPassShelvingGainPropertyCH1U(this double gain, int index)
		{
			// The gain is offset by 12 and sent in tenths, then narrowed to a byte without range
			// checking.
			byte value = (byte)((gain + 12) * 10);
			// For example, 3 dB gives 150 and -12 dB gives 0. Precision below a tenth is
			// truncated, so 1.25 gives 132, which reads back as 1.2.
			return new Dictionary<AccParameter, byte>()
			{
				[DanteHighPassShelvingGainIndexesCH1U[index]] = value,
			};
		}
		internal static async Task<double> GetDanteHighPassShelvingGainAsyncCH1U(this ObsaniaAmpU amp, int index)
		{
			var data = await amp.GetPropertiesAsync(new[] { DanteHighPassShelvingGainIndexesCH1U[index] }).ConfigureAwait(false);
			return data.GetDanteHighPassShelvingGainCH1U(index);
		}
		/// <summary>
		/// Uses the same offset-120, tenths mapping as the high-pass shelf, so 150 again decodes to
		/// 3 dB.
		/// </summary>
		internal static double GetDanteLowPassShelvingGainCH1U(this Dictionary<AccParameter, byte> data, int index)
		{
			return (data[DanteLowPassShelvingGainIndexesCH1U[index]] - 120) / 10.0;
		}
		/// <summary>
		/// Mirrors the high-pass encoder: -12 dB gives 0 and 0 dB gives 120.
		/// </summary>
		internal static Dictionary<AccParameter, byte> ToDanteLowPassShelvingGainPropertyCH1U(this double gain, int index)
		{
			byte value = (byte)((gain + 12) * 10);
			return new Dictionary<AccParameter, byte>()
			{
				[DanteLowPassShelvingGainIndexesCH1U[index]] = value,
			};
		}
		internal static async Task<double> GetDanteLowPassShelvingGainAsyncCH1U(this ObsaniaAmpU amp, int index)
		{
			var data = await amp.GetPropertiesAsync(new[] { DanteLowPassShelvingGainIndexesCH1U[index] }).ConfigureAwait(false);
			return data.GetDanteLowPassShelvingGainCH1U(index);
		}
		#endregion

		/// <summary>
		/// Fetches both masking high-pass frequency keys in one request, then combines them
		/// big-endian.
		/// </summary>
		internal static async Task<int> GetMaskingHighPassCenterFrequencyAsyncU(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(MaskingHighPassFrequencyIndexesU).ConfigureAwait(false);
			return data.GetMaskingHighPassCenterFrequencyU();
		}
		internal static async Task<int> GetMaskingLowPassCenterFrequencyAsyncU(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(MaskingLowPassFrequencyIndexesU).ConfigureAwait(false);
			return data.GetMaskingLowPassCenterFrequencyU();
		}

		#region Io Slope

		/// <summary>
		/// Each slope is stored as a single byte holding a step count rather than the slope itself.
		/// </summary>
		internal static readonly AccParameter DanteHighPassSlopeIndexU = AccParameter.HIPASS_SLOPE_DANTE;
		internal static readonly AccParameter DanteLowPassSlopeIndexU = AccParameter.LOPASS_SLOPE_DANTE;
		internal static readonly AccParameter MaskingHighPassSlopeIndexU = AccParameter.HIPASS_SLOPE_MASKING;
		internal static readonly AccParameter MaskingLowPassSlopeIndexU = AccParameter.LOPASS_SLOPE_MASKING;

		/// <summary>
		/// The byte counts steps of 6 starting at 6, so 0 reads as 6, 1 as 12 and 7 as 48.
		/// </summary>
		internal static int GetDanteHighPassSlopeU(this Dictionary<AccParameter, byte> data)
		{
			return (data[DanteHighPassSlopeIndexU] + 1) * 6;
		}
		internal static int GetDanteLowPassSlopeU(this Dictionary<AccParameter, byte> data)
		{
			return (data[DanteLowPassSlopeIndexU] + 1) * 6;
		}
		internal static int GetMaskingHighPassSlopeU(this Dictionary<AccParameter, byte> data)
		{
			return (data[MaskingHighPassSlopeIndexU] + 1) * 6;
		}
		internal static int GetMaskingLowPassSlopeU(this Dictionary<AccParameter, byte> data)
		{
			return (data[MaskingLowPassSlopeIndexU] + 1) * 6;
		}
		/// <summary>
		/// Inverse of the slope decoder using integer division: 24 gives 3 and 30 gives 4. A slope
		/// that is not a multiple of 6 rounds down, so 20 gives 2, which reads back as 18.
		/// </summary>
		internal static Dictionary<AccParameter, byte> ToDanteHighPassSlopePropertyU(this int slope)
		{
			byte idx = (byte)(slope / 6 - 1);
			return new Dictionary<AccParameter, byte>()
			{
				[DanteHighPassSlopeIndexU] = idx,

			};
		}
		internal static Dictionary<AccParameter, byte> ToDanteLowPassSlopePropertyU(this int slope)
		{
			byte idx = (byte)(slope / 6 - 1);
			return new Dictionary<AccParameter, byte>()
			{
				[DanteLowPassSlopeIndexU] = idx,
			};
		}
		internal static Dictionary<AccParameter, byte> ToMaskingHighPassSlopePropertyU(this int slope)
		{
			byte idx = (byte)(slope / 6 - 1);
			return new Dictionary<AccParameter, byte>()
			{
				[MaskingHighPassSlopeIndexU] = idx
			};
		}
		internal static Dictionary<AccParameter, byte> ToMaskingLowPassSlopePropertyU(this int slope)
		{
			byte idx = (byte)(slope / 6 - 1);
			return new Dictionary<AccParameter, byte>()
			{
				[MaskingLowPassSlopeIndexU] = idx
			};
		}
		/// <summary>
		/// Reads only the slope key and decodes it with the step-of-6 rule.
		/// </summary>
		internal static async Task<int> GetDanteHighPassSlopeAsyncU(this ObsaniaAmpU amp)
		{
			var blobs = await amp.GetPropertiesAsync(new[] { DanteHighPassSlopeIndexU }).ConfigureAwait(false);
			return blobs.GetDanteHighPassSlopeU();
		}
		internal static async Task<int> GetDanteLowPassSlopeAsyncU(this ObsaniaAmpU amp)
		{
			var blobs = await amp.GetPropertiesAsync(new[] { DanteLowPassSlopeIndexU }).ConfigureAwait(false);
			return blobs.GetDanteLowPassSlopeU();
		}
		internal static async Task<int> GetMaskingHighPassSlopeAsyncU(this ObsaniaAmpU amp)
		{
			var blobs = await amp.GetPropertiesAsync(new[] { MaskingHighPassSlopeIndexU }).ConfigureAwait(false);
			return blobs.GetMaskingHighPassSlopeU();
		}
		internal static async Task<int> GetMaskingLowPassSlopeAsyncU(this ObsaniaAmpU amp)
		{
			var blobs = await amp.GetPropertiesAsync(new[] { MaskingLowPassSlopeIndexU }).ConfigureAwait(false);
			return blobs.GetMaskingLowPassSlopeU();
		}
		#endregion
		#region Io Enabled Properties

		/// <summary>
		/// One switch key per filter; a stored 1 means on.
		/// </summary>
		internal static readonly AccParameter DanteHighPassEnabledIndexU = AccParameter.HIPASS_SWITCH_DANTE;
		internal static readonly AccParameter DanteLowPassEnabledIndexU = AccParameter.LOPASS_SWITCH_DANTE;
		internal static readonly AccParameter MaskingHighPassEnabledIndexU = AccParameter.HIPASS_SWITCH_MASKING;
		internal static readonly AccParameter MaskingLowPassEnabledIndexU = AccParameter.LOPASS_SWITCH_MASKING;

		/// <summary>
		/// Only exactly 1 counts as enabled; 0 and every other value read as disabled.
		/// </summary>
		internal static bool GetDanteHighPassEnabledU(this Dictionary<AccParameter, byte> data)
		{
			return data[DanteHighPassEnabledIndexU] == 1;
		}
		internal static bool GetDanteLowPassEnabledU(this Dictionary<AccParameter, byte> data)
		{
			return data[DanteLowPassEnabledIndexU] == 1;
		}
		internal static bool GetMaskingHighPassEnabledU(this Dictionary<AccParameter, byte> data)
		{
			return data[MaskingHighPassEnabledIndexU] == 1;
		}
		internal static bool GetMaskingLowPassEnabledU(this Dictionary<AccParameter, byte> data)
		{
			return data[MaskingLowPassEnabledIndexU] == 1;
		}
		/// <summary>
		/// Produces a one-entry map with 1 for on and 0 for off, ready to be sent as a property
		/// update.
		/// </summary>
		internal static Dictionary<AccParameter, byte> ToDanteHighPassEnabledPropertyU(this bool enabled)
		{
			return new Dictionary<AccParameter, byte>()
			{
				[DanteHighPassEnabledIndexU] = (byte)(enabled ? 1 : 0),
			};
		}
		internal static Dictionary<AccParameter, byte> ToDanteLowPassEnabledPropertyU(this bool enabled)
		{
			return new Dictionary<AccParameter, byte>()
			{
				[DanteLowPassEnabledIndexU] = (byte)(enabled ? 1 : 0),
			};
		}
		internal static Dictionary<AccParameter, byte> ToMaskingHighPassEnabledPropertyU(this bool enabled)
		{
			return new Dictionary<AccParameter, byte>()
			{
				[MaskingHighPassEnabledIndexU] = (byte)(enabled ? 1 : 0),
			};
		}
		internal static Dictionary<AccParameter, byte> ToMaskingLowPassEnabledPropertyU(this bool enabled)
		{
			return new Dictionary<AccParameter, byte>()
			{
				[MaskingLowPassEnabledIndexU] = (byte)(enabled ? 1 : 0),
			};
		}
		/// <summary>
		/// Reads only the switch key, so the decoder's exact-1 rule decides the result.
		/// </summary>
		internal static async Task<bool> GetDanteHighPassEnabledAsyncU(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(new[] { DanteHighPassEnabledIndexU }).ConfigureAwait(false);
			return data.GetDanteHighPassEnabledU();
		}
		internal static async Task<bool> GetDanteLowPassEnabledAsyncU(this ObsaniaAmpU amp)
		{
			var data = await amp.GetPropertiesAsync(new[] { DanteLowPassEnabledIndexU }).ConfigureAwait(false);
			return data.GetDanteLowPassEnabledU();
		}
		internal static async Task<bool> GetMaskingHighPassEnabledAsyncU(this ObsaniaAmpU amp)
		{
			var blobs = await amp.GetPropertiesAsync(new[] { MaskingHighPassEnabledIndexU }).ConfigureAwait(false);
			return blobs.GetMaskingHighPassEnabledU();
		}
		internal static async Task<bool> GetMaskingLowPassEnabledAsyncU(this ObsaniaAmpU amp)
		{
			var blobs = await amp.GetPropertiesAsync(new[] { MaskingLowPassEnabledIndexU }).ConfigureAwait(false);
			return blobs.GetMaskingLowPassEnabledU();
		}
		#endregion
		#region Io Parametric Parameters
		/// <summary>
		/// Eighteen (high, low) key pairs, one per masking parametric band, written as numeric
		/// casts rather than named enum members.
		/// </summary>
		internal static readonly (AccParameter highByteIndex, AccParameter lowByteIndex)[] MaskingParametricFrequencyIndexesU = new[] { ((AccParameter)166, (AccParameter)196), ((AccParameter)167, (AccParameter)197), ((AccParameter)168, (AccParameter)198), ((AccParameter)169, (AccParameter)199), ((AccParameter)170, (AccParameter)200), ((AccParameter)171, (AccParameter)201), ((AccParameter)172, (AccParameter)202), ((AccParameter)173, (AccParameter)203), ((AccParameter)174, (AccParameter)204), ((AccParameter)175, (AccParameter)205), ((AccParameter)176, (AccParameter)206), ((AccParameter)177, (AccParameter)207), ((AccParameter)178, (AccParameter)208), ((AccParameter)179, (AccParameter)209), ((AccParameter)180, (AccParameter)210), ((AccParameter)181, (AccParameter)211), ((AccParameter)182, (AccParameter)212), ((AccParameter)183, (AccParameter)213) };
		internal static readonly (AccParameter highByteIndex, AccParameter lowByteIndex)[] MaskingParametricQIndexesU = new[] { ((AccParameter)106, (AccParameter)136), ((AccParameter)107, (AccParameter)137), ((AccParameter)108, (AccParameter)138), ((AccParameter)109, (AccParameter)139), ((AccParameter)110, (AccParameter)140), ((AccParameter)111, (AccParameter)141), ((AccParameter)112, (AccParameter)142), ((AccParameter)113, (AccParameter)143), ((AccParameter)114, (AccParameter)144), ((AccParameter)115, (AccParameter)145), ((AccParameter)116, (AccParameter)146), ((AccParameter)117, (AccParameter)147), ((AccParameter)118, (AccParameter)148), ((AccParameter)119, (AccParameter)149), ((AccParameter)120, (AccParameter)150), ((AccParameter)121, (AccParameter)151), ((AccParameter)122, (AccParameter)152), ((AccParameter)123, (AccParameter)153) };
		/// <summary>
		/// One gain key per masking band, in band order, with the same count of eighteen as the two
		/// pair tables above.
		/// </summary>
		internal static readonly AccParameter[] MaskingGainIndexesU = new[] { AccParameter.C11_GAIN_MASKING, AccParameter.C12_GAIN_MASKING, AccParameter.C13_GAIN_MASKING, AccParameter.C14_GAIN_MASKING, AccParameter.C15_GAIN_MASKING, AccParameter.C16_GAIN_MASKING, AccParameter.C17_GAIN_MASKING, AccParameter.C18_GAIN_MASKING, AccParameter.C19_GAIN_MASKING, AccParameter.C20_GAIN_MASKING, AccParameter.C21_GAIN_MASKING, AccParameter.C22_GAIN_MASKING, AccParameter.C23_GAIN_MASKING, AccParameter.C24_GAIN_MASKING, AccParameter.C25_GAIN_MASKING, AccParameter.C26_GAIN_MASKING, AccParameter.C27_GAIN_MASKING, AccParameter.C28_GAIN_MASKING };

		/// <summary>
		/// Key pairs for six Dante parametric bands, each listing the high byte first and the low
		/// byte second.
		/// </summary>
		internal static readonly AccParameter[] DanteParametric1FrequencyIndexesU = new[] { AccParameter.C6_FREQ_H_DANTE, AccParameter.C6_FREQ_L_DANTE };
		internal static readonly AccParameter[] DanteParametric2FrequencyIndexesU = new[] { AccParameter.C7_FREQ_H_DANTE, AccParameter.C7_FREQ_L_DANTE };
		internal static readonly AccParameter[] DanteParametric3FrequencyIndexesU = new[] { AccParameter.C8_FREQ_H_DANTE, AccParameter.C8_FREQ_L_DANTE };
		internal static readonly AccParameter[] DanteParametric4FrequencyIndexesU = new[] { AccParameter.C32_FREQ_H_DANTE, AccParameter.C32_FREQ_L_DANTE };
		internal static readonly AccParameter[] DanteParametric5FrequencyIndexesU = new[] { AccParameter.C33_FREQ_H_DANTE, AccParameter.C33_FREQ_L_DANTE };
		internal static readonly AccParameter[] DanteParametric6FrequencyIndexesU = new[] { AccParameter.C34_FREQ_H_DANTE, AccParameter.C34_FREQ_L_DANTE };
		/// <summary>
		/// Band index 0..5 selects an entry here, so the order of this array decides which key pair
		/// each index reaches. The enabled, gain and Q tables below follow the same band order.
		/// </summary>
		internal static readonly AccParameter[][] DanteParametricFrequencyIndexesU = new[] { DanteParametric1FrequencyIndexesU, DanteParametric2FrequencyIndexesU, DanteParametric3FrequencyIndexesU, DanteParametric4FrequencyIndexesU, DanteParametric5FrequencyIndexesU, DanteParametric6FrequencyIndexesU, };
		internal static readonly AccParameter DanteParametric1EnabledIndexU = AccParameter.C6_SWITCH_DANTE;
		internal static readonly AccParameter DanteParametric2EnabledIndexU = AccParameter.C7_SWITCH_DANTE;
		internal static readonly AccParameter DanteParametric3EnabledIndexU = AccParameter.C8_SWITCH_DANTE;
		internal static readonly AccParameter DanteParametric4EnabledIndexU = AccParameter.C32_SWITCH_DANTE;
		internal static readonly AccParameter DanteParametric5EnabledIndexU = AccParameter.C33_SWITCH_DANTE;
		internal static readonly AccParameter DanteParametric6EnabledIndexU = AccParameter.C34_SWITCH_DANTE;
		/// <summary>
		/// Switch keys in the same band order as the frequency table, so one index addresses the
		/// same band everywhere.
		/// </summary>
		internal static readonly AccParameter[] DanteParametricEnabledIndexesU = new[] { DanteParametric1EnabledIndexU, DanteParametric2EnabledIndexU, DanteParametric3EnabledIndexU, DanteParametric4EnabledIndexU, DanteParametric5EnabledIndexU, DanteParametric6EnabledIndexU };
		internal static readonly AccParameter DanteParametric1GainIndexU = AccParameter.C6_GAIN_DANTE;
		internal static readonly AccParameter DanteParametric2GainIndexU = AccParameter.C7_GAIN_DANTE;
		internal static readonly AccParameter DanteParametric3GainIndexU = AccParameter.C8_GAIN_DANTE;
		internal static readonly AccParameter DanteParametric4GainIndexU = AccParameter.C32_GAIN_DANTE;
		internal static readonly AccParameter DanteParametric5GainIndexU = AccParameter.C33_GAIN_DANTE;
		internal static readonly AccParameter DanteParametric6GainIndexU = AccParameter.C34_GAIN_DANTE;
		/// <summary>
		/// Gain keys, one per band, in the shared band order.
		/// </summary>
		internal static readonly AccParameter[] DanteParametricGainIndexesU = new[] { DanteParametric1GainIndexU, DanteParametric2GainIndexU, DanteParametric3GainIndexU, DanteParametric4GainIndexU, DanteParametric5GainIndexU, DanteParametric6GainIndexU };
		internal static readonly AccParameter[] DanteParametric1QIndexesU = new[] { AccParameter.C6_Q_H_DANTE, AccParameter.C6_Q_L_DANTE };
		internal static readonly AccParameter[] DanteParametric2QIndexesU = new[] { AccParameter.C7_Q_H_DANTE, AccParameter.C7_Q_L_DANTE };
		internal static readonly AccParameter[] DanteParametric3QIndexesU = new[] { AccParameter.C8_Q_H_DANTE, AccParameter.C8_Q_L_DANTE };
		internal static readonly AccParameter[] DanteParametric4QIndexesU = new[] { AccParameter.C32_Q_H_DANTE, AccParameter.C32_Q_L_DANTE };
		internal static readonly AccParameter[] DanteParametric5QIndexesU = new[] { AccParameter.C33_Q_H_DANTE, AccParameter.C33_Q_L_DANTE };
		internal static readonly AccParameter[] DanteParametric6QIndexesU = new[] { AccParameter.C34_Q_H_DANTE, AccParameter.C34_Q_L_DANTE };
		/// <summary>
		/// Q key pairs per band, high byte first, in the shared band order.
		/// </summary>
		internal static readonly AccParameter[][] DanteParametricQIndexesU = new[] { DanteParametric1QIndexesU, DanteParametric2QIndexesU, DanteParametric3QIndexesU, DanteParametric4QIndexesU, DanteParametric5QIndexesU, DanteParametric6QIndexesU };

		/// <summary>
		/// The index picks the band's key pair; an index outside 0..5 throws
		/// IndexOutOfRangeException before any dictionary lookup.
		/// </summary>
		internal static int GetDanteParametricCenterFrequencyU(this Dictionary<AccParameter, byte> data, int index)
		{
			return (data[DanteParametricFrequencyIndexesU[index][0]] << 8) + data[DanteParametricFrequencyIndexesU[index][1]];
		}
		/// <summary>
		/// Same truncate-and-swap encoding as the masking frequencies, aimed at the key pair for
		/// the chosen band.
		/// </summary>
		internal static Dictionary<AccParameter, byte> ToDanteParametricCenterFrequencyPropertiesU(this double centerFrequency, int index)
		{
			var bytes = BitConverter.GetBytes((UInt16)centerFrequency);
			return new Dictionary<AccParameter, byte>()
			{
				[DanteParametricFrequencyIndexesU[index][0]] = bytes[1],
				[DanteParametricFrequencyIndexesU[index][1]] = bytes[0],
			};
		}
		/// <summary>
		/// Fetches only the chosen band's two frequency keys, then decodes them with the same
		/// index.
		/// </summary>
		internal static async Task<int> GetDanteParametricCenterFrequencyAsyncU(this ObsaniaAmpU amp, int index)
		{
			var data = await amp.GetPropertiesAsync(DanteParametricFrequencyIndexesU[index]).ConfigureAwait(false);
			return data.GetDanteParametricCenterFrequencyU(index);
		}
		/// <summary>
		/// A stored 1 is enabled; anything else is disabled.
		/// </summary>
		internal static bool GetDanteParametricEnabledU(this Dictionary<AccParameter, byte> data, int index)
		{
			return data[DanteParametricEnabledIndexesU[index]] == 1;
		}
		internal static Dictionary<AccParameter, byte> ToDanteParametricEnabledPropertyU(this bool enabled, int index)
		{
			return new Dictionary<AccParameter, byte>()
			{
				[DanteParametricEnabledIndexesU[index]] = (byte)(enabled ? 1 : 0),
			};
		}
		/// <summary>
		/// Reads just the chosen band's switch key.
		/// </summary>
		internal static async Task<bool> GetDanteParametricEnabledAsyncU(this ObsaniaAmpU amp, int index)
		{
			var data = await amp.GetPropertiesAsync(new[] { DanteParametricEnabledIndexesU[index] }).ConfigureAwait(false);
			return data.GetDanteParametricEnabledU(index);
		}
		/// <summary>
		/// Stored in half-decibel steps offset by 20 dB. For example, 40 gives 0 dB, 0 gives -20 dB
		/// and 81 gives 20.5 dB.
		/// </summary>
		internal static double GetDanteParametricGainU(this Dictionary<AccParameter, byte> data, int index)
		{
			return data[DanteParametricGainIndexesU[index]] / 2.0 - 20;
		}
		internal static Dictionary<AccParameter, byte> ToDanteParametricGainPropertyU(this double gain, int index)
		{
			// Inverse of the gain decoder: 3.5 dB gives 47. Finer values truncate, so 3.3 dB gives
			// 46, which reads back as 3 dB.
			byte value = (byte)((20 + gain) * 2);
			return new Dictionary<AccParameter, byte>()
			{
				[DanteParametricGainIndexesU[index]] = value,
			};
		}
		internal static async Task<double> GetDanteParametricGainAsyncU(this ObsaniaAmpU amp, int index)
		{
			var data = await amp.GetPropertiesAsync(new[] { DanteParametricGainIndexesU[index] }).ConfigureAwait(false);
			return data.GetDanteParametricGainU(index);
		}
		/// <summary>
		/// The stored 16-bit value is Q times 100. It is converted to a bandwidth in octaves as
		/// 2/ln 2 times asinh(1/(2Q)). For example, 141 gives Q 1.41, and 1/2.82 is about 0.3546,
		/// whose asinh is about 0.3476; times 2.885 that is about 1.003 octaves.
		/// </summary>
		internal static double GetDanteParametricBandwidthU(this Dictionary<AccParameter, byte> data, int index)
		{
			double Q = (data[DanteParametricQIndexesU[index][0]] << 8) + data[DanteParametricQIndexesU[index][1]];
			Q /= 100;
			return 2 / Math.Log(2) * InverseHyperbolicSineU(1 / (2 * Q));
		}
		/// <summary>
		/// Computes asinh by the identity ln(x + sqrt(x² + 1)).
		/// </summary>
		private static double InverseHyperbolicSineU(double x)
		{
			return Math.Log(x + Math.Sqrt(x * x + 1));
		}
		/// <summary>
		/// Inverse of the bandwidth decoder: Q = sqrt(2^N) / (2^N − 1) for N octaves. For N = 1
		/// this gives 1.414, which becomes 141.4 and is truncated to 141, so the round trip returns
		/// about 1.003 octaves rather than exactly 1.
		/// </summary>
		internal static Dictionary<AccParameter, byte> ToDanteParametricQPropertyU(this double bandwidth, int index)
		{
			double qValue = Math.Sqrt(Math.Pow(2, bandwidth)) / (Math.Pow(2, bandwidth) - 1);
			qValue *= 100; //the firmware expects the number to be the value x 100; i.e. Q=1.67 would be sent as 167
			// The truncating cast and the byte swap work as in the frequency encoders, putting the
			// high byte on the first key of the band's pair.
			var bytes = BitConverter.GetBytes((UInt16)qValue);
			return new Dictionary<AccParameter, byte>()
			{
				[DanteParametricQIndexesU[index][0]] = bytes[1],
				[DanteParametricQIndexesU[index][1]] = bytes[0],
			};
		}
		/// <summary>
		/// Reads the band's two Q keys in one request so the decoder has both bytes.
		/// </summary>
		internal static async Task<double> GetDanteParametricBandwidthAsyncU(this ObsaniaAmpU amp, int index)
		{
			var data = await amp.GetPropertiesAsync(DanteParametricQIndexesU[index]).ConfigureAwait(false);
			return data.GetDanteParametricBandwidthU(index);
		}
		#endregion
		private const int maxPropertiesPerMessage = 200; // 0xC8 bytes
		/// <summary>
		/// Reads every parameter from startParameter to endParameter inclusive, sending as many
		/// specific-parameter requests as needed with at most 200 keys each, and merges all replies
		/// into one map. For example, keys 0 to 449 take requests of 200, 200 and 50, provided each
		/// reply covers its whole request. If a key repeats in a later reply, its newer value
		/// replaces the older one.
		/// </summary>
		internal static async Task<Dictionary<AccParameter, byte>> GetPropertiesRangeAsync(this ObsaniaAmpU amp, AccParameter startParameter, AccParameter endParameter)
		{
			var responseBlob = new Dictionary<AccParameter, byte>();
			var curIndex = startParameter;
			// The count is inclusive, so equal start and end gives 1, and an end before the start
			// gives 0 or less and throws.
			int numProperties = (ushort)endParameter - (ushort)startParameter + 1;
			if (numProperties <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(endParameter));
			}
			while ((ushort)curIndex <= (ushort)endParameter)
			{
				// Each request asks for the keys still remaining, capped at the per-message limit.
				var total = Math.Min(maxPropertiesPerMessage, (ushort)endParameter - (ushort)curIndex + 1);
				if (total == 0)
				{
					break;
				}
				// The start of this request is kept so that the check after the reply can tell
				// whether the reply moved past it.
				var requestStart = curIndex;
				var response = await new AL006ReadSpecificParameterMessage(amp.IP, curIndex, total).GetPropertiesAsync(amp.obsaniaSendPort, amp.obsaniaResponsePort, amp.CommunicationLocker, true).ConfigureAwait(false);
				foreach (var entry in response)
				{
					responseBlob[entry.Key] = entry.Value;
					// The next request starts just after the last key returned. The loop ends once
					// endParameter has been read, or when a response does not move past the start
					// of its request.
					curIndex = (AccParameter)((ushort)entry.Key + 1);
				}
				// An empty reply leaves curIndex unchanged, so the loop stops here instead of
				// repeating the same request forever. Whatever was read so far is returned without
				// an error.
				if ((ushort)curIndex <= (ushort)requestStart)
				{
					break;
				}
			}
			return responseBlob;
		}

		/// <summary>
		/// Every async getter in this file goes through this method with the keys its decoder
		/// needs. Those decoders index the returned map directly, so a reply that lacks a requested
		/// key surfaces as a KeyNotFoundException in the decoder.
		/// </summary>
		internal static async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(this ObsaniaAmpU amp, params AccParameter[] indexes)
		{
			var request = new AL006ReadUserParameterMessage(indexes);
			return await request.GetPropertiesAsync(amp).ConfigureAwait(false);
		}

		/// <summary>
		/// Checksums the whole chunk by passing its full length as the byte count.
		/// </summary>
		internal static ushort GetFirmwareChunkChecksumU(this byte[] chunk)
		{
			return GetFirmwareChunkChecksumU(chunk, chunk.Length);
		}
		/// <summary>
		/// Sums the 16-bit words at byte offsets 0, 4, 8 and so on, skipping the words at offsets
		/// 2, 6, 10 and so on, with BitConverter reading each word in host byte order. For example,
		/// on a little-endian host the bytes 01 00 FF FF 02 00 give 1 + 2 = 3. A word that would
		/// run past the end of the chunk makes BitConverter throw.
		/// </summary>
		internal static ushort GetFirmwareChunkChecksumU(this byte[] chunk, int total)
		{
			ushort sum = 0;
			for (int i = 0; i < total; i += 2)
			{
				if (i % 4 == 0)
				{
					//add the two bytes at this index to the sum
					var wordAtOffset = BitConverter.ToUInt16(chunk, i);
					// The ushort sum wraps modulo 65536 on overflow, so 0xFFFF plus 2 gives 1.
					sum += wordAtOffset;
				}
			}
			return sum;
		}
	}
}
