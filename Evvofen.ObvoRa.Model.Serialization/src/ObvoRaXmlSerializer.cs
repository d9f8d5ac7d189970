/*
 * Base for the XML serializers. Each serializer either creates a new model or wraps a caller's
 * instance, and LoadXml fills that instance in place.
 */
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public abstract class ObvoRaXmlSerializer<TModel> : IObvoRaXmlSerializer<TModel> where TModel : class, new()
    {
        public abstract XElement BuildXml();

        public abstract void LoadXml(XElement el);
        protected ObvoRaXmlSerializer()
        {
            Model = new TModel();
        }

        protected ObvoRaXmlSerializer(TModel model)
        {
            Model = model;
        }

        public TModel Model { get; }
    }
}
