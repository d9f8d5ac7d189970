// Stand-in for SoftwareKey's licensing SDK (com.softwarekey.Client.Utils.AuthorEncryptionKey).
// It only holds the author key the configurations name; the stand-in signs and decrypts nothing.
namespace com.softwarekey.Client.Utils
{
    public class AuthorEncryptionKey
    {
        public AuthorEncryptionKey(string keyId, string keyData, bool isEnvelope)
        {
            KeyId = keyId;
            KeyData = keyData;
            IsEnvelope = isEnvelope;
        }

        public string KeyId { get; }
        public string KeyData { get; }
        public bool IsEnvelope { get; }
    }
}
