using System.Collections.Generic;
using System.Linq;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Importers;
using Evvofen.ObvoRa.Types;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Evvofen.ObvoRa.ConfigurationObjects.Tests
{
    // Mono cannot run the configuration round trip: VACS.ParseModel and ApplyToModel create
    // AlertImage, Event, AnnouncementClass, ToneTemplate and TouchMicTemplate, whose fields are
    // WPF types, and Device.ParseModel and Device.IP's setter name WPF images. These tests run
    // the configuration check and the importer.
    public class VacsTests
    {
        private static List<Messages.StatusMessage> Listen(object recipient)
        {
            var sent = new List<Messages.StatusMessage>();
            Messenger.Default.Register<Messages.StatusMessage>(recipient, sent.Add);
            return sent;
        }

        [Fact]
        public void ValidateOutgoingWantsAnExtensionForOutgoingCallsWhenIntercomButtonsExist()
        {
            var vacs = new VACS();
            var master = new Device(vacs, DeviceTypes.INTERCOM_MASTER);
            vacs.AddDevice(master);
            var extension = new SIPExtension(master) { AllowOutgoingCalls = true };
            var sent = Listen(this);
            try
            {
                // Four button actions, no extension: the configuration error is reported.
                Assert.Equal(4, master.ButtonActions.Count);
                Assert.False(vacs.ValidateOutgoing());
                Assert.True(Assert.Single(sent).IsError);

                master.SIPExtensions.Add(extension);
                Assert.True(vacs.ValidateOutgoing());
                Assert.Single(sent);
            }
            finally
            {
                Messenger.Default.Unregister(this);
            }
        }

        [Fact]
        public void CsvRowsBecomeDevicesAndBadRowsAreSkipped()
        {
            var vacs = new VACS();
            var columns = new[] { "Type", "IpAddress", "Description", "Location", "GroupName" };
            // IP cells stay blank: Device.IP's setter names DeviceStatusIcon, a WPF image, which
            // Mono cannot load.
            var rows = new List<IList<string>>
            {
                new[] { "MS528", "", "Desk mic", "Lobby", "" },
                new[] { "NotAType", "", "Broken", "", "" },
                new[] { "", "", "No type", "", "" },
                new[] { "camera", "", "Cam 1", "", "Hall" },
                new[] { "Camera", "", "Cam 2", "", "Hall" },
            };
            var sent = Listen(this);
            try
            {
                new CsvImporter(vacs, columns, rows).Import();
            }
            finally
            {
                Messenger.Default.Unregister(this);
            }

            var mic = vacs.DeviceList.Single(d => d.Description == "Desk mic");
            Assert.Equal(DeviceTypes.MS528, mic.Type);
            Assert.Equal("Lobby", mic.Location);
            // Both cameras hang under one ceiling mic named after their group.
            var hall = vacs.DeviceList.Single(d => d.Type == DeviceTypes.CeilingMic);
            Assert.Equal("Hall", hall.Description);
            Assert.All(vacs.DeviceList.Where(d => d.Type == DeviceTypes.Camera), c => Assert.Same(hall, c.OwnerDevice));
            Assert.Equal(4, vacs.DeviceList.Count);
            Assert.Equal(new[] { "Error importing device: Invalid device type: NotAType", "Must provide type" },
                sent.Where(m => m.IsError).Select(m => m.Text));
            Assert.Equal(3, sent.Count(m => !m.IsError));
        }

        [Fact]
        public void ACsvWithoutTheRequiredColumnsIsRefused()
        {
            var vacs = new VACS();
            var sent = Listen(this);
            try
            {
                var importer = new CsvImporter(vacs, new[] { "Type", "Description" }, new List<IList<string>> { new[] { "MS528", "Mic" } });
                Assert.Null(importer.Rows);
            }
            finally
            {
                Messenger.Default.Unregister(this);
            }
            Assert.StartsWith("Invalid CSV definition.", Assert.Single(sent).Text);
            Assert.Empty(vacs.DeviceList);
        }

        [Fact]
        public void ACsvRowLongerThanItsHeaderImportsAndARefusedCsvImportsNothing()
        {
            var vacs = new VACS();
            Listen(this);
            try
            {
                // A trailing comma gives a row one cell more than the header.
                var columns = new[] { "Type", "IpAddress", "Description" };
                new CsvImporter(vacs, columns, new List<IList<string>> { new[] { "MS528", "", "Desk mic", "" } }).Import();
                Assert.Equal("Desk mic", Assert.Single(vacs.DeviceList).Description);

                new CsvImporter(vacs, new[] { "Type" }, new List<IList<string>> { new[] { "MS528" } }).Import();
                Assert.Single(vacs.DeviceList);
            }
            finally
            {
                Messenger.Default.Unregister(this);
            }
        }

        [Fact]
        public void DhcpRangesOfAnUnparsableAddressAreEmpty()
        {
            var controller = new LocalVacsController(new VACS()) { EnableDhcpServer = true, Netmask = "255.255.255.0" };
            controller.IP = "10.0.0.";
            Assert.Null(controller.DhcpLowRange);
            Assert.Null(controller.DhcpHighRange);
        }

        [Fact]
        public void CancelEditRestoresTheAudioSource()
        {
            var source = new AudioSource(new Device(new VACS(), DeviceTypes.MS528), 1, AudioFeedType.Bgm) { Description = "Lobby" };
            source.BeginEdit();
            source.Description = "Hall";
            source.CancelEdit();
            Assert.Equal("Lobby", source.Description);
        }
    }
}
