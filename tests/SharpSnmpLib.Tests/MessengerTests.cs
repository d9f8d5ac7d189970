using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Xunit;

namespace SharpSnmpLib.Tests
{
    public class MessengerTests
    {
        private static readonly ObjectIdentifier SysContact = new ObjectIdentifier("1.3.6.1.2.1.1.4.0");
        private static readonly ObjectIdentifier SysUpTime = new ObjectIdentifier("1.3.6.1.2.1.1.3.0");

        [Fact]
        public void SetThenGetAgainstAnAgent()
        {
            using (var agent = new Agent())
            {
                Messenger.Set(VersionCode.V2, agent.Endpoint, new OctetString("private"),
                    new[] { new Variable(SysContact, new OctetString("ops@example")) }, 2000);

                var result = Messenger.Get(VersionCode.V1, agent.Endpoint, new OctetString("public"),
                    new[] { new Variable(SysContact), new Variable(SysUpTime) }, 2000);

                Assert.Equal("ops@example", ((OctetString)result[0].Data).ToString());
                Assert.Equal(SysUpTime, result[1].Id);
                Assert.IsType<TimeTicks>(result[1].Data);
            }
        }

        [Fact]
        public void AnErrorStatusRaisesErrorExceptionWithTheResponse()
        {
            using (var agent = new Agent())
            {
                var error = Assert.Throws<ErrorException>(() => Messenger.Get(VersionCode.V1, agent.Endpoint, new OctetString("public"),
                    new[] { new Variable(SysContact), new Variable(new ObjectIdentifier("1.3.6.1.4.1.45002.1.0")) }, 2000));

                var response = Assert.IsType<ResponseMessage>(error.Body);
                Assert.Equal(ErrorCode.NoSuchName, response.ErrorStatus);
                Assert.Equal(2, response.ErrorIndex);
            }
        }

        [Fact]
        public void NoAnswerRaisesTimeoutExceptionAfterTheTimeout()
        {
            using (var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                var watch = Stopwatch.StartNew();
                var timeout = Assert.Throws<TimeoutException>(() => Messenger.Get(VersionCode.V1, (IPEndPoint)silent.Client.LocalEndPoint,
                    new OctetString("public"), new[] { new Variable(SysContact) }, 300));

                Assert.InRange(watch.ElapsedMilliseconds, 280, 5000);
                // Evvofen.ObvoRa.Devices's SnmpMib retries on a message naming this type.
                Assert.Contains("Lextm.SharpSnmpLib.Messaging.TimeoutException", timeout.Message);
            }
        }
    }
}
