// The maker's WAV helper library (Evvofen.Audio.WavHelper) was not in the repository: written from
// Evvofen.ObvoRa.SMC.Web's calls. WAVFile reads and writes PCM (8/16/24/32-bit integer, or 32-bit float) RIFF files.
using System;
using System.IO;
using System.Text;

namespace Evvofen.Audio.WavHelper
{
    /// <summary>
    /// The format of a WAV file: sample rate, bits per sample, channels.
    /// </summary>
    public struct WAVFormat
    {
        public int SampleRate;
        public int BitsPerSample;
        public int Channels;
        public bool IsFloat;
    }

    public static class WAVFile
    {
        /// <summary>
        /// Reads the format and the play time in seconds of a WAV file.
        /// </summary>
        public static void ReadHeaderInfo(string path, out WAVFormat format, out double seconds)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                int dataLength = ReadHeader(reader, out format);
                seconds = (double)dataLength / (format.SampleRate * format.Channels * (format.BitsPerSample / 8));
            }
        }

        /// <summary>
        /// Reads all samples of a WAV file, interleaved by channel, scaled to -1..1.
        /// </summary>
        public static double[] ReadSamples(string path, out WAVFormat format)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                int dataLength = ReadHeader(reader, out format);
                int bytesPerSample = format.BitsPerSample / 8;
                var data = reader.ReadBytes(dataLength);
                var samples = new double[data.Length / bytesPerSample];
                for (int i = 0; i < samples.Length; i++)
                {
                    int o = i * bytesPerSample;
                    switch (format.BitsPerSample)
                    {
                        case 8:
                            samples[i] = (data[o] - 128) / 128.0;
                            break;
                        case 16:
                            samples[i] = BitConverter.ToInt16(data, o) / 32768.0;
                            break;
                        case 24:
                            samples[i] = ((data[o] << 8 | data[o + 1] << 16 | data[o + 2] << 24) >> 8) / 8388608.0;
                            break;
                        case 32:
                            samples[i] = format.IsFloat ? BitConverter.ToSingle(data, o) : BitConverter.ToInt32(data, o) / 2147483648.0;
                            break;
                    }
                }
                return samples;
            }
        }

        /// <summary>
        /// Writes interleaved samples (-1..1, clipped) as an integer PCM WAV file.
        /// </summary>
        public static void WriteSamples(string path, double[] samples, int sampleRate, int channels, int bitsPerSample)
        {
            if (bitsPerSample != 8 && bitsPerSample != 16 && bitsPerSample != 24 && bitsPerSample != 32)
                throw new ArgumentOutOfRangeException(nameof(bitsPerSample), bitsPerSample, "Bit depth must be 8, 16, 24 or 32");

            int bytesPerSample = bitsPerSample / 8;
            int dataLength = samples.Length * bytesPerSample;
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + dataLength);
                writer.Write(Encoding.ASCII.GetBytes("WAVE"));
                writer.Write(Encoding.ASCII.GetBytes("fmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)channels);
                writer.Write(sampleRate);
                writer.Write(sampleRate * channels * bytesPerSample);
                writer.Write((short)(channels * bytesPerSample));
                writer.Write((short)bitsPerSample);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(dataLength);
                foreach (var sample in samples)
                {
                    double s = Math.Max(-1.0, Math.Min(1.0, sample));
                    switch (bitsPerSample)
                    {
                        case 8:
                            writer.Write((byte)Math.Round(s * 127 + 128));
                            break;
                        case 16:
                            writer.Write((short)Math.Round(s * 32767));
                            break;
                        case 24:
                            int v = (int)Math.Round(s * 8388607);
                            writer.Write((byte)v);
                            writer.Write((byte)(v >> 8));
                            writer.Write((byte)(v >> 16));
                            break;
                        case 32:
                            writer.Write((int)Math.Round(s * 2147483647));
                            break;
                    }
                }
            }
        }

        // Reads the chunks up to the data chunk; returns the data length, the reader at its start.
        private static int ReadHeader(BinaryReader reader, out WAVFormat format)
        {
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                throw new InvalidDataException("Not a RIFF file");
            reader.ReadInt32();
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                throw new InvalidDataException("Not a WAVE file");

            format = new WAVFormat();
            bool haveFormat = false;
            while (true)
            {
                var id = reader.ReadBytes(4);
                if (id.Length < 4)
                    throw new InvalidDataException("No data chunk");
                int size = reader.ReadInt32();
                string chunk = Encoding.ASCII.GetString(id);
                if (chunk == "fmt ")
                {
                    short tag = reader.ReadInt16();
                    format.Channels = reader.ReadInt16();
                    format.SampleRate = reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadInt16();
                    format.BitsPerSample = reader.ReadInt16();
                    // 1 = PCM, 3 = IEEE float, 0xFFFE = extensible (its sub-format follows)
                    if (size >= 26 && tag == unchecked((short)0xFFFE))
                    {
                        reader.ReadBytes(8);
                        tag = reader.ReadInt16();
                        reader.ReadBytes(size - 26);
                    }
                    else
                    {
                        reader.ReadBytes(size - 16);
                    }
                    if (tag != 1 && tag != 3)
                        throw new InvalidDataException("Unsupported WAV encoding " + tag);
                    format.IsFloat = tag == 3;
                    haveFormat = true;
                }
                else if (chunk == "data")
                {
                    if (!haveFormat)
                        throw new InvalidDataException("Data before format");
                    return size;
                }
                else
                {
                    reader.ReadBytes(size + (size & 1));
                }
            }
        }
    }
}
