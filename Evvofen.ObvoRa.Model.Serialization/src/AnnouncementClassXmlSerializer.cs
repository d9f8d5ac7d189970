/*
 * Converts an AnnouncementClass to an "announcement" element with an id attribute and one child
 * element per setting, each keeping its value in a "value" attribute, and back. LoadXml reads each
 * child through the ReadValueString, ReadInt and ReadBool helpers. BuildXml writes through an
 * XmlWriter into a StringWriter using the WriteInstanceValueString helper. It then parses that
 * text into the XElement it returns.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class AnnouncementClassXmlSerializer : ObvoRaXmlSerializer<AnnouncementClass>
	{
		public override void LoadXml(XElement el)
		{
			string id = el.Attribute("id")?.Value;
			// byte.TryParse fails on a missing id (null), a negative number or anything above 255,
			// and then ID keeps its previous value; for example, "300" leaves it unchanged.
			if (byte.TryParse(id, out byte _id))
				Model.ID = _id;

			Model.Description = (String)el.ReadValueString("Desc", "value");
			Model.GainAdj = el.ReadInt("GainAdj", "value");
			Model.Priority = el.ReadInt("Priority", "value");
			Model.ReadyTime = el.ReadInt("ReadyTime", "value");
			Model.WarnTime = el.ReadInt("WarnTime", "value");
			Model.MaxTime = el.ReadInt("MaxTime", "value");
			Model.PartialAct = el.ReadBool("PartialAct", "value");
			Model.PreemptAll = el.ReadBool("PreemptAll", "value");
			Model.PreemptKill = el.ReadBool("PreemptKill", "value");
			Model.PartialCont = el.ReadBool("PartialCont", "value");
			Model.RecoverZones = el.ReadBool("RecoverZones", "value");
			Model.RequirePTT = el.ReadBool("RequirePTT", "value");
			Model.Duck = el.ReadBool("Duck", "value");
			Model.ArchiveAnnc = el.ReadBool("ArchiveAnnc", "value");
			Model.MuteFlag = el.ReadInt("MuteFlag", "value");
			Model.EmergencyFlag = el.ReadBool("EmergencyFlag", "value");
			Model.StrobeColor = (String)el.ReadValueString("StrobeColor", "value");
		}
		public override XElement BuildXml()
		{
			// need a writer as well
			StringWriter s = new StringWriter();
			XmlWriter writer = XmlWriter.Create( s );
			writer.WriteStartElement( "announcement" );
			writer.WriteAttributeString( "id", Model.ID.ToString() );

			// Null is passed as the second argument for every setting. Description and StrobeColor
			// are passed as they stand, so they may be null. The other settings go through
			// ToString, so booleans are written as "True" or "False".
			writer.WriteInstanceValueString( "Desc", null, Model.Description );
			writer.WriteInstanceValueString( "GainAdj", null, Model.GainAdj.ToString() );
			writer.WriteInstanceValueString( "Priority", null, Model.Priority.ToString() );
			writer.WriteInstanceValueString( "ReadyTime", null, Model.ReadyTime.ToString() );
			writer.WriteInstanceValueString( "WarnTime", null, Model.WarnTime.ToString() );
			writer.WriteInstanceValueString( "MaxTime", null, Model.MaxTime.ToString() );
			writer.WriteInstanceValueString( "PartialAct", null, Model.PartialAct.ToString() );
			writer.WriteInstanceValueString( "PartialCont", null, Model.PartialCont.ToString() );
			writer.WriteInstanceValueString( "PreemptAll", null, Model.PreemptAll.ToString() );
			writer.WriteInstanceValueString( "PreemptKill", null, Model.PreemptKill.ToString() );
			writer.WriteInstanceValueString( "RecoverZones", null, Model.RecoverZones.ToString() );
			writer.WriteInstanceValueString( "RequirePTT", null, Model.RequirePTT.ToString() );
			writer.WriteInstanceValueString( "Duck", null, Model.Duck.ToString() );
			writer.WriteInstanceValueString( "ArchiveAnnc", null, Model.ArchiveAnnc.ToString() );
			writer.WriteInstanceValueString( "MuteFlag", null, Model.MuteFlag.ToString() );
			writer.WriteInstanceValueString( "EmergencyFlag", null, Model.EmergencyFlag.ToString() );
			writer.WriteInstanceValueString( "StrobeColor", null, Model.StrobeColor );

			writer.WriteEndElement();
			// Closing the writer flushes its buffered output into the StringWriter; if
			// s.ToString() ran before this, it could return incomplete text and XElement.Parse
			// would fail.
			writer.Close();
			s.Close();

			// The text written above is parsed into a new element tree, which is what the caller
			// receives.
			return XElement.Parse( s.ToString() );
		}

		public AnnouncementClassXmlSerializer( AnnouncementClass model ) : base( model )
		{ }
	}
}
