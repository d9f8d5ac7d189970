/*
 * Writes a MicPassword as a Password element with an id attribute and one child element per field,
 * and reads such an element back into the model given to the constructor. Most children carry an
 * instance attribute fixed at 1 and a value attribute; TemplateID, TemplateID550 and
 * PhoneTemplateID carry only value, and PhoneNumbers nests one PhoneNumber per entry. LoadXml
 * reads only the value attributes and ignores instance. Fields whose element is missing or yields
 * no value keep what the model already held, so loading merges into an existing object.
 */
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
	/// <summary>
	/// Xml serializer for <see cref="MicPassword"/> model.
	/// </summary>
	/// <seealso cref="ObvoRaXmlSerializer{T}" />
	public class MicPasswordXmlSerializer : ObvoRaXmlSerializer<MicPassword>
    {
        #region Constructors

        public MicPasswordXmlSerializer(MicPassword model)
        : base(model)
        {
        }

        #endregion

        #region Build and Load Xml

		/// <summary>
		/// Builds the XML element for the given password.
		/// </summary>
		/// <returns><see cref="XElement"/> for the password.</returns>
		public override XElement BuildXml()
        {
            // The root name is Password, while the password text itself goes in a lowercase
            // password child; XName comparison is case-sensitive, so the two never match each
            // other.
            var passwordElement = new XElement("Password");
            //ID attribute.
            var idAttribute = new XAttribute("id", Model.ID);
            passwordElement.Add(idAttribute); 
            #region Description element
            // Only a null description is skipped; an empty string still writes a Desc element with
            // an empty value.
            if (this.Model.Description != null)
            {
                var instanceDesc = new XElement("Desc");
                var descInstanceAttribute = new XAttribute("instance", 1);
                instanceDesc.Add(descInstanceAttribute);
                var descInstanceValueAttribute = new XAttribute("value", this.Model.Description);
                instanceDesc.Add(descInstanceValueAttribute);
                passwordElement.Add(instanceDesc);
            }
            #endregion

            
            #region Accept Phone Login element
            // AcceptPhoneLogin is written unconditionally, and XAttribute formats the boolean as
            // lowercase true or false.
            var instanceAcceptPhoneLogin = new XElement("AcceptPhoneLogin");
            var acceptPhoneLoginInstanceAttribute = new XAttribute("instance", 1);
            instanceAcceptPhoneLogin.Add(acceptPhoneLoginInstanceAttribute);
            var acceptPhoneLoginInstanceValueAttribute = new XAttribute("value", this.Model.AcceptPhoneLogin);
            instanceAcceptPhoneLogin.Add(acceptPhoneLoginInstanceValueAttribute);
            passwordElement.Add(instanceAcceptPhoneLogin);
            #endregion

            
            #region Password element
            // A null, empty or whitespace-only password writes no password element, so loading
            // such output leaves the target model's password untouched.
            if (!string.IsNullOrWhiteSpace(this.Model.Password))
            {
                var instancePassword = new XElement("password");
                var passwordInstanceAttribute = new XAttribute("instance", 1);
                instancePassword.Add(passwordInstanceAttribute);
                var passwordInstanceValueAttribute = new XAttribute("value", this.Model.Password);
                instancePassword.Add(passwordInstanceValueAttribute);
                passwordElement.Add(instancePassword);
            }
            #endregion

            #region CompanyID element
            // Written only when UserGroupID has a value; the XML name for this field is CompanyID.
            if (this.Model.UserGroupID.HasValue)
            {
                var instanceUserGroup = new XElement("CompanyID");
                var userGroupInstanceAttribute = new XAttribute("instance", 1);
                instanceUserGroup.Add(userGroupInstanceAttribute);
                var userGroupInstanceValueAttribute = new XAttribute("value", this.Model.UserGroupID);
                instanceUserGroup.Add(userGroupInstanceValueAttribute);
                passwordElement.Add(instanceUserGroup);
            }
            #endregion

            #region Phone Numbers
            if(this.Model.PhoneNumbers != null)
            {
                var phoneNumbersEl = new XElement("PhoneNumbers");
                foreach (var number in Model.PhoneNumbers)
                {
                    var phoneNumberEl = new XElement("PhoneNumber");
                    // Each number is trimmed on write, so a stored " 123 " appears as "123";
                    // LoadXml keeps the text exactly as read.
                    var numberAtt = new XAttribute("value", number.Trim());
                    phoneNumberEl.Add(numberAtt);
                    phoneNumbersEl.Add(phoneNumberEl);
                }
                passwordElement.Add(phoneNumbersEl);
            }
            #endregion

            #region Mic 528 Template ID
            // Each template ID is written only when set, as a value-only element.
            if (this.Model.Mic528TemplateID.HasValue)
            {
                var templateIdEl = new XElement("TemplateID");
                templateIdEl.Add(new XAttribute("value", this.Model.Mic528TemplateID));
                passwordElement.Add(templateIdEl);
            }

            #endregion

            #region Mic 550 Template ID
            if (this.Model.Mic550TemplateID.HasValue)
            {
                var templateIdEl = new XElement("TemplateID550");
                templateIdEl.Add(new XAttribute("value", this.Model.Mic550TemplateID));
                passwordElement.Add(templateIdEl);
            }
            #endregion

            #region Phone Template ID
            if (this.Model.PhoneTemplateID.HasValue)
            {
                var phoneIDEl = new XElement("PhoneTemplateID");
                phoneIDEl.Add(new XAttribute("value", this.Model.PhoneTemplateID));
                passwordElement.Add(phoneIDEl);
            } 
            #endregion

            return passwordElement;
        }

        /// <summary>
        /// Reads the id attribute through ReadInt, then each field from the matching descendant at
        /// any depth. SingleOrDefault throws InvalidOperationException when more than one
        /// descendant has the same name, so a duplicated element such as two Desc children stops
        /// the load part way, after earlier fields are already set.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            var id = el.ReadInt("id");
            if (id.HasValue)
            {
                this.Model.ID = id.Value;
            }

            var descAttr = el.Descendants().SingleOrDefault(d => d.Name == "Desc")?.Attribute("value");
            if (descAttr != null)
            {
                Model.Description = descAttr.Value;
            }

            var pwElAtt = el.Descendants().SingleOrDefault(d => d.Name == "password")?.Attribute("value");
            if (pwElAtt != null)
            {
                Model.Password = pwElAtt.Value;
            }

            // ReadBool is only reached when the element exists; otherwise the null-conditional
            // makes acceptPhoneLogin null and the model value stays as is.
            var acceptLoginEl = el.Descendants().SingleOrDefault(d => d.Name == "AcceptPhoneLogin");
            var acceptPhoneLogin = acceptLoginEl?.ReadBool("value");
            if (acceptPhoneLogin.HasValue)
            {
                this.Model.AcceptPhoneLogin = acceptPhoneLogin.Value;
            }
            
            var userGroupEl = el.Descendants().SingleOrDefault(d => d.Name == "CompanyID");
            var userGroup = userGroupEl?.ReadInt("value");
            if (userGroup.HasValue)
            {
                Model.UserGroupID = userGroup.Value;
            }

            var numbersEl = el.Descendants().SingleOrDefault(d => d.Name == "PhoneNumbers");
            if (numbersEl != null)
            {
                // When PhoneNumbers exists the list is replaced, even by an empty list, and
                // PhoneNumber elements lacking a value attribute are dropped. For example, three
                // entries where one has no value give a two-item list.
                Model.PhoneNumbers = numbersEl.Descendants("PhoneNumber").Select(x => x.Attribute("value")).Where(att => att != null).Select(att => att.Value).ToList();
            }

            #region Mic 528 Template ID
            // The names compare exactly, so TemplateID matches neither TemplateID550 nor
            // PhoneTemplateID.
            var templateIdElement = el.Descendants().SingleOrDefault(d => d.Name == "TemplateID");
            var templateId = templateIdElement?.ReadInt("value");
            if (templateId.HasValue)
            {
                Model.Mic528TemplateID = templateId.Value;
            }
            #endregion

            #region Mic 550 Template ID
            var template550IdElement = el.Descendants().SingleOrDefault(d => d.Name == "TemplateID550");
            var template550Id = template550IdElement?.ReadInt("value");
            if (template550Id.HasValue)
            {
                Model.Mic550TemplateID = template550Id.Value;
            }
            #endregion

            #region Phone Template
            // Unlike the template IDs above, this value is parsed with int.TryParse directly, so a
            // missing value attribute or non-integer text leaves PhoneTemplateID unchanged.
            var phoneIDTemplateElement = el.Descendants().SingleOrDefault(d => d.Name == "PhoneTemplateID");
            if (phoneIDTemplateElement != null)
            {
                var phoneTemplateAtt = phoneIDTemplateElement.Attribute("value")?.Value;
                if (int.TryParse(phoneTemplateAtt, out int phoneTemplateId))
                {
                    Model.PhoneTemplateID = phoneTemplateId;
                }
            }
            #endregion
        }
        #endregion
    }
}
