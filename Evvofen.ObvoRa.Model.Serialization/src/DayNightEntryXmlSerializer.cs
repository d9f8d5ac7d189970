/*
 * Converts a DayNightEntry to a "day_night_entry" element holding the enabled flag, the weekday
 * and the day and night start times, and back. LoadXml keeps old values for attributes that are
 * missing or cannot be parsed.
 */
using System;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class DayNightEntryXmlSerializer : ObvoRaXmlSerializer<DayNightEntry>
	{
		public override void LoadXml(XElement el)
		{
			XAttribute attr;

			if ((attr = el.Attribute("enabled")) != null && bool.TryParse(attr.Value, out bool enabled))
				Model.Enabled = enabled;

			// Enum.TryParse accepts names in any case and also numbers, so the integer that
			// BuildXml writes (1 for Monday) reads back. Any integer parses, even one outside
			// 0..6.
			if ((attr = el.Attribute("weekday")) != null && Enum.TryParse(attr.Value, true, out DayOfWeek day))
				Model.WeekDay = day;

			if ((attr = el.Attribute("day_start")) != null && TimeSpan.TryParse(attr.Value, out TimeSpan start))
				Model.DayStart = start;

			if ((attr = el.Attribute("night_start")) != null && TimeSpan.TryParse(attr.Value, out TimeSpan night))
				Model.NightStart = night;
		}
		public override XElement BuildXml()
		{
			XElement el = new XElement("day_night_entry");

			el.Add(new XAttribute("enabled", Model.Enabled));
			el.Add(new XAttribute("weekday", (int)Model.WeekDay));
			// The "c" format writes 7.5 hours as 07:30:00, which TimeSpan.TryParse reads back.
			el.Add(new XAttribute("day_start", Model.DayStart.ToString("c")));
			el.Add(new XAttribute("night_start", Model.NightStart.ToString("c")));

			return el;
		}

		public DayNightEntryXmlSerializer(DayNightEntry model) : base(model)
		{ }
	}
}
