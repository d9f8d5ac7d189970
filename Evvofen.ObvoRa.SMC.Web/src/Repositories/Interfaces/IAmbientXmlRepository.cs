/*
 * Saves and loads ambient XML per device and zone. A separate save variant takes its default
 * content as an XML string, not an XElement.
 */
using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface IAmbientXmlRepository
    {
        GenericResponse SaveAmbientXml(int deviceId, int zoneID, XElement xml);
        XElement LoadAmbientXml(int devID, int zoneID);
        GenericResponse SaveAmbientIfEmpty(int deviceID, int zoneID, string defaultXml);
    }
}
