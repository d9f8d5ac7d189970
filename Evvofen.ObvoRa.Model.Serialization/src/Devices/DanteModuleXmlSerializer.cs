/*
 * Converts a Dante sub-unit to and from a DanteModule XML element. BuildXml writes the network
 * settings as attributes, then appends one child element per receiver and transmitter, handing
 * each to DanteReceiverXmlSerializer or DanteTransmitterXmlSerializer. LoadXml reverses this on
 * the same Model: it replaces the network information and fills the receiver and transmitter lists
 * from the child elements. Attribute names must match between the two methods for a round trip to
 * work.
 */
using Evvofen.ObvoRa.Model.Devices;
using System;
using System.Linq;
using System.Xml.Linq;


namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
    public class DanteModuleXmlSerializer : ObvoRaXmlSerializer<SubUnit>
    {
        public override XElement BuildXml()
        {
            var xml = new XElement("DanteModule");
            xml.Add(new XAttribute("Type", "dante"));
            // Each network attribute is written only when its value is present, so a null Network
            // produces an element carrying just the Type attribute.
            if(this.Model.Network?.IpAddress != null)
                xml.Add(new XAttribute("Ip", this.Model.Network.IpAddress));
            if (this.Model.Network?.Name != null)
                xml.Add(new XAttribute("Name", this.Model.Network.Name));
            if (this.Model.Network?.MacAddress != null)
                xml.Add(new XAttribute("Mac", this.Model.Network.MacAddress));
            if (this.Model.Network?.SubnetMask != null)
                xml.Add(new XAttribute("Subnet", this.Model.Network.SubnetMask));
            if (this.Model.Network?.Gateway != null)
                xml.Add(new XAttribute("Gateway", this.Model.Network.Gateway));
            if (this.Model.Network?.IsDynamicIp != null)
                xml.Add(new XAttribute("IsDynamicIp", this.Model.Network.IsDynamicIp));

            // A null or empty list writes no children. LoadXml selects children by name, so
            // writing receivers before transmitters is not needed on read.
            if (this.Model.Receivers?.Any() == true)
            {
                var rx_xmls = this.Model.Receivers.Select(rx => new DanteReceiverXmlSerializer(rx));
                foreach(var rx_xml in rx_xmls)
                {
                    xml.Add(rx_xml.BuildXml());
                }
            }
            if (this.Model.Transmitters?.Any() == true)
            {
                var tx_xmls = this.Model.Transmitters.Select(tx => new DanteTransmitterXmlSerializer(tx));
                foreach (var tx_xml in tx_xmls)
                {
                    xml.Add(tx_xml.BuildXml());
                }
            }
            return xml;
        }

        public override void LoadXml(XElement el)
        {
            if(el.Name != "DanteModule")
                throw new ArgumentException("Incorrect node name", nameof(el));

            var ip_attr = el.Attribute("Ip");
            var name_attr = el.Attribute("Name");
            var mac_attr = el.Attribute("Mac");
            var subnet_attr = el.Attribute("Subnet");
            var gateway_attr = el.Attribute("Gateway");
            var dhcp_attr = el.ReadBool("IsDynamicIp");

            // The Type attribute is never read back; the sub-unit type is set to dante whatever
            // the element holds.
            Model.SubUnitType = "dante";
            // Network is always replaced by a new object, so missing attributes become null
            // properties. IsDynamicIp falls back to false when ReadBool gives no value.
            Model.Network = new NetworkInformation
            {
                IpAddress = ip_attr?.Value,
                Name = name_attr?.Value,
                MacAddress = mac_attr?.Value,
                SubnetMask = subnet_attr?.Value,
                Gateway = gateway_attr?.Value,
                IsDynamicIp = dhcp_attr.GetValueOrDefault()
            };

            #region Receivers
            var receivers = new System.Collections.Generic.List<DanteReceiver>();
            // Only direct Receiver children are read. An exception from a child's LoadXml
            // propagates with SubUnitType and Network already assigned.
            foreach (var rx_el in el.Elements("Receiver"))
            {
                var rx = new DanteReceiver();
                var rx_s = new DanteReceiverXmlSerializer(rx);
                rx_s.LoadXml(rx_el);
                receivers.Add(rx);
            }
            // With no Receiver children, the existing Receivers value is left as it was rather
            // than set to an empty list.
            if (receivers.Count > 0)
                Model.Receivers = receivers;
            #endregion

            #region Transmitters
            var transmitters = new System.Collections.Generic.List<DanteTransmitter>();
            foreach (var tx_el in el.Elements("Transmitter"))
            {
                var tx = new DanteTransmitter();
                var tx_s = new DanteTransmitterXmlSerializer(tx);
                tx_s.LoadXml(tx_el);
                transmitters.Add(tx);
            }
            // No Transmitter children likewise leaves Model.Transmitters unchanged.
            if (transmitters.Count > 0)
                Model.Transmitters = transmitters;
            #endregion
        }

        public DanteModuleXmlSerializer(SubUnit model) : base(model) { }
    }
}
