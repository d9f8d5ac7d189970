/*
 * User record exposed through the OpenRiaServices IUser contract, carrying a login name, a display
 * name and role names.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using OpenRiaServices.DomainServices.Server.ApplicationServices;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class ApplicationUser : IUser
    {
        /// <summary>
        /// Key marks Name as the entity's identity.
        /// </summary>
        [Key]
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public IEnumerable<string> Roles { get; set; }
    }
}
