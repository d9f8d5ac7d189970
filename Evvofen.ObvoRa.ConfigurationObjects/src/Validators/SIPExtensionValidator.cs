/*
 * Validates one SIPExtension against its own fields, its sibling extensions on the same owner, and
 * extensions on other devices in the parent system, returning the first failure found. Field
 * checks come first, then port checks for non-local extensions, then uniqueness of extension
 * number and SIP user among siblings, then locking, cross-device extension uniqueness and the
 * defined action. Any exception thrown along the way is caught and returned as a failed result
 * carrying its message instead of propagating.
 */
using System;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Validators
{
    public class SIPExtensionValidator
    {
        public static ValidationResult ValidateExtension(SIPExtension x)
        {
            try
            {
                if (x.Extension == null)
                {
                    return new ValidationResult(Resources.ApplicationStrings.ttNoExtension);
                }

                if (string.IsNullOrEmpty(x.SIPUser))
                {
                    return new ValidationResult(Resources.ApplicationStrings.ttNoSipUser);
                }

                // Only non-local extensions need their own SIP and RTP ports, and only they are
                // compared for port clashes.
                if (!x.IsLocal)
                {
                    if (x.LocalSIPPort == null)
                    {
                        return new ValidationResult(Resources.ApplicationStrings.ttNoLocalSipPort);
                    }

                    if (x.LocalRTPPort == null)
                    {
                        return new ValidationResult(Resources.ApplicationStrings.ttNoLocalRtpPort);
                    }

                    // An unlocked extension needs a template or an action, and may not use the
                    // template identified by TelephoneTemplateIdUsePassword.
                    if (!x.IsLocked)
                    {
                        if ((x.Template == null) && (!x.HasAction))
                        {
                            return new ValidationResult(Resources.ApplicationStrings.ttNoTemplateLockOrAction);
                        }
                        else if (x.TemplateID == Telephone.Templates.TelephoneTemplate.TelephoneTemplateIdUsePassword)
                        {
                            return new ValidationResult(Resources.ApplicationStrings.CannotSelectTemplateBasedOnPasswordIfUnlocked);
                        }
                    }

                    foreach (var se in x.Owner.SIPExtensions.Where(se => se != x))
                    {
                        // The null-conditional chain yields null if the owner, parent system or
                        // SIP configuration is missing, and ?? true turns that into a SIP port
                        // check. So SIP ports are compared unless the mode is EachVacsServer,
                        // while RTP ports are compared in every mode.
                        if (!((IActionOwner)se.Owner)?.ParentSystem?.SipConfiguration?.SipConfigurationMode
                            .Equals(Types.SipConfigurationModes.EachVacsServer) ?? true)
                        {
                            if (se.LocalSIPPort == x.LocalSIPPort)
                            {
                                return new ValidationResult(Resources.ApplicationStrings.ttNoUniqueSipPort);
                            }
                        }

                        if (se.LocalRTPPort == x.LocalRTPPort)
                        {
                            return new ValidationResult(Resources.ApplicationStrings.ttNoUniqueRtpPort);
                        }
                    }
                }

                // These sibling checks run for local and non-local extensions alike.
                foreach (var se in x.Owner.SIPExtensions.Where(se => se != x))
                {
                    if (se.Extension == x.Extension)
                    {
                        return new ValidationResult(Resources.ApplicationStrings.ttNoUniqueSipExtension + " " + Resources.ApplicationStrings.ttSipExtensionInUse);
                    }

                    if (se.SIPUser == x.SIPUser)
                    {
                        return new ValidationResult(Resources.ApplicationStrings.ttSipUserInUse);
                    }
                }

                if (x.IsLocked)
                {
                    var owner = (IActionOwner)x.Owner;
                    // A locked extension needs at least one MicPassword with AcceptPhoneLogin; if
                    // any link in the chain is null the result is false and the error is returned.
                    if (!(owner?.ParentSystem?.MicPasswordList?.Any(l => l.AcceptPhoneLogin) ?? false))
                    {
                        return new ValidationResult(Resources.ApplicationStrings.ttLockedExtensionWithNoWayToUnlock);
                    }
                }

                // Other devices are those whose ID differs from the owner's; if ParentSystem is
                // null no device is searched. The first ISipExtensionOwner holding the same
                // extension number is named in the error through its DisplayString.
                var devs = x.Owner.ParentSystem?.DeviceList.Where(dev => dev.ID != x.Owner.ID);
                ISipExtensionOwner dev1;
                if (devs != null) { dev1 = devs.OfType<ISipExtensionOwner>().FirstOrDefault(dev => dev.SIPExtensions.Any(ext => ext.Extension == x.Extension)); }
                else dev1 = null;
                var owningDevice = dev1;

                if (owningDevice != null)
                {
                    return new ValidationResult(Resources.ApplicationStrings.ttNoUniqueSipExtension + " " + Resources.ApplicationStrings.ttSipExtensionOwnedBy + " " + owningDevice.DisplayString);
                }
                
                if (x.HasAction && x.DefinedAction != null && x.DefinedAction.Type == Types.ActionTypes.Undefined)
                    return new ValidationResult(Resources.ApplicationStrings.ttUndefinedExtensionAction);

                return ValidationResult.Success;
            }
            catch (Exception ex)
            {
                return new ValidationResult("Problem validating: " + ex.Message);
            }
        }
    }
}
