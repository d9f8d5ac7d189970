using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Services;
using Xunit;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    public class ConfigurationXmlTests
    {
        [Fact]
        public void System_groups_and_mic_passwords_are_saved_and_read_back()
        {
            var service = SmcWeb.Get<VACSDomainService>();
            var system = new XElement("vacs", new XElement("devices", new XElement("device", new XAttribute("id", 3))));
            var groups = new XElement("groups", new XElement("group", new XAttribute("number", 1), new XAttribute("name", "Lobby")));
            var passwords = new XElement("micpasswords", new XElement("mic", new XAttribute("id", 2), new XAttribute("password", "1234")));

            using (var vacs = new VacsStandIn("<success/>"))
            {
                Assert.True(service.SaveSystemXml("smVACS", system).Success);
                Assert.True(service.SaveGroupXml(groups).Success);
                Assert.True(service.SavePasswordXml(passwords).Success);

                Assert.True(XNode.DeepEquals(system, service.GetSystem()));
                Assert.True(XNode.DeepEquals(groups, service.GetGroups()));
                Assert.True(XNode.DeepEquals(passwords, service.GetMicPasswords()));

                // the group and password saves tell vACS which file changed
                var groupFile = Properties.Settings.Default.PATH_GROUPXML;
                Assert.True(SpinWait.SpinUntil(() => { lock (vacs.Messages) return vacs.Messages.Any(m => m.Contains("UpdateFile") && m.Contains(groupFile)); }, TimeSpan.FromSeconds(10)));
            }
        }

        [Fact]
        public void SaveSystemXml_refuses_a_system_type_without_a_file()
        {
            var service = SmcWeb.Get<VACSDomainService>();
            File.Delete(Properties.Settings.Default.PATH_VACSXML);

            var response = service.SaveSystemXml("smUnknown", new XElement("vacs"));

            Assert.False(response.Success);
            Assert.Equal("Empty path", response.Message);
            Assert.Null(service.GetSystem());
        }
    }
}
