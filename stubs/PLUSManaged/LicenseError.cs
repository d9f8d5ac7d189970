// Stand-in for SoftwareKey's licensing SDK (com.softwarekey.Client.Licensing.LicenseError).
using System;

namespace com.softwarekey.Client.Licensing
{
    public class LicenseError
    {
        private readonly int errorNumber;
        private readonly Exception exception;

        public LicenseError(int errorNumber, Exception exception)
        {
            this.errorNumber = errorNumber;
            this.exception = exception;
        }

        public string ErrorString => exception?.Message ?? ("License error " + errorNumber);

        internal static LicenseError Refused(string why) => new LicenseError(9000, new Exception(why));
    }
}
