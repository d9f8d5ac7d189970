/*
 * Converts Device and Vacs models to and from XElement by wrapping each model in its serializer.
 * Loading creates an empty model and fills it from the XML. Saving builds a new element from the
 * model passed in.
 */
namespace Evvofen.ObvoRa.SMC.Web
{
    using System.Xml.Linq;
    using Evvofen.ObvoRa.Model;
    using Evvofen.ObvoRa.Model.Devices;
    using Evvofen.ObvoRa.Model.Serialization;
    using Evvofen.ObvoRa.Model.Serialization.Devices;

    public static class ModelXmlExtensions
    {
        public static Device ToDevice(this XElement deviceXml)
        {
            var model = new Device();
            // The serializer is tied to this model instance, so LoadXml fills the model that is
            // then returned.
            var serializer = new DeviceXmlSerializer(model);
            serializer.LoadXml(deviceXml);
            return model;
        }

        public static XElement ToXml(this Device deviceModel)
        {
            var serializer = new DeviceXmlSerializer(deviceModel);
            return serializer.BuildXml();
        }

        public static Vacs ToVacs(this XElement systemXml)
        {
            // Same pattern as ToDevice: a fresh Vacs is populated in place by its serializer.
            var model = new Vacs();
            var serializer = new VacsXmlSerializer(model);
            serializer.LoadXml(systemXml);
            return model;
        }

        public static XElement ToXml(this Vacs vacsModel)
        {
            var serializer = new VacsXmlSerializer(vacsModel);
            return serializer.BuildXml();
        }
    }
}
