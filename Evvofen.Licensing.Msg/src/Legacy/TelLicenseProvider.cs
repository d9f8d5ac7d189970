/*
 * A legacy license provider that stores its data under the TEL registry key and accepts a
 * decrypted block whose first bytes are 0xA5 and 'E'. Apart from the registry location, system
 * type and code letter, it works like MsgLicenseProvider: it either loads with the machine's
 * hardware key or writes a new block for a key it is given.
 */
namespace Evvofen.Licensing.Msg.Legacy
{
    public sealed class TelLicenseProvider : Evvofen.Licensing.Legacy.LicenseProvider
    {
        #region Private Fields

        private const string RegistryLocation = @"Software\EVVOFEN\TEL";
        private const string SystemType = "TEL";

        #endregion

        #region Constructors

        public TelLicenseProvider()
            : base(RegistryLocation)
        {
            // The key is set first so that Load runs with it in place.
            HardwareKey = GetHardwareKey();
            Load();
        }

        public TelLicenseProvider(byte[] hardwareKey)
            : base(RegistryLocation)
        {
            HardwareKey = hardwareKey;
            Encrypt();
        }

        #endregion

        #region Public Properties

        public override bool ValidLicense
        {
            get
            {
                // Byte 1 must equal 'E', so an MSG block with 'M' is rejected.
                byte[] d = Decrypt(7);
                return (d[0] == 0xA5 && d[1] == LicenseCode);
            }
        }

        #endregion

        #region Private/Protected Methods

        protected override void Encrypt()
        {
            var b = new byte[7];
            b[0] = 0xA5;
            b[1] = (byte)LicenseCode;
            // The block keeps bytes 2 to 6 at zero, the same layout that ValidLicense reads back.
            Encrypt(b, 7);
        }

        #endregion

        #region Overrides of LicenseProvider

        protected override string RegistrySystemType
        {
            get { return SystemType; }
        }

        protected override char LicenseCode
        {
            get { return 'E'; }
        }

        #endregion
    }
}
