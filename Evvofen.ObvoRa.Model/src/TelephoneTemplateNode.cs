/*
 * One node in a telephone template tree. A node can hold child nodes of its own type, an optional
 * action ID, key press, entry code range and prompt ID, and flags for what to prompt for.
 */
namespace Evvofen.ObvoRa.Model
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  [DataContract(Namespace="", Name = "TelephoneTemplateNode")]
  public class TelephoneTemplateNode
  {
    /// <summary>
    /// Child nodes make the tree recursive; nothing sets this list by default, so it is null and
    /// not emitted until assigned.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public List<TelephoneTemplateNode> TemplateNodes { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? ActionID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string Take { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string Description { get; set; }
    /// <summary>
    /// This is nullable, so null leaves it out while a key press of 0 is still written.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public ushort? KeyPress { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string EntryCodeRange { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool PromptForZone { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool PromptForEvent { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool PromptForZoneGroup { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool PromptForAccessCode { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? PromptId { get; set; }
  }
}
