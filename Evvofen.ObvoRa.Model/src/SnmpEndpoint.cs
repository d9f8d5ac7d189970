/*
 * Holds the community string, optional port and IP address of an SNMP endpoint as a data contract;
 * unset values are not serialized.
 */
namespace Evvofen.ObvoRa.Model
{
  using System.Runtime.Serialization;
  [DataContract(Namespace = "", Name = "SnmpEndpoint")]
  public class SnmpEndpoint
  {
    [DataMember(EmitDefaultValue = false)]
    public string Community { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? Port { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string IP { get; set; }
  }
}
