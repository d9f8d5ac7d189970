using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Manages the EQ XML records in the database
    /// </summary>
    public interface IEqXmlRepository
    {
        GenericResponse SaveEqXml(int deviceId, int zoneId, XElement xml);
        GenericResponse SaveSoundMaskXml(int deviceId, int zoneID, XElement xml);
        /// <summary>
        /// Unlike LoadSoundMaskXml, this load also takes a tag string besides the device and zone.
        /// </summary>
        XElement LoadEqXml(int devID, string tag, int zoneID);
        XElement LoadSoundMaskXml(int deviceId, int zoneID);
        /// <summary>
        /// Returns a string for download, not an XElement.
        /// </summary>
        string PrepareEqXmlForDownload(XElement eqelement);
        /// <summary>
        /// The default XML here, as in the other IfEmpty saves, is passed as a string.
        /// </summary>
        GenericResponse SaveEqIfEmpty(int deviceID, int zoneID, string defaultXml);
        GenericResponse SaveSoundMaskIfEmpty(int deviceID, int zoneID, string defaultXml);
    }
}
