/*
 * Converts a FaultDescriptionManager to and from a "data" document. The document has two parts.
 * data/config/snmp/trap/endpoints holds the SNMP trap endpoints. data/descriptions holds five
 * groups: generic, specific, deviceTypeSpecific, deviceSpecific and exceptions. Each endpoint is
 * handled by SnmpEndpointXmlSerializer and each description by FaultDescriptionXmlSerializer, so
 * this class only arranges the containers. On load, a group element that is present replaces the
 * matching model list. A group element that is absent leaves the existing list as it is.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class FaultDescriptionManagerXmlSerializer : ObvoRaXmlSerializer<FaultDescriptionManager>
    {
        public override XElement BuildXml()
        {
            var faultRoot = new XElement("data");

            var fileConfig = new XElement("config");
            // The braces only group the code. The snmp and trap elements are written even when
            // there are no endpoints.
            XElement snmpEl = new XElement("snmp");
            {
                XElement trapEl = new XElement("trap");

                // A null endpoint list omits the endpoints element. An empty list writes an empty
                // one.
                if (Model.SnmpEndpoints != null)
                {
                    var endpoints = new XElement("endpoints");

                    foreach (var endpoint in Model.SnmpEndpoints)
                    {
                        var endpointSer = new SnmpEndpointXmlSerializer(endpoint);
                        endpoints.Add(endpointSer.BuildXml());
                    }

                    trapEl.Add(endpoints);
                }
                snmpEl.Add(trapEl);
            }
            fileConfig.Add(snmpEl);
            faultRoot.Add(fileConfig);

            var descriptions = new XElement("descriptions");

            // Each group is written only when its list is non-null. An empty list gives an empty
            // element, which loads back as an empty list rather than null, so null and empty
            // survive a round trip.
            if (Model.GenericDescriptions != null)
            {
                var generics = new XElement("generic");

                foreach (var fault in Model.GenericDescriptions)
                {
                    var faultSer = new FaultDescriptionXmlSerializer(fault);
                    generics.Add(faultSer.BuildXml());
                }

                descriptions.Add(generics);
            }

            if (Model.SpecificDescriptions != null)
            {
                var specifics = new XElement("specific");

                foreach (var fault in Model.SpecificDescriptions)
                {
                    var faultSer = new FaultDescriptionXmlSerializer(fault);
                    specifics.Add(faultSer.BuildXml());
                }

                descriptions.Add(specifics);
            }

            if (Model.DeviceTypeSpecificDescriptions != null)
            {
                var deviceDeviceSpecifics = new XElement("deviceTypeSpecific");

                foreach (var fault in Model.DeviceTypeSpecificDescriptions)
                {
                    var faultSer = new FaultDescriptionXmlSerializer(fault);
                    deviceDeviceSpecifics.Add(faultSer.BuildXml());
                }

                descriptions.Add(deviceDeviceSpecifics);
            }

            if (Model.DeviceSpecificDescriptions != null)
            {
                var deviceSpecifics = new XElement("deviceSpecific");

                foreach (var fault in Model.DeviceSpecificDescriptions)
                {
                    // Entries whose FaultDeviceID is 0 are not written. Entries with a null
                    // FaultDeviceID pass this check and are written.
                    if (fault.FaultDeviceID != 0)
                    {
                        var faultSer = new FaultDescriptionXmlSerializer(fault);
                        deviceSpecifics.Add(faultSer.BuildXml());
                    }
                    
                }

                descriptions.Add(deviceSpecifics);
            }

            if (Model.FaultExceptions != null)
            {
                var exceptions = new XElement("exceptions");

                foreach (var fault in Model.FaultExceptions)
                {
                    var faultSer = new FaultDescriptionXmlSerializer(fault);
                    exceptions.Add(faultSer.BuildXml());
                }

                descriptions.Add(exceptions);
            }

            faultRoot.Add(descriptions);

            return faultRoot;
        }

        public override void LoadXml(XElement el)
        {
            if (el != null)
            {
                // Descendants searches the whole tree under el, so any endpoint element is picked
                // up, not only the ones under data/config/snmp/trap/endpoints.
                var epElements = el.Descendants("endpoint");
                var endpoints = new List<SnmpEndpoint>();

                foreach (var epEl in epElements)
                {
                    var ep = new SnmpEndpoint();
                    new SnmpEndpointXmlSerializer(ep).LoadXml(epEl);
                    endpoints.Add(ep);
                }

                // Endpoints are replaced only when at least one was found, so a document without
                // endpoints keeps the model's current list.
                if (endpoints.Count > 0)
                {
                    Model.SnmpEndpoints = endpoints;
                }

                // The descriptions element must be a direct child of el. Without it, no
                // description list is touched.
                var descEl = el.Element("descriptions");

                if (descEl != null)
                {
                    var genericEl = descEl.Element("generic");
                    var specificEl = descEl.Element("specific");

                    if (genericEl != null)
                    {
                        var generic = new List<FaultDescription>();

                        // Descendants also collects description elements nested more deeply inside
                        // the group, in document order.
                        var genericDescriptionEls = genericEl.Descendants("description");

                        foreach (var specificDescEl in genericDescriptionEls)
                        {
                            var desc = new FaultDescription();
                            new FaultDescriptionXmlSerializer(desc).LoadXml(specificDescEl);
                            generic.Add(desc);
                        }

                        // The list is assigned even when it is empty, so a present but empty
                        // generic element clears the generic descriptions.
                        Model.GenericDescriptions = generic;
                    }

                    if (specificEl != null)
                    {
                        var specifics = new List<FaultDescription>();

                        var specificDescriptionEls = specificEl.Descendants("description");

                        foreach (var genericDescEl in specificDescriptionEls)
                        {
                            var desc = new FaultDescription();
                            new FaultDescriptionXmlSerializer(desc).LoadXml(genericDescEl);
                            specifics.Add(desc);
                        }

                        // As with generic, a present specific element always replaces the list,
                        // even with zero entries.
                        Model.SpecificDescriptions = specifics;
                    }

                    var deviceTypeSpecificEl = descEl.Element("deviceTypeSpecific");

                    if (deviceTypeSpecificEl != null)
                    {
                        var deviceTypeSpecific = new List<FaultDescription>();

                        var deviceSpecificDescriptionEls = deviceTypeSpecificEl.Descendants("description");

                        foreach (var deviceSpecificDescEl in deviceSpecificDescriptionEls)
                        {
                            var desc = new FaultDescription();
                            new FaultDescriptionXmlSerializer(desc).LoadXml(deviceSpecificDescEl);
                            deviceTypeSpecific.Add(desc);
                        }

                        // The deviceTypeSpecific and deviceSpecific groups follow the same rule: a
                        // present element replaces the list, and an absent one keeps it.
                        Model.DeviceTypeSpecificDescriptions = deviceTypeSpecific;
                    }

                    var deviceSpecificEl = descEl.Element("deviceSpecific");

                    if (deviceSpecificEl != null)
                    {
                        var deviceSpecifics = new List<FaultDescription>();

                        var deviceSpecificDescriptionEls = deviceSpecificEl.Descendants("description");

                        foreach (var deviceSpecificDescEl in deviceSpecificDescriptionEls)
                        {
                            var desc = new FaultDescription();
                            new FaultDescriptionXmlSerializer(desc).LoadXml(deviceSpecificDescEl);
                            deviceSpecifics.Add(desc);
                        }

                        Model.DeviceSpecificDescriptions = deviceSpecifics;
                    }

                    var exceptionEl = descEl.Element("exceptions");

                    if (exceptionEl != null)
                    {
                        var exceptions = new List<FaultDescription>();

                        var exceptionDescriptionEls = exceptionEl.Descendants("description");

                        foreach (var exDescEl in exceptionDescriptionEls)
                        {
                            var desc = new FaultDescription();
                            new FaultDescriptionXmlSerializer(desc).LoadXml(exDescEl);
                            exceptions.Add(desc);
                        }

                        // Exceptions are stored as FaultDescription entries read in the same way
                        // as the other groups.
                        Model.FaultExceptions = exceptions;
                    }
                }
            }
        }

        public FaultDescriptionManagerXmlSerializer(FaultDescriptionManager model) : base(model)
        {
        }
    }
}
