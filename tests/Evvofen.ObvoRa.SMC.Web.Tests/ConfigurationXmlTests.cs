using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories;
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

        /// <summary>Records each call to the controller configurer and answers it with success.</summary>
        private sealed class ConfigurerCalls : RealProxy
        {
            public readonly List<string> Calls = new List<string>();

            public ConfigurerCalls() : base(typeof(IControllerConfigurer)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                lock (Calls) Calls.Add(call.MethodName + " " + string.Join(" ", call.InArgs));
                return new ReturnMessage(GenericResponse.Succeed(), null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void The_vACS_service_is_started_again_when_the_lifeline_file_cannot_be_changed()
        {
            _ = SmcWeb.Root; // points the settings at the test folder
            var configurer = new ConfigurerCalls();
            var repository = new FileSystemXmlRepository((IControllerConfigurer)configurer.GetTransparentProxy(), null);
            // a folder where the file should be: it can be neither deleted nor written as a file
            var lifeline = Properties.Settings.Default.PATH_LIFELINEXML;
            Directory.CreateDirectory(lifeline);
            try
            {
                Assert.False(repository.DeleteLifelineXml().Success);
                Assert.False(repository.SaveLifelineXml(new XElement("lifeline")).Success);

                Assert.True(SpinWait.SpinUntil(() => { lock (configurer.Calls) return configurer.Calls.Count(c => c == "ControlService EVVOFEN vACS True") == 2; }, TimeSpan.FromSeconds(20)));
            }
            finally
            {
                Directory.Delete(lifeline);
            }
        }
    }
}
