/*
 * Lists three destination kinds; EnumMember lets data-contract serializers write each one by name,
 * and their numbers follow declaration order, 0 to 2.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Evvofen.ObvoRa.Model.MicTemplates
{
    [DataContract]
    public enum DestinationType
    {
        [EnumMember] ZoneGroup,
        [EnumMember] Zone,
        [EnumMember] AccessCode,
    }
}
