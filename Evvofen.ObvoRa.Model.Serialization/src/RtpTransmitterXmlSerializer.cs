/*
 * Maps an RtpTransmitter to an RTPtx element with ID, AudioIP and AudioPort attributes, filling
 * the model given to the constructor.
 */
using System;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class RtpTransmitterXmlSerializer : ObvoRaXmlSerializer<RtpTransmitter>
    {
        #region Build and Load Xml

        public override void LoadXml(XElement el)
        {
            // Any element not named exactly RTPtx is rejected with an ArgumentException before the
            // model is touched.
            if (el.Name != "RTPtx")
            {
                throw new ArgumentException("ipAddress must not be null", nameof(el));
            }

            // ID is always overwritten: a missing or valueless ID attribute sets it to 0, unlike
            // AudioIP and AudioPort, which keep their previous values.
            Model.ID = el.ReadInt("ID").GetValueOrDefault();

            var audioIPAtt = el.Attribute("AudioIP");
            if(audioIPAtt != null)
            {
                Model.AudioIP = audioIPAtt.Value;
            }
            var audioPort = el.ReadInt("AudioPort");
            if (audioPort.HasValue)
            {
                Model.AudioPort = audioPort;
            }

        }


        public override XElement BuildXml()
        {
            var el = new XElement("RTPtx");
            el.Add(new XAttribute("ID", Model.ID));
            // A blank or whitespace AudioIP is left out, whereas ID is written even when it is 0.
            if (!string.IsNullOrWhiteSpace(Model.AudioIP))
            {
                el.Add(new XAttribute("AudioIP", Model.AudioIP));
            }
            if (Model.AudioPort.HasValue)
            {
                el.Add(new XAttribute("AudioPort", Model.AudioPort));
            }
            return el;
        }

        #endregion

        #region Constructors
        public RtpTransmitterXmlSerializer(RtpTransmitter model)
            : base(model)
        {
 
        }
        #endregion
    }
}
