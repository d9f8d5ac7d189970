/*
 * A plain data contract for one SIP extension, serialized under an empty XML namespace with the
 * element name SipExtension. It has no behaviour: every property is an auto-property marked as a
 * data member with EmitDefaultValue false. On serialization, any member that holds its type's
 * default value is left out. Text prompts sit beside nullable prompt IDs, and the nullable action
 * IDs, ports and addresses stay absent from the output until they are set.
 */
namespace Evvofen.ObvoRa.Model
{
  using System.Runtime.Serialization;

  [DataContract(Namespace = "", Name = "SipExtension")]
  public class SipExtension
  {
    /// <summary>
    /// A null string is left out of the serialized output, but an empty string is not null, so it
    /// is still written.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public string ErrorOccurredPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? RegistrationTimeoutSeconds { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string CannotStartAnnouncementPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string WaitingOnHostPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string IncorrectPasswordPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string EventInitiatedPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string GoodbyePrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string TalkPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string PasswordEntryPrompt { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public uint? LocalRtpPort { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public uint? LocalSipPort { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string AuthorizationId { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string SipUser { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string SipPassword { get; set; }
    /// <summary>
    /// For a plain bool, false is the default and is not emitted, so a reader that finds no element
    /// sees false.
    /// </summary>
    [DataMember(EmitDefaultValue = false)]
    public bool AllowOutgoingCalls { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? DefinedActionID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool HasAction { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? TemplateID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool IsLocked { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public ulong? Extension { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool IsLocal { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string EntryCodeRange { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string LocalIp { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? DialoutActionID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? DialoutLiveActionID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? DialoutDelayedActionID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int ID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? ErrorOccurredPromptID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? EventInitiatedPromptID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? GoodbyePromptID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? IncorrectPasswordPromptID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? PasswordEntryPromptID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? TalkPromptID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? WaitingOnHostPromptID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? CannotStartAnnouncementPromptID { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public bool IsBackup { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string UserDomain { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string Proxy { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string StunServer { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? ProxyPort { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? StunServerPort { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public string OutboundProxy { get; set; }
    [DataMember(EmitDefaultValue = false)]
    public int? OutboundPort { get; set; }
  }
}
