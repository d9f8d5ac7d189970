using System.Collections.Generic;
using System.Linq;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules;
using Evvofen.ObvoRa.Types;
using Xunit;

namespace Evvofen.ObvoRa.ConfigurationObjects.Tests
{
    // ToneTemplate and ToneEvent name WPF colours, brushes and images, and SipConfiguration holds
    // CollectionViewSource fields, so Mono cannot run them; these tests cover the other classes.
    public class TelephoneAndToneTests
    {
        private class VoiceOwner : EvvofenViewModelBase, ITtsVoiceOwner
        {
            public override string DisplayString => "Voices";
            public IList<ITtsVoice> TtsVoices { get; } = new List<ITtsVoice>();
            public IEnumerable<ILanguageEntry> Languages { get; } = new[] { new LanguageEntry("en", "English", 1, false) };
        }

        // Device.DisplayString names a WPF type, which Mono cannot load.
        private class NamedDevice : Device
        {
            public NamedDevice(IVacs vacs) : base(vacs, DeviceTypes.INTERCOM_MASTER) { }
            public override string DisplayString => "Desk";
        }

        [Fact]
        public void TemplateNodeWithoutActionGeneratesAModelAndCancelBringsBackItsChildren()
        {
            var vacs = new VACS();
            var node = new TelephoneTemplateNode(vacs, null) { Description = "Menu" };
            var child = new TelephoneTemplateNode(vacs, node) { Description = "Child" };
            node.TemplateNodes.Add(child);

            // No action picked yet: the model is still generated, with no entry code range.
            var model = node.GenerateModel();
            Assert.Null(model.EntryCodeRange);
            Assert.Single(model.TemplateNodes);

            // Picking an action clears the children; cancelling the edit brings them back.
            node.BeginEdit();
            node.ActionID = 1;
            Assert.Empty(node.TemplateNodes);
            node.CancelEdit();
            Assert.Same(child, Assert.Single(node.TemplateNodes));
        }

        [Fact]
        public void FaultDescriptionsListDevicesBeforeAnyDeviceSpecificDescription()
        {
            var vacs = new VACS();
            vacs.AddDevice(new NamedDevice(vacs));
            var manager = new FaultDescriptionManager(vacs);

            Assert.Contains(manager.FaultDescriptions, d => d.Description == "Fault From Device (Desk)");
        }

        [Fact]
        public void FirstToneOfAnEmptyDayGetsIdOne()
        {
            Assert.Equal(1, new DaySchedule(new VACS()).NextToneId());
        }

        [Fact]
        public void ReparsingToneSchedulesWithoutListsKeepsTheDays()
        {
            var vacs = new VACS();
            var days = vacs.ToneScheduleDays;
            vacs.ParseToneScheduleModel(new Model.Vacs());
            Assert.Same(days, vacs.ToneScheduleDays);
        }

        [Fact]
        public void CancelledTrunkEditsRestoreStoredValues()
        {
            var trunk = new TrunkConfiguration(new VACS());

            // A blank auth name keeps following Username after a cancelled edit.
            var outbound = new OutboundTrunkConfiguration(trunk) { Username = "a" };
            outbound.BeginEdit();
            outbound.CancelEdit();
            outbound.Username = "b";
            Assert.Equal("b", outbound.AuthenticationUsername);

            var inbound = new InboundTrunkConfiguration(trunk);
            inbound.BeginEdit();
            inbound.AuthenticateCalls = true;
            inbound.CancelEdit();
            Assert.False(inbound.AuthenticateCalls);
        }

        [Fact]
        public void CancelledEditsKeepOtherVoicesAndTheCustomRtpPort()
        {
            var owner = new VoiceOwner();
            var edited = new TTSVoice(owner) { Name = "A", Gender = Genders.Male, LanguageCode = "en" };
            var other = new TTSVoice(owner) { Name = "B", Gender = Genders.Female, LanguageCode = "en" };
            owner.TtsVoices.Add(edited);
            owner.TtsVoices.Add(other);

            // Neither the edit nor its cancel ever pairs English with Female on the edited voice.
            edited.BeginEdit();
            edited.LanguageCode = null;
            edited.Gender = Genders.Female;
            edited.CancelEdit();
            Assert.Equal("en", other.LanguageCode);
            Assert.Equal(Genders.Female, other.Gender);

            var tx = new RemoteVacsController(new VACS()).RtpTransmitters.OfType<RtpTransmitter>().First();
            tx.AudioPort = 30000;
            tx.BeginEdit();
            tx.AudioIP = "239.192.0.77";
            tx.CancelEdit();
            Assert.Equal(30000, tx.AudioPort);
        }

        [Fact]
        public void CancelledToneEditKeepsItsStatus()
        {
            var tone = new Tone(new DaySchedule(new VACS())) { Status = ToneSchedules.BellStatus.Played };
            tone.BeginEdit();
            tone.Name = "Changed";
            tone.CancelEdit();
            Assert.Equal(ToneSchedules.BellStatus.Played, tone.Status);
        }
    }
}
