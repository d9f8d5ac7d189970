/*
 * Converts an IntercomButtonAction to and from a "ButtonAction" element. The instance and value
 * attributes are always written. The remaining attributes depend on the action type: announcement
 * and message-request actions, dial actions, start-event actions, and global-action toggles each
 * write their own set. Values that do not belong to the current type are not written, so a round
 * trip drops them.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class IntercomButtonActionXmlSerializer : ObvoRaXmlSerializer<IntercomButtonAction>
    {
        public override void LoadXml(XElement el)
        {
            // A missing or unreadable instance becomes 0.
            Model.ButtonNumber = el.ReadInt("instance").GetValueOrDefault();

            // A missing attribute passes null, which fails the parse, so ActionType keeps its
            // previous value. Matching is case-sensitive because no ignore-case flag is passed.
            if (System.Enum.TryParse((string)el.Attribute("value"), out IntercomButtonActionType val))
            {
                Model.ActionType = val;
            }

            // ActiveState follows the same rule: an unknown or missing value leaves it unchanged.
            if (System.Enum.TryParse((string)el.Attribute("activeState"), out LogicStates val2)) Model.ActiveState = val2;
            Model.NumbersToDial = (string)el.Attribute("extensions");
            // These nullable values are assigned directly, so an absent attribute clears them to
            // null.
            Model.EventIDToStart = el.ReadInt("eventID");
            Model.IntercomRequestAcknowledgementToneID = el.ReadInt("acknowledgementTone");
            Model.IntercomAnnouncementClassID = el.ReadInt("acknowledgementToneAnncID");
            Model.GlobalActionID = el.ReadInt("globalActionID");
        }

        public override XElement BuildXml()
        {
            StringWriter sw = new StringWriter();
            // The element is written through an XmlWriter into a string and parsed back. The
            // writer must be closed before the string is read, or the output may be incomplete.
            XmlWriter xw = XmlWriter.Create(sw);

            xw.WriteStartElement("ButtonAction");
            xw.WriteAttributeString("instance", Model.ButtonNumber.ToString());
            xw.WriteAttributeString("value", Model.ActionType.ToString());

            if (Model.ActionType == IntercomButtonActionType.IntercomAnnouncement ||
                Model.ActionType == IntercomButtonActionType.IntercomMsgRequest)
            {
                if (Model.IntercomRequestAcknowledgementToneID != null)
                    xw.WriteAttributeString("acknowledgementTone", Model.IntercomRequestAcknowledgementToneID.ToString());

                if (Model.IntercomAnnouncementClassID != null)
                    xw.WriteAttributeString("acknowledgementToneAnncID", Model.IntercomAnnouncementClassID.ToString());
            }

            if (Model.ActionType == IntercomButtonActionType.DialNumber)
            {
                // extensions is always written for dial actions, as an empty string when no
                // numbers are set.
                xw.WriteAttributeString("extensions", Model.NumbersToDial ?? string.Empty);

                if (Model.IntercomAnnouncementClassID != null)
                    xw.WriteAttributeString("anncID", Model.IntercomAnnouncementClassID.ToString());

                if (Model.IntercomRequestAcknowledgementToneID != null)
                    xw.WriteAttributeString("acknowledgementTone", Model.IntercomRequestAcknowledgementToneID.ToString());

                if (Model.IntercomAnnouncementClassID != null)
                    xw.WriteAttributeString("acknowledgementToneAnncID", Model.IntercomAnnouncementClassID.ToString());
            }

            if (Model.ActionType == IntercomButtonActionType.StartEvent)
            {
                if (Model.EventIDToStart != null)
                    xw.WriteAttributeString("eventID", Model.EventIDToStart.ToString());

                if (Model.IntercomRequestAcknowledgementToneID != null)
                    xw.WriteAttributeString("acknowledgementTone", Model.IntercomRequestAcknowledgementToneID.ToString());

                if (Model.IntercomAnnouncementClassID != null)
                    xw.WriteAttributeString("acknowledgementToneAnncID", Model.IntercomAnnouncementClassID.ToString());
            }

            if (Model.ActionType == IntercomButtonActionType.ActivateDeactivateGlobalAction)
            {
                if (Model.GlobalActionID != null)
                    xw.WriteAttributeString("globalActionID", Model.GlobalActionID.ToString());

                // activeState is written only for this action type. For other types, a value that
                // was loaded is not written out again.
                if (Model.ActiveState != null)
                    xw.WriteAttributeString("activeState", Model.ActiveState.ToString());
            }

            xw.WriteEndElement();
            xw.Close();
            sw.Close();

            return XElement.Parse(sw.ToString());
        }

        public IntercomButtonActionXmlSerializer(IntercomButtonAction model) : base(model)
        {
        }
    }
}
