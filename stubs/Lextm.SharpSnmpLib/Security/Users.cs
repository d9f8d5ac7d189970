// Stand-in for Lextm.SharpSnmpLib.Security: SNMPv3 users. Accepted as configuration only: this
// stand-in does not implement v3 (USM); v3 requests are refused.
using System.Collections.Generic;

namespace Lextm.SharpSnmpLib.Security
{
    public sealed class User
    {
        /// <param name="name">The user name.</param>
        /// <param name="authentication">Authentication protocol name ("MD5", "SHA") or empty for none.</param>
        /// <param name="authenticationPhrase">Authentication pass phrase.</param>
        /// <param name="privacy">Privacy protocol name ("DES", "AES") or empty for none.</param>
        /// <param name="privacyPhrase">Privacy pass phrase.</param>
        public User(OctetString name, string authentication, OctetString authenticationPhrase, string privacy, OctetString privacyPhrase)
        {
            Name = name;
            Authentication = authentication;
            AuthenticationPhrase = authenticationPhrase;
            Privacy = privacy;
            PrivacyPhrase = privacyPhrase;
        }

        public OctetString Name { get; }

        public string Authentication { get; }

        public OctetString AuthenticationPhrase { get; }

        public string Privacy { get; }

        public OctetString PrivacyPhrase { get; }
    }

    public sealed class UserRegistry
    {
        public UserRegistry(User[] users)
        {
            Users = new List<User>(users ?? new User[0]);
        }

        public IList<User> Users { get; }
    }
}
