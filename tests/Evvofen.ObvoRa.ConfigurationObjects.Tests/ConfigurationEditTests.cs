using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.Types;
using Xunit;

namespace Evvofen.ObvoRa.ConfigurationObjects.Tests
{
    // Cancelled edits, clones and getters of configuration objects that run without WPF.
    public class ConfigurationEditTests
    {
        [Fact]
        public void CancelEditRestoresEveryEditedValue()
        {
            var list = new EmailList(null) { NotifyOnFault = false };
            list.BeginEdit();
            list.NotifyOnFault = true;
            list.CancelEdit();
            Assert.False(list.NotifyOnFault);

            var password = new MicPassword(1, null) { Password = "2222", AcceptPhoneLogin = false, PhoneTemplateID = 3 };
            password.BeginEdit();
            password.Password = "9999";
            password.AcceptPhoneLogin = true;
            password.PhoneTemplateID = 4;
            password.CancelEdit();
            Assert.Equal("2222", password.Password);
            Assert.False(password.AcceptPhoneLogin);
            Assert.Equal(3, password.PhoneTemplateID);

            var vacs = new VACS();
            var device = new Device(vacs, DeviceTypes.INTERCOM_MASTER);
            var extension = new SIPExtension(device, true, false) { AllowOutgoingCalls = true };
            extension.BeginEdit();
            extension.AllowOutgoingCalls = false;
            extension.CancelEdit();
            Assert.True(extension.AllowOutgoingCalls);
        }

        [Fact]
        public void VisScreenCancelEditRestoresIdsAndMessages()
        {
            var device = new Device(new VACS(), DeviceTypes.TTV);
            var screen = new VisScreen(device, 1, 2, 3);
            var message = screen.VisScreenMessages[0];
            screen.BeginEdit();
            screen.SignID = 7;
            screen.VisScreenMessages.Add(new VisScreenMessage(screen));
            screen.CancelEdit();
            Assert.Equal(1, screen.SignID);
            Assert.Equal(new[] { message }, screen.VisScreenMessages);
        }

        [Fact]
        public void ZonePastTheLastAmpSlotIsShownAtHalfOpacity()
        {
            var device = new Device(new VACS(), DeviceTypes.Dsp530);
            device.AmpSlots = new List<IAmpSlot> { new AmpSlot(device) };
            var zones = new List<IZone> { new DisplayZone(device, 1, "a"), new DisplayZone(device, 2, "b"), new DisplayZone(device, 3, "c") };
            device.OverrideZones = zones;
            Assert.Equal(0.5d, ((Zone)zones[2]).RowOpacity);
        }

        [Fact]
        public void ZonePickerWithoutSystemClonesAndDescribes()
        {
            var picker = new AllZoneAccessCodePicker(null) { HeaderText = "Zones" };
            Assert.Equal("Zones", ((AllZoneAccessCodePicker)picker.Clone()).HeaderText);
            Assert.StartsWith("Header Text: Zones", picker.ActionDescription);
        }
    }
}
