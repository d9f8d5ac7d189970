using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Helpers;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    /// <summary>
    /// A CobraNet device read and set through SNMP against an agent stand-in on 127.0.0.1.
    /// </summary>
    [Collection("snmp agent on 127.0.0.1:161")]
    public class SnmpDeviceTests : IDisposable
    {
        private const string SysName = "1.3.6.1.2.1.1.5.0";
        private const string PhysicalAddress = "1.3.6.1.2.1.2.2.1.6.1";
        private const string StaticIp = "1.3.6.1.4.1.2680.1.1.9.2.1.0";
        private const string CurrentIp = "1.3.6.1.4.1.2680.1.1.9.2.2.0";
        private const string StaticMask = "1.3.6.1.4.1.2680.1.1.9.2.3.0";
        private const string CurrentMask = "1.3.6.1.4.1.2680.1.1.9.2.4.0";

        private readonly SnmpAgentStandIn _agent = new SnmpAgentStandIn();
        private readonly GenericCobranetDevice _device = new GenericCobranetDevice(4, 4) { IP = IPAddress.Loopback };

        public void Dispose() => _agent.Dispose();

        [Fact]
        public async Task Device_reads_and_sets_its_properties_through_snmp()
        {
            _agent.Values[SysName] = (SnmpAgentStandIn.OctetString, Encoding.ASCII.GetBytes("Amp 3"));
            _agent.Values[PhysicalAddress] = (SnmpAgentStandIn.OctetString, new byte[] { 0x00, 0x60, 0x2B, 0x0A, 0xBC, 0x01 });

            Assert.Equal("Amp 3", await _device.GetNameAsync());
            Assert.Equal("00602B0ABC01", ArpHelper.NormalizeMac(await _device.GetMacAsync()));

            await _device.SetNameAsync("Lobby");

            Assert.Equal("Lobby", Encoding.ASCII.GetString(_agent.Values[SysName].Content));
        }

        [Fact]
        public async Task Dhcp_is_a_static_address_of_zero_and_turning_it_off_keeps_the_current_address()
        {
            _agent.Values[StaticIp] = (SnmpAgentStandIn.IpAddress, new byte[] { 0, 0, 0, 0 });
            _agent.Values[CurrentIp] = (SnmpAgentStandIn.IpAddress, new byte[] { 127, 0, 0, 1 });
            _agent.Values[CurrentMask] = (SnmpAgentStandIn.IpAddress, new byte[] { 255, 0, 0, 0 });

            Assert.True(await _device.GetDhcpEnabledAsync());

            await _device.SetDhcpEnabledAsync(false);

            Assert.Equal(new byte[] { 127, 0, 0, 1 }, _agent.Values[StaticIp].Content);
            Assert.Equal(new byte[] { 255, 0, 0, 0 }, _agent.Values[StaticMask].Content);
            Assert.False(await _device.GetDhcpEnabledAsync());
        }

        [Fact]
        public void A_failed_poll_of_one_property_reaches_the_callback()
        {
            var called = new System.Threading.ManualResetEventSlim();
            Exception error = null;
            var stop = SnmpMib.StartPolling(IPAddress.Loopback, _device.Mib.SysName, (property, e) => { error = e; called.Set(); }, null, 100);
            try
            {
                Assert.True(called.Wait(5000));
            }
            finally
            {
                stop.Release();
            }

            Assert.NotNull(error);
        }

        [Fact]
        public async Task An_error_status_from_the_agent_surfaces_as_SnmpErrorException()
        {
            var e = await Assert.ThrowsAnyAsync<Exception>(() => _device.GetNameAsync());

            var snmpError = e as SnmpErrorException ?? e.InnerException as SnmpErrorException;
            Assert.NotNull(snmpError);
            Assert.Equal(ErrorCode.NoSuchName, snmpError.ErrorCode);
        }
    }
}
