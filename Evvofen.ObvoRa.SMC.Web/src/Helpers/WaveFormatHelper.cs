/*
 * Reads a bitmask of WaveFormats flags and reports a sample rate, a channel count and a bit depth
 * from it. All three public methods test the same twenty flags in the same order. They go from the
 * 96000 group down to the 11025 group, and within a group through S16, M16, S08 and M08. Each
 * returns the value tied to the first flag found, and returns 0 when none match.
 */
using WaveFormats = Evvofen.ObvoRa.SMC.Web.Entities.WaveFormats;

namespace Evvofen.ObvoRa.SMC.Web.Helpers
{
    public static class WaveFormatHelper
    {
        /// <summary>
        /// Tests for overlap, not equality: a flag with several bits matches when any one of them
        /// is set in value.
        /// </summary>
        private static bool HasFlag(this uint value, WaveFormats flag)
        {
            return ((value & (uint)flag) != 0);
        }

        /// <summary>
        /// Returns the rate of the fastest group with any bit set; for example, a mask whose first
        /// match is in the 48 group gives 48000 even when 2M08 bits are also set.
        /// </summary>
        public static uint HighestSampleRate(uint format)
        {
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96S16)) return 96000;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96M16)) return 96000;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96S08)) return 96000;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96M08)) return 96000;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48S16)) return 48000;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48M16)) return 48000;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48S08)) return 48000;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48M08)) return 48000;
            // The groups named 4, 2 and 1 map to 44100, 22050 and 11025.
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4S16)) return 44100;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4M16)) return 44100;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4S08)) return 44100;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4M08)) return 44100;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2S16)) return 22050;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2M16)) return 22050;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2S08)) return 22050;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2M08)) return 22050;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1S16)) return 11025;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1M16)) return 11025;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1S08)) return 11025;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1M08)) return 11025;
            // Zero, including for a mask of 0, means no listed flag is set.
            return 0;
        }

        /// <summary>
        /// The result is the channel count of the first matching flag, not the maximum over all set
        /// flags: if the first flag the mask matches is 96M16, the result is 1 even when a 48S16
        /// bit is also set.
        /// </summary>
        public static byte HighestChannelCount(uint format)
        {
            // Flags with S in the name return 2, those with M return 1.
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96S16)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96M16)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96S08)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96M08)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48S16)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48M16)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48S08)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48M08)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4S16)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4M16)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4S08)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4M08)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2S16)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2M16)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2S08)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2M08)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1S16)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1M16)) return 1;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1S08)) return 2;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1M08)) return 1;
            return 0;
        }

        /// <summary>
        /// Like HighestChannelCount, this follows check order: if the first flag matched is 96M08,
        /// the result is 8 even when a 48S16 bit is also set.
        /// </summary>
        public static byte HighestBitDepth(uint format)
        {
            // Flags ending in 16 return 16, those ending in 08 return 8.
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96S16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96M16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96S08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_96M08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48S16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48M16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48S08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_48M08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4S16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4M16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4S08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_4M08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2S16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2M16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2S08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_2M08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1S16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1M16)) return 16;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1S08)) return 8;
            if (format.HasFlag(WaveFormats.WAVE_FORMAT_1M08)) return 8;
            // 0 when the mask shares no bits with any listed flag.
            return 0;
        }
    }


}
