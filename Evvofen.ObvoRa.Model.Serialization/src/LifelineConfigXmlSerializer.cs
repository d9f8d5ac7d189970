/*
 * Converts a LifelineConfig to and from a Lifeline XML element whose systems child holds one
 * system element per remote system. Each RemoteVacsSystem is handled by its own
 * RemoteVacsSystemXmlSerializer, so BuildXml and LoadXml only loop over the list and delegate the
 * per-system attributes. Loading writes into the model passed to the constructor.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class LifelineConfigXmlSerializer : ObvoRaXmlSerializer<LifelineConfig>
    {
        #region Properties

        #endregion

        #region Build and Load Xml

        public override void LoadXml(XElement el)
        {
            XElement systems = el.Element("systems");
            // Without a systems child the model's RemoteSystems is left as it was; with an empty
            // systems child it becomes an empty list.
            if (systems != null)
            {
                var list = new List<RemoteVacsSystem>();

                var systemElStart = systems.Elements("system");
                foreach (var systemEl in systemElStart)
                {
                    var system = new RemoteVacsSystem();
                    var systemXmlSerializer = new RemoteVacsSystemXmlSerializer(system);
                    systemXmlSerializer.LoadXml(systemEl);
                    list.Add(system);
                }
                this.Model.RemoteSystems = list;
            }
        }

        public override XElement BuildXml()
        {
            var el = new XElement("Lifeline");
            // A null list writes no systems element, while an empty list writes an empty one.
            if (this.Model.RemoteSystems != null)
            {
                var systemsEl = new XElement("systems");
                foreach (var system in this.Model.RemoteSystems)
                {
                    var systemSerializer = new RemoteVacsSystemXmlSerializer(system);
                    var systemEl = systemSerializer.BuildXml();
                    systemsEl.Add(systemEl);
                }
                el.Add(systemsEl); 
            }

            return el;
        }
        #endregion

        #region Constructors

        public LifelineConfigXmlSerializer(LifelineConfig model)
        : base(model)
        {

        }
        #endregion
    }
}
