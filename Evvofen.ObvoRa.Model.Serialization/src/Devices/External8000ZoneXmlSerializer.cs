/*
 * Converts an External8000Zone model to and from an Ext8000Zone element with capitalised attribute
 * names; ID is always written, while Description, NodeID and EntryCode are added only when they
 * hold a value.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Model.Serialization.Devices;
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
  public class External8000ZoneXmlSerializer : ObvoRaXmlSerializer<External8000Zone>
  {
    public External8000ZoneXmlSerializer(External8000Zone model)
      : base(model)
    {
    }

    public override XElement BuildXml()
    {
      var xe = new XElement("Ext8000Zone");
      xe.Add(new XAttribute("ID", this.Model.ID));
      if (this.Model.Description != null)
      {
        xe.Add(new XAttribute("Description", this.Model.Description));
      }
      if (this.Model.NodeID.HasValue)
      {
        xe.Add(new XAttribute("NodeID", this.Model.NodeID));
      }
      if (this.Model.EntryCode.HasValue)
      {
        xe.Add(new XAttribute("EntryCode", this.Model.EntryCode));
      }

      return xe;
    }

    public override void LoadXml(XElement el)
    {
      var attribute = el.Attribute("ID");
      // ID is replaced only when the attribute exists and parses as an int, so a missing or
      // non-numeric ID keeps the value the model already had.
      if (attribute != null && int.TryParse(attribute.Value, out int result))
      {
        this.Model.ID = result;
      }
      // Casting a missing attribute to string yields null, so an absent Description clears the
      // model's value.
      this.Model.Description = (string)el.Attribute("Description");
      this.Model.NodeID = el.ReadInt("NodeID");
      this.Model.EntryCode = el.ReadInt("EntryCode");
    }
  }
}
