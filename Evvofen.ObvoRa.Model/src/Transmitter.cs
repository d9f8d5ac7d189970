/*
 * A data contract for a transmitter with an ID, a bundle number, a type string and a channel
 * count; zero values are not serialized.
 */
namespace Evvofen.ObvoRa.Model
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "", Name = "Transmitter")]
  public class Transmitter
  {
    /// <summary>
    /// A const is not a data member, so it is never serialized.
    /// </summary>
    public const string D_se_Transmitter = "Transmitter";

    [DataMember(EmitDefaultValue = false)]
    public int ID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int Bundle { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string TypeString { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int NumberOfChannels { get; set; }
  }
}
