using System.Linq;
using Evvofen.ObvoRa.SMC.Web.Services;
using Xunit;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    public class SpecialCommandTests
    {
        [Fact]
        public void RunSpecialCommand_wraps_the_command_in_vACSMsg_and_sends_it_framed_to_vACS()
        {
            using (var vacs = new VacsStandIn("<success/>"))
            {
                var response = SmcWeb.Get<VACSDomainService>().RunSpecialCommand("<UpdateData id=\"7\"/>");

                Assert.True(response.Success);
                lock (vacs.Messages)
                    Assert.Contains("\u0002<vACSMsg>\r\n  <UpdateData id=\"7\" />\r\n</vACSMsg>".Replace("\r\n", System.Environment.NewLine), vacs.Messages);
            }
        }

        [Fact]
        public void RunSpecialCommand_fails_with_the_reason_vACS_gives()
        {
            using (new VacsStandIn("<failure reason=\"busy\"/>"))
            {
                var response = SmcWeb.Get<VACSDomainService>().RunSpecialCommand("<vACSMsg><Reset/></vACSMsg>");

                Assert.False(response.Success);
                Assert.Equal("busy", response.Message);
            }
        }

        [Fact]
        public void RunSpecialCommand_fails_when_vACS_cannot_be_reached()
        {
            var response = SmcWeb.Get<VACSDomainService>().RunSpecialCommand("<Reset/>");

            Assert.False(response.Success);
        }
    }
}
