/*
 * Declares a SIP extension and the owner that holds it. The owner supplies network settings (the
 * local SIP address, the user domain, the main and backup proxies, a STUN server and an outbound
 * proxy). It also hands out port numbers through NextSIPPort and NextRTPPort. Each extension
 * points back to its owner, and as an IActionOwner the owner also keeps the actions that
 * extensions reference by nullable action IDs.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface ISipExtensionOwner : IActionOwner
    {
        string LocalSipIpAddress { get; set; }
        string UserDomain { get; set; }
        IpLocation Proxy { get; }
        IpLocation BackupProxy { get; }
        IpLocation StunServer { get; }
        IpLocation OutboundProxy { get; }
        IList<ISIPExtension> SIPExtensions { get; set; }
        int ID { get; set; }
        /// <summary>
        /// Both allocators return uint, the same type as an extension's LocalSIPPort and
        /// LocalRTPPort, so their results can be assigned directly.
        /// </summary>
        uint NextSIPPort();
        uint NextRTPPort();
    }

    public interface ISIPExtension : IModelParser<Evvofen.ObvoRa.Model.SipExtension>, IEvvofenViewModelBase, Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces.ICloneable<ISIPExtension>
    {
        int? ID { get; set; }
        bool AllowOutgoingCalls { get; set; }
        int? DialoutActionID { get; }
        string ActionPerformed { get; }
        bool IsLocked { get; set; }
        string DisplayTemplateString { get; }
        ISipExtensionOwner Owner { get; }
        /// <summary>
        /// Template, DefinedAction and each prompt are paired with a nullable ID; DefinedAction is
        /// read-only while its ID is settable.
        /// </summary>
        int? TemplateID { get; set; }
        ITelephoneTemplate Template { get; set; }
        int? DefinedActionID { get; set; }
        VACSAction DefinedAction { get; }
        bool HasAction { get; set; }
        ulong? Extension { get; set; }
        string SIPUser { get; set; }
        string AuthorizationId { get; set; }
        string SIPPassword { get; set; }
        bool IsLocal { get; }
        string LocalIP { get; }
        bool IsBackup { get; set; }
        uint? LocalSIPPort { get; set; }
        uint? LocalRTPPort { get; set; }
        /// <summary>
        /// Each of the eight prompts is an IVacsTake with its own nullable ID property.
        /// </summary>
        IVacsTake TalkPrompt { get; set; }
        int? TalkPromptID { get; set; }
        IVacsTake GoodbyePrompt { get; set; }
        int? GoodbyePromptID { get; set; }
        IVacsTake EventInitiatedPrompt { get; set; }
        int? EventInitiatedPromptID { get; set; }
        IVacsTake PasswordEntryPrompt { get; set; }
        int? PasswordEntryPromptID { get; set; }
        IVacsTake IncorrectPasswordPrompt { get; set; }
        int? IncorrectPasswordPromptID { get; set; }
        IVacsTake WaitingOnHostPrompt { get; set; }
        int? WaitingOnHostPromptID { get; set; }
        IVacsTake CannotStartAnnouncementPrompt { get; set; }
        int? CannotStartAnnouncementPromptID { get; set; }
        IVacsTake ErrorOccurredPrompt { get; set; }
        int? ErrorOccurredPromptID { get; set; }
    }
}
