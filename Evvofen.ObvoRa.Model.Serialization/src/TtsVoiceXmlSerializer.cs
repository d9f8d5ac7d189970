/*
 * Maps a TtsVoice to a voice element with one child element per setting, and reads it back.
 * BuildXml leaves out any setting that is null, and the language code also when it is blank.
 * LoadXml assigns every property, so a missing child sets that property to null rather than
 * keeping the old value.
 */
using Evvofen.ObvoRa.Types;
using System;
using System.Xml.Linq;
namespace Evvofen.ObvoRa.Model.Serialization
{
    public class TtsVoiceXmlSerializer : ObvoRaXmlSerializer<TtsVoice>
    {
        public override XElement BuildXml()
        {
            XElement el = new XElement("voice");

            if (Model.Name != null)
            {
                el.Add(new XElement("name", Model.Name));
            }

            if (!String.IsNullOrWhiteSpace(Model.LanguageCode))
            {
                el.Add(new XElement("language", Model.LanguageCode));
            }

            // The enum is written as its ToString text, which LoadXml parses back through
            // Enum.Parse.
            if (Model.Gender != null)
            {
                el.Add(new XElement("gender", Model.Gender.ToString()));
            }

            if (Model.Volume != null)
            {
                el.Add(new XElement("volume", Model.Volume.ToString()));
            }

            if (Model.SampleRate != null)
            {
                el.Add(new XElement("sample_rate", Model.SampleRate.ToString()));
            }

            if (Model.Speed != null)
            {
                el.Add(new XElement("speed", Model.Speed.ToString()));
            }

            if (Model.BitRate != null)
            {
                el.Add(new XElement("bit_rate", Model.BitRate.ToString()));
            }
            return el;
        }

        public override void LoadXml(XElement el)
        {
            Model.Name = (string)el.Element("name");
            Model.LanguageCode = (string)el.Element("language");
            if (el.Element("gender") != null)
            {
                // Parsing ignores case; text that is neither a Genders member name nor a number
                // makes Enum.Parse throw.
                Model.Gender = (Genders)Enum.Parse(typeof(Genders), (string)el.Element("gender"), true);
            }
            else
            {
                Model.Gender = null;
            }
            // An explicit cast of a missing element yields null, while text present but not a
            // valid integer throws a FormatException.
            Model.Volume = (int?)el.Element("volume");
            Model.SampleRate = (int?)el.Element("sample_rate");
            Model.Speed = (int?)el.Element("speed");
            Model.BitRate = (int?)el.Element("bit_rate");
        }

        public TtsVoiceXmlSerializer(TtsVoice model) : base(model)
        {
        }
    }
}
