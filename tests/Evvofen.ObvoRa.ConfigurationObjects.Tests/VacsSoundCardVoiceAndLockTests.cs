using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Validators;
using Evvofen.ObvoRa.Types;
using Xunit;

namespace Evvofen.ObvoRa.ConfigurationObjects.Tests
{
    public class VacsSoundCardVoiceAndLockTests
    {
        [Theory]
        [InlineData(SoundcardTypes.HDSoundcardCobranetPrimary)]
        [InlineData(SoundcardTypes.Default)]
        public void ARemoteAbwwKeepsItsSoundCardOnEveryFillOut(SoundcardTypes soundcardType)
        {
            var vacs = new VACS { SoundcardType = soundcardType };
            // The local sound card already exists, so no IP (a WPF-touching setter) is assigned.
            if (soundcardType == SoundcardTypes.HDSoundcardCobranetPrimary)
                vacs.AddDevice(new Device(vacs) { Type = DeviceTypes.SoundCard, OwnerDeviceID = -1 });
            var abww = new Device(vacs, DeviceTypes.RemoteAbww) { Description = "Annex" };
            vacs.AddDevice(abww);

            vacs.FillOutDevices();
            var card = vacs.DeviceList.Single(d => d.OwnerDeviceID == abww.ID && d.Type == DeviceTypes.SoundCard);
            vacs.FillOutDevices();

            Assert.Same(card, vacs.DeviceList.Single(d => d.OwnerDeviceID == abww.ID && d.Type == DeviceTypes.SoundCard));
        }

        [Fact]
        public void VoicePairsDoNotRepeatOnEveryRead()
        {
            var vacs = new VACS { Languages = new[] { new LanguageEntry("en-US", "English", 1, false) } };
            var local = new LocalVacsController(vacs);
            vacs.Controllers.Add(local);

            local.TtsVoices.Add(new TTSVoice(local) { LanguageCode = "en-US", Gender = Genders.Male });
            Assert.Single(vacs.GenderLanguagePairs);
            Assert.Single(vacs.GenderLanguagePairs);
        }

        [Fact]
        public void ALockedExtensionWithoutMicPasswordsIsRefused()
        {
            var vacs = new VACS { MicPasswordList = null };
            var master = new Device(vacs, DeviceTypes.INTERCOM_MASTER);
            vacs.AddDevice(master);
            var extension = new SIPExtension(master, false, true) { Extension = 100, SIPUser = "desk", IsLocked = true };

            Assert.Equal(Resources.ApplicationStrings.ttLockedExtensionWithNoWayToUnlock, SIPExtensionValidator.ValidateExtension(extension)?.ErrorMessage);
        }
    }
}
