// Stand-in for SoftwareKey's licensing SDK: the system validations a licence runs.
// The stand-in verifies no licence signature, so LicenseProductValidation refuses every licence
// that was not loaded from a verified licence file, and none ever is.
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.softwarekey.Client.Licensing
{
    public abstract class SystemValidation
    {
        public LicenseError LastError { get; set; }

        public abstract bool Validate();
    }

    /// <summary>Refuses a clock set before this SDK stand-in was built.</summary>
    public class SystemClockValidation : SystemValidation
    {
        public override bool Validate()
        {
            var built = System.IO.File.GetLastWriteTimeUtc(typeof(SystemClockValidation).Assembly.Location);
            if (DateTime.UtcNow < built.AddDays(-1))
            {
                LastError = LicenseError.Refused("The system clock is set back before " + built.ToString("u"));
                return false;
            }
            return true;
        }
    }

    public class LicenseProductValidation : SystemValidation
    {
        private readonly WritableLicense license;
        private readonly int productId;

        public LicenseProductValidation(WritableLicense license, int productId)
        {
            this.license = license;
            this.productId = productId;
        }

        public override bool Validate()
        {
            if (!license.LoadedFromVerifiedFile)
            {
                LastError = LicenseError.Refused("No verified licence is loaded: the licence stand-in validates no licence");
                return false;
            }
            if (license.Product.ProductID != productId)
            {
                LastError = LicenseError.Refused("The licence is for product " + license.Product.ProductID + ", not " + productId);
                return false;
            }
            return true;
        }
    }

    public class SystemIdentifierValidation : SystemValidation
    {
        private readonly List<SystemIdentifier> authorized;
        private readonly List<SystemIdentifier> current;
        private readonly int matchesRequired;

        /// <param name="matchesRequired">How many authorized identifiers must be found on this computer; below 0: all of them.</param>
        public SystemIdentifierValidation(List<SystemIdentifier> authorized, List<SystemIdentifier> current, int matchesRequired)
        {
            this.authorized = authorized;
            this.current = current;
            this.matchesRequired = matchesRequired;
        }

        public override bool Validate()
        {
            var matches = authorized.Count(current.Contains);
            var required = matchesRequired < 0 ? authorized.Count : matchesRequired;
            if (authorized.Count == 0 || matches < required)
            {
                LastError = LicenseError.Refused("The licence is not authorized for this computer (" + matches + " of " + required + " identifiers match)");
                return false;
            }
            return true;
        }
    }
}
