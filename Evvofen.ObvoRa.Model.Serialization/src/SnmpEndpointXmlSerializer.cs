/*
 * Writes an SnmpEndpoint as an endpoint element with optional ip, port and community attributes,
 * and reads those attributes back into the same model.
 */
using Evvofen.ObvoRa.Model;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class SnmpEndpointXmlSerializer : ObvoRaXmlSerializer<SnmpEndpoint>
    {
        public override XElement BuildXml()
        {
            var el = new XElement("endpoint");

            if (Model.IP != null)
                el.Add(new XAttribute("ip", Model.IP));

            if (Model.Port.HasValue)
                el.Add(new XAttribute("port", Model.Port.ToString()));

            if (Model.Community != null)
                el.Add(new XAttribute("community", Model.Community));

            return el;
        }

        /// <summary>
        /// A null element is accepted and leaves the model unchanged. Each attribute is applied
        /// only when present.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            if (el != null)
            {
                var ipAttr = el.Attribute("ip");

                if(ipAttr != null)
                    Model.IP = ipAttr.Value;

                var portAttr = el.Attribute("port");

                // int.Parse throws on a port that is not an integer, such as "161x", rather than
                // skipping it.
                if (portAttr != null)
                    Model.Port = int.Parse(portAttr.Value);

                var communitAttr = el.Attribute("community");

                if (communitAttr != null)
                    Model.Community = communitAttr.Value;
            }
        }

        public SnmpEndpointXmlSerializer(SnmpEndpoint model) : base(model)
        {
        }
    }
}
