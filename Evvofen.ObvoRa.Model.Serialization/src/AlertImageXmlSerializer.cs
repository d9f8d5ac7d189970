/*
 * Maps an AlertImage to an "alertimage" element with ID, desc, categoryid and path attributes, and
 * back. Every attribute is optional in both directions: BuildXml leaves out unset values and a
 * blank description, and LoadXml keeps the model's current value when an attribute is missing or,
 * for the two integers, cannot be parsed.
 */
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class AlertImageXmlSerializer : ObvoRaXmlSerializer<AlertImage>
	{
		public override void LoadXml(XElement el)
		{
			XAttribute attr;
			if( (attr = el.Attribute( "ID" )) != null && int.TryParse( attr.Value, out int id ) )
				Model.ID = id;

			if ((attr = el.Attribute("desc")) != null)
				Model.Description = attr.Value;

			if ((attr = el.Attribute("categoryid")) != null && int.TryParse(attr.Value, out int categoryId) )
				Model.CategoryID = categoryId;

			if ((attr = el.Attribute("path")) != null)
				Model.ImageUri = attr.Value;
		}
		public override XElement BuildXml()
		{
			XElement el = new XElement( "alertimage" );

			if( Model.ID.HasValue )
				el.Add( new XAttribute( "ID", (Model.ID ?? 0).ToString() ) );

			if( !string.IsNullOrWhiteSpace(Model.Description) )
				el.Add( new XAttribute( "desc", Model.Description ) );

			if( Model.CategoryID.HasValue )
				el.Add( new XAttribute( "categoryid", (Model.CategoryID ?? 0).ToString() ) );

			if( Model.ImageUri != null )
				el.Add( new XAttribute( "path", Model.ImageUri ) );
		
			return el;
		}

		public AlertImageXmlSerializer( AlertImage model ) : base( model )
		{ }
	}
}
