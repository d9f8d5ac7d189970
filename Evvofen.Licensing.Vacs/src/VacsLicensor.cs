/*
 * Works out what a vACS installation may use by combining two license files, one for vACS and one
 * for Lifeline, with an older license kept in the registry. VacsLicensor loads, validates,
 * activates and saves the two EvvofenLicense objects. GetLicenseFlags checks the sources in a
 * fixed order: the daily password, then the Lifeline file, then the vACS file, then the registry
 * record cached by the nested Legacy class. The endpoint, frame and zone limits all follow from
 * that result. Manual activation tests a code pair against each file's seeds in turn and applies
 * one trigger code per successful call. The providers in the Legacy namespace build a seven-byte
 * registry record and judge it valid by its first two bytes only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.softwarekey.Client.Compatibility.ProtectionPLUS4;
using com.softwarekey.Client.Licensing;
using System.Xml.Linq;
using System.IO;
using Evvofen.Licensing.Vacs.Legacy;
using Evvofen.Licensing.Legacy;

namespace Evvofen.Licensing.Vacs
{
    /// <summary>
    /// Status bits returned by GetLicenseFlags; callers should test them with HasFlag, because most
    /// results are composites of a base bit and Trial, Expired or Legacy.
    /// </summary>
    [Flags]
    public enum VacsLicenseFlags
    {
        Unknown = 0,
        Unactivated = 1,
        Trial = 2,
        ActivatedVacs = 4,
        Expired = 8,
        Invalid = 16,
        Legacy = 32,
        ActivatedLifeline = 64,
        /// <summary>
        /// An unexpired license file whose LicenseID is 0; it carries both Trial and ActivatedVacs,
        /// so a HasFlag(ActivatedVacs) test also passes for a running trial.
        /// </summary>
        ActiveVacsTrial = Trial | ActivatedVacs,
        ExpiredTrial = Expired | Trial,
        ExpiredVacs = Expired | ActivatedVacs,
        /// <summary>
        /// Registry license found but failing its two-byte check; it contains Invalid, so
        /// CanStartTrial accepts it just like a plain Invalid.
        /// </summary>
        InvalidLegacy = Invalid | Legacy,
        ExpiredLifeline = Expired | ActivatedLifeline,
        // Names the Updater's .gce gate tests. Current is an activated vACS licence, so that
        // Current | Expired is ExpiredVacs; this version's licensor never sets the other three.
        Current = ActivatedVacs,
        None = 128,
        NoProductForTier = 256,
        MaintenanceExpired = 512,
    }

    /// <summary>
    /// Feature bits stored as a whole int in the license's UserDefinedNumber3 and written in one
    /// piece by the EnabledFeatures trigger code.
    /// </summary>
    [Flags]
    public enum VacsLicenseFeatureFlags
    {
        None = 0,
        SAFE = ( 1 << 0 ),
        CiscoSpark = ( 1 << 1 ),
    }

    /// <summary>
    /// Codes that PLUS4Methods.ValidateTriggerCode may report; ApplyTriggerCodes maps each one to a
    /// single license field and numbers them from 1 upward.
    /// </summary>
    enum VacsTriggerCodes
    {
        SetHDEndpoints = 1,
        SetSDEndpoints,
        SetExpirationDate,
        EnabledFeatures,
    }

    /// <summary>
    /// Create one instance per license folder. Every property re-reads the loaded license objects,
    /// so values follow the latest RefreshLicense, ReplaceLicenseFile or activation without being
    /// cached here.
    /// </summary>
    public class VacsLicensor
    {
        /// <summary>
        /// Static, so it is computed once by the first instance constructed and shared by all later
        /// instances, whatever folder they point at.
        /// </summary>
        private static int? hardwareID;
        private readonly EvvofenLicense newLicense;
        private readonly EvvofenLicense newLifelineLicense;
        private readonly LifelineConfiguration lifelineConfiguration = new LifelineConfiguration();
        private readonly VacsLicenseConfiguration vacsConfiguration = new VacsLicenseConfiguration();

        /// <summary>
        /// Uses the configurations' default VacsPath, because nothing is assigned before the
        /// licenses are built.
        /// </summary>
        public VacsLicensor()
        {
            newLicense = new EvvofenLicense( vacsConfiguration, true );
            // The Lifeline license starts with the product name "Lifeline". IsLifelineLicenseFile,
            // however, looks at the vACS license's product name, not at this one.
            newLifelineLicense = new EvvofenLicense( lifelineConfiguration, true ) { Product = { ProductName = "Lifeline" } };
            if ( hardwareID == null )
            {
                hardwareID = ( int ) PLUS4Methods.GenerateUserCode2Value( newLicense.CurrentIdentifiers );
            }
        }

        public VacsLicensor( string vacsPath )
        {
            // Both paths must be set before the EvvofenLicense constructors run, since those
            // constructors are given the configurations.
            vacsConfiguration.VacsPath = vacsPath;
            lifelineConfiguration.VacsPath = vacsPath;

            newLicense = new EvvofenLicense( vacsConfiguration, true );
            newLifelineLicense = new EvvofenLicense( lifelineConfiguration, true ) { Product = { ProductName = "Lifeline" } };
            if ( hardwareID == null )
            {
                hardwareID = ( int ) PLUS4Methods.GenerateUserCode2Value( newLicense.CurrentIdentifiers );
            }
        }

        /// <summary>
        /// Grants a temporary, unlimited license for this instance only, and only if the password
        /// matches the value computed from today's local date.
        /// </summary>
        public VacsLicensor( string vacsPath, string passwordOfTheDay )
            : this( vacsPath )
        {
            if ( passwordOfTheDay == PasswordOfTheDay )
            {
                TempLicense = true;
            }
        }

        /// <summary>
        /// Once set, it overrides everything else: GetLicenseFlags returns ActivatedVacs, and the
        /// endpoint counts become int.MaxValue.
        /// </summary>
        bool TempLicense{ get; set; }
        public virtual int NumberOfSDEndpoints
        {
            get
            {
                // Unlimited for a legacy registry license, a temporary license or a Lifeline-named
                // file; otherwise this is the count stored by trigger code SetSDEndpoints or by
                // StartTrial.
                return ( GetLicenseFlags().HasFlag( VacsLicenseFlags.Legacy ) || TempLicense || IsLifelineLicenseFile() ? int.MaxValue : newLicense.UserDefinedNumber1 );
            }
            private set
            {
                newLicense.UserDefinedNumber1 = value;
            }
        }
        public virtual int NumberOfHDEndpoints
        {
            get
            {
                return ( GetLicenseFlags().HasFlag( VacsLicenseFlags.Legacy ) || TempLicense || IsLifelineLicenseFile() ? int.MaxValue : newLicense.UserDefinedNumber2 );
            }
            private set
            {
                newLicense.UserDefinedNumber2 = value;
            }
        }
        /// <summary>
        /// Reads and writes UserDefinedNumber3 as a raw bit set, so unknown bits set by a trigger
        /// code stay in place.
        /// </summary>
        VacsLicenseFeatureFlags FeatureFlags
        {
            get
            {
                return ( newLicense == null ? VacsLicenseFeatureFlags.None : ( VacsLicenseFeatureFlags ) newLicense.UserDefinedNumber3 );
            }
            set
            {
                if ( newLicense != null )
                {
                    newLicense.UserDefinedNumber3 = ( int ) value;
                }
            }
        }
        public bool SAFE
        {
            get
            {
                return FeatureFlags.HasFlag( VacsLicenseFeatureFlags.SAFE );
            }
            set
            {
                // Writes only when the bit actually changes, and leaves the other feature bits as
                // they are.
                if ( value && !FeatureFlags.HasFlag( VacsLicenseFeatureFlags.SAFE ) )
                {
                    FeatureFlags |= VacsLicenseFeatureFlags.SAFE;
                }
                else if ( !value && FeatureFlags.HasFlag( VacsLicenseFeatureFlags.SAFE ) )
                {
                    FeatureFlags &= ~VacsLicenseFeatureFlags.SAFE;
                }
            }
        }
        public bool CiscoSpark
        {
            get
            {
                return FeatureFlags.HasFlag( VacsLicenseFeatureFlags.CiscoSpark );
            }
            set
            {
                if ( value && !FeatureFlags.HasFlag( VacsLicenseFeatureFlags.CiscoSpark ) )
                {
                    FeatureFlags |= VacsLicenseFeatureFlags.CiscoSpark;
                }
                else if ( !value && FeatureFlags.HasFlag( VacsLicenseFeatureFlags.CiscoSpark ) )
                {
                    FeatureFlags &= ~VacsLicenseFeatureFlags.CiscoSpark;
                }
            }
        }
        public virtual int NumberOfTitanFrames
        {
            get
            {
                // Gives a real limit only when the license is legacy and neither temporary nor
                // Lifeline. Every other state, including unactivated or expired files, returns
                // int.MaxValue.
                return ( !( GetLicenseFlags().HasFlag( VacsLicenseFlags.Legacy ) && !TempLicense && !IsLifelineLicenseFile() ) ? int.MaxValue : getLegacyNumberOfTitanFrames() );
            }
        }
        public virtual int NumberOfZones
        {
            get
            {
                return ( !( GetLicenseFlags().HasFlag( VacsLicenseFlags.Legacy ) && !TempLicense && !IsLifelineLicenseFile() ) ? int.MaxValue : getLegacyNumberOfZones() );
            }
        }
        public bool IsTrial
        {
            get
            {
                // A missing, empty or unparseable ID reads as 0, so any license without an ID
                // counts as a trial.
                return LicenseID == 0;
            }
        }

        public int LicenseID
        {
            get
            {
                // Reads from whichever file IsLifelineLicenseFile selects. The setter below writes
                // both files so that the two stay in step.
                string customdata = IsLifelineLicenseFile() ? newLifelineLicense.LicenseCustomData : newLicense.LicenseCustomData;
                if ( !string.IsNullOrWhiteSpace( customdata ) )
                {
                    // Custom data must be well-formed XML, or XElement.Parse throws; the LicenseID
                    // element may be the root itself, because DescendantsAndSelf includes it.
                    XElement rootElement = XElement.Parse( customdata );
                    XElement customDataElement = rootElement.DescendantsAndSelf( "LicenseID" ).FirstOrDefault();
                    if ( customDataElement != null )
                    {
                        // An element whose text is not an integer makes the nullable cast throw a
                        // FormatException instead of returning 0.
                        return ( int? ) customDataElement ?? 0;
                    }
                }
                return 0;
            }
            private set
            {
                newLicense.LicenseCustomData = "<LicenseID>" + value + "</LicenseID>";
                newLifelineLicense.LicenseCustomData = "<LicenseID>" + value + "</LicenseID>";
            }
        }

        public virtual DateTime EndDate
        {
            get
            {
                // EffectiveEndDate is compared with DateTime.UtcNow in GetLicenseFlags, so this
                // value is treated as UTC.
                return IsLifelineLicenseFile() ? newLifelineLicense.EffectiveEndDate : newLicense.EffectiveEndDate;
            }
            private set
            {
                if ( IsLifelineLicenseFile() )
                {
                    newLifelineLicense.EffectiveEndDate = value;
                }
                else
                {
                    newLicense.EffectiveEndDate = value;
                }
            }
        }
        public DateTime StartDate
        {
            get
            {
                return IsLifelineLicenseFile() ? newLifelineLicense.EffectiveStartDate : newLicense.EffectiveStartDate;
            }
            private set
            {
                if ( IsLifelineLicenseFile() )
                {
                    newLifelineLicense.EffectiveStartDate = value;
                }
                else
                {
                    newLicense.EffectiveStartDate = value;
                }
            }
        }

        public int HardwareID
        {
            get
            {
                // Reports 0 only if no VacsLicensor has ever been constructed, because each
                // constructor fills the static value.
                return ( hardwareID == null ? 0 : hardwareID.Value );
            }
        }
        public string LastError
        {
            get
            {
                return ( newLicense.LastError == null ? "No Error" : newLicense.LastError.ErrorString );
            }
        }
        public string LifelineLastError
        {
            get
            {
                return ( newLifelineLicense.LastError == null ? "No Error" : newLifelineLicense.LastError.ErrorString );
            }
        }
        public bool SmsEnabled { get; set; }
        public int NumberOfClassrooms { get; set; }
        /// <summary>
        /// Combines today's local date with a fixed secret string. The date is written as a
        /// six-digit day-month-year number; for 5 March 2024 that is "050324". The secret is then
        /// read from position day % 7 onward, wrapping around, for six characters; with day 5 the
        /// positions are 5, 6, 0, 1, 2, 3. The two numbers are added and only the last six digits
        /// are kept.
        /// </summary>
        static string PasswordOfTheDay
        {
            get
            {
                string datestring = DateTime.Now.Day.ToString( "00" )
                    + DateTime.Now.Month.ToString( "00" )
                    + ( DateTime.Now.Year % 100 ).ToString( "00" );
                // It must contain seven digits, because the loop indexes it modulo 7 and int.Parse
                // needs the six characters it picks to be numeric.
                string secretstring = "0000000";
                int passwordOffset = DateTime.Now.Day % 7;
                string passwordoffsetstring = "";
                int int0ffsetresult;
                for ( int i = 0 ; i < 6 ; i++ )
                {
                    passwordoffsetstring += secretstring[ ( i + passwordOffset ) % 7 ];
                }
                int0ffsetresult = int.Parse( datestring ) + int.Parse( passwordoffsetstring );
                // The sum can reach seven digits, so the modulo keeps the result at six,
                // zero-padded.
                return ( int0ffsetresult % 1000000 ).ToString( "000000" );
            }
        }
        /// <summary>
        /// Reloads both license files from their configured paths and drops the cached registry
        /// provider, so the next Legacy.License call reads the registry again.
        /// </summary>
        public void RefreshLicense()
        {
            if ( newLicense != null )
            {
                newLicense.LoadFile( ( ( ILicenseConfiguration ) vacsConfiguration ).LicenseFilePath );
            }
            if ( newLifelineLicense != null )
            {
                newLifelineLicense.LoadFile( ( ( ILicenseConfiguration ) lifelineConfiguration ).LicenseFilePath );
            }
            Legacy.RefreshLicense();
        }
        /// <summary>
        /// For each license that passes validation, it reloads everything from disk and writes that
        /// license back. The reload happens before the save, so the saved file holds freshly loaded
        /// data and not changes made in memory.
        /// </summary>
        public void RefreshLastUpdatedTime()
        {
            if ( newLicense != null )
            {
                if ( newLicense.Validate() )
                {
                    RefreshLicense();
                    newLicense.SaveLicenseFile();
                }
            }
            if ( newLifelineLicense != null )
            {
                if ( newLifelineLicense.Validate() )
                {
                    RefreshLicense();
                    newLifelineLicense.SaveLicenseFile();
                }
            }
        }
        /// <summary>
        /// The target is chosen from the product name of the vACS license that is currently loaded,
        /// before the replacement takes place. The registry license is then cleared, so the new
        /// file takes precedence in GetLicenseFlags.
        /// </summary>
        public void ReplaceLicenseFile( Stream file )
        {
            if ( IsLifelineLicenseFile() )
            {
                newLifelineLicense.ReplaceLicenseFile( file );
            }
            else
            {
                newLicense.ReplaceLicenseFile( file );
            }
            // Resetting Ignore lets Legacy.License create a provider again, so that ClearLicense
            // reaches any registry record that exists.
            Legacy.Ignore = false;
            if ( Legacy.License != null )
            {
                Legacy.License.ClearLicense();
            }
        }
        /// <summary>
        /// Sets the ID in both files first, so the exported stream carries newLicenseId in its
        /// custom data.
        /// </summary>
        public Stream GetLicenseFile( int newLicenseId )
        {
            LicenseID = newLicenseId;
            return ( IsLifelineLicenseFile() ? newLifelineLicense.GetLicenseFile() : newLicense.GetLicenseFile() );
        }
        /// <summary>
        /// The counts and features are reset after both ClearLicense calls; these setters all write
        /// to the vACS license object.
        /// </summary>
        public void ClearLicense()
        {
            newLicense.ClearLicense();
            newLifelineLicense.ClearLicense();
            NumberOfSDEndpoints = 0;
            NumberOfHDEndpoints = 0;
            FeatureFlags = VacsLicenseFeatureFlags.None;
            Legacy.Ignore = false;
            if ( Legacy.License != null )
            {
                Legacy.License.ClearLicense();
            }
        }
        /// <summary>
        /// Takes the first provider type that matches and is valid. A valid Lifeline registry
        /// license counts as unlimited, and anything else counts as 0.
        /// </summary>
        private int getLegacyNumberOfTitanFrames()
        {
            var vaslicense = Legacy.License as VACSLicenseProvider;
            var lanlicense = Legacy.License as LanComLicenseProvider;
            var lifelinelicense = Legacy.License as LifelineLicenseProvider;

            if ( vaslicense != null && vaslicense.ValidLicense )
                return vaslicense.NumberOfFrames;
            else if ( lanlicense != null && lanlicense.ValidLicense )
                return lanlicense.NumberOfFrames;
            else if ( lifelinelicense != null && lifelinelicense.ValidLicense )
                return int.MaxValue;
            else
                return 0;
        }
        /// <summary>
        /// Matches getLegacyNumberOfTitanFrames, except that a LanCom license reports its classroom
        /// count as zones.
        /// </summary>
        private int getLegacyNumberOfZones()
        {
            var vaslicense = Legacy.License as VACSLicenseProvider;
            var lanlicense = Legacy.License as LanComLicenseProvider;
            var lifelinelicense = Legacy.License as LifelineLicenseProvider;

            if ( vaslicense != null && vaslicense.ValidLicense )
                return vaslicense.NumberOfZones;
            else if ( lanlicense != null && lanlicense.ValidLicense )
                return lanlicense.NumberOfClassrooms;
            else if ( lifelinelicense != null && lifelinelicense.ValidLicense )
                return int.MaxValue;
            else
                return 0;
        }
        /// <summary>
        /// Case-insensitive substring test on the vACS license's product name; a null name counts
        /// as not Lifeline.
        /// </summary>
        public bool IsLifelineLicenseFile()
        {
            return ( ( newLicense.Product.ProductName ?? string.Empty ).ToLower().Contains( "lifeline" ) );
        }
        /// <summary>
        /// The first matching rule wins: a temporary license, then a valid Lifeline file, then a
        /// valid vACS file, then the registry. Expiry is tested against UTC now.
        /// </summary>
        public virtual VacsLicenseFlags GetLicenseFlags()
        {
            if ( TempLicense )
            {
                return VacsLicenseFlags.ActivatedVacs;
            }
            if ( IsLifelineLicenseFile() && newLifelineLicense.Validate() )
            {
                // A Lifeline file past its end date still returns here, so a valid vACS file is
                // never looked at in that state.
                if ( DateTime.UtcNow > newLifelineLicense.EffectiveEndDate )
                {
                    return VacsLicenseFlags.ExpiredLifeline;
                }
                return VacsLicenseFlags.ActivatedLifeline;
            }
            if ( newLicense.Validate() )
            {
                if ( DateTime.UtcNow > newLicense.EffectiveEndDate )
                {
                    // The trial-or-paid split uses LicenseID. For example, an expired file with ID
                    // 0 gives ExpiredTrial, and one with ID 1234 gives ExpiredVacs.
                    return ( LicenseID == 0 ? VacsLicenseFlags.ExpiredTrial : VacsLicenseFlags.ExpiredVacs );
                }
                if ( LicenseID == 0 )
                {
                    return VacsLicenseFlags.ActiveVacsTrial;
                }
                return VacsLicenseFlags.ActivatedVacs;
            }
            else
            {
                // The registry is consulted only when neither file has a start date, which means
                // no file has ever been activated or evaluated. A file that has dates but fails
                // validation is reported as Invalid instead.
                if ( newLicense.EffectiveStartDate == default( DateTime ) && newLifelineLicense.EffectiveStartDate == default( DateTime ) )
                {
                    // The Legacy.License getter may read the registry and create and cache a
                    // provider as a side effect.
                    var vaslicense = Legacy.License as VACSLicenseProvider;
                    var lanlicense = Legacy.License as LanComLicenseProvider;
                    var lifelinelicense = Legacy.License as LifelineLicenseProvider;

                    if ( vaslicense != null )
                        return ( vaslicense.ValidLicense ? VacsLicenseFlags.Legacy : VacsLicenseFlags.InvalidLegacy );
                    else if ( lanlicense != null )
                        return ( lanlicense.ValidLicense ? VacsLicenseFlags.Legacy : VacsLicenseFlags.InvalidLegacy );
                    else if ( lifelinelicense != null )
                        return ( lifelinelicense.ValidLicense ? VacsLicenseFlags.Legacy : VacsLicenseFlags.InvalidLegacy );
                    else
                        return VacsLicenseFlags.Unactivated;
                }
                return VacsLicenseFlags.Invalid;
            }
        }
        public bool CanStartTrial()
        {
            VacsLicenseFlags status = GetLicenseFlags();

            // Expired states lack both bits, so an expired trial cannot be restarted. Invalid,
            // InvalidLegacy and Unactivated all allow a trial.
            return ( status.HasFlag( VacsLicenseFlags.Unactivated ) || status.HasFlag( VacsLicenseFlags.Invalid ) );
        }
        public void StartTrial()
        {
            if ( CanStartTrial() )
            {
                // The ID, the trial endpoint limits and the dates go into the vACS license before
                // CreateEvaluation writes the file.
                LicenseID = 0;
                NumberOfHDEndpoints = 10;
                NumberOfSDEndpoints = 50;
                if ( !newLicense.CreateEvaluation( false ) )
                {
                    // A failed write raises an exception instead of returning false; the message
                    // carries the library's last error text.
                    throw new Exception( "Could not write license file: " + LastError );
                }
                Legacy.Ignore = false;
                if ( Legacy.License != null )
                {
                    Legacy.License.ClearLicense();
                }
            }
        }
        /// <summary>
        /// Re-activates under the current LicenseID and this machine's HardwareID, so the code pair
        /// only changes settings and never triggers the reset for a new ID.
        /// </summary>
        public bool ProcessManualActivation( int activationCode1, int activationCode2 )
        {
            return ProcessManualActivation( LicenseID, activationCode1, activationCode2 );
        }
        public bool ProcessManualActivation( int newLicenseID, int activationCode1, int activationCode2 )
        {
            return ProcessManualActivation( newLicenseID, HardwareID, activationCode1, activationCode2 );
        }
        /// <summary>
        /// Each code pair carries exactly one trigger code and its data. The pair is tested against
        /// the vACS seeds first and then against the Lifeline seeds, and the first match decides
        /// which file is saved.
        /// </summary>
        public bool ProcessManualActivation( int newLicenseID, int hardwareId, int activationCode1, int activationCode2 )
        {
            int triggercode;
            int triggercodedata;
            bool successful = PLUS4Methods.ValidateTriggerCode( activationCode1, activationCode2, newLicenseID,
                hardwareId, newLicense.TriggerCodeSeed, newLicense.DataSeed, out triggercode, out triggercodedata );
            if ( successful )
            {
                Legacy.Ignore = false;
                if ( Legacy.License != null )
                {
                    Legacy.License.ClearLicense();
                }
                Console.WriteLine( "Activation codes successful" );
                Console.WriteLine( "Trigger code = {0} and Trigger code data = {1}", triggercode, triggercodedata );
                VacsLicenseFlags regularflags = GetLicenseFlags();
                // A new ID or an invalid file starts the license again from zero and binds it to
                // this machine. For example, three activations under the same ID can set HD
                // endpoints, then SD endpoints, then the expiry date, and all three are kept.
                if ( LicenseID != newLicenseID || regularflags.HasFlag( VacsLicenseFlags.Invalid ) )
                {
                    newLicense.Product.ProductName = "VACS";
                    NumberOfSDEndpoints = 0;
                    NumberOfHDEndpoints = 0;
                    FeatureFlags = VacsLicenseFeatureFlags.None;
                    newLicense.AuthorizedIdentifiers.Clear();
                    // Replaces the authorized identifiers with the current machine's, so the saved
                    // file validates on this hardware.
                    newLicense.AuthorizedIdentifiers.AddRange( newLicense.CurrentIdentifiers );
                    if ( LicenseID != newLicenseID )
                    {
                        // The start date is reset only when the ID changes; re-activating under
                        // the same ID keeps the original start date.
                        StartDate = DateTime.UtcNow;
                        LicenseID = newLicenseID;
                    }
                }
                // Applied after the reset, so a reset followed by SetHDEndpoints leaves HD set and
                // SD at 0.
                ApplyTriggerCodes( triggercode, triggercodedata );
                newLicense.SaveLicenseFile();
                return true;
            }
            else
            {
                // The same code pair and IDs are checked again, this time using the Lifeline
                // license's trigger and data seeds.
                successful = PLUS4Methods.ValidateTriggerCode( activationCode1, activationCode2, newLicenseID,
                    hardwareId, newLifelineLicense.TriggerCodeSeed, newLifelineLicense.DataSeed, out triggercode, out triggercodedata );
                if ( successful )
                {
                    Legacy.Ignore = false;
                    if ( Legacy.License != null )
                    {
                        Legacy.License.ClearLicense();
                    }
                    Console.WriteLine( "Activation codes successful" );
                    Console.WriteLine( "Trigger code = {0} and Trigger code data = {1}", triggercode, triggercodedata );
                    VacsLicenseFlags lifelineflags = GetLicenseFlags();
                    // These flags are computed before the reset, so they reflect the file as it
                    // was loaded; the endpoint and feature resets below still write to the vACS
                    // license object.
                    if ( LicenseID != newLicenseID || lifelineflags.HasFlag( VacsLicenseFlags.Invalid ) )
                    {
                        newLifelineLicense.Product.ProductName = "Lifeline";
                        NumberOfSDEndpoints = 0;
                        NumberOfHDEndpoints = 0;
                        FeatureFlags = VacsLicenseFeatureFlags.None;
                        newLifelineLicense.AuthorizedIdentifiers.Clear();
                        newLifelineLicense.AuthorizedIdentifiers.AddRange( newLifelineLicense.CurrentIdentifiers );
                        if ( LicenseID != newLicenseID )
                        {
                            StartDate = DateTime.UtcNow;
                            LicenseID = newLicenseID;
                        }
                    }
                    ApplyTriggerCodes( triggercode, triggercodedata );
                    newLifelineLicense.SaveLicenseFile();
                    return true;
                }
                else
                {
                    Console.WriteLine( "Activation unsuccessful" );
                    return false;
                }
            }
        }

        /// <summary>
        /// A trigger code that does not match any known case changes nothing, yet the caller still
        /// saves the file and reports success.
        /// </summary>
        void ApplyTriggerCodes( int tcode, int tdata )
        {
            switch ( tcode )
            {
                case ( int ) VacsTriggerCodes.SetHDEndpoints:
                    NumberOfHDEndpoints = tdata;
                    break;
                case ( int ) VacsTriggerCodes.SetSDEndpoints:
                    NumberOfSDEndpoints = tdata;
                    break;
                case ( int ) VacsTriggerCodes.SetExpirationDate:
                    EndDate = DecodeExpirationDate( tdata );
                    break;
                case ( int ) VacsTriggerCodes.EnabledFeatures:
                    // Replaces every feature bit at once, so a code that enables only CiscoSpark
                    // turns SAFE off.
                    FeatureFlags = ( VacsLicenseFeatureFlags ) tdata;
                    break;
            }
        }

        /// <summary>
        /// The high bits hold a year offset and the low four bits a month offset, both added to 1
        /// January of year 1. For example, tdata 403 gives year 1 + 25 + 1999 = 2025 and month 1 +
        /// 3 = April, so the result is 1 April 2025. A low nibble above 11 spills into the next
        /// year.
        /// </summary>
        DateTime DecodeExpirationDate( int tdata )
        {
            DateTime expirationdate = DateTime.MinValue;
            expirationdate = expirationdate.AddYears( tdata / 16 + 1999 );
            expirationdate = expirationdate.AddMonths( tdata & 15 );
            return expirationdate;
        }

        /// <summary>
        /// Keeps a single registry license provider that is shared across all VacsLicensor
        /// instances and all folders. RefreshLicense and the License setter are the only ways to
        /// replace it.
        /// </summary>
        public static class Legacy
        {
            const string VacsRegistryTypeString = "VACS";
            const string LancomRegistryTypeString = "LANCOM";
            const string VacsLifelineRegistryTypeString = "VACSLIFELINE";
            static LicenseProvider license = null;
            /// <summary>
            /// When true, License reports null without touching the registry or the cache; every
            /// activation, trial or replacement sets it back to false.
            /// </summary>
            public static bool Ignore
            {
                get;
                set;
            }
            public static LicenseProvider License
            {
                get
                {
                    if ( Ignore )
                        return null;
                    if ( license != null )
                        return license;

                    // The system type is matched case-insensitively against the constants. An
                    // unknown or missing type leaves the cache null, so the registry is read again
                    // on every later call.
                    switch ( ( GetLegacySystemTypeString() ?? "" ).ToUpper() )
                    {
                        case VacsRegistryTypeString:
                            license = new VACSLicenseProvider();
                            break;
                        case LancomRegistryTypeString:
                            license = new LanComLicenseProvider();
                            break;
                        case VacsLifelineRegistryTypeString:
                            license = new LifelineLicenseProvider();
                            break;
                        default:
                            break;
                    }

                    return license;
                }
                set
                {
                    license = value;
                }
            }
        	
            private static string GetLegacySystemTypeString()
            {
                // Registry.GetValue returns null when the key or the value is absent. A value
                // stored as a non-string type makes this cast throw.
                return ( ( string ) Microsoft.Win32.Registry.GetValue( "HKEY_LOCAL_MACHINE\\Software\\EVVOFEN\\vACS", "systemType", null ) );
            }

            public static void RefreshLicense()
            {
                license = null;
            }
        }

    }

}

namespace Evvofen.Licensing.Vacs.Legacy
{
    /// <summary>
    /// Registry license for LanCom systems. The record holds the type byte, the code 'N', the
    /// classroom count, the frame count and a flags byte, padded to seven bytes before encryption.
    /// </summary>
    public sealed class LanComLicenseProvider : LicenseProvider
    {
        private byte numberOfClassrooms;
        private byte numberOfFrames;
        private bool smsEnabled;

        private const string RegistryLocation = "Software\\EVVOFEN\\LanCom";

        /// <summary>
        /// Loads the record using this machine's hardware key.
        /// </summary>
        public LanComLicenseProvider() : base( RegistryLocation )
        {
            this.HardwareKey = LicenseProvider.GetHardwareKey();
            this.Load();
        }

        /// <summary>
        /// Builds a fresh record for the given key. The fields are still zero here, so the
        /// encrypted record holds no classrooms and no frames.
        /// </summary>
        public LanComLicenseProvider( byte[] hardwareKey )
            : base( RegistryLocation )
        {
            this.HardwareKey = hardwareKey;
            this.Encrypt();
        }

        /// <summary>
        /// This attribute indicates how many classrooms are licensed.
        /// </summary>
        public byte NumberOfClassrooms
        {
            get
            {
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                // The stored fields are refreshed only when the type and code bytes match, so an
                // invalid record returns the last value read or set.
                if ( ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode ) )
                {
                    this.numberOfClassrooms = license[ 2 ];
                    this.numberOfFrames = license[ 3 ];
                }

                return this.numberOfClassrooms;
            }

            // Encrypt rewrites the whole record, so the frame count written alongside comes from
            // the field's last read or set value.
            set
            {
                this.numberOfClassrooms = value;
                this.Encrypt();
            }
        }

        /// <summary>
        /// This attribute indicates whether SMS is enabled/licensed.
        /// </summary>
        public bool SMSEnabled
        {
            get
            {
                byte flags = 0x00;
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                if ( ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode ) )
                {
                    flags = ( byte ) ( license[ 3 ] & 0x80 );
                }

                // The value tested is the high bit of byte 3, the frame byte, which is then masked
                // again with 0x01.
                return ( flags & 0x01 ) != 0;
            }

            set
            {
                this.smsEnabled = value;
                this.Encrypt();
            }
        }

        /// <summary>
        /// This attribute indicates how many frames are licensed.
        /// </summary>
        public byte NumberOfFrames
        {
            get
            {
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                if ( ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode ) )
                {
                    this.numberOfClassrooms = license[ 2 ];
                    this.numberOfFrames = license[ 3 ];
                }

                return this.numberOfFrames;
            }

            set
            {
                this.numberOfFrames = value;
                this.Encrypt();
            }
        }

        /// <summary>
        /// This attribute indicates whether the registry key contains a valid license.
        /// </summary>
        public override bool ValidLicense
        {
            get
            {
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                // Validity depends only on the first two decrypted bytes; the counts are not
                // checked.
                return ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode );
            }
        }

        private byte Flags
        {
            get
            {
                byte flags = 0x00;

                if ( this.smsEnabled ) flags &= 0x01;

                return flags;
            }
        }

        protected override void Encrypt()
        {
            byte[] license = new byte[] {
                LICENSE_TYPE,
                ( byte ) LicenseCode,
                this.numberOfClassrooms,
                this.numberOfFrames,
                this.Flags,
                0x00,
                0x00, };

            base.Encrypt( license, LICENSE_LENGTH );
        }

        protected override string RegistrySystemType
        {
            get
            {
                return "LanCom";
            }
        }


        protected override char LicenseCode
        {
            get
            {
                return 'N';
            }
        }
    }

    /// <summary>
    /// Registry license for Lifeline systems. Beyond the type byte and the code 'L' it carries no
    /// data, so it can only be valid or invalid.
    /// </summary>
    public sealed class LifelineLicenseProvider : LicenseProvider
    {
        private const string RegistryLocation = "Software\\EVVOFEN\\Lifeline";

        public LifelineLicenseProvider()
            : base( RegistryLocation )
        {
            this.HardwareKey = LicenseProvider.GetHardwareKey();
            this.Load();
        }

        public LifelineLicenseProvider( byte[] hardwareKey )
            : base( RegistryLocation )
        {
            this.HardwareKey = hardwareKey;
            this.Encrypt();
        }

        /// <summary>
        /// This attribute indicates whether the registry key contains a valid license.
        /// </summary>
        public override bool ValidLicense
        {
            get
            {
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                return ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode );
            }
        }

        protected override void Encrypt()
        {
            byte[] license = new byte[] {
                LICENSE_TYPE,
                ( byte ) LicenseCode,
                0x00,
                0x00,
                0x00,
                0x00,
                0x00, };

            base.Encrypt( license, LICENSE_LENGTH );
        }

        protected override string RegistrySystemType
        {
            get
            {
                // Uppercased, this matches the "VACSLIFELINE" system type that Legacy.License maps
                // to this provider.
                return "vACSLifeline";
            }
        }


        protected override char LicenseCode
        {
            get
            {
                return 'L';
            }
        }
    }


    /// <summary>
    /// Class that checks to make sure that the user has a valid license to run vACS.
    /// </summary>
    public sealed class VACSLicenseProvider : LicenseProvider
    {
        private byte numberOfZones;
        private byte numberOfFrames;
        private bool voipEnabled;
        private bool smsEnabled;

        private const string RegistryLocation = "Software\\EVVOFEN\\vACS";

        public VACSLicenseProvider() : base( RegistryLocation )
        {
            this.HardwareKey = LicenseProvider.GetHardwareKey();
            this.Load();
        }

        public VACSLicenseProvider( byte[] hardwareKey )
            : base( RegistryLocation )
        {
            this.HardwareKey = hardwareKey;
            this.Encrypt();
        }

        /// <summary>
        /// This attribute indicates how many zones are licensed.
        /// </summary>
        public byte NumberOfZones
        {
            get
            {
                // Unlike the LanCom getters, an invalid record resets the stored field to 0.
                byte numOfZones = 0x00;
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                if ( ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode ) )
                {
                    numOfZones = license[ 2 ];
                }

                this.numberOfZones = numOfZones;

                return numOfZones;
            }

            // The other fields in the rewritten record keep their last read or set values; on a
            // newly loaded instance, read them first or they are written as zero.
            set
            {
                this.numberOfZones = value;
                this.Encrypt();
            }
        }

        /// <summary>
        /// This attribute indicates whether VoIP is enabled/licensed.
        /// </summary>
        public bool VoipEnabled
        {
            get
            {
                byte flags = 0x00;
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                if ( ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode ) )
                {
                    // VoIP is bit 0x40 of byte 4, the same position that Flags uses when the
                    // record is written.
                    flags = ( byte ) ( license[ 4 ] & 0x40 );
                }

                return flags != 0;
            }

            set
            {
                this.voipEnabled = value;
                this.Encrypt();
            }
        }

        /// <summary>
        /// This attribute indicates whether SMS is enabled/licensed.
        /// </summary>
        public bool SmsEnabled
        {
            get
            {
                byte flags = 0x00;
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                if ( ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode ) )
                {
                    flags = ( byte ) ( license[ 4 ] & 0x80 );
                }

                return flags != 0;
            }

            set
            {
                this.smsEnabled = value;
                this.Encrypt();
            }
        }

        /// <summary>
        /// This attribute indicates how many Titan frames are licensed.
        /// </summary>
        public byte NumberOfFrames
        {
            get
            {
                byte numOfFrames = 0x00;
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                if ( ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode ) )
                {
                    numOfFrames = license[ 3 ];
                }

                this.numberOfFrames = numOfFrames;

                return numOfFrames;
            }

            set
            {
                this.numberOfFrames = value;
                this.Encrypt();
            }
        }

        /// <summary>
        /// This attribute indicates whether the registry key contains a valid license.
        /// </summary>
        public override bool ValidLicense
        {
            get
            {
                byte[] license = this.Decrypt( LICENSE_LENGTH );

                return ( license[ 0 ] == LICENSE_TYPE ) && ( license[ 1 ] == ( byte ) LicenseCode );
            }
        }

        private byte Flags
        {
            get
            {
                byte flags = 0x00;

                // Builds byte 4 of the record from the cached booleans; these are set only by the
                // setters, never by the getters.
                if ( this.smsEnabled ) flags |= 0x80;
                if ( this.voipEnabled ) flags |= 0x40;

                return flags;
            }
        }

        protected override void Encrypt()
        {
            // Bytes 5 and 6 are always written as zero padding.
            byte[] license = new byte[] {
                LICENSE_TYPE,
                ( byte ) LicenseCode,
                this.numberOfZones,
                this.numberOfFrames,
                this.Flags,
                0x00,
                0x00, };

            base.Encrypt( license, LICENSE_LENGTH );
        }

        protected override string RegistrySystemType
        {
            get
            {
                return "vACS";
            }
        }


        protected override char LicenseCode
        {
            get
            {
                return 'V';
            }
        }
    }

}
