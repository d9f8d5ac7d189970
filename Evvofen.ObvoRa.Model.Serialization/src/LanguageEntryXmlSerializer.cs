/*
 * Converts a LanguageEntry to and from a "Language" element. Desc and LangCode are optional
 * strings, and EVVOFEN_Code and pdrp_enabled are always written. Unlike the tolerant reads
 * elsewhere, the code and flag are parsed strictly.
 */
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class LanguageEntryXmlSerializer : ObvoRaXmlSerializer<LanguageEntry>
    {
        public override void LoadXml(XElement el)
        {
            // Desc and LangCode are assigned only when present, so missing attributes keep earlier
            // values.
            var lang = el.Attribute("Desc");

            if(lang != null)
            {
                Model.Description = lang.Value;
            }

            var langCode = el.Attribute("LangCode");

            if (langCode != null)
            {
                Model.LanguageCode = langCode.Value;
            }

            // A non-integer EVVOFEN_Code makes int.Parse throw, so this value is not read
            // tolerantly.
            var evvofenCode = el.Attribute("EVVOFEN_Code");

            if(evvofenCode != null)
            {
                Model.EVVOFENCode = int.Parse(evvofenCode.Value);
            }

            // The flag is reset to false first, so a missing pdrp_enabled means false rather than
            // the previous value. bool.Parse ignores case but throws on anything other than true
            // or false.
            Model.PDRPEnabled = false;
            var pdrpEnabled = el.Attribute("pdrp_enabled");

            if(pdrpEnabled != null)
            {
                Model.PDRPEnabled = bool.Parse(pdrpEnabled.Value);
            }
        }

        public override XElement BuildXml()
        {
            var root = new XElement("Language");
            if (Model.Description != null) root.Add(new XAttribute("Desc", Model.Description));
            if (Model.LanguageCode != null) root.Add(new XAttribute("LangCode", Model.LanguageCode));
            root.Add(new XAttribute("EVVOFEN_Code", Model.EVVOFENCode));
            // XAttribute writes a bool as "true" or "false", which bool.Parse reads back.
            root.Add(new XAttribute("pdrp_enabled", Model.PDRPEnabled));
            return root;
        }

        public LanguageEntryXmlSerializer(LanguageEntry model) : base(model)
        {
        }
    }
}
