using System;
using System.Security.Cryptography;

namespace Evvofen.ObvoRa.ConfigurationObjects.Helpers
{
    /// <summary>
    /// The MD5 digest of a byte array: set <see cref="ValueAsByte"/>, read <see cref="FingerPrint"/>
    /// (32 lowercase hex digits). The framework's MD5 does the hashing; it starts from the
    /// <see cref="Md5InitializerConstant"/> words.
    /// </summary>
    public class Md5
    {
        private byte[] valueAsByte;
        private string fingerPrint;

        public byte[] ValueAsByte
        {
            get { return valueAsByte; }
            set
            {
                valueAsByte = value;
                fingerPrint = null;
            }
        }

        /// <summary>Null while no value is set.</summary>
        public string FingerPrint
        {
            get
            {
                if (fingerPrint == null && valueAsByte != null)
                {
                    using (var md5 = MD5.Create())
                        fingerPrint = BitConverter.ToString(md5.ComputeHash(valueAsByte)).Replace("-", string.Empty).ToLowerInvariant();
                }
                return fingerPrint;
            }
        }
    }
}
