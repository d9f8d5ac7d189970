/*
 * Account data exchanged with clients: login, contact and name fields, an admin flag, and password
 * fields for current, new, confirmation and hashed values.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class User
    {
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string EmailAddress { get; set; }
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// This class does not compare NewPassword with ConfirmPassword; any match check has to
        /// happen where User is handled.
        /// </summary>
        [DataMember]
        public string NewPassword { get; set; }
        [DataMember]
        public string ConfirmPassword { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string PasswordHash { get; set; }
        [DataMember]
        public bool AdminRights { get; set; }
    }
}
