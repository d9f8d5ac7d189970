/*
 * Permission and level data contracts. UserPermissions holds an AD-integration flag and a list of
 * UserOrGroupPermission, each naming a user or group with PermissionEntry items flagged selected
 * or not. DeviceLevel, also marked Serializable, stores a named level with an optional zone.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [Serializable]
    [DataContract]
    public class DeviceLevel
    {
        /// <summary>
        /// Declared explicitly because adding the three-argument constructor removes C#'s implicit
        /// parameterless one.
        /// </summary>
        public DeviceLevel()
        { }
        public DeviceLevel(string name, int? zone, double level)
        {
            Name = name;
            Zone = zone;
            Level = level;
        }
        /// <summary>
        /// Key makes Name the entity's identity.
        /// </summary>
        [DataMember]
        [System.ComponentModel.DataAnnotations.Key]
        public string Name { get; set; }
        [DataMember]
        public int? Zone { get; set; }
        [DataMember]
        public double Level { get; set; }
    }

    [DataContract]
    public class PermissionEntry
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool Selected { get; set; }
    }

    [DataContract]
    public class UserPermissions
    {
        [DataMember]
        public bool ADIntegration { get; set; }
        [DataMember]
        public List<UserOrGroupPermission> RoleMembership { get; set; }
    }

    [DataContract]
    public class UserOrGroupPermission
    {
        [DataMember]
        public string UserOrGroupName { get; set; }
        [DataMember]
        public List<PermissionEntry> Permissions { get; set; }
    }
}
