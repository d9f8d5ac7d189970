/*
 * A legacy license provider that stores its data under the MSG registry key and treats a license
 * as valid when its decrypted block starts with the marker byte 0xA5 followed by the letter 'M'.
 * The parameterless constructor takes the machine's hardware key and then calls the base Load. The
 * constructor that takes a key instead builds and encrypts a fresh valid block for that key.
 */
namespace Evvofen.Licensing.Msg.Legacy
{
    /// <summary>
    /// This class provides VACS MSG and FLEX MSG license checking.
    /// </summary>
    public sealed class MsgLicenseProvider : Evvofen.Licensing.Legacy.LicenseProvider
    {
        #region Private Fields

        private const string RegistryLocation = @"Software\EVVOFEN\MSG";
        private const string SystemType = "MSG";

        #endregion

        #region Constructors

        public MsgLicenseProvider()
            : base(RegistryLocation)
        {
            // The hardware key is assigned before Load runs, so Load works with this machine's key
            // already in place.
            HardwareKey = GetHardwareKey();
            Load();
        }

        public MsgLicenseProvider(byte[] hardwareKey)
            : base(RegistryLocation)
        {
            HardwareKey = hardwareKey;
            // This calls the override below, which writes a new valid block rather than reading
            // stored data.
            Encrypt();
        }

        #endregion

        #region Public Properties

        public override bool ValidLicense
        {
            get
            {
                // Only the first two of the seven decrypted bytes are checked, so a block written
                // by TelLicenseProvider with code 'E' fails here.
                byte[] d = Decrypt(7);
                return (d[0] == 0xA5 && d[1] == LicenseCode);
            }
        }

        #endregion

        #region Protected Properties

        protected override char LicenseCode
        {
            get { return 'M'; }
        }

        protected override string RegistrySystemType
        {
            get { return SystemType; }
        }

        #endregion

        #region Private Methods

        protected override void Encrypt()
        {
            // Bytes 2 to 6 stay zero; only the marker and the code byte carry meaning.
            var b = new byte[7];
            b[0] = 0xA5;
            b[1] = (byte)LicenseCode;
            Encrypt(b, 7);
        }

        #endregion
    }
}
