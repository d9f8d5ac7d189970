using System.Linq;
using Evvofen.Discover.Repositories;
using Xunit;

namespace Evvofen.Discover.Tests
{
    /// <summary>
    /// Config import: the file is read into categories of entries, the user selects some, and the
    /// file sent to the device holds only those.
    /// </summary>
    public class ConfigFileTests
    {
        private readonly ConfigFileParser _parser = new ConfigFileParser();

        [Fact]
        public void Only_the_selected_settings_of_a_json_config_are_sent()
        {
            var categories = _parser.GetConfigEntries("IPX", ".json",
                "{\"Audio\":{\"Volume\":3,\"Mute\":false},\"Names\":{\"Room\":\"Hall\"}}").ToList();

            Assert.Equal(new[] { "Audio", "Names" }, categories.Select(c => c.Category));
            categories[0].Entries.Single(e => e.Description == "Volume").IsSelected = true;

            Assert.Equal("{\"Audio\":{\"Volume\":3}}", _parser.BuildConfigFile("ipx", ".json", categories));
        }

        [Fact]
        public void A_flat_xml_config_keeps_only_items_with_an_id_name_and_value()
        {
            var categories = _parser.GetConfigEntries("ipx", ".xml",
                "<IPModuleConfiguration>" +
                "<ConfigItem ID=\"500\"><Name>Volume</Name><Value>3</Value></ConfigItem>" +
                "<ConfigItem ID=\"501\"><Name>Mute</Name></ConfigItem>" +
                "</IPModuleConfiguration>").ToList();

            var entry = Assert.Single(Assert.Single(categories).Entries);
            Assert.Equal("General", categories[0].Category);
            Assert.Equal("3", entry.Value);
            entry.IsSelected = true;

            var file = _parser.BuildConfigFile("ipx", ".xml", categories);
            Assert.Contains("<ConfigItem ID=\"500\">", file);
            Assert.Contains("<Value>3</Value>", file);
        }

        [Fact]
        public void Other_device_types_have_no_config_file()
        {
            Assert.Empty(_parser.GetConfigEntries("azm4", ".json", "{}"));
            Assert.Null(_parser.BuildConfigFile("azm4", ".json", Enumerable.Empty<ViewModels.Operations.ConfigCategoryViewModel>()));
        }
    }
}
