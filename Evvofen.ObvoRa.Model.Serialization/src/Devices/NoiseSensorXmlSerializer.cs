/*
 * Converts a NoiseSensor to and from a Sensor element holding ID, Description and ZoneID, the last
 * two only when set.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using System.Globalization;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
  public class NoiseSensorXmlSerializer : ObvoRaXmlSerializer<NoiseSensor>
  {
    public NoiseSensorXmlSerializer(NoiseSensor model)
      : base(model)
    {
    }

    public override XElement BuildXml()
    {
      var xe = new XElement("Sensor");
      xe.Add(new XAttribute("ID", this.Model.ID.ToString(CultureInfo.InvariantCulture)));
      if (this.Model.Description != null)
      {
        xe.Add(new XAttribute("Description", this.Model.Description));
      }
      if (this.Model.SensorZoneID.HasValue)
      {
        xe.Add(new XAttribute("ZoneID", this.Model.SensorZoneID.ToString()));
      }
      return xe;
    }

    public override void LoadXml(XElement el)
    {
      var idAttribute = el.Attribute("ID");
      // ID changes only when the attribute parses as an int.
      if (idAttribute != null && int.TryParse(idAttribute.Value, out var result))
      {
        this.Model.ID = result;
      }
      var descriptionAttribute = el.Attribute("Description");
      // A missing Description keeps the existing value rather than setting it to null.
      if (descriptionAttribute != null)
      {
        this.Model.Description = descriptionAttribute.Value;
      }
      // The ZoneID attribute maps to SensorZoneID and takes whatever ReadInt returns, including no
      // value.
      this.Model.SensorZoneID = el.ReadInt("ZoneID");
    }
  }
}
