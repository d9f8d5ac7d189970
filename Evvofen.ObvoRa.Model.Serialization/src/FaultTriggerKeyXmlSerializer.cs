/*
 * Converts a FaultTriggerKey to and from a "trigger" element. The element always has four
 * attributes, and "*" marks a field with no value. Device IDs use the same convention as fault
 * descriptions: the local-system marker int.MaxValue is written as 0, and 0 is read back as
 * int.MaxValue.
 */
using System.Globalization;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class FaultTriggerKeyXmlSerializer : ObvoRaXmlSerializer<FaultTriggerKey>
    {
        public FaultTriggerKeyXmlSerializer(FaultTriggerKey model) : base(model)
        {
        }

        public override XElement BuildXml()
        {
            var triggerEl = new XElement("trigger");

            // The constant pattern matches only a non-null value equal to LocalSystemDeviceID. A
            // null DeviceID stays null and is written as "*" below.
            int? deviceID = Model.DeviceID is FaultDescriptionXmlSerializer.LocalSystemDeviceID
                ? 0
                : Model.DeviceID;

            // Invariant culture keeps the digits free of culture-specific formatting. For example,
            // null is written as "*" and 7 as "7".
            var deviceIdStr = deviceID?.ToString(CultureInfo.InvariantCulture) ?? "*";
            triggerEl.Add(new XAttribute("deviceId", deviceIdStr));

            var faultNumStr = Model.FaultNumber?.ToString(CultureInfo.InvariantCulture) ?? "*";
            triggerEl.Add(new XAttribute("faultNumber", faultNumStr));

            triggerEl.Add(new XAttribute("faultType", Model.FaultType == null ? "*" : Model.FaultType.ToString()));
            // Both type attributes are written with ToString, so the device type is written as its
            // enum name.
            triggerEl.Add(new XAttribute("deviceFaultType", Model.DeviceFaultType == null ? "*" : Model.DeviceFaultType.ToString()));

            return triggerEl;
        }

        public override void LoadXml(XElement el)
        {
            // Every field starts as null, so any attribute that is absent, "*" or unreadable loads
            // as a wildcard.
            int? deviceID = null;
            int? faultNumber = null;
            int? faultType = null;
            DeviceTypes? deviceType = null;

            //Device ID
            var deviceIDAttr = el.Attribute("deviceId");

            // el must not be null, because Attribute is called on it directly. For example, "0"
            // loads as int.MaxValue, while "*" or "abc" load as null.
            if (deviceIDAttr != null && deviceIDAttr.Value != "*" && int.TryParse(deviceIDAttr.Value, out int idVal))
            {
                //0 is used to specify local in file but stored in memory as the special value.
                if (idVal == 0) idVal = int.MaxValue;

                deviceID = idVal;
            }

            //Type
            var faultTypeAttr = el.Attribute("faultType");

            if (faultTypeAttr != null && faultTypeAttr.Value != "*" &&
                int.TryParse(faultTypeAttr.Value, out int typeVal))
            {
                faultType = typeVal;
            }

            //Number
            var faultNumberAttr = el.Attribute("faultNumber");

            if (faultNumberAttr != null && faultNumberAttr.Value != "*" &&
                int.TryParse(faultNumberAttr.Value, out int strNumVal))
            {
                faultNumber = strNumVal;
            }


            //Device Type
            var deviceTypeAttr = el.Attribute("deviceFaultType");

            // Device type names are matched without regard to case.
            if (deviceTypeAttr != null && deviceTypeAttr.Value != "*" &&
                System.Enum.TryParse(deviceTypeAttr.Value, true, out DeviceTypes val))
            {
                deviceType = val;
            }

            // All four properties are overwritten at once, so values from an earlier load do not
            // survive.
            Model.FaultType = faultType;
            Model.FaultNumber = faultNumber;
            Model.DeviceID = deviceID;
            Model.DeviceFaultType = deviceType;
        }
    }
}
