// Stand-in for SoftwareKey's licensing SDK (com.softwarekey.Client.Licensing.LicenseError).
using System;

namespace com.softwarekey.Client.Licensing
{
    public class LicenseError
    {
        public LicenseError(int errorNumber, Exception exception)
        {
            ErrorNumber = errorNumber;
            Exception = exception;
        }

        public int ErrorNumber { get; }
        public Exception Exception { get; }
        public string ErrorString => Exception?.Message ?? ("License error " + ErrorNumber);

        internal static LicenseError Refused(string why) => new LicenseError(9000, new Exception(why));
    }
}
