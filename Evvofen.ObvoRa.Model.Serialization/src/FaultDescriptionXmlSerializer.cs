/*
 * Converts a FaultDescription to and from a "description" element. The element has optional
 * faultType, faultNumber, deviceFaultType and deviceId attributes and the description as its text.
 * The in-memory marker LocalSystemDeviceID appears in the file as device ID 0, and the two private
 * helpers translate between the two forms in each direction.
 */
using System;
using System.Xml.Linq;
using System.Globalization;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class FaultDescriptionXmlSerializer : ObvoRaXmlSerializer<FaultDescription>
    {
        public FaultDescriptionXmlSerializer(FaultDescription model) : base(model)
        {
        }

        /// <summary>
        /// In-memory device ID for the local system. FaultTriggerKeyXmlSerializer also uses it when
        /// it writes device IDs.
        /// </summary>
        public const int LocalSystemDeviceID = int.MaxValue;

        public override XElement BuildXml()
        {
            var root = new XElement("description");

            // Each attribute, and the text, is written only when the model value is set, so a
            // fully empty model produces a bare description element.
            if (Model.FaultType != null)
                root.Add(new XAttribute("faultType", Model.FaultType.ToString()));

            if (Model.FaultNumber != null)
                root.Add(new XAttribute("faultNumber", Model.FaultNumber.ToString()));

            if (Model.DeviceFaultType != null)
                root.Add(new XAttribute("deviceFaultType", Model.DeviceFaultType.ToString()));

            if (Model.FaultDeviceID != null)
                root.Add(new XAttribute("deviceId", TranslateDeviceToFileDeviceID(Model.FaultDeviceID.Value).ToString(CultureInfo.InvariantCulture)));

            if (Model.Description != null)
                root.Value = Model.Description;

            return root;
        }

        public override void LoadXml(XElement el)
        {
            if (el == null) return;
                        
            Model.Description = el.Value;

            // Missing or whitespace-only text is stored as null, so an empty element loads back as
            // a null Description.
            if (string.IsNullOrWhiteSpace(Model.Description))
            {
                Model.Description = null;
            }

            //Type
            var typeAttribute = el.Attribute("faultType");
            // A faultType that is missing, empty or not an integer becomes null.
            Model.FaultType =
                !string.IsNullOrEmpty(typeAttribute?.Value) && int.TryParse(typeAttribute.Value, out int v)
                ? v
                : null;

            //Device Type
            var deviceTypeAttribute = el.Attribute("deviceFaultType");
            // The device type is matched against DeviceTypes names without regard to case;
            // Enum.TryParse also accepts numeric strings. Anything else gives null.
            Model.DeviceFaultType =
                deviceTypeAttribute != null &&
                Enum.TryParse(deviceTypeAttribute.Value, true, out DeviceTypes deviceType)
                ? deviceType
                : null;


            //Number
            var numberAttribute = el.Attribute("faultNumber");
            Model.FaultNumber =
                !string.IsNullOrEmpty(numberAttribute?.Value) && int.TryParse(numberAttribute.Value, out int v2)
                ? v2
                : null;

            //Device ID
            var devIDAttribute = el.Attribute("deviceId");
            // A file value of "0" becomes LocalSystemDeviceID, and other integers are kept as they
            // are.
            Model.FaultDeviceID =
                !string.IsNullOrEmpty(devIDAttribute?.Value) && int.TryParse(devIDAttribute.Value, out int v3)
                ? TranslateFileToDeviceID(v3)
                : null;
        }

        private static int TranslateDeviceToFileDeviceID(int deviceID)
            => deviceID == LocalSystemDeviceID ? 0 : deviceID;
        
        private static int TranslateFileToDeviceID(int fileDeviceID)
            => fileDeviceID == 0 ? LocalSystemDeviceID : fileDeviceID;
    }
}
