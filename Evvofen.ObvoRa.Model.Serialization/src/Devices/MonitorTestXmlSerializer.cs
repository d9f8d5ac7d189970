/*
 * Converts a MonitorTest to and from a montest element, handing each test child to
 * MonitorTestRunXmlSerializer and each point inside the points container to
 * ExternalMonitorPointXmlSerializer. BuildXml writes the device id under both deviceid and devid,
 * and LoadXml prefers deviceid and falls back to devid.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
  public class MonitorTestXmlSerializer : ObvoRaXmlSerializer<MonitorTest>
  {
    public override void LoadXml(XElement el)
    {
      // A null element leaves the model untouched.
      if (el == null)
      {
        return;
      }
      var attribute = el.Attribute("deviceid");
      // devid is read only when deviceid is absent or not an integer; if neither parses, DeviceID
      // keeps its previous value.
      if (attribute != null && int.TryParse(attribute.Value, out int result))
      {
        this.Model.DeviceID = result;
      }
      else
      {
        attribute = el.Attribute("devid");
        if (attribute != null && int.TryParse(attribute.Value, out int devid))
        {
          this.Model.DeviceID = devid;
        }
      }
      this.Model.IpAddress = el.Attribute("ipaddress")?.Value;
      this.Model.MacAddress = el.Attribute("macaddress")?.Value;
      var attribute2 = el.Attribute("devhandle");
      // DeviceHandle becomes null when devhandle is missing or non-numeric.
      this.Model.DeviceHandle = ((attribute2 != null && int.TryParse(attribute2.Value, out int devhandle)) ? devhandle : null);

      IEnumerable<XElement> source = el.Elements("test");
      var list = new List<MonitorTestRun>();
      using (IEnumerator<XElement> enumerator = source.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          XElement current = enumerator.Current;
          var item = new MonitorTestRun();
          // A test element lacking Desc or a valid sequence still adds a run, which keeps the
          // values a new MonitorTestRun starts with.
          new MonitorTestRunXmlSerializer(item).LoadXml(current);
          list.Add(item);
        }
      }
      // TestRuns is replaced only when at least one test element exists, so an element without
      // tests keeps the earlier list.
      if (list.Count > 0)
      {
        this.Model.TestRuns = list;
      }
      this.Model.HasExternalMonitorPoints = el.ReadBool("external_points");

      var pointsEl = el.Element("points");
      var points = new List<ExternalMonitorPoint>();
      if (pointsEl != null)
      {
        foreach (var pointEl in pointsEl.Elements("point"))
        {
          var point = new ExternalMonitorPoint();
          new ExternalMonitorPointXmlSerializer(point).LoadXml(pointEl);
          points.Add(point);
        }
      }
      // ExternalTitanPoints likewise keeps its previous list when the points container is missing
      // or holds no point children.
      if (points.Count > 0)
      {
        this.Model.ExternalTitanPoints = points;
      }
    }

    public override XElement BuildXml()
    {
      var el = new XElement("montest");
      el.Add(new XAttribute("deviceid", this.Model.DeviceID.ToString()));
      el.Add(new XAttribute("devid", this.Model.DeviceID.ToString()));
      if (this.Model.IpAddress != null)
      {
        el.Add(new XAttribute("ipaddress", this.Model.IpAddress));
      }
      if (this.Model.MacAddress != null)
      {
        el.Add(new XAttribute("macaddress", this.Model.MacAddress));
      }
      if (this.Model.DeviceHandle.HasValue)
      {
        el.Add(new XAttribute("devhandle", this.Model.DeviceHandle.ToString()));
      }
      if (this.Model.HasExternalMonitorPoints.HasValue)
      {
        // Nullable bool ToString gives True or False with a capital letter.
        el.Add(new XAttribute("external_points", this.Model.HasExternalMonitorPoints.ToString()));
      }
      if (this.Model.ExternalTitanPoints != null)
      {
        var pointsEl = new XElement("points");
        foreach (var point in this.Model.ExternalTitanPoints)
        {
          var serializer = new ExternalMonitorPointXmlSerializer(point);
          pointsEl.Add(serializer.BuildXml());
        }
        el.Add(pointsEl);
      }
      // Test elements come after the points container; LoadXml finds both by name, so their order
      // does not matter on reading.
      if (this.Model.TestRuns != null)
      {
        foreach (MonitorTestRun item in this.Model.TestRuns)
        {
          var inner = new MonitorTestRunXmlSerializer(item);
          el.Add(inner.BuildXml());
        }
      }
      return el;
    }

    public MonitorTestXmlSerializer(MonitorTest model)
      : base(model)
    {
    }
  }
}
