/*
 * Checks one CobraNet transmitter and returns the first rule it breaks: a bundle shared with
 * another device in the system, a second remote-type transmitter on the same owner, or a channel
 * count outside 0–8. Checks run in that order.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Types;
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class TransmitterValidator
    {
        public static ValidationResult ValidateTransmitter(CobranetTransmitter t)
        {
            // Bundle 0 skips the uniqueness check, so any number of transmitters may use it.
            if (t.Bundle != 0)
            {
                // The owner device itself is skipped. On any other owner device, a transmitter
                // with the same bundle fails. A transmitter sharing t's ID is ignored only on a
                // device whose ID equals the owner's.
                foreach (var dev in t.Owner.ParentSystem.DeviceList.OfType<ICobranetTransmitterOwner>().Where(dev => (dev != t.Owner.OwnerDevice) && dev.Transmitters.Where(tx => (dev.ID != t.Owner.ID) || !(tx.ID == t.ID)).Any(tx => t.Bundle == tx.Bundle)))
                {
                    return new ValidationResult(ApplicationStrings.ttDuplicateBundle + dev.DisplayString);
                }
            }

            if (t.Type == CobranetTransmitterTypes.Remote || t.Type == CobranetTransmitterTypes.RemoteBackup)
            {
                // Remote and RemoteBackup count together, so an owner may hold only one of either;
                // the reference check skips t itself.
                for (int i = 0; i < t.Owner.Transmitters.Count; ++i)
                {
                    if (t.Owner.Transmitters[i] == t)
                        continue;

                    if (t.Owner.Transmitters[i].Type == CobranetTransmitterTypes.Remote || t.Owner.Transmitters[i].Type == CobranetTransmitterTypes.RemoteBackup)
                    {
                        return new ValidationResult(ApplicationStrings.ttOneRemoteTransmitter);
                    }
                }
            }

            // The range is inclusive: 0 and 8 pass, while 9 or -1 fail.
            if (t.NumberOfChannels < 0 || t.NumberOfChannels > 8)
                return new ValidationResult(ApplicationStrings.ttInvalidChannelNumbers);

            return ValidationResult.Success;
        }
    }
}
