/*
 * Wraps an EvvofenLicense for MSG and combines it with a registry-selected legacy provider to
 * report MsgLicenseFlags. Each constructor builds the license from a MsgLicenseConfiguration,
 * optionally under another base path. The hardware ID is computed once per process into a static
 * field. Manual activation validates two codes against the license ID and hardware ID, clears the
 * legacy license, binds the current machine identifiers, applies trigger data such as an expiry
 * date and saves the file. The nested Legacy class holds one cached provider shared by every
 * instance; RefreshLicense drops it and Ignore hides it.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using com.softwarekey.Client.Compatibility.ProtectionPLUS4;
using Evvofen.Licensing.Msg.Legacy;

namespace Evvofen.Licensing.Msg
{
    public class MsgLicensor
    {
        private readonly EvvofenLicense newLicense;
        private readonly MsgLicenseConfiguration msgConfiguration = new MsgLicenseConfiguration();
        /// <summary>
        /// Static, so the first constructed instance fixes the value for the whole process, even if
        /// later instances use a different path.
        /// </summary>
        private static int? hardwareID = null;


        #region Properties

        public bool TempLicense { get; private set; }

        #endregion

        public MsgLicensor()
        {
            // The license must exist before the hardware ID is derived, because the identifiers
            // come from it.
            newLicense = new EvvofenLicense(msgConfiguration, true); 
            if (!hardwareID.HasValue)
            {
                hardwareID = PLUS4Methods.GenerateUserCode2Value(newLicense.CurrentIdentifiers);
            }
        }

        public MsgLicensor(string vacsPath)
        {
            // The path is set before the license is built so that the file and aliases resolve
            // under vacsPath.
            msgConfiguration.MsgPath = vacsPath;
            newLicense = new EvvofenLicense(msgConfiguration, true);
            if (!hardwareID.HasValue)
            {
                hardwareID = PLUS4Methods.GenerateUserCode2Value(newLicense.CurrentIdentifiers);
            }
        }

        /// <summary>
        /// A matching password sets TempLicense, which makes GetLicenseFlags report
        /// ActivatedLicense whatever the file holds.
        /// </summary>
        public MsgLicensor(string vacsPath, string passwordOfTheDay) : this(vacsPath)
        {
            if (passwordOfTheDay == PasswordOfTheDay)
            {
                TempLicense = true;
            }
        }


        public void RefreshLicense()
        {
            if (newLicense != null) { newLicense.LoadFile(((ILicenseConfiguration)msgConfiguration).LicenseFilePath); }
            // Dropping the cached legacy provider makes the next Legacy.License read query the
            // registry and build a new provider.
            MsgLicensor.Legacy.RefreshLicense();
        }

        public void ReplaceLicenseFile(Stream file)
        {
            newLicense.ReplaceLicenseFile(file);
            // Ignore is reset so Legacy.License can return a provider again, and that provider's
            // stored license is cleared.
            MsgLicensor.Legacy.Ignore = false;
            if (MsgLicensor.Legacy.License != null) { MsgLicensor.Legacy.License.ClearLicense(); }
        }

        public void RefreshLastUpdatedTime()
        {
            if (newLicense != null)
            {
                // The file is reloaded and saved only when the current license validates; an
                // invalid license is left untouched.
                var valid = newLicense.Validate();

                if (valid)
                {
                    RefreshLicense();
                    newLicense.SaveLicenseFile();
                }
            }
        }

        public Stream GetLicenseFile(int licenseId)
        {
            // The setter replaces the whole custom data with a single LicenseID element before the
            // stream is produced.
            LicenseID = licenseId;
            return newLicense.GetLicenseFile();
        }

        public void ClearLicense()
        {
            LicenseID = 0;
            newLicense.ClearLicense();
            MsgLicensor.Legacy.Ignore = false;
            if (MsgLicensor.Legacy.License != null) { MsgLicensor.Legacy.License.ClearLicense(); }
        }

        #region Public Properties

        public int LicenseID
        {
            get
            {
                // Empty or whitespace custom data gives 0; for example "<LicenseID>42</LicenseID>"
                // matches the root element itself and yields 42. Malformed XML makes
                // XElement.Parse throw.
                var lds = newLicense.LicenseCustomData;
                if (!String.IsNullOrWhiteSpace(lds))
                {
                    var element = XElement.Parse(lds);
                    if (element != null)
                    {
                        var idEl = element.DescendantsAndSelf("LicenseID").FirstOrDefault();
                        if (idEl != null)
                        {
                            return (int?)idEl ?? 0;
                        }
                    }
                }
                return 0;
            }
            private set
            {
                // Any other custom data is overwritten, since the string holds only this one
                // element.
                newLicense.LicenseCustomData = "<LicenseID>" + value + "</LicenseID>";
            }
        }

        public virtual MsgLicenseFlags GetLicenseFlags()
        {
            // The password-of-the-day path bypasses every file and legacy check.
            if (TempLicense)
            {
                return MsgLicenseFlags.ActivatedLicense;
            }

            var flags = MsgLicenseFlags.Unknown;

            // A default start date means the license was never activated. The legacy provider then
            // decides: valid gives Legacy, invalid gives InvalidLegacy, and with no provider, or
            // with Ignore set, the result is Unactivated.
            if (newLicense.EffectiveStartDate == default(DateTime))
            {
                flags = MsgLicenseFlags.Unactivated;

                var legacyLicenseProvider = MsgLicensor.Legacy.License as MsgLicenseProvider;
                var legacyTelLicenseProvider = MsgLicensor.Legacy.License as TelLicenseProvider;

                if (legacyLicenseProvider != null)
                {
                    return legacyLicenseProvider.ValidLicense ? MsgLicenseFlags.Legacy : MsgLicenseFlags.InvalidLegacy;
                }
                if (legacyTelLicenseProvider != null)
                {
                    return legacyTelLicenseProvider.ValidLicense ? MsgLicenseFlags.Legacy : MsgLicenseFlags.InvalidLegacy;
                }
            }
            else
            {
                // The start date is compared as UTC, matching the UtcNow written during
                // activation.
                if (DateTime.UtcNow > newLicense.EffectiveStartDate)
                {
                    flags |= MsgLicenseFlags.ActivatedLicense;
                }

                if (DateTime.UtcNow > newLicense.EffectiveEndDate)
                {
                    // ExpiredLicense includes ActivatedLicense. A license past its end date
                    // therefore gets value 6 (ActivatedLicense|Expired), even if the start-date
                    // check above did not set the activated bit.
                    flags |= MsgLicenseFlags.ExpiredLicense;
                }

                // A failed Validate adds Invalid; for example, an expired license that fails
                // validation gives 6|8 = 14.
                if (!newLicense.Validate())
                {
                    flags |= MsgLicenseFlags.Invalid;
                }
            }
            return flags;

        }

        public virtual DateTime EndDate
        {
            get { return newLicense.EffectiveEndDate; }
            private set { newLicense.EffectiveEndDate = value; }
        }

        public DateTime StartDate
        {
            get { return newLicense.EffectiveStartDate; }
            private set { newLicense.EffectiveStartDate = value; }
        }

        public int HardwareID
        {
            get { return hardwareID ?? 0; }
        }

        #endregion

        #region Public Methods

        public bool ProcessManualActivation(int activationCode1, int activationCode2)
        {
            return ProcessManualActivation(LicenseID, activationCode1, activationCode2);
        }

        public bool ProcessManualActivation(int newLicenseID, int activationCode1, int activationCode2)
        {
            return ProcessManualActivation(newLicenseID, HardwareID, activationCode1, activationCode2);
        }

        public bool ProcessManualActivation(int newLicenseID, int hwID, int activationCode1, int activationCode2)
        {
            int tcode;
            int tdata;

            // The result is valid only for this exact pair of license ID and hardware ID with the
            // license's seeds. On success, tcode and tdata carry the trigger command and its data.
            var result = PLUS4Methods.ValidateTriggerCode(activationCode1, activationCode2, newLicenseID, hwID, this.newLicense.TriggerCodeSeed, this.newLicense.DataSeed, out tcode, out tdata);
            if (result)
            {
                MsgLicensor.Legacy.Ignore = false;
                if (MsgLicensor.Legacy.License != null) { MsgLicensor.Legacy.License.ClearLicense(); }

                Console.WriteLine("Activation codes successful");
                Console.WriteLine("Trigger code = {0} and Trigger code data = {1}", tcode, tdata);

                // The flags are read before the identifiers are rebound, so they show whether the
                // existing binding was already invalid.
                var msgOldLicenseFlags = GetLicenseFlags();

                //only set LicenseID and identifiers when the current license is invalid or if you're activating a new license
                if (LicenseID != newLicenseID || msgOldLicenseFlags.HasFlag(MsgLicenseFlags.Invalid))
                {
                    // The authorized identifiers are replaced with those of the current machine,
                    // which binds the license to it.
                    newLicense.AuthorizedIdentifiers.Clear();
                    newLicense.AuthorizedIdentifiers.AddRange(newLicense.CurrentIdentifiers);
                    if (LicenseID != newLicenseID)
                    {
                        // The start date and license ID change only for a different ID;
                        // reactivating the same ID keeps its original start date.
                        StartDate = DateTime.UtcNow;
                        LicenseID = newLicenseID;
                    }
                }
                // This must run before the save so that a new end date is written to the file.
                ApplyTriggerCodes(tcode, tdata);

                newLicense.SaveLicenseFile();

                return true;
            }
            else
            {
                Console.WriteLine("Activation unsuccessful");
            }
            return false;
        }

        private void ApplyTriggerCodes(int tcode, int tdata)
        {
            // Zero data is ignored, and only trigger code 1, which sets the end date, is handled;
            // other codes change nothing.
            if (tdata != 0)
            {
                switch (tcode)
                {
                    case 1:
                        EndDate = DecodeExpirationDate(tdata);
                        break;
                }
            }
        }

        /// <summary>
        /// Gets the last error of the currently managed license.
        /// </summary>
        public string LastError
        {
            get { if (newLicense.LastError != null) return newLicense.LastError.ErrorString; else return "No Error"; }
        }

        #endregion

        #region Private Static Methods

        private static DateTime DecodeExpirationDate(int tdata)
        {
            var newDate = DateTime.MinValue;
            // The high bits give the year offset and the low four bits the month count. For
            // example, tdata 35 gives 35/16 = 2, so 2001 years are added to year 1, reaching year
            // 2002. Then 35 & 15 = 3 months are added, giving month 4, day 1. Low nibbles above 11
            // roll into the next year.
            newDate = newDate.AddYears((tdata / 16) + 1999);
            newDate = newDate.AddMonths(tdata & 0xF);
            return newDate;
        }

        #endregion

        #region Private Static Fields

        private static string PasswordOfTheDay
        {
            get
            {
                // Day, month and two-digit year are each padded to two digits, giving six digits;
                // local time is used, so the value changes at local midnight.
                var datePart = DateTime.Now.Day.ToString("00") + DateTime.Now.Month.ToString("00") + (DateTime.Now.Year % 100).ToString("00");
                var tablePart = "2677436";
                var tableIndex = DateTime.Now.Day % 7;
                var table = "";
                // Six of the seven table digits are taken in order, starting at index Day % 7 and
                // wrapping past the end.
                for (int i = 0; i < 6; i++)
                {
                    table += tablePart[(i + tableIndex) % 7];
                }

                // The sum can reach seven digits, so the modulo keeps the last six, padded with
                // leading zeros.
                var pass = int.Parse(datePart) + int.Parse(table);

                return (pass % 1000000).ToString("000000");
            }
        }

        #endregion


        public static class Legacy
        {
            private const string MsgRegistryTypeString = "MSG";
            private const string TelRegistryTypeString = "TEL";

            //legacy
            private static Evvofen.Licensing.Legacy.LicenseProvider license;
            /// <summary>
            /// While true, License returns null, so GetLicenseFlags treats the machine as having no
            /// legacy provider.
            /// </summary>
            public static bool Ignore { get; set; }

            private static string GetLegacySystemTypeString()
            {
                // Returns null when the key or value is missing; the cast throws if the value is
                // not a string.
                return (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\EVVOFEN\VACS", "systemType", null);
            }

            public static Evvofen.Licensing.Legacy.LicenseProvider License
            {
                get
                {
                    if (Ignore) return null;
                    if (license != null) return license;

                    // The comparison ignores case through ToUpper. Any other value leaves the
                    // field null, and since null is not cached, every later read queries the
                    // registry again.
                    switch ((GetLegacySystemTypeString() ?? "").ToUpper())
                    {
                        case MsgRegistryTypeString:
                            license = new MsgLicenseProvider();
                            break;
                        case TelRegistryTypeString:
                            license = new TelLicenseProvider();
                            break;
                    }

                    

                    return license;
                }
            }

            /// <summary>
            /// Only the cache is cleared; Ignore keeps its current value.
            /// </summary>
            public static void RefreshLicense()
            {
                license = null;
            }
        }
    }

}
