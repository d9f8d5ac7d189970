/*
 * Wraps one license object built from SafeLicenseConfiguration and exposes its state as typed
 * properties, keeping the license ID as XML in the license's custom data and the client count in
 * its first user-defined number. A six-digit code matching the current local date, passed to the
 * constructor, turns on a temporary mode that reports an active license with unlimited clients.
 * Manual activation checks two codes against license ID and hardware ID, resets the license when
 * the ID changes or validation fails, applies the decoded trigger code and saves the file. The
 * hardware ID is computed once per process and shared by all instances.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using com.softwarekey.Client.Compatibility.ProtectionPLUS4;

namespace Evvofen.Licensing.SAFE
{
    public class SafeLicensor
    {
        /// <summary>
        /// Static, so the first constructed instance fixes the value for the process; HardwareID
        /// reads 0 until then.
        /// </summary>
        private static int? _hardwareID;
        private readonly EvvofenLicense safeLicense;
        private readonly SafeLicenseConfiguration safeConfiguration = new SafeLicenseConfiguration();


        public SafeLicensor()
        {
            safeLicense = new EvvofenLicense(safeConfiguration, true);
            if (!_hardwareID.HasValue)
                _hardwareID = PLUS4Methods.GenerateUserCode2Value(safeLicense.CurrentIdentifiers);
        }

        public SafeLicensor(string passwordOfTheDay)
            : this()
        {
            // Compared with the code for the current local date, so a code from another day fails;
            // TempLicense cannot change after construction.
            if (passwordOfTheDay == PasswordOfTheDay)
                TempLicense = true;
        }
        
        private bool TempLicense { get; }

        public virtual int NumberOfClients
        {
            // int.MaxValue in temporary mode, so any client-count limit check passes.
            get { return TempLicense ? int.MaxValue : safeLicense.UserDefinedNumber1; }
            private set { safeLicense.UserDefinedNumber1 = value; }
        }

        /// <summary>
        /// A trial is any license whose custom data is empty or whitespace, lacks a LicenseID
        /// element, or holds the value 0.
        /// </summary>
        public bool IsTrial => LicenseID == 0;

        public int LicenseID
        {
            get
            {
                string licenseCustomData = safeLicense.LicenseCustomData;
                if (!string.IsNullOrWhiteSpace(licenseCustomData))
                {
                    // XElement.Parse throws on malformed XML, so bad custom data makes this
                    // getter, IsTrial and GetLicenseFlags throw.
                    XElement root = XElement.Parse(licenseCustomData);
                    // DescendantsAndSelf finds the element whether it is the root, as the setter
                    // writes it, or nested deeper; the first match wins.
                    XElement element = root.DescendantsAndSelf("LicenseID").FirstOrDefault();
                    if (element != null)
                        return ((int?)element).GetValueOrDefault();
                }

                return 0;
            }
            // Replaces all custom data with one element, for example 42 gives
            // <LicenseID>42</LicenseID>, dropping anything else stored there.
            private set { safeLicense.LicenseCustomData = "<LicenseID>" + value.ToString() + "</LicenseID>"; }
        }

        public virtual DateTime EndDate
        {
            get { return safeLicense.EffectiveEndDate; }
            private set { safeLicense.EffectiveEndDate = value; }
        }

        public DateTime StartDate
        {
            get { return safeLicense.EffectiveStartDate; }
            private set { safeLicense.EffectiveStartDate = value; }
        }

        public int HardwareID => _hardwareID ?? 0;

        public string LastError => safeLicense.LastError == null ? "No Error" : safeLicense.LastError.ErrorString;

        private static string PasswordOfTheDay
        {
            get
            {
                // Day, month and two-digit year, each zero-padded, form a six-digit number.
                string currentDate = DateTime.Now.Day.ToString("00") + DateTime.Now.Month.ToString("00") + (DateTime.Now.Year % 100).ToString("00");
                string codeChars = "2677436";

                // The day modulo 7 picks where in the seven-character table the six characters
                // start, so the added number varies from day to day.
                int dayshift = (DateTime.Now.Day % 7);

                string passwordChars = "";
                for (int i = 0; i < 6; i++)
                    passwordChars += (codeChars[(i + dayshift) % 7]);

                // The sum can reach seven digits; the modulo keeps the last six and the format
                // pads leading zeros, so the result is always six characters.
                int dayCode = int.Parse(currentDate) + int.Parse(passwordChars);
                dayCode %= (1000000); //We want this to be a six digit password
                return dayCode.ToString("000000");
            }
        }

        #region Methods

        public void RefreshLicense()
        {
            safeLicense?.LoadFile(((ILicenseConfiguration)safeConfiguration).LicenseFilePath);
        }

        public void RefreshLastUpdatedTime()
        {
            // Only a license that passes validation is reloaded and written back; an invalid one
            // is left as it is.
            if (safeLicense != null)
                if (safeLicense.Validate())
                {
                    RefreshLicense();
                    safeLicense.SaveLicenseFile();
                }
        }

        public void ReplaceLicenseFile(System.IO.Stream file)
        {
            safeLicense.ReplaceLicenseFile(file);
        }

        public System.IO.Stream GetLicenseFile(int newLicenseId)
        {
            // Stored on this instance before exporting, so the returned stream carries
            // newLicenseId and the change persists here too.
            this.LicenseID = newLicenseId;
            return safeLicense.GetLicenseFile();
        }

        /// <summary>
        /// Clears license keys
        /// </summary>
        public void ClearLicense()
        {
            safeLicense.ClearLicense();
            // The client count is zeroed after the library clears the license.
            NumberOfClients = 0;
        }

        public virtual SafeLicenseFlags GetLicenseFlags()
        {
            // Temporary mode skips every other check, including validation.
            if (TempLicense)
                return SafeLicenseFlags.Activated;

            if (!safeLicense.Validate())
                return SafeLicenseFlags.Invalid;

            // The end date is compared with UTC now, and license ID 0 marks a trial.
            if (DateTime.UtcNow > safeLicense.EffectiveEndDate)
                return LicenseID == 0 ? SafeLicenseFlags.ExpiredTrial : SafeLicenseFlags.Expired;

            return LicenseID == 0 ? SafeLicenseFlags.ActiveTrial : SafeLicenseFlags.Activated;
        }

        public bool CanStartTrial()
        {
            SafeLicenseFlags flags = GetLicenseFlags();
            // Of the values GetLicenseFlags returns, only Invalid contains either bit, so a trial
            // can start only when validation fails and temporary mode is off.
            return flags.HasFlag(SafeLicenseFlags.Unactivated) || flags.HasFlag(SafeLicenseFlags.Invalid);
        }

        /// <summary>
        /// Start trial license with default values
        /// </summary>
        public void StartTrial()
        {
            // Does nothing when a trial is not allowed; otherwise sets ID 0 and 10 clients before
            // creating the evaluation, whose failure throws with the library's last error.
            if (CanStartTrial())
            {
                LicenseID = 0;
                NumberOfClients = 10;
                if (!safeLicense.CreateEvaluation(false))
                    throw new Exception("Could not write license file: " + LastError);
            }
        }

        public bool ProcessManualActivation(int activationCode1, int activationCode2)
        {
            // The overloads fill in the current license ID, then this machine's hardware ID.
            return ProcessManualActivation(this.LicenseID, activationCode1, activationCode2);
        }

        public bool ProcessManualActivation(int newLicenseID, int activationCode1, int activationCode2)
        {
            return ProcessManualActivation(newLicenseID, this.HardwareID, activationCode1, activationCode2);
        }

        public bool ProcessManualActivation(int newLicenseID, int hardwareID, int activationCode1, int activationCode2)
        {
            int tCode, data;
            // Both codes are checked against the license ID and hardware ID with the license's
            // seeds; on success the trigger code and its data come back through the out
            // parameters.
            var success = PLUS4Methods.ValidateTriggerCode(activationCode1, activationCode2, newLicenseID, hardwareID,
                safeLicense.TriggerCodeSeed, safeLicense.DataSeed, out tCode, out data);

            if (success)
            {
                Console.WriteLine("Activation codes successful");
                Console.WriteLine("Trigger code = {0} and Trigger code data = {1}", tCode, data);

                var flags = GetLicenseFlags();
                // A new license ID or a failed validation resets product name, client count and
                // authorized identifiers to this machine's current ones; the start date is reset
                // only for a new ID.
                if (LicenseID != newLicenseID || flags.HasFlag(SafeLicenseFlags.Invalid))
                {
                    safeLicense.Product.ProductName = "SAFE";
                    NumberOfClients = 0;
                    safeLicense.AuthorizedIdentifiers.Clear();
                    safeLicense.AuthorizedIdentifiers.AddRange(safeLicense.CurrentIdentifiers);

                    if (LicenseID != newLicenseID)
                    {
                        StartDate = DateTime.UtcNow;
                        LicenseID = newLicenseID;
                    }
                }

                // Applied after the reset so a client-count trigger overrides the zeroed count;
                // the file is saved on every successful activation.
                ApplyTriggerCodes(tCode, data);
                safeLicense.SaveLicenseFile();
                return true;
            }
            else
            {
                Console.WriteLine("Activation codes unsuccessful");
                return false;
            }
        }

        private void ApplyTriggerCodes(int tcode, int tdata)
        {
            // Unrecognised trigger codes change nothing, though the caller still saves the
            // license.
            switch (tcode)
            {
                case (int)SafeTriggerCodes.SetNumberOfClients:
                    NumberOfClients = tdata;
                    break;
                case (int)SafeTriggerCodes.SetExpirationDate:
                    EndDate = DecodeExpirationDate(tdata);
                    break;
            }
        }

        /// <summary>
        /// Low four bits are months after January and the rest are years after 2000, day 1: tdata =
        /// 16*y + m gives month m+1 of year 2000+y, and m above 11 rolls into the next year.
        /// </summary>
        private DateTime DecodeExpirationDate(int tdata)
        {
            DateTime newDate = DateTime.MinValue;
            newDate = newDate.AddYears(tdata / 16 + 1999);
            newDate = newDate.AddMonths(tdata & 15);
            return newDate;
        }
        #endregion
    }
}
