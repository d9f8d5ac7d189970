/*
 * Converts a NoiseSensorGroup to and from a SensorGroup element, handing each Sensor child to
 * NoiseSensorXmlSerializer in both directions.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
  public class NoiseSensorGroupXmlSerializer : ObvoRaXmlSerializer<NoiseSensorGroup>
  {
    public NoiseSensorGroupXmlSerializer(NoiseSensorGroup model) : base(model)
    {
    }

    public override XElement BuildXml()
    {
      var xe = new XElement("SensorGroup");
      xe.Add(new XAttribute("ID", this.Model.ID.ToString(CultureInfo.InvariantCulture)));
      if (this.Model.OwnerDeviceID.HasValue)
      {
        xe.Add(new XAttribute("DeviceID", this.Model.OwnerDeviceID.ToString()));
      }

      if (this.Model.Sensors != null)
      {
        foreach (var noiseSensor in this.Model.Sensors)
        {
          var noiseSensorXmlSerializer = new NoiseSensorXmlSerializer(noiseSensor);
          xe.Add(noiseSensorXmlSerializer.BuildXml());
        }
      }

      return xe;
    }

    public override void LoadXml(XElement el)
    {
      var idAttribute = el.Attribute("ID");
      // Without an ID attribute nothing is loaded and the model keeps its values.
      if (idAttribute == null) { return; }

      this.Model.ID = el.ReadInt("ID").GetValueOrDefault();
      this.Model.OwnerDeviceID = el.ReadInt("DeviceID");

      // Sensors are ordered by numeric ID, with missing or non-numeric IDs counting as 0; for IDs
      // 5, x and 2 the order is x, 2, 5, and ties keep document order.
      var children = from d in el.Elements("Sensor")
                     orderby int.TryParse(d.Attribute("ID")?.Value, out var sensorId) ? sensorId : 0
                     select d;

      var zones = new List<NoiseSensor>();
      // At most the first eight sorted sensors are loaded, while BuildXml writes every sensor in
      // the list.
      for (int i = 0; i < children.Count() && i < 8; i++)
      {
        var d = children.ElementAt(i);
        var zone = new NoiseSensor();
        var noiseSensorXmlSerializer = new NoiseSensorXmlSerializer(zone);
        noiseSensorXmlSerializer.LoadXml(d);
        zones.Add(zone);
      }
      // Sensors is replaced only when at least one sensor was read.
      if (zones.Count > 0)
      {
        this.Model.Sensors = zones;
      }

    }
  }
}
