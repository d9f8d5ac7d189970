/*
 * Describes a telephone template as a data contract: a greeting, a description, a key ID, the
 * prompt texts a call can play, and a list of TelephoneTemplateNode entries that starts a tree of
 * nodes. The KnownType attribute registers the node type with the serializer. Members at their
 * default value are not written.
 */
namespace Evvofen.ObvoRa.Model
{
  using System.Collections.Generic;
  using System.ComponentModel.DataAnnotations;
  using System.Runtime.Serialization;

  [DataContract(Namespace = "", Name = "TelephoneTemplate")]
  [KnownType(typeof(TelephoneTemplateNode))]
  public class TelephoneTemplate
  {
    /// <summary>
    /// Starts with an empty node list, so code that builds a template can add nodes at once. The
    /// data contract serializer does not run this constructor when it reads, so an absent element
    /// leaves the list null. An empty list is not null, so it is still written.
    /// </summary>
    public TelephoneTemplate()
    {
       TemplateNodes = new List<TelephoneTemplateNode>();
    }

    [DataMember(EmitDefaultValue = false)]
    public string Greeting { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string Description { get; set; }
    /// <summary>
    /// Marks the key property for frameworks that read data annotations; as a plain int, an ID of 0
    /// is not emitted.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    [Key]
    public int ID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public List<TelephoneTemplateNode> TemplateNodes { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string ZoneEntryPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string ZoneGroupEntryPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string EventEntryPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string AccessCodeEntryPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string TalkPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string EventInitiatedPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string GoodbyePrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string PasswordEntryPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string InvalidEntryPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string IncorrectPasswordPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string WaitingOnHostPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string CannotStartAnnouncementPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string ErrorOccurredPrompt { get; set; }
    /// <summary>
    /// When false this is not written, and a missing element reads back as false.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public bool ImmediateEntry { get; set; }
  }
}
