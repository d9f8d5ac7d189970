// ObsaniaAmpStandIn stands in for an Obsania AL006 amplifier on 127.0.0.1 (UDP, a port of its own):
// it keeps a 2048-register table, answers the range read and the whole-table read (as cargo
// chunks) at the address and port written into the request, applies channel level writes and
// notes the class of pass filter writes.
// OneChannelAmp stands in for the one-channel FC/FP/FS models, left out of the build.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Dante.Obsania;
using Evvofen.ObvoRa.Devices.Dante.Obsania.EQ;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Dante.Tests
{
    public class ObsaniaAmpTests
    {
        [Fact]
        public async Task AmplifierReadsAndSetsTheChannelLevelThroughUdp()
        {
            using (var device = new ObsaniaAmpStandIn())
            {
                device.SetWord(AccParameter.VOL_CH1, AccParameter.VOL_CH1_H, 300); // -20 dB
                var amp = new OneChannelAmp(device.Address) { obsaniaSendPort = device.Port };
                Assert.True(await amp.InitializeAsync());
                var channel = amp.Channels.Single();

                Assert.Equal(-20, await channel.GetChannelLevelAsync());
                Assert.False(await channel.GetMuteStateAsync());

                await channel.SetChannelLevelAsync(-12);
                Assert.Equal(380, device.GetWord(AccParameter.VOL_CH1, AccParameter.VOL_CH1_H));
                await amp.GetAllDataUAsync(useCache: false);
                Assert.Equal(-12, await channel.GetChannelLevelAsync());
            }
        }

        [Fact]
        public async Task MuteTravelsWithTheLevelAndOldFirmwareIsRefused()
        {
            using (var device = new ObsaniaAmpStandIn())
            {
                device.SetWord(AccParameter.VOL_CH1, AccParameter.VOL_CH1_H, 450);
                var amp = new OneChannelAmp(device.Address) { obsaniaSendPort = device.Port };
                await amp.InitializeAsync();
                var channel = amp.Channels.Single();
                await channel.GetChannelLevelAsync();

                // The mute flag is the top bit of the level's high byte: the level stays as it was.
                await channel.SetMuteStateAsync(true);
                Assert.Equal((450, (byte)1), (device.GetWord(AccParameter.VOL_CH1, AccParameter.VOL_CH1_H), device.Registers[(int)AccParameter.MUTE_CH1]));

                device.Registers[(int)AccParameter.YEAR] = 20;
                await amp.GetVersionAsync();
                await Assert.ThrowsAsync<FirmwareOutdatedException>(() => amp.GetNameAsync());
            }
        }

        [Fact]
        public async Task MuteResendsTheDeviceLevelOrTheLevelJustSet()
        {
            using (var device = new ObsaniaAmpStandIn())
            {
                device.SetWord(AccParameter.VOL_CH1, AccParameter.VOL_CH1_H, 450);
                var amp = new OneChannelAmp(device.Address) { obsaniaSendPort = device.Port };
                await amp.InitializeAsync();
                var channel = amp.Channels.Single();

                // The level was never read: the device's own level goes out with the mute.
                await channel.SetMuteStateAsync(true);
                Assert.Equal((450, (byte)1), (device.GetWord(AccParameter.VOL_CH1, AccParameter.VOL_CH1_H), device.Registers[(int)AccParameter.MUTE_CH1]));

                await channel.SetChannelLevelAsync(-12);
                await channel.SetMuteStateAsync(false);
                Assert.Equal((380, (byte)0), (device.GetWord(AccParameter.VOL_CH1, AccParameter.VOL_CH1_H), device.Registers[(int)AccParameter.MUTE_CH1]));
            }
        }

        [Fact]
        public async Task PassFilterSendsTheFilterClassItHolds()
        {
            using (var device = new ObsaniaAmpStandIn())
            {
                var amp = new OneChannelAmp(device.Address) { obsaniaSendPort = device.Port };
                await amp.InitializeAsync();
                var filter = amp.Channels.Single().EQBands.OfType<ObsaniaPassFilterU>().Single();
                await filter.LoadAsync();

                await filter.SetIsBypassedAsync(false);
                Assert.Equal(1, device.PassFilterClass); // hi-pass

                filter.FilterType = FilterTypes.LowPass;
                await filter.SetIsBypassedAsync(false);
                Assert.Equal(2, device.PassFilterClass); // lo-pass
            }
        }

        [Fact]
        public async Task MaskingChannelTwoReadsItsOwnMuteAndLevel()
        {
            using (var device = new ObsaniaAmpStandIn())
            {
                device.Registers[(int)AccParameter.MUTE_MASKING] = 1;
                device.Registers[(int)AccParameter.VOL_MASKING_OUT] = 30;
                device.Registers[(int)AccParameter.VOL_MASKING_CH2] = 15;
                var amp = new OneChannelAmp(device.Address) { obsaniaSendPort = device.Port };
                await amp.InitializeAsync();
                var first = new ObsaniaAmpMaskingChannelU(amp, 1);
                var second = new ObsaniaAmpMaskingChannelU(amp, 2);

                Assert.Equal((false, -20d), (await first.GetSoundmaskingEnabledAsync(), await first.GetSoundmaskingNoiseLevelAsync()));
                Assert.Equal((true, -35d), (await second.GetSoundmaskingEnabledAsync(), await second.GetSoundmaskingNoiseLevelAsync()));
            }
        }
    }

    internal sealed class OneChannelAmp : ObsaniaAmpU<ObsaniaAmpInputChannelU, ObsaniaAmpPrimaryChannelU>
    {
        public OneChannelAmp(IPAddress ip)
            : base("http://127.0.0.1:9/dante", "AMP-U", "Obsania")
        {
            Inputs = new[] { new ObsaniaAmpInputChannelU(this, "AMP-U") };
            Channels = new[] { new ObsaniaAmpPrimaryChannelU(this, 1) };
            IP = ip;
        }

        public override IEnumerable<ObsaniaAmpPrimaryChannelU> Channels { get; }

        public override IEnumerable<ObsaniaAmpInputChannelU> Inputs { get; }

        protected override byte[] GetSpeakerFile() => Array.Empty<byte>();

        protected override Dictionary<AccParameter, byte> GetPatchBytes() => new Dictionary<AccParameter, byte>();
    }

    internal sealed class ObsaniaAmpStandIn : IDisposable
    {
        private const byte ReadRange = 237, ReadAll = 227, SetLevel = 10, SetPassFilter = 34;
        private readonly UdpClient _socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private IPEndPoint _controller;

        public ObsaniaAmpStandIn()
        {
            // Firmware 22.1.1.1, above the 21.12.20.2 the amplifier code asks for.
            Registers[(int)AccParameter.YEAR] = 22;
            Registers[(int)AccParameter.MONTH] = 1;
            Registers[(int)AccParameter.DATE] = 1;
            Registers[(int)AccParameter.NUMBER] = 1;
            Task.Run(ServeAsync);
        }

        public IPAddress Address => IPAddress.Loopback;

        public ushort Port => (ushort)((IPEndPoint)_socket.Client.LocalEndPoint).Port;

        public byte[] Registers { get; } = new byte[2048];

        public void SetWord(AccParameter low, AccParameter high, int value)
        {
            Registers[(int)low] = (byte)value;
            Registers[(int)high] = (byte)(value >> 8);
        }

        public int GetWord(AccParameter low, AccParameter high) => Registers[(int)low] + (Registers[(int)high] << 8);

        /// <summary>
        /// Filter class (1 hi-pass, 2 lo-pass) of the last pass filter write.
        /// </summary>
        public byte PassFilterClass { get; private set; }

        private async Task ServeAsync()
        {
            while (true)
            {
                UdpReceiveResult request;
                try
                {
                    request = await _socket.ReceiveAsync();
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                var frame = request.Buffer;
                if (frame[4] == ReadRange || frame[4] == ReadAll)
                {
                    // A read ends with the controller's address (4 bytes) and port (2) before the checksum.
                    var tail = frame.Skip(frame.Length - 7).Take(6).ToArray();
                    _controller = new IPEndPoint(new IPAddress(tail.Take(4).ToArray()), (tail[4] << 8) + tail[5]);
                }
                if (frame[4] == ReadRange)
                {
                    int start = (frame[7] << 8) + frame[8], count = (frame[9] << 8) + frame[10];
                    var body = new List<byte>();
                    body.AddRange(_controller.Address.GetAddressBytes());
                    body.AddRange(new[] { (byte)(_controller.Port >> 8), (byte)_controller.Port });
                    body.AddRange(Frame(0x20, ReadRange, new[] { (byte)(start >> 8), (byte)start, (byte)(count >> 8), (byte)count }
                        .Concat(Registers.Skip(start).Take(count)).ToArray()));
                    await SendAsync(Frame(0x20, ReadRange, body.ToArray()));
                }
                else if (frame[4] == ReadAll)
                {
                    // The whole table goes out as one reply frame cut into cargo chunks of 400 bytes.
                    var table = Frame(0x20, ReadAll, Registers);
                    for (var offset = 0; offset < table.Length; offset += 400)
                    {
                        var chunk = table.Skip(offset).Take(400);
                        var cargo = new byte[] { 1, 0, (byte)(table.Length >> 8), (byte)table.Length, (byte)(offset >> 8), (byte)offset };
                        await SendAsync(Frame(0x10, 209, cargo.Concat(chunk).ToArray(), amplifier: 124));
                    }
                }
                else if (frame[4] == SetLevel && frame[8] == 1)
                {
                    // Channel 1 level in tenths above -50 dB, low byte then high byte; the high byte's
                    // top bit is the mute.
                    Registers[(int)AccParameter.VOL_CH1] = frame[9];
                    Registers[(int)AccParameter.VOL_CH1_H] = (byte)(frame[11] & 0x7F);
                    Registers[(int)AccParameter.MUTE_CH1] = (byte)(frame[11] >> 7);
                    await SendAsync(Frame(0x20, SetLevel, new byte[0]));
                }
                else if (frame[4] == SetPassFilter)
                {
                    PassFilterClass = frame[10];
                    await SendAsync(Frame(0x20, SetPassFilter, new byte[0]));
                }
            }
        }

        private static byte[] Frame(byte header, byte command, byte[] payload, byte amplifier = 224)
        {
            var frame = new byte[] { 0x55, header, 160, amplifier, command, (byte)((payload.Length + 1) >> 8), (byte)(payload.Length + 1) }
                .Concat(payload).Concat(new byte[1]).ToArray();
            frame[frame.Length - 1] = (byte)frame.Take(frame.Length - 1).Sum(b => b);
            return frame;
        }

        private Task SendAsync(byte[] frame) => _socket.SendAsync(frame, frame.Length, _controller);

        public void Dispose() => _socket.Close();
    }
}
