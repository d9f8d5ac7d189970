using System;
using System.IO;
using System.Linq;
using Evvofen.Audio.WavHelper;
using Evvofen.ObvoRa.SMC.Web.Services;
using Evvofen.ObvoRa.Types;
using Xunit;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    public class TakeUploadTests
    {
        // 0.5 s of a 440 Hz sine at half scale (RMS 0.354), 44.1 kHz 16-bit mono
        private static byte[] Take(double amplitude)
        {
            var samples = Enumerable.Range(0, 22050).Select(i => amplitude * Math.Sin(2 * Math.PI * 440 * i / 44100)).ToArray();
            var file = Path.Combine(SmcWeb.Root, Guid.NewGuid() + ".wav");
            WAVFile.WriteSamples(file, samples, 44100, 1, 16);
            var bytes = File.ReadAllBytes(file);
            File.Delete(file);
            return bytes;
        }

        private static double Rms(string path) => Math.Sqrt(WAVFile.ReadSamples(path, out _).Average(s => s * s));

        private static void Upload(VACSDomainService service, byte[] take)
        {
            Assert.True(service.BeginLargeFileUpload().Success);
            // chunks come in a larger buffer of which only count bytes are the take's
            for (int offset = 0; offset < take.Length; offset += 10000)
            {
                var buffer = new byte[16384];
                int count = Math.Min(10000, take.Length - offset);
                Array.Copy(take, offset, buffer, 0, count);
                Assert.True(service.UploadLargeFileBytes(buffer, count).Success);
            }
        }

        [Fact]
        public void A_take_uploaded_in_chunks_is_converted_brought_to_the_target_loudness_and_pushed()
        {
            var service = SmcWeb.Get<VACSDomainService>();
            Upload(service, Take(0.5));

            Assert.True(service.EndTakeFileUpload(3, "TAKE0001.wav", TakeTypes.Take).Success);

            var saved = Path.Combine(Properties.Settings.Default.PATH_MESSAGES, "TAKE0001.wav");
            WAVFile.ReadHeaderInfo(saved, out var format, out var seconds);
            Assert.Equal(Properties.Settings.Default.Resampling_Frequency, format.SampleRate);
            Assert.Equal(Properties.Settings.Default.Resampling_BitRate, format.BitsPerSample);
            Assert.Equal(0.5, service.GetTakeFileDuration("TAKE0001.wav"), 2);
            Assert.Equal(Properties.Settings.Default.TargetLoudness, Rms(saved), 2);
            Assert.True(File.Exists(Path.Combine(Properties.Settings.Default.PATH_VACSROOT, "pushed", "3_TAKE0001.wav")));
        }

        [Fact]
        public void A_telephone_prompt_is_also_saved_and_pushed_in_each_telephone_format()
        {
            var service = SmcWeb.Get<VACSDomainService>();
            Upload(service, Take(0.5));

            Assert.True(service.EndTakeFileUpload(3, "TAKE9100.wav", TakeTypes.TelephonePrompt).Success);

            var saved = Path.Combine(Properties.Settings.Default.PATH_MESSAGES, "telephone", "8k", "TAKE9100.wav");
            WAVFile.ReadHeaderInfo(saved, out var format, out _);
            Assert.Equal(8000, format.SampleRate);
            Assert.True(File.Exists(Path.Combine(Properties.Settings.Default.PATH_VACSROOT, "pushed", "3_telephone!16k_TAKE9100.wav")));
            Assert.True(File.Exists(Path.Combine(Properties.Settings.Default.PATH_VACSROOT, "pushed", "3_TAKE9100.wav")));
            Assert.True(service.BeginTakeFileDownload("TAKE9100.wav", TakeTypes.TelephonePrompt).Success);
        }

        [Fact]
        public void AdjustTakeFileVolume_scales_the_take_in_place()
        {
            var service = SmcWeb.Get<VACSDomainService>();
            var path = Path.Combine(Properties.Settings.Default.PATH_MESSAGES, "TAKE0002.wav");
            File.WriteAllBytes(path, Take(0.5));
            double before = Rms(path);

            Assert.True(service.AdjustTakeFileVolume("TAKE0002.wav", 0.5f).Success);

            Assert.Equal(before / 2, Rms(path), 3);
        }
    }
}
