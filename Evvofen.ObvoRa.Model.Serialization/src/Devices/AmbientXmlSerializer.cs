/*
 * Converts an Ambient device model to and from a single XML element whose scalar settings are
 * attributes and whose noise sensor data are child elements. LoadXml writes parsed values into the
 * Model given to the constructor, and BuildXml reads that same Model back out, so the two methods
 * share only that object. Loading is lenient: bad or missing values are cleared, kept or replaced
 * by 0 depending on the setting, and never raise. Writing omits null numbers and blank strings,
 * and a round trip does not always give back the same values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.Devices;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
    /// <summary>
    /// Ambient noise compensation serializer: maps nullable settings to attributes and the noise
    /// sensor lists to child elements.
    /// </summary>
    public class AmbientXmlSerializer : ObvoRaXmlSerializer<Ambient>
    {
        public override void LoadXml(XElement el)
        {
            // A null element leaves the Model exactly as it was, including the device and zone IDs
            // that would otherwise be reset.
            if (el == null)
                return;
            // Accepts either the bare Ambient element or a response wrapper holding one; with no
            // Ambient child inside, nothing is loaded.
            if (el.Name == "response")
                el = el.Element("Ambient");
            if (el == null)
                return;
            // These two reset to 0 when absent; later reads of "zoneid" and "devid" only overwrite
            // on a valid number.
            Model.ParentDeviceID = el.ReadInt("devid") ?? 0;
            Model.ParentZoneID = el.ReadInt("zoneid") ?? 0;

            // The invariant culture is tried first and the current culture only as a fallback, so
            // "1.5" always parses, while "1,5" fails the invariant parse and under a comma-decimal
            // culture then gives 1.5.
            var xattrScalingConstant = el.Attribute("ScalingConstant");
            // Most numeric settings below are cleared to null when the attribute is missing or
            // unparsable, unlike the string settings and Mode, which keep their current value.
            Model.ScalingConstant = xattrScalingConstant != null && (double.TryParse(xattrScalingConstant.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var dScalingConstant) || double.TryParse(xattrScalingConstant.Value, out dScalingConstant))
                ? dScalingConstant
                : null;

            var xattrCalibrationConstant = el.Attribute("CalibrationConstant");
            // Integer settings use int.TryParse with the current culture and integer style only,
            // so a value such as "12.0" or "3e2" fails and the setting becomes null.
            Model.CalibrationConstant = xattrCalibrationConstant != null && int.TryParse(xattrCalibrationConstant.Value, out var iCalibrationConstant)
                ? iCalibrationConstant
                : null;

            var xattrAttack = el.Attribute("Attack");
            Model.AttackSeconds = xattrAttack != null && int.TryParse(xattrAttack.Value, out var iAttack) ? iAttack : null;

            var xattrRelease = el.Attribute("Release");
            Model.ReleaseSeconds = xattrRelease != null && int.TryParse(xattrRelease.Value, out var iRelease) ? iRelease : null;
            
            var xattrThreshold = el.Attribute("Threshold");
            Model.SensorThreshold = xattrThreshold != null && int.TryParse(xattrThreshold.Value, out var iThreshold) ? iThreshold : null;

            var xattrLimitGainRange = el.Attribute("LimitGainRange");
            Model.LimitGainRange = xattrLimitGainRange != null && int.TryParse(xattrLimitGainRange.Value, out var iLimitGainRange)
                ? iLimitGainRange
                : null;

            var xattrMode = el.Attribute("Mode");
            // Enum names match in any letter case, and a numeric string is also accepted by
            // Enum.TryParse; anything else leaves Mode as it was.
            if (xattrMode != null && Enum.TryParse(xattrMode.Value, true, out Types.AmbientMode mode))
                Model.Mode = mode;
            
            var xattrSlaveDeviceID = el.Attribute("SlaveDeviceID");
            Model.SlaveDeviceID = xattrSlaveDeviceID != null && int.TryParse(xattrSlaveDeviceID.Value, out var iSlaveDeviceID)
                ? iSlaveDeviceID
                : null;

            var xattrSlaveZoneID = el.Attribute("SlaveZoneID");
            Model.SlaveZoneID = xattrSlaveZoneID != null && int.TryParse(xattrSlaveZoneID.Value, out var iSlaveZoneID)
                ? iSlaveZoneID
                : null;

            var xattrNoiseSensorDeviceID = el.Attribute("NoiseSensorDeviceID");
            Model.NoiseSensorDeviceID = xattrNoiseSensorDeviceID != null && int.TryParse(xattrNoiseSensorDeviceID.Value, out var iNoiseSensorDeviceID)
                ? iNoiseSensorDeviceID
                : null;

            var xattrNoiseSensorIPAddress = el.Attribute("NoiseSensorIPAddress");
            if (xattrNoiseSensorIPAddress != null)
                Model.NoiseSensorIpAddress = xattrNoiseSensorIPAddress.Value;

            var xattrNoiseSensorDeviceHandle = el.Attribute("NoiseSensorDeviceHandle");
            Model.NoiseSensorDeviceHandle = xattrNoiseSensorDeviceHandle != null && int.TryParse(xattrNoiseSensorDeviceHandle.Value, out var iNoiseSensorDeviceHandle)
                ? iNoiseSensorDeviceHandle
                : null;

            var xattrNoiseGroupNumber = el.Attribute("NoiseGroupNumber");
            Model.NoiseSensorGroupNumber = xattrNoiseGroupNumber != null && int.TryParse(xattrNoiseGroupNumber.Value, out var iNoiseGroupNumber)
                ? iNoiseGroupNumber
                : null;

            // With zoneid="abc", the reset to 0 above stands, because this read only writes on a
            // successful parse.
            var xattrZoneID = el.Attribute("zoneid");
            if (xattrZoneID != null && int.TryParse(xattrZoneID.Value, out var iZoneID))
                Model.ParentZoneID = iZoneID;

            // The zone number, unlike the zone ID, is never reset first, so a missing or bad
            // zonenumber keeps whatever value the Model already had.
            var xattrZoneNumber = el.Attribute("zonenumber");
            if (xattrZoneNumber != null && int.TryParse(xattrZoneNumber.Value, out var iZoneNumber))
                Model.ParentZoneNumber = iZoneNumber;

            var xattrDeviceHandle = el.Attribute("devhandle");
            Model.DeviceHandle = xattrDeviceHandle != null && int.TryParse(xattrDeviceHandle.Value, out var iDeviceHandle)
                ? iDeviceHandle
                : null;

            // A present but empty attribute still overwrites the address with an empty string,
            // which BuildXml then leaves out because it skips blank addresses.
            var xattrIPAddress = el.Attribute("ipaddress");
            if (xattrIPAddress != null)
                Model.IpAddress = xattrIPAddress.Value;

            var xattrMacAddress = el.Attribute("macaddress");
            if (xattrMacAddress != null)
                Model.MacAddress = xattrMacAddress.Value;

            var xattrParentid = el.Attribute("devid");
            if (xattrParentid != null && int.TryParse(xattrParentid.Value, out var iParentid))
                Model.ParentDeviceID = iParentid;

            var noiseIds = new List<int>();
            // Sensors without a parsable ID are skipped; with none valid, the existing ID list is
            // kept instead of being emptied.
            foreach (var noiseSensor in el.Elements("NoiseSensor"))
            {
                // A NoiseSensor with no ID attribute is checked against an empty string, which
                // never parses, so that sensor is skipped rather than causing an error.
                if (int.TryParse(noiseSensor.Attribute("ID")?.Value ?? "", out var noiseId))
                    noiseIds.Add(noiseId);
            }
            if (noiseIds.Count > 0)
                Model.NoiseSensorIDs = noiseIds;

            var noiseIPs = el.Element("NoiseSensorDeviceIPs");
            // Split without dropping empty entries, so an empty element gives a list holding one
            // empty string.
            if (noiseIPs?.Value != null)
                Model.NoiseSensorIPs = noiseIPs.Value.Split(',').ToList();

            var noiseIDs = el.Element("NoiseSensorDeviceIDs");
            if (noiseIDs?.Value != null)
                Model.NoiseSensorDeviceIDs = noiseIDs.Value.Split(',').Select(s => int.TryParse(s, out var id) ? id : 0).ToList();
        }


        public override XElement BuildXml()
        {
            // A new element is built on each call, so repeated calls never add the same attribute
            // twice to one element.
            var xel = new XElement("Ambient");
            
            // Device and zone IDs are written with the invariant culture and always, even when 0.
            xel.Add(new XAttribute("devid", Model.ParentDeviceID.ToString(CultureInfo.InvariantCulture)));
            if (!string.IsNullOrWhiteSpace(Model.MacAddress))
                xel.Add(new XAttribute("macaddress", Model.MacAddress));
            if (!string.IsNullOrWhiteSpace(Model.IpAddress))
                xel.Add(new XAttribute("ipaddress", Model.IpAddress));
            if (Model.DeviceHandle.HasValue)
                xel.Add(new XAttribute("devhandle", Model.DeviceHandle.ToString()));
            xel.Add(new XAttribute("zoneid", Model.ParentZoneID.ToString(CultureInfo.InvariantCulture)));
            xel.Add(new XAttribute("zonenumber", Model.ParentZoneNumber.ToString(CultureInfo.InvariantCulture)));
            if (Model.ScalingConstant.HasValue)
                xel.Add(new XAttribute("ScalingConstant", Model.ScalingConstant.Value.ToString("R", CultureInfo.InvariantCulture)));
            if (Model.CalibrationConstant.HasValue)
                xel.Add(new XAttribute("CalibrationConstant", Model.CalibrationConstant.ToString()));
            if (Model.AttackSeconds.HasValue)
                xel.Add(new XAttribute("Attack", Model.AttackSeconds.ToString()));
            if (Model.ReleaseSeconds.HasValue)
                xel.Add(new XAttribute("Release", Model.ReleaseSeconds.ToString()));
            if (Model.SensorThreshold.HasValue)
                xel.Add(new XAttribute("Threshold", Model.SensorThreshold.ToString()));
            // Mode is written on every call, even when it was never loaded, so the output always
            // carries a Mode attribute.
            xel.Add(new XAttribute("Mode", Model.Mode.ToString()));
            if (Model.LimitGainRange.HasValue)
                xel.Add(new XAttribute("LimitGainRange", Model.LimitGainRange.ToString()));
            if (Model.SlaveDeviceID.HasValue)
                xel.Add(new XAttribute("SlaveDeviceID", Model.SlaveDeviceID.ToString()));
            if (Model.SlaveZoneID.HasValue)
                xel.Add(new XAttribute("SlaveZoneID", Model.SlaveZoneID.ToString()));
            if (Model.NoiseSensorDeviceID.HasValue)
                xel.Add(new XAttribute("NoiseSensorDeviceID", Model.NoiseSensorDeviceID.ToString()));
            // The noise group, handle and IP attributes are only written once the first sensor
            // exists; with no sensor IDs they are left out even if set.
            var addedAttributes = false;
            // Each sensor ID becomes its own NoiseSensor child. An empty list acts like a null one
            // and writes neither children nor the three noise attributes. Adding attributes to the
            // parent after its first child is allowed because XML keeps attributes apart from
            // child nodes.
            if (Model.NoiseSensorIDs != null)
                foreach (var noiseSensorID in Model.NoiseSensorIDs)
                {
                    var xelNoiseSensor = new XElement("NoiseSensor");
                    xelNoiseSensor.Add(new XAttribute("ID", noiseSensorID));
                    if (!addedAttributes)
                    {
                       addedAttributes = true;

                        if (Model.NoiseSensorGroupNumber.HasValue)
                            xel.Add(new XAttribute("NoiseGroupNumber", Model.NoiseSensorGroupNumber.ToString()));
                        if (Model.NoiseSensorDeviceHandle.HasValue)
                            xel.Add(new XAttribute("NoiseSensorDeviceHandle", Model.NoiseSensorDeviceHandle));
                        if (!string.IsNullOrWhiteSpace(Model.NoiseSensorIpAddress))
                            xel.Add(new XAttribute("NoiseSensorIPAddress", Model.NoiseSensorIpAddress));
                    }
                    xel.Add(xelNoiseSensor);
                }
            // An empty list still writes an empty element, which LoadXml reads back as a list
            // holding one empty string here, and as a single 0 for the device IDs below.
            if (Model.NoiseSensorIPs != null)
                xel.Add(new XElement("NoiseSensorDeviceIPs", string.Join(",", Model.NoiseSensorIPs)));
            if (Model.NoiseSensorDeviceIDs != null)
                xel.Add(new XElement("NoiseSensorDeviceIDs", string.Join(",", Model.NoiseSensorDeviceIDs)));
            
            return xel;
        }

        public AmbientXmlSerializer(Ambient model) : base(model)
        {
            
        }
    }
}
