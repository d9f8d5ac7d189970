/*
 * Maps a RemoteVacsSystem to a system element whose fields are all attributes: ipaddress,
 * soundcardip, number, monitor, alive and active. BuildXml always writes the last four and the two
 * addresses only when non-null; LoadXml copies each attribute that yields a value onto the model
 * given to the constructor, leaving the rest unchanged. LifelineConfigXmlSerializer uses it once
 * per entry of the systems list.
 */
using System;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class RemoteVacsSystemXmlSerializer : ObvoRaXmlSerializer<RemoteVacsSystem>
    {
        #region Build and Load
        public override XElement BuildXml()
        {
            var systemEl = new XElement("system");
            if (Model.IpAddress != null)
            {
                systemEl.Add(new XAttribute("ipaddress", Model.IpAddress));
            }
            if (Model.SoundCardIP != null)
            {
                systemEl.Add(new XAttribute("soundcardip", Model.SoundCardIP));
            }
            // number and monitor go through ToString, while alive and active are passed to
            // XAttribute as values, which writes booleans in lowercase, so the text of these
            // attributes can differ in letter case.
            systemEl.Add(new XAttribute("number", Model.SystemNumber.ToString()));
            systemEl.Add(new XAttribute("monitor", Model.Monitor.ToString()));
            systemEl.Add(new XAttribute("alive", Model.IsAlive));
            systemEl.Add(new XAttribute("active", Model.VacsActive));


            return systemEl;
        }

        public override void LoadXml(XElement el)
        {
            // An empty ipaddress attribute is still copied, giving an empty string rather than
            // keeping the old value.
            var ipAddressAtt = el.Attribute("ipaddress");
            if(ipAddressAtt != null)
            {
                Model.IpAddress = ipAddressAtt.Value;
            }

            var soundCardAtt = el.Attribute("soundcardip");
            if (soundCardAtt != null)
            {
                Model.SoundCardIP = soundCardAtt.Value;
            }

            var number = el.ReadUint("number");
            if(number.HasValue)
            {
                Model.SystemNumber = number.Value;
            }

            var monitor = el.ReadBool("monitor");
            if(monitor.HasValue)
            {
                Model.Monitor = monitor.Value;
            }

            var isAlive = el.ReadBool("alive");
            if (isAlive.HasValue)
            {
                Model.IsAlive = isAlive.Value;
            }

            var active = el.ReadBool("active");
            if (active.HasValue)
            {
                Model.VacsActive = active.Value;
            }

        } 
        #endregion

        public RemoteVacsSystemXmlSerializer(RemoteVacsSystem model)
            : base(model)
        {
        }
    }
}
