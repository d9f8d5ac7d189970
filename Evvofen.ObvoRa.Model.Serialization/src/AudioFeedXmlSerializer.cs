/*
 * Reads and writes an AudioFeed as a "ChannelDescription" element. The element carries attributes
 * for device index, description, feed type, input level and boost, BGMInputIndex and PhantomPower,
 * plus an optional InputEQ child whose single element is handled by EQXmlSerializer. LoadXml
 * rejects elements with any other name and leaves fields unchanged when their attributes are
 * missing or unparsable.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class AudioFeedXmlSerializer : ObvoRaXmlSerializer<AudioFeed>
	{
		public override void LoadXml(XElement el)
		{
			if( el.Name != "ChannelDescription" )
				throw new ArgumentException("Incorrect node type", nameof(el));

			XAttribute attr;
			if( (attr = el.Attribute( "ID" )) != null && int.TryParse( attr.Value, out int id) )
				Model.DeviceIndex = id;

			if( (attr = el.Attribute( "Description" )) != null )
				Model.Description = attr.Value;

			// Level changes go into the existing InputLevel when there is one, so a file with only
			// InputLevelBoost keeps the current value. A new Level is assigned only when at least
			// one of the two attributes parsed.
			var level = Model.InputLevel ?? new Level();
			bool hasLevel = false;
			if( (attr = el.Attribute( "InputLevel" )) != null && int.TryParse( attr.Value, out int currentLevel) )
			{ level.CurrentValue = currentLevel; hasLevel = true; }

			if ((attr = el.Attribute("InputLevelBoost")) != null && int.TryParse(attr.Value, out int currentLevelBoost))
			{ level.CurrentBoost = currentLevelBoost; hasLevel = true; }

			if (hasLevel)
				Model.InputLevel = level;

			if( (attr = el.Attribute( "FeedType" )) != null && int.TryParse( attr.Value, out int feedTypeValue))
				Model.FeedType = (AudioFeedType)feedTypeValue;

			////////////////////////////// Input EQ
			var xEQ = el.Element("InputEQ");
			if( xEQ != null )
			{
				EQ eq = new EQ();
				// Single throws if InputEQ has no child element or more than one; BuildXml always
				// writes exactly one.
				new EQXmlSerializer(eq).LoadXml(xEQ.Elements().Single());
				Model.EQ = eq;
			}

			if ((attr = el.Attribute("BGMInputIndex")) != null && int.TryParse(attr.Value, out int bgmIndex))
				Model.BGMInputIndex = bgmIndex;


			// This assignment is unconditional, so EnablePhantomPower is set on every load even
			// when the PhantomPower attribute is absent.
			Model.EnablePhantomPower = el.ReadBool("PhantomPower");
		}
		public override XElement BuildXml()
		{
			XElement el = new XElement( "ChannelDescription" );

			el.Add( new XAttribute( "ID", Model.DeviceIndex.ToString( CultureInfo.InvariantCulture ) ) );

			if( Model.Description != null )
				el.Add( new XAttribute( "Description", Model.Description ) );

			el.Add( new XAttribute( "FeedType", ((int)Model.FeedType).ToString( CultureInfo.InvariantCulture ) ) );

			if( Model.InputLevel != null )
			{
				// The level is passed as an object, so XAttribute formats it itself, while the
				// boost goes through ToString().
				el.Add( new XAttribute( "InputLevel", Model.InputLevel.CurrentValue ) );
				el.Add( new XAttribute( "InputLevelBoost", Model.InputLevel.CurrentBoost.ToString() ) );
			}

			if( Model.EQ != null )
			{
				XElement eqElement = new XElement("InputEQ");
				var eqSerializer = new EQXmlSerializer(Model.EQ);
				eqElement.Add(eqSerializer.BuildXml());
				el.Add(eqElement);
			}

			if( Model.EnablePhantomPower != null )
				el.Add( new XAttribute( "PhantomPower", Model.EnablePhantomPower.ToString() ) );

			if( Model.BGMInputIndex != null )
				el.Add( new XAttribute( "BGMInputIndex", Model.BGMInputIndex.ToString() ) );

			return el;
		}

		public AudioFeedXmlSerializer( AudioFeed model ) : base( model )
		{ }

		public AudioFeedXmlSerializer() : base()
		{ }
	}
}
