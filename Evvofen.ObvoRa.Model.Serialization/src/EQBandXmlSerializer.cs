/*
 * Converts an EQBand to a "band" element and back. Type and class are stored as the byte values of
 * their enums, and numbers use the invariant culture so they round-trip on any locale. BuildXml
 * writes the nullable settings only when they are set, and LoadXml keeps the current value of any
 * attribute that is missing or cannot be parsed.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class EQBandXmlSerializer : ObvoRaXmlSerializer<EQBand>
	{
		public override XElement BuildXml()
		{
			XElement el = new XElement("band");

			// The enum is cast to byte, so the attribute holds its number, which LoadXml casts
			// back to EQType.
			el.Add(new XAttribute("type", (byte)Model.Type));
			el.Add( new XAttribute("id", Model.ID.ToString()) );
			if( Model.CenterFrequency.HasValue )
				el.Add(new XAttribute("center_frequency", Model.CenterFrequency.Value.ToString( CultureInfo.InvariantCulture ) ));
			if( Model.Gain.HasValue )
				el.Add( new XAttribute( "gain", Model.Gain.Value.ToString( CultureInfo.InvariantCulture ) ) );
			if( Model.Bandwidth.HasValue )
				el.Add(new XAttribute("bandwidth", Model.Bandwidth.Value.ToString( CultureInfo.InvariantCulture ) ));
			if( Model.Class.HasValue )
				el.Add(new XAttribute("class", (byte)Model.Class.Value ));
			if( Model.Slope.HasValue )
				el.Add(new XAttribute("slope", Model.Slope.Value.ToString( CultureInfo.InvariantCulture ) ));

			return el;
		}

		public override void LoadXml(XElement el)
		{
			XAttribute attr;
			if ((attr = el.Attribute("id")) != null && int.TryParse(attr.Value, out int id))
				Model.ID = id;

			if( (attr = el.Attribute("type")) != null && byte.TryParse(attr.Value, out byte type))
				Model.Type = (EQType)type;

			if ((attr = el.Attribute("center_frequency")) != null && double.TryParse(attr.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double frequency))
				Model.CenterFrequency = (int)frequency;

			if ((attr = el.Attribute("gain")) != null && double.TryParse(attr.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double gain))
				Model.Gain = gain;

			if ((attr = el.Attribute("bandwidth")) != null && double.TryParse(attr.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double bandwidth))
				Model.Bandwidth = bandwidth;

			// Any byte from 0 to 255 is cast to EQClass, whether or not the enum defines that
			// value.
			if ((attr = el.Attribute("class")) != null && byte.TryParse(attr.Value, out byte @class))
				Model.Class = (EQClass)@class;

			if ((attr = el.Attribute("slope")) != null && int.TryParse(attr.Value, out int slope))
				Model.Slope = slope;

		}

		public EQBandXmlSerializer(EQBand model) : base(model)
		{ }
	}
}
