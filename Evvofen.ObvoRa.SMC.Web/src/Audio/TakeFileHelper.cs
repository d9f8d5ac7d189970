// The maker's WAV helper library (Evvofen.Audio.WavHelper) was not in the repository: written from
// Evvofen.ObvoRa.SMC.Web's calls. A take is moved into the controller's format (sample rate, bit depth), its loudness
// (RMS, full scale = 1) measured, and its volume scaled.
using System;
using System.IO;

namespace Evvofen.Audio.WavHelper
{
    public static class TakeFileHelper
    {
        /// <summary>
        /// Converts source to the given sample rate (linear interpolation) and bit depth, keeping
        /// its channels, writes destination and deletes source. Gives the take's play time.
        /// </summary>
        public static void MoveAndConvertWaveFile(string source, string destination, int frequency, int bitRate, out double seconds)
        {
            var samples = WAVFile.ReadSamples(source, out var format);
            var converted = Resample(samples, format.Channels, format.SampleRate, frequency);
            WAVFile.WriteSamples(destination, converted, frequency, format.Channels, bitRate);
            File.Delete(source);
            seconds = (double)converted.Length / format.Channels / frequency;
        }

        /// <summary>
        /// The RMS level of a take (0..1). A silent take gives the target itself, so that it is
        /// not scaled.
        /// </summary>
        public static double GetLoudness(string path, double targetLoudness)
        {
            var samples = WAVFile.ReadSamples(path, out _);
            double sum = 0;
            foreach (var s in samples)
                sum += s * s;
            double rms = samples.Length == 0 ? 0 : Math.Sqrt(sum / samples.Length);
            return rms > 0 ? rms : targetLoudness;
        }

        /// <summary>
        /// Writes destination as source with every sample multiplied by scaleFactor (clipped at
        /// full scale), in the given bit depth.
        /// </summary>
        public static void AdjustVolume(string source, string destination, int bitRate, float scaleFactor)
        {
            var samples = WAVFile.ReadSamples(source, out var format);
            for (int i = 0; i < samples.Length; i++)
                samples[i] *= scaleFactor;
            WAVFile.WriteSamples(destination, samples, format.SampleRate, format.Channels, bitRate);
        }

        private static double[] Resample(double[] samples, int channels, int fromRate, int toRate)
        {
            if (fromRate == toRate)
                return samples;

            int frames = samples.Length / channels;
            int outFrames = (int)((long)frames * toRate / fromRate);
            var result = new double[outFrames * channels];
            for (int f = 0; f < outFrames; f++)
            {
                double pos = (double)f * fromRate / toRate;
                int i0 = (int)pos;
                int i1 = Math.Min(i0 + 1, frames - 1);
                double t = pos - i0;
                for (int c = 0; c < channels; c++)
                    result[f * channels + c] = samples[i0 * channels + c] * (1 - t) + samples[i1 * channels + c] * t;
            }
            return result;
        }
    }
}
