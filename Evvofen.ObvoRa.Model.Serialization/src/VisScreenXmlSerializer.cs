/*
 * Writes a VisScreen model as a VisScreen element and reads one back. Position, size and the
 * optional sign, zone and display IDs go on the root as attributes. Each message is built by
 * VisScreenMessageXmlSerializer and spliced in as a child element. Each alert image mapping
 * becomes an AlertImageEntry child. LoadXml walks the same children, hands messages back to
 * VisScreenMessageXmlSerializer and rebuilds both alert image dictionaries, keyed by category.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class VisScreenXmlSerializer : ObvoRaXmlSerializer<VisScreen>
    {
        public override XElement BuildXml()
        {
            var sw = new StringWriter();
            var xtw = XmlWriter.Create(sw);

            xtw.WriteStartElement("VisScreen");

            // An ID with no value is left off entirely, and LoadXml reads a missing attribute back
            // as null.
            if (Model.SignID != null)
            {
                xtw.WriteAttributeString("SignID", Model.SignID.ToString());
            }

            if (Model.ZoneID != null)
            {
                xtw.WriteAttributeString("ZoneID", Model.ZoneID.ToString());
            }

            if (Model.DisplayID != null)
            {
                xtw.WriteAttributeString("DisplayID", Model.DisplayID.ToString());
            }

            xtw.WriteAttributeString("Top", Model.Top.ToString());
            xtw.WriteAttributeString("Left", Model.Left.ToString());
            xtw.WriteAttributeString("Width", Model.Width.ToString());
            xtw.WriteAttributeString("Height", Model.Height.ToString());

            if (Model.Messages != null)
            {
                foreach (var msg in Model.Messages)
                {
                    // The child serializer returns a parsed element, and WriteRaw inserts its text
                    // as it is, so malformed child text only surfaces when the combined string is
                    // parsed at the end.
                    var ap = new VisScreenMessageXmlSerializer(msg);
                    xtw.WriteRaw(ap.BuildXml().ToString());
                }
            }

            if (Model.AlertImageCategoryToImageID != null)
            {
                foreach (var catId in Model.AlertImageCategoryToImageID.Keys)
                {
                    // Each category key yields one entry with its image ID. The image path is
                    // added only when the URI dictionary holds the same key.
                    xtw.WriteStartElement("AlertImageEntry");
                    xtw.WriteAttributeString("CategoryID", catId.ToString(CultureInfo.InvariantCulture));
                    xtw.WriteAttributeString("ImageID", Model.AlertImageCategoryToImageID[catId].ToString());
                    if (Model.AlertImageCategoryToImageUri.ContainsKey(catId))
                    {
                        xtw.WriteAttributeString("ImagePath", Model.AlertImageCategoryToImageUri[catId]);
                    }

                    xtw.WriteEndElement();
                }
            }

            xtw.WriteEndElement(); // </VisScreen>
            xtw.Close();
            sw.Close();

            return XElement.Parse(sw.ToString());
        }

        public override void LoadXml(XElement el)
        {
            // These three IDs are overwritten even when the attribute is missing or not an
            // integer, and then become null. The geometry values below keep their existing value
            // in that case.
            Model.SignID = el.ReadInt("SignID");
            Model.ZoneID = el.ReadInt("ZoneID");
            Model.DisplayID = el.ReadInt("DisplayID");

            var nTop = el.ReadInt("Top");
            if (nTop != null)
            {
                Model.Top = nTop.Value;
            }

            var nLeft = el.ReadInt("Left");
            if (nLeft != null)
            {
                Model.Left = nLeft.Value;
            }

            var nWidth = el.ReadInt("Width");
            if (nWidth != null)
            {
                Model.Width = nWidth.Value;
            }

            var nHeight = el.ReadInt("Height");
            if (nHeight != null)
            {
                Model.Height = nHeight.Value;
            }

            // Messages are replaced only when at least one VisScreenMessage child exists, so an
            // element with none leaves the model's list as it was.
            var xMessages = new List<VisScreenMessage>();
            foreach (var msg in el.Elements("VisScreenMessage"))
            {
                var o = new VisScreenMessage();
                var s = new VisScreenMessageXmlSerializer(o);
                s.LoadXml(msg);
                xMessages.Add(o);
            }

            if (xMessages.Count > 0)
            {
                Model.Messages = xMessages;
            }

            // An entry is kept only when both CategoryID and ImageID parse as int, so an entry
            // whose ImageID is missing is dropped rather than mapped to 0.
            var xAlertImageEntries = el.Elements("AlertImageEntry").ToList();
            // Parse all ints and don't continue if the values are not parseable
            xAlertImageEntries = xAlertImageEntries.Where(a =>
                int.TryParse(a.Attribute("CategoryID")?.Value ?? "", out var _) && int.TryParse(a.Attribute("ImageID")?.Value ?? "", out _)
            ).ToList();

            // Both dictionaries are built from the same filtered list, so they share their keys. A
            // repeated CategoryID makes ToDictionary throw, and an entry without ImagePath maps to
            // null in the URI dictionary.
            if (xAlertImageEntries.Count > 0)
            {
                // Create Priority/Image having been loaded
                Model.AlertImageCategoryToImageID = xAlertImageEntries.ToDictionary(imgEl => (int)imgEl.Attribute("CategoryID"), imgEl => ((int?)imgEl.Attribute("ImageID")).GetValueOrDefault());
                Model.AlertImageCategoryToImageUri = xAlertImageEntries.ToDictionary(imgEl => (int)imgEl.Attribute("CategoryID"), imgEl => (string)imgEl.Attribute("ImagePath"));
            }
        }

        public VisScreenXmlSerializer(VisScreen model) : base(model)
        {
        }
    }
}
