using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.Garrinor;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.ButtonActivity;
using Evvofen.Garrinor.Tests;
using Evvofen.ObvoRa.Devices.Configuration;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using Evvofen.ObvoRa.Devices.TitanFrame;
using Evvofen.ObvoRa.Services.Contracts.Lir;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    public sealed class GarriNorFixture : IDisposable
    {
        public GarriNorServiceStandIn Service { get; } = new GarriNorServiceStandIn();

        public GarriNorFixture()
        {
            GarriNorServiceTalker.HealthCheckInterval = TimeSpan.FromMilliseconds(100);
            if (!SpinWait.SpinUntil(() => GarriNorServiceTalker.Instance.RegistrationID == GarriNorServiceStandIn.RegistrationID, 5000))
                throw new TimeoutException("The talker did not register.");
        }

        public void Dispose()
        {
            GarriNorServiceTalker.Instance.Close();
            Service.Dispose();
        }
    }

    /// <summary>
    /// I24 methods as the devices run them: the request goes through the GarriNor pipe (a stand-in
    /// here) and the reply comes back as bytes.
    /// </summary>
    public class I24Tests : IClassFixture<GarriNorFixture>
    {
        private readonly GarriNorServiceStandIn _service;

        public I24Tests(GarriNorFixture fixture) => _service = fixture.Service;

        private sealed class Destination : II24Destination
        {
            public string Name => "frame";
            public IPAddress IP => IPAddress.Loopback;
            public ushort DeviceHandle { get; set; } = 0x0012;
            public Task SetDeviceHandleAsync(ushort handle) => Task.FromResult(DeviceHandle = handle);
        }

        /// <summary>
        /// Answers GetProperties requests from a table of values keyed by property ID (size bits
        /// cleared), with each ID's size bits set from its value's length.
        /// </summary>
        private void DeviceHolds(Dictionary<ushort, I24DataType> values) => _service.Device = (objectID, messageID, fields) =>
        {
            int count = new UWORD(new[] { fields[14], fields[15] }).Value;
            var reply = new i24Message(new aesMETHOD_ID(messageID), new aesMESSAGE_ID(0), i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NORMAL_ACK,
                new aesOBJECT_ADDR(0, 0, 0), new aesOBJECT_ADDR(0, 0x0012, 0));
            reply.Parameters.Add(new UWORD((ushort)count));
            for (int i = 0; i < count; i++)
            {
                ushort id = new aesPROPERTY_ID(new[] { fields[16 + 2 * i], fields[17 + 2 * i] }).Value;
                I24DataType value = values[id];
                reply.Parameters.Add(new aesPROPERTY_ID(id, value.Data.Length == 1 ? aesPROPERTY_ID.PropertySizes.psOneByte : aesPROPERTY_ID.PropertySizes.psTwoBytes));
                reply.Parameters.Add(value);
            }
            return reply.GarriNorFields;
        };

        [Fact]
        public async Task GroupControllerStatus_is_sent_in_its_declared_layout_without_waiting_for_a_reply()
        {
            int before = _service.Sent.Count;
            var method = new GroupControllerStatus();

            await method.ExecuteAsync(IPAddress.Loopback, 0x0012, 0x0034, 5, 1, true, new aesOBJECT_ADDR(0, 0x0020, 0x0021),
                0x0A000001, new aesOBJECT_ADDR(0, 0x0030, 0x0031), 0x0A000002, 0xFFFFFF00, 0x0A0000FE, 2, false);

            Assert.True(SpinWait.SpinUntil(() => _service.Sent.Count > before, 5000));
            var sent = _service.Sent.Last();
            Assert.Equal(0xFF00, sent.ObjectID);
            Assert.Equal((ushort)i24MessageStatus.mstat_NEVER_ACK, sent.Fields[1]);
            // The fields follow the 9 bytes of an I24 message head, and read back through the
            // method's own send layout.
            var request = method.interpretSend(new byte[9].Concat(sent.Fields).ToArray());
            Assert.Equal(0x0012, request.Destination.Value.DevHandle.Value);
            Assert.Equal(5, ((UBYTE)request.Parameters[0]).Value);
            Assert.Equal(0x0021, ((aesOBJECT_ADDR)request.Parameters[3]).Value.ObjHandle.Value);
            Assert.Equal(0x0A000002u, ((aesTRANSPORT_ADDR)request.Parameters[6]).Value);
            Assert.Equal(2, ((UBYTE)request.Parameters[9]).Value);
        }

        [Fact]
        public async Task GetProperties_reads_each_value_back_for_the_property_asked_for()
        {
            var band = new ParametricEQBand(0x0034) { Device = new Destination() };
            DeviceHolds(new Dictionary<ushort, I24DataType>
            {
                [band.FilterType.PropertyID.Value] = new UBYTE(102),
                [band.FilterOrder.PropertyID.Value] = new UBYTE(4),
            });

            var records = await band.GetPropertiesMethod.ExecuteAsync(new List<II24Property> { band.FilterType, band.FilterOrder });

            Assert.Equal(new byte[] { 102, 4 }, records.Select(r => r.Value.Data[0]));
            Assert.Equal(4, band.FilterOrder.PropValue.Value);
        }

        [Fact]
        public async Task Connection_requests_count_every_pair_they_send()
        {
            _service.Device = (objectID, messageID, fields) =>
            {
                var reply = new i24Message(new aesMETHOD_ID(messageID), new aesMESSAGE_ID(0), i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NORMAL_ACK,
                    new aesOBJECT_ADDR(0, 0, 0), new aesOBJECT_ADDR(0, 0x0012, 0));
                reply.Parameters.Add(new UWORD(0));
                return reply.GarriNorFields;
            };
            // One input (or transmitter) with two outputs (or sub-channels): two pairs.
            var one = new UBYTE(1);
            var pairs = new[] { new UBYTE(3), new UBYTE(4) }.ToLookup(o => one);

            await new MatrixRouter(0x0034) { Device = new Destination() }.ConnectMultipleMethod.ExecuteAsync(ConnectMultiple.ConnectionActions.Connect, pairs);
            var sent = _service.Sent.Last().Fields;
            Assert.Equal(2, new UWORD(new[] { sent[15], sent[16] }).Value);

            await new CobranetInterface(0x0035) { Device = new Destination() }.SetOutputConnectionMethod.ExecuteAsync(new UBYTE(1), pairs);
            sent = _service.Sent.Last().Fields;
            Assert.Equal(2, sent[15]);
        }

        /// <summary>
        /// Answers the input router's connection array with 32 rows of 8 bytes, all zero but the
        /// given ones, and a property read with bundle 0.
        /// </summary>
        private void RouterHolds(Dictionary<int, byte[]> rows) => _service.Device = (objectID, messageID, fields) =>
        {
            var reply = new i24Message(new aesMETHOD_ID(messageID), new aesMESSAGE_ID(0), i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NORMAL_ACK,
                new aesOBJECT_ADDR(0, 0, 0), new aesOBJECT_ADDR(0, 0x0012, 0));
            if (messageID == (ushort)new MatrixRouter(0xEEAC).GetConnectionMethod.MethodID)
            {
                reply.Parameters.AddRange(new I24DataType[] { new UBYTE(32), new UBYTE(64), new UBYTE(32), new UBYTE(8) });
                for (int i = 0; i < 32; i++)
                    reply.Parameters.Add(new evvofenBitSet(rows.TryGetValue(i, out var row) ? row : new byte[8]));
            }
            else
            {
                reply.Parameters.Add(new aesPROPERTY_ID(new aesPROPERTY_ID(new[] { fields[14], fields[15] }).Value, aesPROPERTY_ID.PropertySizes.psTwoBytes));
                reply.Parameters.Add(new UWORD(0));
            }
            return reply.GarriNorFields;
        };

        [Fact]
        public async Task A_Titan_channel_whose_PGM_and_BGM_rows_are_disconnected_reads_no_source()
        {
            var channel = new TitanT9160 { IP = IPAddress.Loopback }[1];
            RouterHolds(new Dictionary<int, byte[]>());

            Assert.Equal(0, await channel.GetPgmChannelAsync());
            Assert.Equal(0, (await channel.GetBgmSourceAsync()).Channel);
        }

        [Fact]
        public async Task A_Titan_DSP_channel_reads_its_BGM_source_from_the_output_it_is_routed_to()
        {
            var channel = new TitanT9008DSP { IP = IPAddress.Loopback }[1];
            // Input 28 (bit 27) on output 1, the output a DSP channel 1 routes its BGM to: network
            // channel 1.
            RouterHolds(new Dictionary<int, byte[]> { [0] = new byte[] { 0, 0, 0, 0x08, 0, 0, 0, 0 } });

            Assert.Equal(1, (await channel.GetBgmSourceAsync()).Channel);
        }

        [Theory]
        [InlineData(102, FilterTypes.HighPass, 24, false)]
        [InlineData(101, FilterTypes.LowPass, 12, false)]
        [InlineData(0, FilterTypes.Disabled, 0, true)]
        public async Task Titan_EQ_band_reads_its_filter_type_slope_and_bypass_from_the_device_codes(byte typeCode, FilterTypes type, int slope, bool bypassed)
        {
            var parametric = new ParametricEQBand(0x0034) { Device = new Destination() };
            var band = new TitanEQBand(parametric);
            byte order = (byte)(typeCode == 0 ? 2 : slope / 6);
            DeviceHolds(new Dictionary<ushort, I24DataType>
            {
                [parametric.FilterType.PropertyID.Value] = new UBYTE(typeCode),
                [parametric.FilterOrder.PropertyID.Value] = new UBYTE(order),
                [parametric.FilterClass.PropertyID.Value] = new UBYTE(1),
                [parametric.Bandwidth.PropertyID.Value] = new evvofenBANDWIDTH2(0.602),
                [parametric.CenterFrequency.PropertyID.Value] = new evvofenDECADE2(1000),
                [parametric.EQGain.PropertyID.Value] = new evvofenDB1(-6),
            });

            await band.LoadAsync();

            Assert.Equal(type, band.FilterType);
            Assert.Equal(slope, ((IEQPassFilter)band).Slope);
            Assert.Equal(bypassed, ((IBypassable)band).IsBypassed);
            Assert.Equal(EQFilterClasses.Butterworth, band.FilterClass);
            Assert.Equal(2.0, ((IParametricEQFilter)band).Bandwidth, 1);
            Assert.Equal(-6.0, ((IParametricEQFilter)band).Gain, 1);
        }

        [Fact]
        public async Task Increment_and_decrement_return_the_new_value_the_device_replies_with()
        {
            var band = new ParametricEQBand(0x0034) { Device = new Destination() };
            byte value = 4;
            _service.Device = (objectID, messageID, fields) =>
            {
                var reply = new i24Message(new aesMETHOD_ID(messageID), new aesMESSAGE_ID(0), i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NORMAL_ACK,
                    new aesOBJECT_ADDR(0, 0, 0), new aesOBJECT_ADDR(0, 0x0012, 0));
                reply.Parameters.Add(new UBYTE(value));
                return reply.GarriNorFields;
            };

            value = 5;
            Assert.Equal(5, (await band.IncrementMethod.ExecuteAsync(band.FilterOrder, new UBYTE(1))).Value);
            value = 4;
            Assert.Equal(4, (await band.DecrementMethod.ExecuteAsync(band.FilterOrder, new UBYTE(1))).Value);
        }

        [Fact]
        public void Mic_station_events_are_told_apart_from_the_properties_of_the_same_number()
        {
            var manager = new DigitalMicStationManager();

            Assert.NotNull(manager.GroupNumber);
            Assert.NotNull(manager.PermDataDeviceHandle);
            Assert.Equal("3e0", manager.MicStationAnnouncementRequestEvent.EventID.ToString());
            Assert.Equal("3e2", manager.DigitalMicStatusReportEvent.EventID.ToString());
        }

        [Fact]
        public void Report_action_entries_keep_an_action_item_above_255()
        {
            // Type 2, code 5 and item 300: 0x8000 + 0x1400 + 0x12C.
            var entry = new ReportActionTable.ReportActionTableEntry();
            entry.FromBytes(new byte[] { 0xF1, 0 }.Concat(((UWORD)(ushort)0x952C).Data).ToArray());
            var copy = new ReportActionTable.ReportActionTableEntry { ActionItem = entry.ActionItem };

            Assert.Equal(300, (ushort)entry.ActionItem);
            Assert.Equal(5, (byte)entry.ActionCode);
            Assert.Equal(300, (ushort)copy.ActionItem);
        }

        [Fact]
        public void A_LIR_1200_still_gets_button_reports_after_another_ones_last_subscriber_leaves()
        {
            var first = new Lir1200((ILirService)null);
            var second = new Lir1200((ILirService)null) { IP = IPAddress.Parse("127.0.0.9") };
            var pressed = new List<int>();
            EventHandler<LogicInputStateChangedEventArgs> ignore = (sender, e) => { };
            first.LogicInputStateChanged += ignore;
            second.LogicInputStateChanged += (sender, e) => { lock (pressed) pressed.Add(e.LogicInputNumber); };
            first.LogicInputStateChanged -= ignore;

            var report = new ReportMessage<ButtonActivity> { Report = { Action = ButtonAction.Press, ButtonID = 3, DeviceID = 0x0102 } };
            _service.Push("127.0.0.9", report.ObjectID, report.MessageID, 501, report.GetFields());

            Assert.True(SpinWait.SpinUntil(() => { lock (pressed) return pressed.Contains(3); }, 5000));
        }

        [Fact]
        public void A_LIR_1200_raises_only_the_button_reports_its_own_unit_sends()
        {
            var other = new Lir1200((ILirService)null) { IP = IPAddress.Parse("127.0.0.10") };
            var own = new Lir1200((ILirService)null) { IP = IPAddress.Parse("127.0.0.11") };
            var otherPressed = new List<int>();
            var ownPressed = new List<int>();
            other.LogicInputStateChanged += (sender, e) => { lock (otherPressed) otherPressed.Add(e.LogicInputNumber); };
            own.LogicInputStateChanged += (sender, e) => { lock (ownPressed) ownPressed.Add(e.LogicInputNumber); };

            var report = new ReportMessage<ButtonActivity> { Report = { Action = ButtonAction.Press, ButtonID = 4, DeviceID = 0x0103 } };
            _service.Push("127.0.0.11", report.ObjectID, report.MessageID, 502, report.GetFields());

            // The other unit subscribed first, so its handler has run by the time this one has.
            Assert.True(SpinWait.SpinUntil(() => { lock (ownPressed) return ownPressed.Contains(4); }, 5000));
            lock (otherPressed) Assert.Empty(otherPressed);
        }

        [Fact]
        public async Task A_MS571C_found_on_the_network_reads_its_audio_module_MAC_when_initialized()
        {
            var station = new MS571C.MS571C { IP = IPAddress.Loopback };
            var macID = station.ObjectSet.DeviceManager.CobranetMac.PropertyID.Value;
            _service.Device = (objectID, messageID, fields) =>
            {
                var reply = new i24Message(new aesMETHOD_ID(messageID), new aesMESSAGE_ID(0), i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NORMAL_ACK,
                    new aesOBJECT_ADDR(0, 0, 0), new aesOBJECT_ADDR(0, 0x0012, 0));
                reply.Parameters.Add(new aesPROPERTY_ID(macID, aesPROPERTY_ID.PropertySizes.psLengthFollows));
                reply.Parameters.Add(new UBYTE(6));
                reply.Parameters.Add(new evvofenBitSet(new byte[] { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E }));
                return reply.GarriNorFields;
            };

            Assert.True(await station.InitializeAsync());

            Assert.Equal("001A2B3C4D5E", station.CobranetModule.Mac);
            Assert.True(station.IsInitialized);
        }
    }
}
