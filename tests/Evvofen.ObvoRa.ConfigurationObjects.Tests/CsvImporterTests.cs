using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Importers;
using Xunit;

namespace Evvofen.ObvoRa.ConfigurationObjects.Tests
{
    // Importing devices from CSV rows.
    public class CsvImporterTests
    {
        [Fact]
        public void ReimportingACsvWithMacAddressesUpdatesTheDevicesItAdded()
        {
            var vacs = new VACS();
            var columns = new[] { "Type", "IpAddress", "Description", "MacAddress" };
            new CsvImporter(vacs, columns, new List<IList<string>> { new[] { "MS528", "", "Desk mic", "00:11:22:AA:BB:CC" } }).Import();
            new CsvImporter(vacs, columns, new List<IList<string>> { new[] { "MS528", "", "Lobby mic", "00:11:22:AA:BB:CC" } }).Import();

            var mic = Assert.Single(vacs.DeviceList.OfType<Device>());
            Assert.Equal("001122aabbcc", mic.MACAddress);
            Assert.Equal("Lobby mic", mic.Description);
        }
    }
}
