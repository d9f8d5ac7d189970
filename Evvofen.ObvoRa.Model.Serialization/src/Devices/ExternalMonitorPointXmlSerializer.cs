/*
 * Converts an ExternalMonitorPoint to and from a point element with lowercase attributes, leaving
 * out type, zone_id and description when they are null; MonitorTestXmlSerializer uses it for each
 * entry under its points container.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
  public class ExternalMonitorPointXmlSerializer : ObvoRaXmlSerializer<ExternalMonitorPoint>
  {
    public ExternalMonitorPointXmlSerializer(ExternalMonitorPoint model)
      : base(model)
    {
    }

    public override XElement BuildXml()
    {
      var xe = new XElement("point");
      xe.Add(new XAttribute("id", this.Model.Id));
      if (this.Model.PointType != null)
      {
        xe.Add(new XAttribute("type", this.Model.PointType));
      }
      if (this.Model.ZoneId.HasValue)
      {
        xe.Add(new XAttribute("zone_id", this.Model.ZoneId));
      }
      if (this.Model.Description != null)
      {
        xe.Add(new XAttribute("description", this.Model.Description));
      }
      return xe;
    }

    public override void LoadXml(XElement el)
    {
      // When ReadInt yields no value, Id becomes 0 instead of keeping its earlier value, and
      // absent type or description become null.
      this.Model.Id = el.ReadInt("id").GetValueOrDefault();
      this.Model.PointType = el.Attribute("type")?.Value;
      this.Model.Description = el.Attribute("description")?.Value;
      this.Model.ZoneId = el.ReadInt("zone_id");
    }
  }
}
