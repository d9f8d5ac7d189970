using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ObvoraUpdateManager.ConfigFiles;
using Xunit;

namespace ObvoRaUpdater.Tests
{
    /// <summary>
    /// The rules by which an update's delivered .exe.config/web.config is merged with the installed one.
    /// </summary>
    public class ConfigFileMergerTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "merger-" + Guid.NewGuid().ToString("N"));

        public ConfigFileMergerTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string Write(string name, XElement content)
        {
            var path = Path.Combine(folder, name);
            content.Save(path);
            return path;
        }

        private static XElement Config(XElement connectionStrings, params (string name, string value)[] settings) =>
            new XElement("configuration", connectionStrings,
                new XElement("applicationSettings", new XElement("App.Properties.Settings",
                    settings.Select(s => new XElement("setting", new XAttribute("name", s.name), new XAttribute("serializeAs", "String"),
                        new XElement("value", s.value))))));

        private static XElement Connections(params (string name, string value)[] connections) =>
            new XElement("connectionStrings", connections.Select(c => new XElement("add", new XAttribute("name", c.name), new XAttribute("connectionString", c.value))));

        [Fact]
        public void FirstInstallTakesTheDeliveredFile()
        {
            var source = Write("delivered.config", Config(null, ("A", "delivered")));
            var destination = Path.Combine(folder, "installed.config");

            new WorkingCopyConfigFileMerger().MergeConfigFiles(source, destination, new ConfigUpdateEntry[0]);

            Assert.Equal(File.ReadAllText(source), File.ReadAllText(destination));
        }

        [Fact]
        public void LocalValuesAndConnectionsWinUnlessForced()
        {
            var source = Write("delivered.config", Config(Connections(("Db", "delivered"), ("NewDb", "delivered")),
                ("Kept", "delivered"), ("NotForced", "delivered"), ("Forced", "delivered"), ("New", "delivered")));
            var destination = Write("installed.config", Config(Connections(("Db", "local"), ("OldDb", "local")),
                ("Kept", "local"), ("NotForced", "local"), ("Forced", "local"), ("Old", "local")));
            var updates = new[]
            {
                new ConfigUpdateEntry("NotForced", "delivered") { Overwrite = false },
                new ConfigUpdateEntry("Forced", "delivered") { Overwrite = true }
            };

            new WorkingCopyConfigFileMerger().MergeConfigFiles(source, destination, updates);

            var merged = XElement.Load(destination);
            var settings = merged.Descendants("setting").ToDictionary(s => s.Attribute("name").Value, s => s.Element("value").Value);
            Assert.Equal("local", settings["Kept"]);
            Assert.Equal("local", settings["NotForced"]);
            Assert.Equal("delivered", settings["Forced"]);
            Assert.Equal("delivered", settings["New"]);
            Assert.Equal("local", settings["Old"]);
            var connections = merged.Element("connectionStrings").Elements("add")
                .ToDictionary(c => c.Attribute("name").Value, c => c.Attribute("connectionString").Value);
            Assert.Equal("local", connections["Db"]);
            Assert.Equal("delivered", connections["NewDb"]);
            Assert.False(connections.ContainsKey("OldDb"));
        }

        [Fact]
        public void XmlValuesAreMergedWhole()
        {
            XElement Strings(params string[] values) => new XElement("ArrayOfString", values.Select(v => new XElement("string", v)));
            XElement XmlSetting(string name, XElement value) => new XElement("setting", new XAttribute("name", name), new XAttribute("serializeAs", "Xml"), new XElement("value", value));
            var source = Write("delivered.config", new XElement("configuration", new XElement("applicationSettings", new XElement("App.Properties.Settings",
                XmlSetting("Hosts", Strings("delivered"))))));
            var destination = Write("installed.config", new XElement("configuration", new XElement("applicationSettings", new XElement("App.Properties.Settings",
                XmlSetting("Hosts", Strings("a", "b")), XmlSetting("LocalHosts", Strings("c"))))));

            new WorkingCopyConfigFileMerger().MergeConfigFiles(source, destination, new ConfigUpdateEntry[0]);

            var merged = XElement.Load(destination).Descendants("setting").ToDictionary(s => s.Attribute("name").Value, s => s.Element("value"));
            Assert.Equal(new[] { "a", "b" }, merged["Hosts"].Element("ArrayOfString").Elements("string").Select(e => e.Value));
            Assert.Equal(new[] { "c" }, merged["LocalHosts"].Element("ArrayOfString").Elements("string").Select(e => e.Value));
        }
    }
}
