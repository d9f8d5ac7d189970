/*
 * Converts a SipExtension model to and from a flat sip_extension XML element that holds every
 * value as an attribute. BuildXml reads the serializer's Model and emits an attribute for each
 * populated property. It always writes the id and the five boolean flags. LoadXml writes back into
 * that same Model instance, so a serializer built around an existing extension updates it in
 * place. Most reads leave a property untouched when its attribute is missing. A group of ports,
 * action ids, server settings and prompt ids is instead assigned directly, so each load overwrites
 * it.
 */
using Evvofen.ObvoRa.Model;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class SipExtensionXmlSerializer : ObvoRaXmlSerializer<SipExtension>
    {
        /// <summary>
        /// Builds a new element on each call from the Model's current values. Attribute order
        /// follows the statements below, and a property with no value is left out rather than
        /// written empty.
        /// </summary>
        public override XElement BuildXml()
        {
            var xml = new XElement("sip_extension");

            // The id is written unconditionally. Like the other scalar values here, it is
            // formatted with ToString.
            xml.Add(new XAttribute("id", Model.ID.ToString()));

            if (Model.Extension.HasValue)
                xml.Add(new XAttribute("extension", Model.Extension.ToString()));

            if (Model.TemplateID.HasValue)
                xml.Add(new XAttribute("template_id", Model.TemplateID.ToString()));

            // These flags are written on every build through bool.ToString, so they appear as
            // "True" or "False".
            xml.Add(new XAttribute("locked", Model.IsLocked.ToString()));
            xml.Add(new XAttribute("hasaction", Model.HasAction.ToString()));
            xml.Add(new XAttribute("allow_outgoing", Model.AllowOutgoingCalls.ToString()));

            xml.Add(new XAttribute("local", Model.IsLocal.ToString()));
            xml.Add(new XAttribute("backup", Model.IsBackup.ToString()));

            if (Model.DialoutActionID.HasValue)
                xml.Add(new XAttribute("dial_out_actionid", Model.DialoutActionID.ToString()));

            if (Model.DialoutLiveActionID.HasValue)
                xml.Add(new XAttribute("dial_out_live_actionid", Model.DialoutLiveActionID.ToString()));

            if (Model.DialoutDelayedActionID.HasValue)
                xml.Add(new XAttribute("dial_out_delayed_actionid", Model.DialoutDelayedActionID.ToString()));

            // The defined action id and the entry code range both depend on HasAction. When it is
            // false neither attribute is written, even if the model holds values, so a later
            // LoadXml of this output cannot bring them back.
            if (Model.HasAction)
            {
                if (Model.DefinedActionID.HasValue)
                    xml.Add(new XAttribute("actionid", Model.DefinedActionID));

                // A null, empty or whitespace-only range is left out. The other strings in this
                // method are only checked for null, so an empty string there still produces an
                // empty attribute.
                if (!string.IsNullOrWhiteSpace(Model.EntryCodeRange))
                    xml.Add(new XAttribute("ec", Model.EntryCodeRange));
            }

            // Credentials and connection settings follow the null-only rule: any non-null string
            // is written exactly as held, including an empty one.
            if (Model.SipPassword != null)
                xml.Add(new XAttribute("password", Model.SipPassword));

            if (Model.SipUser != null)
                xml.Add(new XAttribute("user", Model.SipUser));

            if (Model.AuthorizationId != null)
                xml.Add(new XAttribute("authorization_id", Model.AuthorizationId));

            if (Model.LocalIp != null)
                xml.Add(new XAttribute("local_sip_ip", Model.LocalIp));

            if (Model.LocalSipPort.HasValue)
                xml.Add(new XAttribute("local_sip_port", Model.LocalSipPort.ToString()));

            if (Model.LocalRtpPort.HasValue)
                xml.Add(new XAttribute("local_rtp_port", Model.LocalRtpPort.ToString()));

            if (Model.OutboundProxy != null)
                xml.Add(new XAttribute("outbound_proxy", Model.OutboundProxy));

            // These port values go to XAttribute directly rather than through ToString, and
            // XAttribute converts them to text itself.
            if (Model.OutboundPort.HasValue)
                xml.Add(new XAttribute("outbound_proxy_port", Model.OutboundPort));

            if (Model.Proxy != null)
                xml.Add(new XAttribute("proxy", Model.Proxy));

            if (Model.ProxyPort.HasValue)
                xml.Add(new XAttribute("proxy_port", Model.ProxyPort));

            if (Model.RegistrationTimeoutSeconds.HasValue)
                xml.Add(new XAttribute("registration_timeout", Model.RegistrationTimeoutSeconds.ToString()));

            if (Model.StunServer != null)
                xml.Add(new XAttribute("stun_server", Model.StunServer));

            if (Model.StunServerPort.HasValue)
                xml.Add(new XAttribute("stun_server_port", Model.StunServerPort));

            if (Model.UserDomain != null)
                xml.Add(new XAttribute("domain", Model.UserDomain));

            // The prompt text attributes and the matching prompt id attributes further down are
            // independent. For the same prompt, both, either or neither may be written.
            if (Model.PasswordEntryPrompt != null)
                xml.Add(new XAttribute("password_entry_prompt", Model.PasswordEntryPrompt));

            if (Model.TalkPrompt != null)
                xml.Add(new XAttribute("talk_prompt", Model.TalkPrompt));

            if (Model.GoodbyePrompt != null)
                xml.Add(new XAttribute("goodbye_prompt", Model.GoodbyePrompt));

            if (Model.EventInitiatedPrompt != null)
                xml.Add(new XAttribute("event_initiated_prompt", Model.EventInitiatedPrompt));

            if (Model.IncorrectPasswordPrompt != null)
                xml.Add(new XAttribute("incorrect_password_prompt", Model.IncorrectPasswordPrompt));

            if (Model.WaitingOnHostPrompt != null)
                xml.Add(new XAttribute("waiting_on_host_prompt", Model.WaitingOnHostPrompt));

            if (Model.CannotStartAnnouncementPrompt != null)
                xml.Add(new XAttribute("cannot_start_announcement_prompt", Model.CannotStartAnnouncementPrompt));

            if (Model.ErrorOccurredPrompt != null)
                xml.Add(new XAttribute("error_occurred_prompt", Model.ErrorOccurredPrompt));

            if (Model.PasswordEntryPromptID.HasValue)
                xml.Add(new XAttribute("password_entry_prompt_id", Model.PasswordEntryPromptID));

            if (Model.TalkPromptID.HasValue)
                xml.Add(new XAttribute("talk_prompt_id", Model.TalkPromptID));

            if (Model.GoodbyePromptID.HasValue)
                xml.Add(new XAttribute("goodbye_prompt_id", Model.GoodbyePromptID));

            if (Model.EventInitiatedPromptID.HasValue)
                xml.Add(new XAttribute("event_initiated_prompt_id", Model.EventInitiatedPromptID));

            if (Model.IncorrectPasswordPromptID.HasValue)
                xml.Add(new XAttribute("incorrect_password_prompt_id", Model.IncorrectPasswordPromptID));

            if (Model.WaitingOnHostPromptID.HasValue)
                xml.Add(new XAttribute("waiting_on_host_prompt_id", Model.WaitingOnHostPromptID));

            if (Model.CannotStartAnnouncementPromptID.HasValue)
                xml.Add(new XAttribute("cannot_start_announcement_prompt_id", Model.CannotStartAnnouncementPromptID));

            if (Model.ErrorOccurredPromptID.HasValue)
                xml.Add(new XAttribute("error_occurred_prompt_id", Model.ErrorOccurredPromptID));

            return xml;
        }


        /// <summary>
        /// Reads attributes from el into Model. A missing attribute usually leaves the current
        /// property alone, so the element can be loaded on top of existing values; the directly
        /// assigned groups below are the exceptions.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            // ID, IsLocal and the other guarded reads change the model only when the read returns
            // a value.
            var idAttr = el.ReadInt("id");

            if (idAttr.HasValue)
                Model.ID = idAttr.Value;

            var localAttr = el.ReadBool("local");

            if (localAttr.HasValue)
                Model.IsLocal = localAttr.Value;

            // The entry code range is read whatever hasaction says. BuildXml, by contrast, writes
            // it only when HasAction is true.
            var ecAttr = el.Attribute("ec");

            if (ecAttr != null)
                Model.EntryCodeRange = (string)ecAttr;

            var extensionAttr = el.Attribute("extension");

            // An extension that is not a valid unsigned 64-bit number, such as "12a" or "-5",
            // fails TryParse and leaves Model.Extension unchanged instead of throwing.
            if (extensionAttr != null && ulong.TryParse(extensionAttr.Value, out ulong ext))
                Model.Extension = ext;

            // Each result here goes straight to the model with no HasValue check, so whatever the
            // read returns for a missing attribute replaces any earlier value. The string casts
            // return null when the attribute is absent, so loading an element without proxy clears
            // Model.Proxy.
            Model.OutboundPort = el.ReadInt("outbound_proxy_port");
            Model.OutboundProxy = (string)el.Attribute("outbound_proxy");
            Model.Proxy = (string)el.Attribute("proxy");
            Model.ProxyPort = el.ReadInt("proxy_port");
            Model.StunServer = (string)el.Attribute("stun_server");
            Model.StunServerPort = el.ReadInt("stun_server_port");
            Model.UserDomain = (string)el.Attribute("domain");
            Model.DialoutActionID = el.ReadInt("dial_out_actionid");
            Model.DialoutLiveActionID = el.ReadInt("dial_out_live_actionid");
            Model.DialoutDelayedActionID = el.ReadInt("dial_out_delayed_actionid");
            Model.RegistrationTimeoutSeconds = el.ReadInt("registration_timeout");

            var isLockedAttr = el.ReadBool("locked");

            if (isLockedAttr.HasValue)
                Model.IsLocked = isLockedAttr.Value;

            var templateIdAttr = el.ReadInt("template_id");

            if (templateIdAttr.HasValue)
                Model.TemplateID = templateIdAttr.Value;

            var hasActionAttr = el.ReadBool("hasaction");

            if (hasActionAttr.HasValue)
                Model.HasAction = hasActionAttr.Value;


            // actionid is applied whatever hasaction was set to just above.
            var actionIdAttr = el.ReadInt("actionid");

            if (actionIdAttr.HasValue)
                Model.DefinedActionID = actionIdAttr.Value;

            var allowOutgoingAttr = el.ReadBool("allow_outgoing");

            if (allowOutgoingAttr.HasValue)
                Model.AllowOutgoingCalls = allowOutgoingAttr.Value;


            // String attributes are copied verbatim through Value. An attribute that is present
            // but empty sets the property to an empty string, not null.
            var passAttr = el.Attribute("password");

            if (passAttr != null)
                Model.SipPassword = passAttr.Value;


            var userAttr = el.Attribute("user");

            if (userAttr != null)
                Model.SipUser = userAttr.Value;


            var authAttr = el.Attribute("authorization_id");

            if (authAttr != null)
                Model.AuthorizationId = authAttr.Value;

            var localIpAttr = el.Attribute("local_sip_ip");

            if (localIpAttr != null)
                Model.LocalIp = localIpAttr.Value;

            // The local ports are read as unsigned values, while the proxy and STUN ports above go
            // through ReadInt.
            var localSipPortAttr = el.ReadUint("local_sip_port");

            if (localSipPortAttr.HasValue)
                Model.LocalSipPort = localSipPortAttr.Value;

            var localRtpPortAttr = el.ReadUint("local_rtp_port");

            if (localRtpPortAttr.HasValue)
                Model.LocalRtpPort = localRtpPortAttr.Value;

            var pwEntryPromptAttr = el.Attribute("password_entry_prompt");

            if (pwEntryPromptAttr != null)
                Model.PasswordEntryPrompt = pwEntryPromptAttr.Value;

            // One variable is reused for every prompt text attribute. Each lookup replaces it, so
            // the null check always tests the attribute just fetched.
            pwEntryPromptAttr = el.Attribute("talk_prompt");

            if (pwEntryPromptAttr != null)
                Model.TalkPrompt = pwEntryPromptAttr.Value;

            pwEntryPromptAttr = el.Attribute("goodbye_prompt");

            if (pwEntryPromptAttr != null)
                Model.GoodbyePrompt = pwEntryPromptAttr.Value;

            pwEntryPromptAttr = el.Attribute("event_initiated_prompt");

            if (pwEntryPromptAttr != null)
                Model.EventInitiatedPrompt = pwEntryPromptAttr.Value;

            pwEntryPromptAttr = el.Attribute("incorrect_password_prompt");

            if (pwEntryPromptAttr != null)
                Model.IncorrectPasswordPrompt = pwEntryPromptAttr.Value;

            pwEntryPromptAttr = el.Attribute("waiting_on_host_prompt");

            if (pwEntryPromptAttr != null)
                Model.WaitingOnHostPrompt = pwEntryPromptAttr.Value;

            pwEntryPromptAttr = el.Attribute("cannot_start_announcement_prompt");

            if (pwEntryPromptAttr != null)
                Model.CannotStartAnnouncementPrompt = pwEntryPromptAttr.Value;

            pwEntryPromptAttr = el.Attribute("error_occurred_prompt");

            if (pwEntryPromptAttr != null)
                Model.ErrorOccurredPrompt = pwEntryPromptAttr.Value;

            // The first two prompt ids use the guarded pattern. The remaining six are assigned
            // directly and are overwritten even when their attributes are absent.
            var pwEntryPromptIdAttr = el.ReadInt("password_entry_prompt_id");

            if (pwEntryPromptIdAttr.HasValue)
                Model.PasswordEntryPromptID = pwEntryPromptIdAttr.Value;

            var talkPromptIdAttr = el.ReadInt("talk_prompt_id");

            if (talkPromptIdAttr.HasValue)
                Model.TalkPromptID = talkPromptIdAttr.Value;

            Model.GoodbyePromptID = el.ReadInt("goodbye_prompt_id");

            Model.EventInitiatedPromptID = el.ReadInt("event_initiated_prompt_id");

            Model.IncorrectPasswordPromptID = el.ReadInt("incorrect_password_prompt_id");

            Model.WaitingOnHostPromptID = el.ReadInt("waiting_on_host_prompt_id");

            Model.CannotStartAnnouncementPromptID = el.ReadInt("cannot_start_announcement_prompt_id");

            Model.ErrorOccurredPromptID = el.ReadInt("error_occurred_prompt_id");

            // Like the other booleans, backup changes the model only when the read yields a value.
            var isBackupAttr = el.ReadBool("backup");

            if (isBackupAttr.HasValue)
                Model.IsBackup = isBackupAttr.Value;
        }

        public SipExtensionXmlSerializer(SipExtension model) : base(model)
        {
        }
    }
}
