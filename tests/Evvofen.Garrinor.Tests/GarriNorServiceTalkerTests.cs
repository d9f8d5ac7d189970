using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.ButtonActivity;
using Xunit;

namespace Evvofen.Garrinor.Tests
{
    public sealed class TalkerFixture : IDisposable
    {
        public GarriNorServiceStandIn Service { get; set; } = new GarriNorServiceStandIn();
        public GarriNorServiceTalker Talker { get; }

        public TalkerFixture()
        {
            // Mono refuses the pipe's message read mode; the talker takes that as a failed connect
            // and waits one health-check interval before it reads.
            GarriNorServiceTalker.HealthCheckInterval = TimeSpan.FromMilliseconds(100);
            Talker = GarriNorServiceTalker.Instance;
            if (!SpinWait.SpinUntil(() => Talker.RegistrationID == GarriNorServiceStandIn.RegistrationID, 5000))
                throw new TimeoutException("The talker did not register.");
        }

        public void Dispose()
        {
            Talker.Close();
            Service.Dispose();
        }
    }

    public class GarriNorServiceTalkerTests : IClassFixture<TalkerFixture>
    {
        private readonly TalkerFixture fixture;

        public GarriNorServiceTalkerTests(TalkerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void RequestNetworkStatus_IsAnsweredThroughThePipe()
        {
            var status = new RequestNetworkStatusResponse { SystemType = (SystemTypes)2, HasBeenInitialized = true, SoftwareVersion = new Version(1, 2, 3, 4), ComputerName = "NODE7" };
            fixture.Service.Device = (objectID, messageID, fields) => objectID == 0x0100 && messageID == 0x0001 ? status.GetFields() : null;

            var reply = new RequestNetworkStatus().Send("127.0.0.1", null);

            Assert.Equal("NODE7", reply.ComputerName);
            Assert.Equal(new Version(1, 2, 3, 4), reply.SoftwareVersion);
            Assert.True(reply.HasBeenInitialized);
            var sent = fixture.Service.Sent.Last();
            Assert.Equal("127.0.0.1", sent.Ip);
            Assert.Equal(GarriNorServiceStandIn.RegistrationID, sent.MessageNum >> 10);
            Assert.Equal(sent.MessageNum, reply.MessageNum);
        }

        [Fact]
        public void UnansweredMessage_IsResentUnderItsNumberThenGivesNull()
        {
            fixture.Service.Device = (objectID, messageID, fields) => null;
            var before = fixture.Service.Sent.Count;

            var reply = fixture.Talker.SendMessageWithRetries("127.0.0.1", 0x0100, 0x0007, new byte[] { 9 }, null, TimeSpan.FromMilliseconds(200), 1);

            Assert.Null(reply);
            var sends = fixture.Service.Sent.Skip(before).ToList();
            Assert.Equal(2, sends.Count);
            Assert.Equal(sends[0].MessageNum, sends[1].MessageNum);
            Assert.Equal(new byte[] { 9 }, sends[1].Fields);
        }

        [Fact]
        public void ClosedTalker_OpensAgainOnARestartedService()
        {
            fixture.Talker.Close();
            fixture.Service.Dispose();
            fixture.Service = new GarriNorServiceStandIn { Device = (objectID, messageID, fields) => new byte[] { 0 } };

            fixture.Talker.Open(2000);

            Assert.NotNull(fixture.Talker.SendMessageWithRetries("127.0.0.1", 0x0100, 0x0007, new byte[] { 9 }, null, TimeSpan.FromSeconds(2), 1));
        }

        [Fact]
        public void DeviceReport_ReachesTheAggregatorHandlerOnce()
        {
            using (var aggregator = new GarrinorCallbackAggregator(fixture.Talker))
            {
                var received = new BlockingCollection<(string Ip, ReportMessage<ButtonActivity> Message)>();
                aggregator.AddHandler<ReportMessage<ButtonActivity>>((ip, message) => received.Add((ip, message)));
                var report = new byte[] { 5, 8, (byte)'P', 4, 0x02, 0x01 };

                fixture.Service.Push("127.0.0.5", 0x4200, 0x0001, 77, report);
                fixture.Service.Push("127.0.0.5", 0x4200, 0x0001, 77, report); // the same message again

                Assert.True(received.TryTake(out var first, 5000));
                Assert.Equal("127.0.0.5", first.Ip);
                Assert.Equal(4, first.Message.Report.ButtonID);
                Assert.False(received.TryTake(out _, 500));
            }
        }
    }

    public class ResponseMessageTests
    {
        [Fact]
        public void I24Reply_ReadsBackFromItsWholeMessageBuffer()
        {
            var i24Reply = new i24Message(new aesMETHOD_ID(0x8001), new aesMESSAGE_ID(0), i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NORMAL_ACK,
                new aesOBJECT_ADDR(0, 0x8015, 0), new aesOBJECT_ADDR(0, 0x0012, 0x0034));
            i24Reply.Parameters.Add(new aesPROPERTY_ID(0x0405, aesPROPERTY_ID.PropertySizes.psTwoBytes));
            i24Reply.Parameters.Add(new UWORD(1234));
            var message = new ResponseMessage(0xFF00, 0x8001, 0x0C05, i24Reply.GarriNorFields);

            var read = i24Methods.GetProp.interpretResponse(message.WholeMessageBuffer());

            Assert.Equal(0x8001, read.MethodID.Value);
            Assert.Equal(0x0012, read.Reply.Value.DevHandle.Value);
            Assert.Equal(1234, Assert.IsType<UWORD>(read.Parameters[1]).Value);
        }
    }
}
