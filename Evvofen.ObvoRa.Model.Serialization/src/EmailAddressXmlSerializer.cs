/*
 * Maps an EmailAddress to a "phone_number" element that holds it in an "email" attribute, and
 * back. A blank address is written as an empty element, and loading that element leaves Address
 * unchanged.
 */
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class EmailAddressXmlSerializer : ObvoRaXmlSerializer<EmailAddress>
	{
		public EmailAddressXmlSerializer(EmailAddress model) : base(model)
		{ }

		public override XElement BuildXml()
		{
			XElement element = new XElement("phone_number");

			if( !String.IsNullOrWhiteSpace(Model.Address) )
				element.Add( new XAttribute("email", Model.Address) );

			return element;
		}

		public override void LoadXml(XElement el)
		{
			XAttribute attr = el.Attribute("email");
			if( attr != null )
				Model.Address = attr.Value;
		}
	}
}
