/*
 * Converts an EmailList to an "sms_list" element. The element has id and Desc attributes, child
 * elements that each keep one setting in a "value" attribute, and a "phone_numbers" child with one
 * EmailAddressXmlSerializer element per address. BuildXml skips blank SMTP strings and ports that
 * are not positive. LoadXml resets every SMTP setting, setting port to 0 and strings to null when
 * their child is missing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class EmailListXmlSerializer : ObvoRaXmlSerializer<EmailList>
	{
		public override XElement BuildXml()
		{
			XElement el = new XElement("sms_list");

			el.Add(new XAttribute("id", Model.ID));

			if (Model.Description != null)
				el.Add(new XAttribute("Desc", Model.Description));

			XElement node = new XElement("NotifyOnFaults");
			// NotifyOnFault is always written, as "True" or "False", which bool.TryParse accepts
			// on load.
			node.Add(new XAttribute("value", Model.NotifyOnFault.ToString()));
			el.Add(node);

			if (!string.IsNullOrWhiteSpace(Model.SmtpServer))
			{
				var __node = new XElement("SMTP_Server");
				__node.Add(new XAttribute("value", Model.SmtpServer));
				el.Add(__node);
			}
			if (!string.IsNullOrWhiteSpace(Model.FromEmailAddress))
			{
				var __node = new XElement("email_address");
				__node.Add(new XAttribute("value", Model.FromEmailAddress));
				el.Add(__node);
			}
			if (!string.IsNullOrWhiteSpace(Model.SmtpUserName))
			{
				var __node = new XElement("user_name");
				__node.Add(new XAttribute("value", Model.SmtpUserName));
				el.Add(__node);
			}
			if (!string.IsNullOrWhiteSpace(Model.SmtpPassword))
			{
				var __node = new XElement("password");
				__node.Add(new XAttribute("value", Model.SmtpPassword));
				el.Add(__node);
			}
			if( Model.SmtpPort > 0 )
			{
				var __node = new XElement("SMTP_Port");
				__node.Add(new XAttribute("value", Model.SmtpPort.ToString()));
				el.Add(__node);
			}

			if( Model.EmailAddresses != null )
			{
				var addresses = new XElement("phone_numbers");
				foreach( var emailAddress in Model.EmailAddresses )
				{
					var serializer = new EmailAddressXmlSerializer(emailAddress);
					addresses.Add(serializer.BuildXml());
				}

				el.Add(addresses);
			}

			return el;
		}
		public override void LoadXml(XElement el)
		{
			// If ReadInt returns null for a missing or unreadable id, ID becomes 0 instead of
			// keeping its old value.
			Model.ID = el.ReadInt("id") ?? 0;

			if (el.Attribute("Desc") != null)
				Model.Description = (string)el.Attribute("Desc");

			if (el.Element("NotifyOnFaults") is XElement)
			{
				// If the value attribute is missing or not a boolean, TryParse fails and
				// NotifyOnFault keeps its previous value.
				if (bool.TryParse(el.ReadValueString("NotifyOnFaults", "value")?.Value ?? string.Empty, out var notifyOnFault))
				{
					Model.NotifyOnFault = notifyOnFault;
				}
			}

			XElement node = el.Element("phone_numbers");
			if( node != null )
			{
				var emailAddresses = new List<EmailAddress>();
				foreach( var numberElement in node.Elements("phone_number") )
				{
					var emailAddress = new EmailAddress();
					var serializer = new EmailAddressXmlSerializer(emailAddress);
					serializer.LoadXml(numberElement);

					emailAddresses.Add(emailAddress);
				}
				// The list is replaced only when phone_numbers exists. An empty phone_numbers
				// element gives an empty list, and children not named phone_number are skipped.
				Model.EmailAddresses = emailAddresses;
			}


			Model.SmtpPassword = (string)el.Element("password")?.Attribute("value");
			// A missing element or attribute gives 0, but the int? cast throws FormatException if
			// the value is not an integer.
			Model.SmtpPort = (int?)el.Element("SMTP_Port")?.Attribute("value") ?? 0;
			Model.SmtpUserName = (string)el.Element("user_name")?.Attribute("value");
			Model.FromEmailAddress = (string)el.Element("email_address")?.Attribute("value");
			Model.SmtpServer = (string)el.Element("SMTP_Server")?.Attribute("value");
		}

		public EmailListXmlSerializer(EmailList model) : base(model)
		{ }

	}
}
