/*
 * Reads, stores, activates and clears product licenses for each SystemType, mostly through the
 * VacsLicensor and MsgLicensor classes, and falls back to older provider classes when a license is
 * flagged Legacy. GetLicense turns licensor state into a LicenseEntity whose Properties hold every
 * value as a string; the legacy path goes through LegacyLicenseToLicenseEntity. The methods that
 * change a license (UpdateLicense, ClearLicense, SaveLicenseFile, StartTrialLicense) then call
 * ControllerConfigurer.ControlService on the matching service name with false, and again with true
 * ten seconds later from a background task, so they return before the second call. GetLicense can
 * call ClearLicense itself. Failures are logged and turned into null or a failed GenericResponse
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Properties;
using Evvofen.Licensing;
using Evvofen.Licensing.Legacy;
using Evvofen.Licensing.Msg;
using Evvofen.Licensing.Msg.Legacy;
using Evvofen.Licensing.Vacs;
using Evvofen.Licensing.Vacs.Legacy;
using Microsoft.Win32;

namespace Evvofen.ObvoRa.SMC.Web.Configurers
{
    /// <summary>
    /// Each public method builds a new licensor on every call, so no license state is kept here
    /// between calls apart from the type-level VacsLicensor.Legacy.Ignore value set in GetLicense.
    /// </summary>
    public class SoftwareKeyLicenseProvider : ILicenseProvider
    {
        /// <summary>
        /// Appended to the download name in GetLicenseFilePath; for example, licenseId 7 gives
        /// gck_7.lfx.
        /// </summary>
        private const string LicenseFileExtension = ".lfx";

        public SoftwareKeyLicenseProvider(IControllerConfigurer controllerConfigurer)
        {
            ControllerConfigurer = controllerConfigurer;
        }

        /// <summary>
        /// Used only to call ControlService after a license change; the constructor stores it as
        /// given.
        /// </summary>
        private IControllerConfigurer ControllerConfigurer { get; }

        /// <summary>
        /// Returns null in demo mode, for a SystemType with no case here, and whenever a step
        /// throws (the exception is logged). forceNew only matters when the licensor reports the
        /// Legacy flag: true skips the legacy providers and builds the entity from the licensor
        /// instead. TelephoneInterface always takes the legacy path.
        /// </summary>
        public LicenseEntity GetLicense(SystemType systemType, bool forceNew)
        {
            try
            {
                // Set before the demo-mode check and on every branch, so this type-level value
                // follows the latest call's forceNew even when no VacsLicensor is created here.
                VacsLicensor.Legacy.Ignore = forceNew;

                if (Settings.Default.DemoMode) return null;

                // Vacs, LanCom, Transit and Lifeline share one branch; the entity is typed Vacs,
                // and only Lifeline is relabelled at the end.
                switch (systemType)
                {
                    case SystemType.Vacs:
                    case SystemType.Lifeline:
                    case SystemType.LanCom:
                    case SystemType.Transit:
                        // RefreshLicense runs before the flags are read, both here and again after
                        // the reset below, so GetLicenseFlags reflects the stored license at that
                        // moment.
                        var vacsLicensor = new VacsLicensor(Settings.Default.PATH_VACSROOT);

                        vacsLicensor.RefreshLicense();

                        var vacsLicenseFlags = vacsLicensor.GetLicenseFlags();

                        // Enum.HasFlag with a combined mask is true only when both ActivatedVacs and
                        // ActivatedLifeline are set.
                        if (vacsLicenseFlags.HasFlag(VacsLicenseFlags.ActivatedVacs | VacsLicenseFlags.ActivatedLifeline))
                        {
                            // Having both activations set at once is treated as a state to reset:
                            // the license is cleared through this class's ClearLicense, which for
                            // Vacs and Lifeline also calls ControlService on the vACS service, and
                            // the flags are then read again. The response from ClearLicense is
                            // ignored.
                            ClearLicense(systemType);

                            vacsLicensor.RefreshLicense();

                            vacsLicenseFlags = vacsLicensor.GetLicenseFlags();
                        }

                        if (vacsLicenseFlags.HasFlag(VacsLicenseFlags.Legacy) && !forceNew)
                        {
                            // Lifeline uses LifelineLicenseProvider, while Vacs, LanCom and
                            // Transit all use VACSLicenseProvider, so those three come back typed
                            // Vacs with the zone and frame properties.
                            return systemType == SystemType.Lifeline ? LegacyLicenseToLicenseEntity(new LifelineLicenseProvider()) : LegacyLicenseToLicenseEntity(new VACSLicenseProvider());
                        }

                        // Both flags of ActiveVacsTrial (Trial and ActivatedVacs) must be set for
                        // Trial to be true, by the same HasFlag rule.
                        var trial = vacsLicenseFlags.HasFlag(VacsLicenseFlags.ActiveVacsTrial);
                        // Read separately from trial, so an activated non-trial license gives
                        // Trial False and Activated True, while an active trial gives both True.
                        var activated = vacsLicenseFlags.HasFlag(VacsLicenseFlags.ActivatedVacs);

                        // Lifeline never reports a trial, and its activation comes from
                        // ActivatedLifeline rather than ActivatedVacs.
                        if (systemType == SystemType.Lifeline)
                        {
                            trial = false;
                            activated = vacsLicenseFlags.HasFlag(VacsLicenseFlags.ActivatedLifeline);
                        }

                        // The two dates use the invariant culture so their text does not change
                        // with the server's locale; the counts and flags use the default ToString.
                        var licenseEntity = new LicenseEntity
                        {
                            LicenseProvider = "SoftwareKey",
                            LicenseType = SystemType.Vacs,
                            Properties = new Dictionary<string, string>
                            {
                                ["HDEndpoints"] = vacsLicensor.NumberOfHDEndpoints.ToString(),
                                ["SDEndpoints"] = vacsLicensor.NumberOfSDEndpoints.ToString(),
                                ["SAFE"] = vacsLicensor.SAFE.ToString(),
                                ["CiscoSpark"] = vacsLicensor.CiscoSpark.ToString(),
                                ["StartDate"] = vacsLicensor.StartDate.ToString(CultureInfo.InvariantCulture),
                                ["EndDate"] = vacsLicensor.EndDate.ToString(CultureInfo.InvariantCulture),
                                ["HardwareID"] = vacsLicensor.HardwareID.ToString(),
                                ["LicenseID"] = vacsLicensor.LicenseID.ToString(),
                                ["Trial"] = trial.ToString(),
                                ["Activated"] = activated.ToString(),
                            }
                        };

                        // Example: Transit and LanCom keep LicenseType Vacs here; only Lifeline is
                        // relabelled, with the same Properties, including the HD and SD endpoint
                        // counts.
                        if (systemType == SystemType.Lifeline)
                        {
                            licenseEntity.LicenseType = SystemType.Lifeline;
                        }

                        return licenseEntity;
                    case SystemType.Msg:
                        // MsgLicensor takes no root path, unlike VacsLicensor, and the Msg branch
                        // has no double-activation reset and no trial flag.
                        var msgLicensor = new MsgLicensor();

                        msgLicensor.RefreshLicense();

                        var msgLicenseFlags = msgLicensor.GetLicenseFlags();

                        // With forceNew true, a Legacy-flagged Msg license is still read from
                        // MsgLicensor.
                        if (msgLicenseFlags.HasFlag(MsgLicenseFlags.Legacy) && !forceNew) return LegacyLicenseToLicenseEntity(new MsgLicenseProvider());

                        var msgActivated = msgLicenseFlags.HasFlag(MsgLicenseFlags.ActivatedLicense);

                        // Fewer keys than the vACS entity: no endpoint counts, SAFE, CiscoSpark or
                        // Trial.
                        var msgLicenseEntity = new LicenseEntity
                        {
                            LicenseProvider = "SoftwareKey",
                            LicenseType = SystemType.Msg,
                            Properties = new Dictionary<string, string>
                            {
                                ["StartDate"] = msgLicensor.StartDate.ToString(CultureInfo.InvariantCulture),
                                ["EndDate"] = msgLicensor.EndDate.ToString(CultureInfo.InvariantCulture),
                                ["HardwareID"] = msgLicensor.HardwareID.ToString(),
                                ["LicenseID"] = msgLicensor.LicenseID.ToString(),
                                ["Activated"] = msgActivated.ToString()
                            }
                        };

                        return msgLicenseEntity;
                    case SystemType.TelephoneInterface:
                        // Always legacy, whatever forceNew is; no licensor is consulted and no
                        // flags are read.
                        return LegacyLicenseToLicenseEntity(new TelLicenseProvider());
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            // Reached after a logged exception or when systemType matches no case.
            return null;
        }

        /// <summary>
        /// Writes licenseString as the string value Encryption under a per-product key in
        /// HKEY_LOCAL_MACHINE\Software\EVVOFEN. Demo mode succeeds without writing, and so does a
        /// SystemType with no case. Unlike the other methods that change a license, it does not
        /// call ControlService.
        /// </summary>
        public GenericResponse SaveLicense(SystemType systemType, string licenseString)
        {
            if (Settings.Default.DemoMode) return GenericResponse.Succeed(null);

            try
            {
                // Rebound to the created subkey in each case; CreateSubKey opens the key if it
                // already exists, so repeated saves overwrite the same value.
                var registryLocation = Registry.LocalMachine;

                switch (systemType)
                {
                    case SystemType.Vacs:
                        // Vacs, Msg and TelephoneInterface pass ReadWriteSubTree; Lifeline, LanCom
                        // and Transit use the overload without a permission-check argument.
                        registryLocation = registryLocation.CreateSubKey(@"Software\EVVOFEN\vACS", RegistryKeyPermissionCheck.ReadWriteSubTree);
                        // The null-conditional call skips the write if no key came back, and the
                        // method still reports success.
                        registryLocation?.SetValue("Encryption", licenseString, RegistryValueKind.String);
                        break;
                    case SystemType.Msg:
                        registryLocation = registryLocation.CreateSubKey(@"Software\EVVOFEN\MSG", RegistryKeyPermissionCheck.ReadWriteSubTree);
                        registryLocation?.SetValue("Encryption", licenseString, RegistryValueKind.String);
                        break;
                    case SystemType.TelephoneInterface:
                        registryLocation = registryLocation.CreateSubKey(@"Software\EVVOFEN\TEL", RegistryKeyPermissionCheck.ReadWriteSubTree);
                        registryLocation?.SetValue("Encryption", licenseString, RegistryValueKind.String);
                        break;
                    case SystemType.Lifeline:
                        registryLocation = registryLocation.CreateSubKey(@"Software\EVVOFEN\Lifeline");
                        registryLocation?.SetValue("Encryption", licenseString, RegistryValueKind.String);
                        break;
                    case SystemType.LanCom:
                        registryLocation = registryLocation.CreateSubKey(@"Software\EVVOFEN\LanCom");
                        registryLocation?.SetValue("Encryption", licenseString, RegistryValueKind.String);
                        break;
                    case SystemType.Transit:
                        registryLocation = registryLocation.CreateSubKey(@"Software\EVVOFEN\Transit");
                        registryLocation?.SetValue("Encryption", licenseString, RegistryValueKind.String);
                        break;
                }

                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // A registry error, such as having no write access to HKEY_LOCAL_MACHINE, comes
                // back as a failed response carrying the exception message.
                return GenericResponse.Fail(ex.Message, null);
            }
        }

        /// <summary>
        /// Lifeline shares the vACS licensor and the "EVVOFEN vACS" service.
        /// </summary>
        public GenericResponse UpdateLicense(SystemType systemType, int licenseId, int hardwareId, int activationCode1, int activationCode2)
        {
            // Only Vacs, Lifeline and Msg are handled; other types fail with Unknown system type.
            // ControlService is called whether or not activation succeeded, and the response
            // reflects only the bool from ProcessManualActivation.
            try
            {
                switch (systemType)
                {
                    case SystemType.Vacs:
                    case SystemType.Lifeline:
                        var vacsLicensor = new VacsLicensor(Settings.Default.PATH_VACSROOT);

                        var vacsLicenseSuccess = vacsLicensor.ProcessManualActivation(licenseId, hardwareId, activationCode1, activationCode2);

                        // Called with false at once; the call with true runs on a thread-pool task
                        // after a ten-second delay and is not awaited, so an exception it throws
                        // escapes this method's catch.
                        ControllerConfigurer.ControlService("EVVOFEN vACS", false);

                        Task.Run(async () =>
                        {
                            await Task.Delay(TimeSpan.FromSeconds(10));
                            
                            ControllerConfigurer.ControlService("EVVOFEN vACS", true);
                        });

                        // Returned at once, before the delayed ControlService call has run.
                        return vacsLicenseSuccess ? GenericResponse.Succeed(null) : GenericResponse.Fail("Error saving activation", null);
                    case SystemType.Msg:
                        var msgLicensor = new MsgLicensor();

                        var msgLicenseSuccess = msgLicensor.ProcessManualActivation(licenseId, hardwareId, activationCode1, activationCode2);

                        // Same sequence as the vACS branch, on the EVVOFEN MSG service name.
                        ControllerConfigurer.ControlService("EVVOFEN MSG", false);

                        Task.Run(async () =>
                        {
                            await Task.Delay(TimeSpan.FromSeconds(10));

                            ControllerConfigurer.ControlService("EVVOFEN MSG", true);
                        });

                        return msgLicenseSuccess ? GenericResponse.Succeed(null) : GenericResponse.Fail("Error saving activation", null);
                    default:
                        return GenericResponse.Fail("Unknown system type", null);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message, null);
            }
        }

        public GenericResponse ClearLicense(SystemType systemType)
        {
            // Called directly and from GetLicense when both vACS activation flags are set. Success
            // only means nothing threw; LanCom, Transit and TelephoneInterface fall to the default
            // failure.
            try
            {
                switch (systemType)
                {
                    case SystemType.Vacs:
                    case SystemType.Lifeline:
                        var vacsLicensor = new VacsLicensor(Settings.Default.PATH_VACSROOT);

                        // The license is cleared before ControlService is called with false.
                        vacsLicensor.ClearLicense();

                        ControllerConfigurer.ControlService("EVVOFEN vACS", false);

                        Task.Run(async () =>
                        {
                            await Task.Delay(TimeSpan.FromSeconds(10));

                            ControllerConfigurer.ControlService("EVVOFEN vACS", true);
                        });

                        return GenericResponse.Succeed(null);
                    case SystemType.Msg:
                        var msgLicensor = new MsgLicensor();

                        msgLicensor.ClearLicense();

                        ControllerConfigurer.ControlService("EVVOFEN MSG", false);

                        Task.Run(async () =>
                        {
                            await Task.Delay(TimeSpan.FromSeconds(10));

                            ControllerConfigurer.ControlService("EVVOFEN MSG", true);
                        });

                        return GenericResponse.Succeed(null);
                    default:
                        return GenericResponse.Fail("Unknown system type", null);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message, null);
            }
        }

        public GenericResponse SaveLicenseFile(SystemType systemType, byte[] fileContents)
        {
            // fileContents is wrapped in a MemoryStream for ReplaceLicenseFile; a null array makes
            // the MemoryStream constructor throw, and that is logged and returned as a failure.
            try
            {
                switch (systemType)
                {
                    case SystemType.Vacs:
                    case SystemType.Lifeline:
                        var vacsLicensor = new VacsLicensor(Settings.Default.PATH_VACSROOT);

                        // RefreshLicense runs first, as in the other methods, so the licensor has
                        // loaded its current state before the file is replaced.
                        vacsLicensor.RefreshLicense();

                        using (var stream = new MemoryStream(fileContents))
                        {
                            // The stream is disposed once replacement returns, before
                            // ControlService is called.
                            vacsLicensor.ReplaceLicenseFile(stream);
                        }

                        ControllerConfigurer.ControlService("EVVOFEN vACS", false);

                        Task.Run(async () =>
                        {
                            await Task.Delay(TimeSpan.FromSeconds(10));

                            ControllerConfigurer.ControlService("EVVOFEN vACS", true);
                        });

                        return GenericResponse.Succeed(null);
                    case SystemType.Msg:
                        var msgLicensor = new MsgLicensor();

                        msgLicensor.RefreshLicense();

                        using (var stream = new MemoryStream(fileContents))
                        {
                            msgLicensor.ReplaceLicenseFile(stream);
                        }

                        ControllerConfigurer.ControlService("EVVOFEN MSG", false);

                        Task.Run(async () =>
                        {
                            await Task.Delay(TimeSpan.FromSeconds(10));

                            ControllerConfigurer.ControlService("EVVOFEN MSG", true);
                        });

                        return GenericResponse.Succeed(null);
                    default:
                        return GenericResponse.Fail("Unknown system type", null);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message, null);
            }
        }

        /// <summary>
        /// Copies the stored license file into PATH_WEBROOT\License and returns the path built from
        /// WebApplication_RelativeRoot, License and the file name, not the disk path; for example,
        /// licenseId 42 yields that root combined with License\gck_42.lfx. Returns null for other
        /// types or after a logged exception.
        /// </summary>
        public string GetLicenseFilePath(SystemType systemType, int licenseId)
        {
            try
            {
                var licenseFileName = $"gck_{licenseId}{LicenseFileExtension}";

                switch (systemType)
                {
                    case SystemType.Vacs:
                    case SystemType.Lifeline:
                        var vacsLicensor = new VacsLicensor(Settings.Default.PATH_VACSROOT);

                        vacsLicensor.RefreshLicense();

                        using (var licenseStream = vacsLicensor.GetLicenseFile(licenseId))
                        {
                            // A single Read into a fixed 8096-byte buffer, so at most 8096 bytes
                            // are copied; only the numRead bytes actually read are written.
                            var fileContents = new byte[8096];
                            var numRead = licenseStream.Read(fileContents, 0, fileContents.Length);

                            var baseDir = Path.Combine(Settings.Default.PATH_WEBROOT, "License");
                            // The directory is created only when missing, and FileMode.Create
                            // below overwrites any earlier file for the same licenseId.
                            if (!Directory.Exists(baseDir)) Directory.CreateDirectory(baseDir);

                            var path = Path.Combine(baseDir, licenseFileName);

                            using (var writeStream = new FileStream(path, FileMode.Create))
                            {
                                writeStream.Write(fileContents, 0, numRead);

                                return Path.Combine(Settings.Default.WebApplication_RelativeRoot, "License", licenseFileName);
                            }
                        }
                    case SystemType.Msg:
                        var msgLicensor = new MsgLicensor();

                        msgLicensor.RefreshLicense();

                        using (var licenseStream = msgLicensor.GetLicenseFile(licenseId))
                        {
                            // Here the buffer is sized from the stream's Length, so the stream
                            // must report its length; it is still filled by one Read call.
                            var fileContents = new byte[licenseStream.Length];
                            var numRead = licenseStream.Read(fileContents, 0, fileContents.Length);

                            var baseDir = Path.Combine(Settings.Default.PATH_WEBROOT, "License");
                            if (!Directory.Exists(baseDir)) Directory.CreateDirectory(baseDir);

                            var path = Path.Combine(baseDir, licenseFileName);

                            using (var writeStream = new FileStream(path, FileMode.Create))
                            {
                                writeStream.Write(fileContents, 0, numRead);

                                return Path.Combine(Settings.Default.WebApplication_RelativeRoot, "License", licenseFileName);
                            }
                        }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return null;
        }

        public GenericResponse StartTrialLicense(SystemType systemType)
        {
            // Only Vacs can start a trial; Lifeline, Msg and the rest get Invalid system type.
            // CanStartTrial is checked after RefreshLicense, and a refusal returns before
            // StartTrial or any ControlService call.
            try
            {
                switch (systemType)
                {
                    case SystemType.Vacs:
                        var vacsLicensor = new VacsLicensor(Settings.Default.PATH_VACSROOT);

                        vacsLicensor.RefreshLicense();

                        if (!vacsLicensor.CanStartTrial()) return GenericResponse.Fail("License not valid for trial", null);

                        vacsLicensor.StartTrial();

                        ControllerConfigurer.ControlService("EVVOFEN vACS", false);

                        Task.Run(async () =>
                        {
                            await Task.Delay(TimeSpan.FromSeconds(10));

                            ControllerConfigurer.ControlService("EVVOFEN vACS", true);
                        });

                        return GenericResponse.Succeed(null);
                    default:
                        return GenericResponse.Fail("Invalid system type", null);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message, null);
            }
        }

        /// <summary>
        /// Maps a legacy provider to an entity marked "EVVOFEN". IsValid is set only on this path,
        /// not on the SoftwareKey entities.
        /// </summary>
        private static LicenseEntity LegacyLicenseToLicenseEntity(LicenseProvider legacyProvider)
        {
            // IsValid copies ValidLicense before the type switch, so it is set for every provider,
            // including one that no case matches.
            var licenseEntity = new LicenseEntity
            {
                LicenseProvider = "EVVOFEN",
                IsValid = legacyProvider.ValidLicense
            };

            // Type patterns are tried in order; only the Vacs and LanCom cases fill Properties,
            // while the others set just LicenseType. An unmatched provider keeps the default
            // LicenseType of LicenseEntity.
            switch (legacyProvider)
            {
                case VACSLicenseProvider vacsLicenseProvider:
                    licenseEntity.LicenseType = SystemType.Vacs;
                    // The vACS counts and flags are formatted with the invariant culture; the
                    // LanCom values below use plain ToString.
                    licenseEntity.Properties = new Dictionary<string, string>
                    {
                        ["NumberOfZones"] = vacsLicenseProvider.NumberOfZones.ToString(CultureInfo.InvariantCulture),
                        ["NumberOfFrames"] = vacsLicenseProvider.NumberOfFrames.ToString(CultureInfo.InvariantCulture),
                        ["VOIPEnabled"] = vacsLicenseProvider.VoipEnabled.ToString(CultureInfo.InvariantCulture),
                        ["SMSEnabled"] = vacsLicenseProvider.SmsEnabled.ToString(CultureInfo.InvariantCulture),
                    };
                    break;
                case MsgLicenseProvider msgLicenseProvider:
                    licenseEntity.LicenseType = SystemType.Msg;
                    break;
                case LifelineLicenseProvider lifelineLicenseProvider:
                    licenseEntity.LicenseType = SystemType.Lifeline;
                    break;
                case LanComLicenseProvider lanComLicenseProvider:
                    licenseEntity.LicenseType = SystemType.LanCom;
                    licenseEntity.Properties = new Dictionary<string, string>
                    {
                        ["NumberOfClassrooms"] = lanComLicenseProvider.NumberOfClassrooms.ToString(),
                        ["NumberOfFrames"] = lanComLicenseProvider.NumberOfFrames.ToString(),
                        ["SMSEnabled"] = lanComLicenseProvider.SMSEnabled.ToString(),
                    };
                    break;
                case TelLicenseProvider telLicenseProvider:
                    licenseEntity.LicenseType = SystemType.TelephoneInterface;
                    break;
            }

            return licenseEntity;
        }
    }
}
