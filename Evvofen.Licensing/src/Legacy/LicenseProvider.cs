/*
 * Base for the older licenses, each of which is stored as a dash-separated hex string in the
 * "Encryption" registry value under a subclass-chosen key. Encrypt derives a DES key and IV from
 * the registry path and a salt built from HardwareKey, and it sets EncryptedString. Load reads the
 * stored value back into EncryptedString, and Decrypt then tries the salt from each active network
 * adapter's MAC address and then from GetHardwareKey. Subclasses supply the system type, the
 * product code, the validity check and the parameterless Encrypt that builds the plaintext.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace Evvofen.Licensing.Legacy
{
    /// <summary>
    /// License provider base class
    /// </summary>
    public abstract class LicenseProvider
    {
        #region Fields

        public const byte SanityCheckByte = 165;
        protected const int LICENSE_LENGTH = 7;
        protected const byte LICENSE_TYPE = SanityCheckByte;
        /// <summary>
        /// storageKey and password are both the registry path passed to the constructor, so that
        /// path also acts as the key-derivation password.
        /// </summary>
        private readonly string storageKey;
        private readonly string password;
        /// <summary>
        /// Dash-separated hex of the ciphertext; it is set by Encrypt or Load, read by Decrypt, and
        /// empty after a failed Encrypt or Load.
        /// </summary>
        private string encryptedString;

        #endregion

        #region Public properties
        
        public string RegLocation
        {
            get { return storageKey; }
        }
        public string EncryptedString
        {
            get { return encryptedString; }
        }

        // Gets/sets the hardware key used to build the encryption salt
        protected byte[] HardwareKey { get; set; }

        #endregion Public Properties
        #region Protected and private abstracts
        protected abstract string RegistrySystemType { get; }
        protected abstract char LicenseCode { get; }
        public abstract bool ValidLicense { get; }
        protected abstract void Encrypt();

        #endregion Protected and private abstracts

        # region Public static methods

        /// <summary>
        /// Derives a 6-byte key from the last six bytes of the MD5 hash of the first fixed disk's
        /// non-empty serial number. It falls back to the first Ethernet adapter's GUID, and it
        /// returns the untouched array when neither source yields a value.
        /// </summary>
        public static byte[] GetHardwareKey()
        {
            var thisHardwareKey = new byte[6];

            var ms = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_DiskDrive", 
                new EnumerationOptions {Timeout = TimeSpan.FromSeconds(2)});
            try
            {
                // Any failure in the disk query, including its two-second timeout or a missing
                // property, is swallowed, and the code falls through to the network adapter query.
                foreach (var serialNumber in ms.Get().Cast<ManagementObject>()
                    .Where(queryObj => queryObj["MediaType"].ToString().ToLower().Contains("fixed"))
                    .Select(queryObj => queryObj["SerialNumber"].ToString())
                    .Where(serialNumber => !string.IsNullOrEmpty(serialNumber)))
                {
                    using (var md5Hasher = new MD5CryptoServiceProvider())
                    {
                        var result = md5Hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes(serialNumber));
                        for (var i = 0; i < 6; i++)
                            thisHardwareKey[i] = result[result.Length - 6 + i];
                        return thisHardwareKey;
                    }
                }
            }
            catch
            {
            }

            // Unlike the disk query, this query has no try block, so an error here propagates to
            // the caller.
            ms = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_NetworkAdapter");
            foreach (var guid in ms.Get().Cast<ManagementBaseObject>()
                .Where(queryObj => (queryObj["AdapterType"] ?? string.Empty).ToString().ToLower().Contains("ethernet"))
                .Select(queryObj => queryObj["GUID"].ToString())
                .Where(guid => !string.IsNullOrEmpty(guid)))
            {
                using (var md5Hasher = new MD5CryptoServiceProvider())
                {
                    var result = md5Hasher.ComputeHash(System.Text.Encoding.ASCII.GetBytes(guid));
                    for (var i = 0; i < 6; i++)
                        thisHardwareKey[i] = result[result.Length - 6 + i];
                    return thisHardwareKey;
                }
            }
            return thisHardwareKey;
        }

        #endregion Public static methods

        #region Protected and private methods

        /// <summary>
        /// DES-encrypts the first count bytes of input and stores the result as dash-separated hex
        /// in encryptedString; any exception leaves it empty.
        /// </summary>
        protected void Encrypt(byte[] input, int count)
        {
            try
            {
                var desObject = new DESCryptoServiceProvider();

                // The salt comes from the HardwareKey property, which a subclass must set before
                // calling; getSalt reads its first six bytes.
                var key = new Rfc2898DeriveBytes(password, getSalt(HardwareKey));
                desObject.Key = key.GetBytes(8);
                desObject.IV = key.GetBytes(8);

                // Sized for DES's 8-byte blocks with padding that always adds at least one byte:
                // count 7 gives 8 bytes, and count 8 gives 16.
                var outputBuffer = new byte[(count/8 + 1)*8];

                var memStream = new MemoryStream(outputBuffer);
                var encStream = new CryptoStream(memStream, desObject.CreateEncryptor(), CryptoStreamMode.Write);
                encStream.Write(input, 0, count);
                encStream.FlushFinalBlock();

                encStream.Close();
                memStream.Close();
                encryptedString = BitConverter.ToString(outputBuffer);
            }
            catch (Exception)
            {
                encryptedString = string.Empty;
            }
        }

        /// <summary>
        /// Decodes encryptedString and decrypts it into an outputSize buffer, trying each candidate
        /// hardware key in turn and returning after the first attempt that throws nothing.
        /// </summary>
        protected byte[] Decrypt(int outputSize)
        {
            var inputArray = this.getBytesFromString(this.encryptedString);
            var license = new byte[outputSize];
            var desObject = new DESCryptoServiceProvider();
            // MAC addresses are tried before the disk or adapter key, so a license encrypted with
            // a MAC-based salt still decrypts.
            foreach (var i in getMacs().Concat(new [] {GetHardwareKey()}))
            {
                try
                {
                    var key = new Rfc2898DeriveBytes(password, getSalt(i));
                    desObject.Key = key.GetBytes(8);
                    desObject.IV = key.GetBytes(8);
                    // The MemoryStream wraps the fixed license array, so plaintext longer than
                    // outputSize throws, and that key is skipped.
                    using (MemoryStream memStream = new MemoryStream(license))
                    {
                        using (
                            CryptoStream encStream = new CryptoStream(memStream,
                                                                      desObject.CreateDecryptor(desObject.Key,
                                                                                                desObject.IV),
                                                                      CryptoStreamMode.Write))
                        {
                            encStream.Write(inputArray, 0, inputArray.Length);
                        }
                    }
                    return license;
                }
                catch
                {
                }
            }
            // Reached when every key failed; the buffer may hold partial output from the last
            // attempt.
            return license;
        }

        /// <summary>
        /// Lazily yields the 6-byte MAC address of each interface that is up and has a non-loopback
        /// unicast address outside IPv6.
        /// </summary>
        private IEnumerable<byte[]> getMacs()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                    .Where(nif => nif.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
                    .Select(nif => new {nif, mac=nif.GetPhysicalAddress().GetAddressBytes()})
                    .Where(i => i.mac.Length == 6)
                    .Select(i => new {i.nif, i.mac, props=i.nif.GetIPProperties()})
                    .Where(i => i.props.UnicastAddresses.Any(unicast => (!System.Net.IPAddress.IsLoopback(unicast.Address)
                        && (unicast.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetworkV6))))
                    .Select(i => i.mac);
        }

        // Build the salt from the hardware key
        private byte[] getSalt(byte[] hardwareKey)
        {
            // Bytes 0 to 5 are a fixed rearrangement of the six key bytes, and the last two are
            // constants, so any key shorter than six bytes throws here.
            var retVal = new byte[8];
            retVal[0] = hardwareKey[2];
            retVal[1] = hardwareKey[4];
            retVal[2] = hardwareKey[5];
            retVal[3] = hardwareKey[1];
            retVal[4] = hardwareKey[3];
            retVal[5] = hardwareKey[0];
            retVal[6] = 0x48;
            retVal[7] = 0x52;
            return retVal;
        }

        /// <summary>
        /// Converts a string of hex digits (ex: E4 CA B2) to a byte array.
        /// </summary>
        /// <param name="stringToConvert">A string of hex digits (ex: E4 CA B2)</param>
        /// <returns>The byte array</returns>
        private byte[] getBytesFromString(string stringToConvert)
        {
            try
            {
                // Accepts dash or space separators, as BitConverter.ToString produces; any
                // unparsable token, including the single empty token from an empty string, yields
                // an empty array.
                return stringToConvert.Split('-', ' ').Select(tok => byte.Parse(tok, System.Globalization.NumberStyles.HexNumber)).ToArray();
            }
            catch
            {
                return new byte[0];
            }
        }
        #endregion Private methods

        /// <summary>
        /// The same registry path serves as the storage location and as the key-derivation
        /// password.
        /// </summary>
        protected LicenseProvider(string registryLocation)
        {
            storageKey = registryLocation;
            password = registryLocation;
        }

        protected LicenseProvider()
        {
        }

        /// <summary>
        /// Writes valueToSave as "Encryption" under RegLocation and this provider's SystemType
        /// under the vACS key, in both the 32-bit and 64-bit registry views.
        /// </summary>
        public void Save(string valueToSave)
        {
            {
                var regLM32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                using (var regSw = regLM32.CreateSubKey(RegLocation))
                {
                    if (regSw != null)
                        regSw.SetValue("Encryption", valueToSave, RegistryValueKind.String);
                }
                using (var regType = regLM32.CreateSubKey("Software\\EVVOFEN\\vACS"))
                {
                    if (regType != null)
                        regType.SetValue("SystemType", RegistrySystemType, RegistryValueKind.String);
                }
                var regLM64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                using (var regSw = regLM64.CreateSubKey(RegLocation))
                {
                    if (regSw != null)
                        regSw.SetValue("Encryption", valueToSave, RegistryValueKind.String);
                }
                using (var regType = regLM64.CreateSubKey("Software\\EVVOFEN\\vACS"))
                {
                    if (regType != null)
                        regType.SetValue("SystemType", RegistrySystemType, RegistryValueKind.String);
                }
            }
        }

        /// <summary>
        /// Removes the value only from the 32-bit view, leaving any copy in the 64-bit view; a
        /// missing value is ignored.
        /// </summary>
        public void ClearLicense()
        {
            var regLM32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            var regSw = regLM32.CreateSubKey(RegLocation);
            if (regSw != null)
                regSw.DeleteValue("Encryption", false);
        }

        /// <summary>
        /// Reads the "Encryption" value from the 32-bit view and normalises it into dash-separated
        /// hex in encryptedString.
        /// </summary>
        protected void Load()
        {
            var i = new byte[0];
            try
            {
                var regLM32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                // CreateSubKey opens the key or creates it if missing, so a missing key leads to a
                // null value rather than a null key.
                var regSw = regLM32.CreateSubKey(RegLocation);
                if (regSw != null)
                {
                    // A missing value yields null, and the Replace below then throws into the
                    // catch, which leaves an empty result.
                    var encrypted = (string)regSw.GetValue("Encryption");
                    encrypted = encrypted.Replace("-", "");
                    // Takes hex digit pairs from even offsets; for example "A1B2" gives bytes 0xA1
                    // and 0xB2, while an odd-length string throws and leaves an empty result.
                    i = Enumerable.Range(0, encrypted.Length)
                        .Where(x => x % 2 == 0)
                        .Select(x => Convert.ToByte(encrypted.Substring(x, 2), 16))
                        .ToArray();
                }
            }
            catch
            {
                i = new byte[0];
            }
            // An empty array becomes an empty string, which Decrypt later turns into an empty
            // input.
            encryptedString = BitConverter.ToString(i);
        }
    }
}
