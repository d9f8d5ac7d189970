/*
 * Converts one node of a telephone template tree, and recursively all its descendants, to and from
 * a template_node element. Children live in a nested nodes element. A new serializer of this same
 * type handles each child, so loading and building both walk the whole subtree depth first.
 */
using Evvofen.ObvoRa.Model;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class TelephoneTemplateNodeXmlSerializer : ObvoRaXmlSerializer<TelephoneTemplateNode>
    {
        public override void LoadXml(XElement el)
        {
            // The key is read as unsigned and cast to ushort. In the default unchecked context a
            // value above 65535 keeps only its low 16 bits, so 65537 becomes 1.
            var keyPressAttr = el.ReadUint("key");

            if (keyPressAttr.HasValue)
                Model.KeyPress = (ushort)keyPressAttr.Value;

            var descrAttr = el.Attribute("desc");

            if (descrAttr != null)
                Model.Description = descrAttr.Value;

            var takeAttr = el.Attribute("take");

            if (takeAttr != null)
                Model.Take = takeAttr.Value;

            var actionidAttr = el.ReadInt("actionid");

            if (actionidAttr.HasValue)
                Model.ActionID = actionidAttr;

            var promptAttr = el.ReadBool("prompt_for_zg");

            if (promptAttr.HasValue)
                Model.PromptForZoneGroup = promptAttr.Value;

            promptAttr = el.ReadBool("prompt_for_event");

            if (promptAttr.HasValue)
                Model.PromptForEvent = promptAttr.Value;

            promptAttr = el.ReadBool("prompt_for_zone");

            if (promptAttr.HasValue)
                Model.PromptForZone = promptAttr.Value;

            promptAttr = el.ReadBool("prompt_for_accesscode");

            if (promptAttr.HasValue)
                Model.PromptForAccessCode = promptAttr.Value;

            // PromptId and EntryCodeRange are assigned without a presence check, so a missing
            // attribute replaces an earlier value. The string cast yields null when ec is absent.
            Model.PromptId = el.ReadInt("prompt_id");

            Model.EntryCodeRange = (string)el.Attribute("ec");

            var nodesEl = el.Element("nodes");

            if (nodesEl != null)
            {
                var nodes = new List<TelephoneTemplateNode>();

                // Every child element counts as a node, whatever its name, and each gets a fresh
                // model and serializer. The collected list replaces TemplateNodes only when a
                // nodes element exists, so an empty nodes element yields an empty list.
                foreach (var node in nodesEl.Elements() )
                {
                    var telNode = new TelephoneTemplateNode();
                    var serializer = new TelephoneTemplateNodeXmlSerializer(telNode);
                    serializer.LoadXml(node);
                    nodes.Add(telNode);
                }

                Model.TemplateNodes = nodes;
            }
        }

        public override XElement BuildXml()
        {
            var xml = new XElement("template_node");

            if (Model.KeyPress.HasValue)
                xml.Add(new XAttribute("key", Model.KeyPress.ToString()));

            if (Model.Description != null)
                xml.Add(new XAttribute("desc", Model.Description ?? string.Empty));

            // enabled is always written as true, and LoadXml never reads it.
            xml.Add(new XAttribute("enabled", true));

            // The entry code range and the four prompt flags are written only for nodes with an
            // action id. A null range is written as an empty string, so it loads back as "" rather
            // than null. XAttribute formats these booleans as lowercase "true" or "false".
            if (Model.ActionID.HasValue)
            {
                xml.Add(new XAttribute("ec", Model.EntryCodeRange ?? string.Empty));
                xml.Add(new XAttribute("actionid", Model.ActionID.ToString() ));
                xml.Add(new XAttribute("prompt_for_zg", Model.PromptForZoneGroup));
                xml.Add(new XAttribute("prompt_for_event", Model.PromptForEvent));
                xml.Add(new XAttribute("prompt_for_zone", Model.PromptForZone));
                xml.Add(new XAttribute("prompt_for_accesscode", Model.PromptForAccessCode));
            }

            if (Model.PromptId.HasValue)
                xml.Add(new XAttribute("prompt_id", Model.PromptId ));

            if (Model.Take != null)
                xml.Add(new XAttribute("take", Model.Take));

            // A null list writes no nodes element, while an empty list writes an empty one.
            // LoadXml keeps that difference, giving an unchanged TemplateNodes or an empty list.
            if (Model.TemplateNodes != null)
            {
                var nodeEl = new XElement("nodes");

                foreach (var node in Model.TemplateNodes)
                {
                    var serializer = new TelephoneTemplateNodeXmlSerializer(node);
                    nodeEl.Add(serializer.BuildXml());
                }

                xml.Add(nodeEl);
            }

            return xml;
        }

        public TelephoneTemplateNodeXmlSerializer(TelephoneTemplateNode model) : base(model)
        {
        }
    }
}
