/*
 * Converts an AlertImageCategory model to and from an "alertimagecategory" element with ID and
 * Name attributes. LoadXml leaves ID unchanged when the attribute is missing or not an integer,
 * but sets Name to null when it is absent.
 */
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class AlertImageCategoryXmlSerializer : ObvoRaXmlSerializer<AlertImageCategory>
	{
		public override void LoadXml(XElement el)
		{
			XAttribute attr;
			if( (attr = el.Attribute( "ID" )) != null && int.TryParse( attr.Value, out int id) )
				Model.ID = id;

			Model.Name = (String)el.Attribute( "Name" );
		}
		public override XElement BuildXml()
		{
			XElement el = new XElement( "alertimagecategory" );

			el.Add( new XAttribute( "ID", Model.ID.ToString() ) );

			if( Model.Name != null )
				el.Add( new XAttribute( "Name", Model.Name ) );
		
			return el;
		}

		public AlertImageCategoryXmlSerializer( AlertImageCategory model ) : base( model )
		{ }
	}
}
