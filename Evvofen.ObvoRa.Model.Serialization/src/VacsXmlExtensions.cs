/*
 * Extracts zone names and filters devices from a VACS XML tree. GetZoneNames scans every "device"
 * descendant that has a Start value and turns each child Zone's local ID into a global zone number
 * offset by that Start. It uses a generated name when a zone has no usable Description.
 */
using Evvofen.ObvoRa.Types;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public static class VacsXmlExtensions
    {
        public static ILookup<int, string> GetZoneNames(this XElement vacsElement)
        {
            var zones = new List<(int zoneId, string name)>();

            var devEls = vacsElement.Descendants("device").ToList();

            foreach (var devEl in devEls)
            {
                // Devices without a Start value are skipped, together with all their zones.
                var groupId = (int?)devEl.ReadValueAttributeFromChildElement("Start");
                if (groupId.HasValue)
                {
                    var localZonesEls = devEl.Elements("Zone");
                    foreach (var zoneEl in localZonesEls)
                    {
                        var id = zoneEl.Attribute("ID");
                        if (id != null)
                        {
                            // A non-numeric ID throws and aborts the whole lookup.
                            var localId = int.Parse(id.Value);
                            // Local IDs count from 1 at Start, so Start 17 and local ID 3 give
                            // global zone 19.
                            var globalId = groupId.Value + localId - 1;
                            
                            var zoneNameEl = zoneEl.Attribute("Description");
                            var name = $"Zone {globalId}";
                            if (!string.IsNullOrWhiteSpace(zoneNameEl?.Value))
                            {
                                name = zoneNameEl.Value;
                            }

                            zones.Add((globalId, name));
                        }
                    }
                }
            }

            // A lookup keeps every name when two zones map to the same global number, where a
            // dictionary would throw.
            return zones.ToLookup(t => t.zoneId, t => t.name);
        }

        private static IEnumerable<XElement> GetDevicesOfType(IEnumerable<XElement> devEls, params DeviceTypes[] devTypes)
        {
            var types = devTypes.Select(a => a.ToString());
            return devEls
                .Select(devEl => new { devEl, typeEl = devEl.ReadValueAttributeFromChildElement("Type") })
                .Where(a => a.typeEl != null && types.Any(d => d == a.typeEl.Value))
                .Select(a => a.devEl);
        }
    }
}
