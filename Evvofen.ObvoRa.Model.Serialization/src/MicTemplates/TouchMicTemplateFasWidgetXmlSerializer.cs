/*
 * Converts the widget model by appending a service address and three optional display flags to the
 * element from the shared template-object serializer. BuildXml omits each value that is blank or
 * unset. LoadXml assigns all four on every load, so a missing attribute resets the matching
 * property instead of keeping it.
 */
using Evvofen.ObvoRa.Model.MicTemplates;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.MicTemplates
{
    public class TouchMicTemplateFasWidgetXmlSerializer : ObvoRaXmlSerializer<TouchMicTemplateFasWidget>
    {
        private TouchMicTemplateObjectXmlSerializer<TouchMicTemplateFasWidget> ObjectSerializer { get; }

        public TouchMicTemplateFasWidgetXmlSerializer(TouchMicTemplateFasWidget model)
            : base(model)
        {
            ObjectSerializer = new TouchMicTemplateObjectXmlSerializer<TouchMicTemplateFasWidget>(model);
        }

        public override XElement BuildXml()
        {
            var el = ObjectSerializer.BuildXml();

            if (!string.IsNullOrWhiteSpace(Model.FlightServiceIpAddress))
                el.Add(new XAttribute("FlightIpAddress", Model.FlightServiceIpAddress));

            if (Model.ShowAllFlightsAtGate.HasValue)
                el.Add(new XAttribute("ShowAllFlightsAtGate", Model.ShowAllFlightsAtGate));

            if (Model.ShowDepartures.HasValue)
                el.Add(new XAttribute("ShowDepartures", Model.ShowDepartures));

            if (Model.ShowArrivals.HasValue)
                el.Add(new XAttribute("ShowArrivals", Model.ShowArrivals));

            return el;
        }

        public override void LoadXml(XElement el)
        {
            ObjectSerializer.LoadXml(el);

            Model.FlightServiceIpAddress = (string)el.Attribute("FlightIpAddress");
            Model.ShowAllFlightsAtGate = el.ReadBool("ShowAllFlightsAtGate");
            Model.ShowDepartures = el.ReadBool("ShowDepartures");
            Model.ShowArrivals = el.ReadBool("ShowArrivals");
        }
    }
}
