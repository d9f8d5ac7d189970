/*
 * Maps an AudioBusEntry to a "BusEntry" element with description, instance and value attributes,
 * and back. On load, a missing instance becomes 0 and a missing value makes BusNumber null. Text
 * that is not a valid uint makes the explicit casts throw.
 */
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class BusEntryXmlSerializer : ObvoRaXmlSerializer<AudioBusEntry>
	{
		public BusEntryXmlSerializer(AudioBusEntry model) : base(model)
		{ }

		public override XElement BuildXml()
		{
			XElement element = new XElement("BusEntry");

			if( Model.Description != null )
				element.Add(new XAttribute("description", Model.Description));

			element.Add(new XAttribute("instance", Model.InputOutputNumber));
			
			if( Model.BusNumber.HasValue )
				element.Add(new XAttribute("value", Model.BusNumber));

			return element;
		}

		public override void LoadXml(XElement el)
		{
			Model.Description = (string)el.Attribute("description");
			Model.InputOutputNumber = (uint)(el.Attribute("instance") ?? new XAttribute("instance", "0"));
			Model.BusNumber = (uint?)el.Attribute("value");
		}
	}
}
