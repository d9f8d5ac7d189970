/*
 * Round-trips a Trunk through DataContractSerializer instead of mapping each field by hand.
 * BuildXml serializes Model into a string and parses that into an XElement. LoadXml deserializes
 * an element into a separate Trunk, then copies its data-member properties onto the existing
 * Model, so callers keep their own instance.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class TrunkXmlSerializer : ObvoRaXmlSerializer<Trunk>
    {
        public override XElement BuildXml()
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(Trunk));
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            // The writer must be disposed before output is read, because disposing flushes any
            // buffered content into the StringBuilder.
            using (var writer = XmlWriter.Create(output))
            {
                serializer.WriteObject(writer, Model);
            }
            return XElement.Parse(output.ToString());
        }

        public override void LoadXml(XElement el)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(Trunk));
            Object obj;
            using (var stream = new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(el.ToString())))
            {
                obj = serializer.ReadObject(stream);
            }
            Type objectType = typeof(Trunk);
            Trunk objectModel = ((Trunk)obj);
            // Properties come from the runtime type of Model, but values are fetched by name from
            // Trunk; a property Trunk lacks is skipped, and only properties carrying DataMember
            // are copied, so all others keep their current values.
            System.Reflection.PropertyInfo[] mySourceProperties = Model.GetType().GetProperties();
            mySourceProperties = mySourceProperties.Where(x => x.GetCustomAttributes(true).OfType<DataMemberAttribute>().Any()).ToArray();
            foreach (System.Reflection.PropertyInfo pinfo in mySourceProperties)
            {
                System.Reflection.PropertyInfo objectPropInfo = objectType.GetProperty(pinfo.Name);
                if (objectPropInfo != null)
                {
                    Object tempPropValue = objectPropInfo.GetValue(objectModel, null);
                    pinfo.SetValue(Model, tempPropValue, null);
                }
            }
        }

        public TrunkXmlSerializer(Trunk model) : base(model)
        {
        }
    }
}
