/*
 * Data contracts for login and security payloads: a session token, a user name, HTTPS and
 * key-authentication switches, and a nested PasswordInfo whose value carries its own encrypted
 * flag.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Evvofen.ObvoRa.Devices.IPX.Model
{
    [DataContract]
    public class LoginInfo
    {
        [DataMember(EmitDefaultValue = false)]
        [JsonProperty("token")]
        public Guid Token { get; set; }
    }

    [DataContract]
    public class SecurityInfo
    {
        /// <summary>
        /// This is a non-nullable bool with EmitDefaultValue set to false, so a false value is left
        /// out and only true appears in output; the same holds for KeyAuthenticationEnable and
        /// PasswordInfo.Encrypted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool HttpsEnable { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool KeyAuthenticationEnable { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public PasswordInfo Password { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string UserName { get; set; }
    }

    [DataContract]
    public class PasswordInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public bool Encrypted { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Value { get; set; }
    }


}
