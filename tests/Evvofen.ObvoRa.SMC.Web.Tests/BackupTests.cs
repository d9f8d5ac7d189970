using System.IO;
using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Services;
using Xunit;

namespace Evvofen.ObvoRa.SMC.Web.Tests
{
    public class BackupTests
    {
        private static string FileName(string path) => Path.GetFileName(path.Replace('\\', '/'));

        [Fact]
        public void A_configuration_backup_is_listed_and_restores_the_files_it_holds()
        {
            var service = SmcWeb.Get<VACSDomainService>();
            var groups = new XElement("groups", new XElement("group", new XAttribute("number", 4)));
            groups.Save(Properties.Settings.Default.PATH_GROUPXML);

            var backup = service.BackupConfig("smVACS");

            Assert.EndsWith(".vbk", backup);
            // (under Mono the listed path keeps the '\' of "bak\" and adds a '/')
            Assert.Contains(service.GetBackupPaths(), p => FileName(p) == FileName(backup));

            new XElement("groups").Save(Properties.Settings.Default.PATH_GROUPXML);
            Assert.True(service.RestoreConfig(backup).Success);
            Assert.True(XNode.DeepEquals(groups, service.GetGroups()));
        }

        [Fact]
        public void A_restore_writes_only_the_configuration_files_a_backup_may_hold()
        {
            var service = SmcWeb.Get<VACSDomainService>();
            var outside = Path.Combine(SmcWeb.Root, "outside.xml");
            var backup = new XElement("configDocs",
                new XElement("document", new XAttribute("path", outside), new XElement("anything")));

            Assert.True(service.RestoreConfigBackupXml(backup).Success);
            Assert.False(File.Exists(outside));
        }

        [Fact]
        public void Restoring_a_backup_that_cannot_be_read_fails()
        {
            var service = SmcWeb.Get<VACSDomainService>();
            File.WriteAllText(Path.Combine(Properties.Settings.Default.PATH_WEBROOT, "broken.vbk"), "not a backup");

            Assert.False(service.RestoreFileRelative("broken.vbk").Success);
        }
    }
}
