/*
 * Converts a LogicInput to and from a logic_input element; id is always written, description,
 * supervised and latch_seconds only when set, and LoadXml reads them back through the ReadBool and
 * ReadDouble helpers.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
  public class LogicInputXmlSerializer : ObvoRaXmlSerializer<LogicInput>
  {
    public LogicInputXmlSerializer(LogicInput model)
      : base(model)
    {
    }

    public override XElement BuildXml()
    {
      var xe = new XElement("logic_input");
      xe.Add(new XAttribute("id", this.Model.ID));
      if (this.Model.Description != null)
      {
        xe.Add(new XAttribute("description", this.Model.Description));
      }
      if (this.Model.IsSupervised.HasValue)
      {
        // XAttribute writes the bool as lowercase true or false.
        xe.Add(new XAttribute("supervised", this.Model.IsSupervised));
      }
      if (this.Model.LatchSeconds.HasValue)
      {
        xe.Add(new XAttribute("latch_seconds", this.Model.LatchSeconds));
      }

      return xe;
    }

    public override void LoadXml(XElement el)
    {
      var idAttribute = el.Attribute("id");
      // ID is replaced only when the id attribute parses as an int; otherwise the earlier ID
      // stays.
      if (idAttribute != null && int.TryParse(idAttribute.Value, out int result))
      {
        this.Model.ID = result;
      }
      this.Model.Description = (string)el.Attribute("description");
      this.Model.IsSupervised = el.ReadBool("supervised");
      this.Model.LatchSeconds = el.ReadDouble("latch_seconds");
    }
  }
}
