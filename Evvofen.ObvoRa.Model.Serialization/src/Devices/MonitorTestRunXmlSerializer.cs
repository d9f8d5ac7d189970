/*
 * Converts one MonitorTestRun to and from a test element. Schedule settings become attributes, and
 * measurements are grouped by zone into point elements whose children are named after each
 * measurement's PointName. BuildXml always emits Desc, sequence, sched_enable and interval and
 * adds the rest only when set. LoadXml needs Desc and a byte-sized sequence before it changes
 * anything, then fills the remaining fields and rebuilds the measurement list.
 * MonitorTestXmlSerializer calls it once per test element in both directions.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
  public class MonitorTestRunXmlSerializer : ObvoRaXmlSerializer<MonitorTestRun>
  {
    public override XElement BuildXml()
    {
      var el = new XElement("test");
      if (this.Model.Name != null)
      {
        el.Add(new XAttribute("Desc", this.Model.Name));
      }
      else
      {
        // Desc is written even for a null Name, because LoadXml abandons the whole element when
        // Desc is missing.
        el.Add(new XAttribute("Desc", string.Empty));
      }
      el.Add(new XAttribute("sequence", this.Model.Sequence));
      if (this.Model.Frequency.HasValue)
      {
        el.Add(new XAttribute("frequency", this.Model.Frequency.Value.ToString(CultureInfo.InvariantCulture)));
      }
      if (this.Model.TestLevel.HasValue)
      {
        el.Add(new XAttribute("testlevel", this.Model.TestLevel.Value.ToString(CultureInfo.InvariantCulture)));
      }

      el.Add(new XAttribute("sched_enable", this.Model.ScheduleEnabled));
      if (this.Model.StartTime.HasValue)
      {
        // TimeSpan's default format, such as 08:30:00, is the form LoadXml tries first when
        // reading this back.
        el.Add(new XAttribute("start_time", this.Model.StartTime.ToString()));
      }
      if (this.Model.EndTime.HasValue)
      {
        el.Add(new XAttribute("end_time", this.Model.EndTime.ToString()));
      }
      el.Add(new XAttribute("interval", this.Model.Interval.ToString(CultureInfo.InvariantCulture)));
      if (this.Model.DaysOfWeek != null)
      {
        el.Add(new XAttribute("days", this.Model.DaysOfWeek));
      }
      if (this.Model.Measurements != null)
      {
        // One point is emitted per distinct ZoneId in ascending order; measurements in zones 3, 1
        // and 1 give two points, zone 1 first with both of its measurements.
        foreach (var zoneId in this.Model.Measurements.Select(z => z.ZoneId).Distinct().OrderBy(z => z))
        {
          var measurements = (from m in this.Model.Measurements
                              where m.ZoneId == zoneId
                              select m).ToList();
          var pointEl = new XElement("point");
          pointEl.Add(new XAttribute("zone", zoneId));
          // The point-level flags are true if any measurement in the zone has them; LoadXml reads
          // linedriver only from the children and uses the point's enabled just as a fallback.
          pointEl.Add(new XAttribute("linedriver", measurements.Any(m => m.IsLineDriver)));
          pointEl.Add(new XAttribute("enabled", measurements.Any(m => m.IsEnabled)));

          foreach (var m in measurements)
          {
            // PointName becomes the element name, so it must be a valid XML name or the XName
            // conversion throws.
            var measurementEl = new XElement(m.PointName);
            measurementEl.Add(new XAttribute("enabled", m.IsEnabled));
            measurementEl.Add(new XAttribute("linedriver", m.IsLineDriver));
            if (m.SetValue.HasValue)
            {
              measurementEl.Add(new XAttribute("set", m.SetValue));
            }
            if (m.TestValue.HasValue)
            {
              measurementEl.Add(new XAttribute("test", m.TestValue));
            }
            if (m.PointId.HasValue)
            {
              measurementEl.Add(new XAttribute("point_id", m.PointId));
            }
            pointEl.Add(measurementEl);
          }

          el.Add(pointEl);
        }
      }
      return el;
    }

    public override void LoadXml(XElement el)
    {
      // Without Desc, or with a sequence outside 0 to 255 such as 300, the method returns before
      // writing any field.
      var descAttribute = el.Attribute("Desc");
      if (descAttribute == null) { return; }

      var sequenceAttribute = el.Attribute("sequence");
      if (sequenceAttribute == null || !byte.TryParse(sequenceAttribute.Value, out byte sequence)) { return; }

      this.Model.Name = descAttribute.Value;
      this.Model.Sequence = sequence;

      var frequencyAttribute = el.Attribute("frequency");
      // Frequency and TestLevel become null when missing or unparseable, whereas ScheduleEnabled,
      // Interval and DaysOfWeek keep their previous values in that case.
      this.Model.Frequency = frequencyAttribute != null && uint.TryParse(frequencyAttribute.Value, out uint result) ? result : null;

      var testLevelAttribute = el.Attribute("testlevel");
      this.Model.TestLevel = testLevelAttribute != null && int.TryParse(testLevelAttribute.Value, out int testLevel) ? testLevel : null;

      if (el.Attribute("sched_enable") is XAttribute attribute5 && bool.TryParse(attribute5.Value, out bool scheduleEnabled))
      {
        this.Model.ScheduleEnabled = scheduleEnabled;
      }

      if (el.Attribute("start_time") != null)
      {
        var attribute6 = el.Attribute("start_time");
        // A plain time span is tried first; a full date-time string falls back to DateTime parsing
        // and keeps only its time of day. If neither parses, StartTime is left unchanged, and
        // EndTime below follows the same rules.
        if (attribute6 != null && TimeSpan.TryParse(attribute6.Value, out TimeSpan startTime))
        {
          this.Model.StartTime = startTime;
        }
        else if (attribute6 != null && DateTime.TryParse(attribute6.Value, out DateTime localStartTime))
        {
          this.Model.StartTime = localStartTime.TimeOfDay;
        }
      }
      if (el.Attribute("end_time") != null)
      {
        var attribute7 = el.Attribute("end_time");
        if (attribute7 != null && TimeSpan.TryParse(attribute7.Value, out TimeSpan endTime))
        {
          this.Model.EndTime = endTime;
        }
        else if (attribute7 != null && DateTime.TryParse(attribute7.Value, out DateTime localEndTime))
        {
          this.Model.EndTime = localEndTime.TimeOfDay;
        }
      }

      if (el.Attribute("days") is XAttribute attribute8)
      {
        this.Model.DaysOfWeek = attribute8.Value;
      }
      if (el.Attribute("interval") is XAttribute attribute9 && uint.TryParse(attribute9.Value, out uint interval))
      {
        this.Model.Interval = (uint)Math.Abs(interval);
      }
      // A point without a zone attribute maps to the -1 sentinel and is skipped, as is a literal
      // zone of -1, while a non-integer zone makes the cast throw FormatException. The list is
      // always replaced, and is empty when no usable point exists.
      this.Model.Measurements = (from a
                                 in from pointEl in el.Elements("point")
                                    select new
                                    {
                                      pointEl,
                                      zoneId = (int?)pointEl.Attribute("zone") ?? (-1)
                                    }
                                 where a.zoneId != -1
                                 select a into a
                                 from measurementEl in a.pointEl.Elements()
                                 select new MonitorTestMeasurement
                                 {
                                   PointName = measurementEl.Name.LocalName,
                                   ZoneId = a.zoneId,
                                   IsLineDriver = (bool?)measurementEl.Attribute("linedriver") ?? false,
                                   IsEnabled = (bool?)measurementEl.Attribute("enabled") ?? ((bool?)a.pointEl.Attribute("enabled") ?? true),
                                   PointId = (int?)measurementEl.Attribute("point_id"),
                                   SetValue = (double?)measurementEl.Attribute("set"),
                                   TestValue = (double?)measurementEl.Attribute("test")
                                 }).ToList();
    }

    public MonitorTestRunXmlSerializer(MonitorTestRun model)
      : base(model)
    {
    }
  }
}
