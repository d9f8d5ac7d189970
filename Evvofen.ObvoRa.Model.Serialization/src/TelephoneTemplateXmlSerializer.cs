/*
 * Converts a TelephoneTemplate to and from a telephone_template element that keeps its scalar
 * settings as attributes and its nodes as child elements. BuildXml reads the wrapped Model. It
 * writes id and immediate_entry every time, desc whenever it is not null, and each prompt only
 * when it has non-whitespace text. It then appends one child per node, built by
 * TelephoneTemplateNodeXmlSerializer. LoadXml fills the same Model from an element, overwriting a
 * property only when its attribute exists, so a value already on the model survives for anything
 * the element leaves out.
 */
using Evvofen.ObvoRa.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class TelephoneTemplateXmlSerializer : ObvoRaXmlSerializer<TelephoneTemplate>
    {
        public TelephoneTemplateXmlSerializer(TelephoneTemplate model) : base(model)
        {
        }

        public override XElement BuildXml()
        {
            // Attribute names differ from the property names (Greeting is stored as take, several
            // prompts as *_take), so LoadXml must look up exactly the same strings or the values
            // will not round-trip.
            XElement el = new XElement("telephone_template");
            el.Add(new XAttribute("id", Model.ID.ToString()));
            // Only null is skipped here, so an empty description is still written as desc="",
            // unlike the prompts below, which also skip empty and whitespace text.
            if (Model.Description != null)
            {
                el.Add(new XAttribute("desc", Model.Description));
            }
            // Written on every call whatever its value, so besides id this is the only setting
            // always present in the output.
            el.Add(new XAttribute("immediate_entry", Model.ImmediateEntry));
            // A prompt that is null, empty or whitespace produces no attribute; when such an
            // element is loaded back, the property keeps whatever value the target model already
            // holds instead of being cleared.
            if (!String.IsNullOrWhiteSpace(Model.Greeting))
            {
                el.Add(new XAttribute("take", Model.Greeting));
            }
            if (!String.IsNullOrWhiteSpace(Model.ZoneEntryPrompt))
            {
                el.Add(new XAttribute("zone_entry_take", Model.ZoneEntryPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.ZoneGroupEntryPrompt))
            {
                el.Add(new XAttribute("zonegroup_entry_take", Model.ZoneGroupEntryPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.EventEntryPrompt))
            {
                el.Add(new XAttribute("event_entry_take", Model.EventEntryPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.AccessCodeEntryPrompt))
            {
                el.Add(new XAttribute("accesscode_entry_take", Model.AccessCodeEntryPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.TalkPrompt))
            {
                el.Add(new XAttribute("talk_take", Model.TalkPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.EventInitiatedPrompt))
            {
                el.Add(new XAttribute("event_initiated_take", Model.EventInitiatedPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.GoodbyePrompt))
            {
                el.Add(new XAttribute("goodbye_prompt", Model.GoodbyePrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.InvalidEntryPrompt))
            {
                el.Add(new XAttribute("invalid_entry_prompt", Model.InvalidEntryPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.IncorrectPasswordPrompt))
            {
                el.Add(new XAttribute("incorrect_password_prompt", Model.IncorrectPasswordPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.WaitingOnHostPrompt))
            {
                el.Add(new XAttribute("waiting_on_host_prompt", Model.WaitingOnHostPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.CannotStartAnnouncementPrompt))
            {
                el.Add(new XAttribute("cannot_start_announcement_prompt", Model.CannotStartAnnouncementPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.ErrorOccurredPrompt))
            {
                el.Add(new XAttribute("error_occurred_prompt", Model.ErrorOccurredPrompt));
            }
            if (!String.IsNullOrWhiteSpace(Model.PasswordEntryPrompt))
            {
                el.Add(new XAttribute("password_entry_prompt", Model.PasswordEntryPrompt));
            }
            // Each node gets its own serializer instance, and its element is appended in list
            // order; a null list, like an empty one, adds no children.
            if (Model.TemplateNodes != null)
            {
                foreach (var nodeEl in Model.TemplateNodes.Select(node => new TelephoneTemplateNodeXmlSerializer(node)))
                {
                    el.Add(nodeEl.BuildXml());
                }
            }
            return el;
        }

        public override void LoadXml(XElement el)
        {
            // ReadInt yields a nullable result; when it is null nothing is assigned and the
            // model's current ID stays.
            var id = XmlWriterExtensions.ReadInt(el, "id");
            if (id != null)
            {
                Model.ID = id.Value;
            }

            // Every attribute read below follows the same pattern: absent means the property is
            // left alone, present (even with empty text) means it is overwritten with the raw
            // attribute text.
            var desc = el.Attribute("desc");
            if (desc != null)
            {
                Model.Description = desc.Value;
            }

            var take = el.Attribute("take");
            if (take != null)
            {
                Model.Greeting = take.Value;
            }

            var entrytake = el.Attribute("zone_entry_take");
            if (entrytake != null)
            {
                Model.ZoneEntryPrompt = entrytake.Value;
            }

            var zoneGroupEntrytake = el.Attribute("zonegroup_entry_take");
            if (zoneGroupEntrytake != null)
            {
                Model.ZoneGroupEntryPrompt = zoneGroupEntrytake.Value;
            }

            var eventEntrytake = el.Attribute("event_entry_take");
            if (eventEntrytake != null)
            {
                Model.EventEntryPrompt = eventEntrytake.Value;
            }

            var accesscodeEntrytake = el.Attribute("accesscode_entry_take");
            if (accesscodeEntrytake != null)
            {
                Model.AccessCodeEntryPrompt = accesscodeEntrytake.Value;
            }

            var talk = el.Attribute("talk_take");
            if (talk != null)
            {
                Model.TalkPrompt = talk.Value;
            }

            var eventInitiated = el.Attribute("event_initiated_take");
            if (eventInitiated != null)
            {
                Model.EventInitiatedPrompt = eventInitiated.Value;
            }

            var goodbye = el.Attribute("goodbye_prompt");
            if (goodbye != null)
            {
                Model.GoodbyePrompt = goodbye.Value;
            }

            var invalidEntry = el.Attribute("invalid_entry_prompt");
            if (invalidEntry != null)
            {
                Model.InvalidEntryPrompt = invalidEntry.Value;
            }

            var incorrectPassword = el.Attribute("incorrect_password_prompt");
            if (incorrectPassword != null)
            {
                Model.IncorrectPasswordPrompt = incorrectPassword.Value;
            }

            var waitingOnHost = el.Attribute("waiting_on_host_prompt");
            if (waitingOnHost != null)
            {
                Model.WaitingOnHostPrompt = waitingOnHost.Value;
            }

            var cantStart = el.Attribute("cannot_start_announcement_prompt");
            if (cantStart != null)
            {
                Model.CannotStartAnnouncementPrompt = cantStart.Value;
            }

            var errorOccurredPrompt = el.Attribute("error_occurred_prompt");
            if (errorOccurredPrompt != null)
            {
                Model.ErrorOccurredPrompt = errorOccurredPrompt.Value;
            }

            // Read through ReadBool like id, so a null result leaves ImmediateEntry unchanged; its
            // place among the reads does not matter because each assignment is independent of the
            // others.
            var immediateEntry = XmlWriterExtensions.ReadBool(el, "immediate_entry");
            if (immediateEntry != null)
            {
                Model.ImmediateEntry = immediateEntry.Value;
            }

            var passwordEntry = el.Attribute("password_entry_prompt");
            if (passwordEntry != null)
            {
                Model.PasswordEntryPrompt = passwordEntry.Value;
            }

            // Nodes are gathered in document order into a fresh list before the model is touched,
            // so a failure partway through leaves TemplateNodes as it was.
            var nodes = new List<TelephoneTemplateNode>();
            foreach (var telephoneTemplateNode in el.Elements("template_node"))
            {
                var node = new TelephoneTemplateNode();
                // The node starts empty and is filled in place by its serializer, the same
                // fill-an-existing-model pattern this class follows.
                new TelephoneTemplateNodeXmlSerializer(node).LoadXml(telephoneTemplateNode);

                nodes.Add(node);
            }

            // With no template_node children the existing TemplateNodes are kept, so an element
            // without nodes does not clear a list already on the model; when nodes are found, the
            // list is replaced, not merged.
            if (nodes.Count > 0)
            {
                Model.TemplateNodes = nodes;
            }
        }
    }
}
