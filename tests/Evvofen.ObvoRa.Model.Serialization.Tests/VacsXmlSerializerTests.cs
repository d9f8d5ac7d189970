using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.Model.Serialization.Devices;
using Evvofen.ObvoRa.Model.Serialization.MicTemplates;
using Evvofen.ObvoRa.Types;
using Xunit;

namespace Evvofen.ObvoRa.Model.Serialization.Tests
{
    public class VacsXmlSerializerTests
    {
        // A system configuration made for the test: two devices (one with a zone), four actions, a
        // zone group, a SIP trunk, and a tone schedule.
        private const string Config = @"
<IEDvACSConfig>
  <uid value='6f1c2d3e-4b5a-4c6d-8e9f-0a1b2c3d4e5f'/>
  <sip_configuration>
    <Trunk xmlns='Evvofen.ObvoRa.Model' xmlns:i='http://www.w3.org/2001/XMLSchema-instance'>
      <Name>Main trunk</Name>
      <Proxy>127.0.0.1</Proxy>
      <Realm>site.local</Realm>
    </Trunk>
  </sip_configuration>
  <devices>
    <device id='1' disabled='false'>
      <Type value='MS528'/>
      <Location value='Lobby'/>
      <MicNumber instance='1' value='5'/>
      <MicNumber instance='2' value='6'/>
      <IsOutputDevice instance='1' value='True'/>
      <Start value='17'/>
      <IP instance='1' value='127.0.0.1' name='primary'/>
      <Zone ID='1' Description='Lobby speakers' PageLevel='-10' PageBoost='2'/>
      <ButtonAction instance='1' value='DialNumber' extensions='1234' eventID='9'/>
      <ButtonAction instance='2' value='StartEvent' eventID='9'/>
    </device>
    <device id='2'>
      <Type value='BroadcastGroup'/>
      <AudioTransport value='RTP'/>
      <Desc value='Paging group'/>
    </device>
  </devices>
  <actions>
    <action id='3' DeviceID='1' InputType='MS528' EC='100'>
      <Type value='Live'/>
      <Description value='Lobby page'/>
      <ZoneID value='1,2'/>
    </action>
    <action id='4' EC='101'>
      <Type value='TTS'/>
      <TTSText value='Please leave the building'/>
      <ZoneGroupID value='Prompt_2'/>
    </action>
    <action id='5' DeviceID='2' InputType='OdysseySwitchboard'><Type value='Switch'/></action>
    <action id='6' DeviceID='1' InputType='MS528'><Type value='Switch'/></action>
  </actions>
  <zonegroups>
    <zonegroup id='7'>
      <Desc value='Ground floor'/>
      <zoneID value='1,2'/>
    </zonegroup>
  </zonegroups>
</IEDvACSConfig>";

        private const string Schedule = @"
<schedule_data>
  <tone_templates>
    <tone_template id='1' name='School day'>
      <tone id='1' enabled='True' name='First bell' time='08:30:00'/>
    </tone_template>
  </tone_templates>
  <day_schedules>
    <day date='05/06/2024 00:00:00'>
      <day_template template_id='1'/>
    </day>
  </day_schedules>
</schedule_data>";

        private static Vacs Load(XElement config, XElement schedule)
        {
            var vacs = new Vacs();
            var serializer = new VacsXmlSerializer(vacs);
            serializer.LoadXml(new XElement(config));
            serializer.LoadToneScheduleXML(schedule);
            return vacs;
        }

        [Fact]
        public void ConfigurationIsLoadedIntoTheModelAndWrittenBackWithTheSameContent()
        {
            var vacs = Load(XElement.Parse(Config), XElement.Parse(Schedule));

            Assert.Equal(new Guid("6f1c2d3e-4b5a-4c6d-8e9f-0a1b2c3d4e5f"), vacs.UId);
            Assert.Equal("Main trunk", vacs.SipConfiguration.Name);
            Assert.Equal("127.0.0.1", vacs.SipConfiguration.Proxy);
            var mic = vacs.Devices.Single(d => d.ID == 1);
            Assert.Equal(DeviceTypes.MS528, mic.Type);
            Assert.Equal("Lobby", mic.Location);
            Assert.Equal(new[] { 5, 6 }, mic.MicNumbers);
            Assert.True(mic.IsOutputDevice);
            Assert.Equal(17, mic.Start);
            Assert.Equal("127.0.0.1", mic.Network.IpAddress);
            var zone = Assert.Single(mic.Zones);
            Assert.Equal("Lobby speakers", zone.Description);
            Assert.Equal(-10, zone.LevelsDictionary["PageLevel"].CurrentValue);
            Assert.Equal(2, zone.LevelsDictionary["PageLevel"].CurrentBoost);
            Assert.Equal("1234", mic.ButtonActions.Single(b => b.ActionType == IntercomButtonActionType.DialNumber).NumbersToDial);
            Assert.Equal(9, mic.ButtonActions.Single(b => b.ActionType == IntercomButtonActionType.StartEvent).EventIDToStart);
            var group = vacs.Devices.Single(d => d.ID == 2);
            Assert.Equal(DeviceTypes.IPEndpointGroup, group.Type);
            Assert.Equal("Paging group", group.Description);
            // A switch action is kept only when its input is a switchboard.
            Assert.Equal(new[] { 3, 4, 5 }, vacs.Actions.Select(a => a.ID));
            var live = vacs.Actions.Single(a => a.ID == 3);
            Assert.Equal(ActionTypes.Live, live.Type);
            Assert.Equal(ActionDestinationTypes.Zone, live.DestinationType);
            Assert.Equal(new[] { 1, 2 }, live.ZoneNumbers);
            var tts = vacs.Actions.Single(a => a.ID == 4);
            Assert.Equal("Please leave the building", tts.TTSText);
            Assert.Equal(ActionDestinationTypes.PromptForZoneGroup, tts.DestinationType);
            Assert.Equal("Ground floor", Assert.Single(vacs.ZoneGroups).Description);
            Assert.Equal("First bell", Assert.Single(Assert.Single(vacs.ToneTemplates).Tones).Name);
            Assert.Equal(new DateTime(2024, 5, 6), Assert.Single(vacs.ToneScheduleDays).Date);

            var serializer = new VacsXmlSerializer(vacs);
            var written = serializer.BuildXml();
            var writtenSchedule = serializer.BuildToneScheduleXML(DateTime.MinValue);

            // What was written holds what was read...
            var writtenMic = written.Element("devices").Elements("device").Single(d => (string)d.Attribute("id") == "1");
            Assert.Equal("Lobby", (string)writtenMic.Element("Location").Attribute("value"));
            Assert.Equal("6", (string)writtenMic.Elements("MicNumber").Single(m => (string)m.Attribute("instance") == "2").Attribute("value"));
            Assert.Equal("Lobby speakers", (string)writtenMic.Element("Zone").Attribute("Description"));
            // A button action is written with the attributes of its own type only.
            var dial = writtenMic.Elements("ButtonAction").Single(b => (string)b.Attribute("value") == "DialNumber");
            Assert.Equal("1234", (string)dial.Attribute("extensions"));
            Assert.Null(dial.Attribute("eventID"));
            Assert.Equal("9", (string)writtenMic.Elements("ButtonAction").Single(b => (string)b.Attribute("value") == "StartEvent").Attribute("eventID"));
            var writtenGroup = written.Element("devices").Elements("device").Single(d => (string)d.Attribute("id") == "2");
            Assert.Equal("BroadcastGroup", (string)writtenGroup.Element("Type").Attribute("value"));
            Assert.Equal("RTP", (string)writtenGroup.Element("AudioTransport").Attribute("value"));
            Assert.Equal("Prompt_2", (string)written.Element("actions").Elements("action").Single(a => (string)a.Attribute("id") == "4").Element("ZoneGroupID").Attribute("value"));

            // ...and reads back into the same model, which writes the same document again.
            var reread = Load(written, writtenSchedule);
            var rereadSerializer = new VacsXmlSerializer(reread);
            Assert.Equal(written.ToString(), rereadSerializer.BuildXml().ToString());
            Assert.Equal(writtenSchedule.ToString(), rereadSerializer.BuildToneScheduleXML(DateTime.MinValue).ToString());
        }

        [Fact]
        public void SavedSettingsReadBackAsTheyWere()
        {
            var vacs = Load(XElement.Parse(@"
<IEDvACSConfig>
  <devices>
    <device id='1'>
      <Type value='Ceiling_Mics'/>
      <IP instance='1' value='127.0.0.1' name='primary'/>
      <IP instance='2' value='127.0.0.2' name='primary'/>
      <IP instance='3' value='127.0.0.3' name='primary'/>
      <IP instance='4' value='127.0.0.4' name='primary'/>
      <IP instance='5' value='127.0.0.5' name='primary'/>
    </device>
  </devices>
  <actions>
    <action id='5' DeviceID='1' InputType='Cs1000StationCard'><Type value='Switch'/></action>
  </actions>
</IEDvACSConfig>"), XElement.Parse(Schedule));
            var reread = Load(new VacsXmlSerializer(vacs).BuildXml(), XElement.Parse(Schedule));

            var mic = reread.Devices.Single();
            Assert.Equal("127.0.0.1", mic.Network.IpAddress);
            Assert.Equal(new[] { "127.0.0.2", "127.0.0.3", "127.0.0.4", "127.0.0.5" }, mic.SubUnits.Select(u => u.Network.IpAddress));
            Assert.Equal(5, Assert.Single(reread.Actions).ID);

            var run = new MonitorTestRun();
            new MonitorTestRunXmlSerializer(run).LoadXml(new MonitorTestRunXmlSerializer(new MonitorTestRun { Sequence = 3, Interval = 60 }).BuildXml());
            Assert.Equal(3, run.Sequence);
            Assert.Equal(60u, run.Interval);

            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                var written = new AmbientXmlSerializer(new Ambient { ScalingConstant = 1.5 }).BuildXml();
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                var ambient = new Ambient();
                new AmbientXmlSerializer(ambient).LoadXml(written);
                Assert.Equal(1.5, ambient.ScalingConstant);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MicLayoutPlacesEveryPartOfAPageOnThatPage()
        {
            var page = new TouchMicTemplatePage
            {
                PageTypeName = "Zones", PageNumber = 5, Width = 800,
                Pickers = new List<TouchMicTemplateZonePicker> { new TouchMicTemplateZonePicker { HeaderText = "Zones", Left = 40 } },
                Buttons = new List<TouchMicTemplateActionButton> { new TouchMicTemplateActionButton { Left = 40, BackgroundColor = "#000000", TextColor = "#FFFFFF", ActionType = "Live" } },
                IconPanels = new List<TouchMicTemplateIconPanel>
                {
                    new TouchMicTemplateIconPanel { ID = 1, Icons = new List<TouchMicTemplateActionIcon> { new TouchMicTemplateActionIcon() } },
                    new TouchMicTemplateIconPanel { ID = 2, Left = 400, Icons = new List<TouchMicTemplateActionIcon>() }
                }
            };
            var template = new TouchMicTemplate { Name = "Lobby", LanguageCode = "en", HeaderBackgroundColor = "#000000", HeaderTextColor = "#FFFFFF", Pages = new List<TouchMicTemplatePage> { page } };

            var layout = new TouchMicTemplateXmlSerializer(template).SerializeForMic();

            var picker = layout.Element("pickers").Element("picker");
            var button = layout.Element("buttons").Element("button");
            Assert.Equal((string)button.Attribute("meta"), (string)picker.Attribute("meta"));
            Assert.Equal((string)button.Attribute("x"), (string)picker.Attribute("x"));
            Assert.Equal("", (string)layout.Element("iconGrids").Element("iconGrid").Element("unused").Attribute("iconFile"));
            // Each icon panel of a page is a grid of its own.
            Assert.Equal(new[] { "1", "2" }, layout.Element("iconGrids").Elements("iconGrid").Select(g => (string)g.Attribute("iconGridId")));
            Assert.Equal("400", (string)layout.Element("iconGrids").Elements("iconGrid").Last().Attribute("x"));
            Assert.Null(layout.Element("background").Attribute("color"));
        }

        [Fact]
        public void DevicesThatDifferOnlyInTheirSignSettingsAreNotEqual()
        {
            Assert.Equal(new Device { ID = 1, DefaultSignText = "Exit" }, new Device { ID = 1, DefaultSignText = "Exit" });
            Assert.NotEqual(new Device { ID = 1, DefaultSignText = "Exit" }, new Device { ID = 1, DefaultSignText = "Stairs" });
            Assert.NotEqual(new Device { ID = 1, DefaultPlaylistID = 2 }, new Device { ID = 1, DefaultPlaylistID = 3 });
            Assert.NotEqual(new Device { ID = 1, IsHorizontal = true }, new Device { ID = 1, IsHorizontal = false });
        }

        [Fact]
        public void MalformedElementsRaiseTheSerializersErrors()
        {
            var noNumber = XElement.Parse(@"
<IEDvACSConfig>
  <devices>
    <device id='1'>
      <Type value='GenericDanteDevice'/>
      <DanteModules>
        <DanteModule Ip='127.0.0.1'><Transmitter Name='Out 1'/></DanteModule>
      </DanteModules>
    </device>
  </devices>
</IEDvACSConfig>");
            var error = Assert.Throws<ArgumentException>(() => new VacsXmlSerializer(new Vacs()).LoadXml(noNumber));
            Assert.StartsWith("Must provide Number attribute", error.Message);

            error = Assert.Throws<ArgumentException>(() =>
                new VacsXmlSerializer(new Vacs()).LoadToneScheduleXML(XElement.Parse("<tone_templates/>")));
            Assert.StartsWith("Incorrect node", error.Message);

            Assert.Throws<FormatException>(() =>
                new VacsXmlSerializer(new Vacs()).LoadXml(XElement.Parse("<IEDvACSConfig><uid value='not-a-guid'/></IEDvACSConfig>")));
        }
    }
}
