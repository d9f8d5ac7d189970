// Stand-in for SoftwareKey's licensing SDK (com.softwarekey.Client.Utils.AuthorEncryptionKey).
// The stand-in signs and decrypts nothing, so it keeps no key material.
namespace com.softwarekey.Client.Utils
{
    public class AuthorEncryptionKey
    {
        public AuthorEncryptionKey(string keyId, string keyData, bool isEnvelope)
        {
        }
    }
}
