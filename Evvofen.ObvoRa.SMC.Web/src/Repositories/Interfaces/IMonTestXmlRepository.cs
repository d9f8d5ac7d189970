using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Manages MonTest xml records in the database
    /// </summary>
    public interface IMonTestXmlRepository
    {
        XElement LoadMonTestXml(int deviceId);
        GenericResponse SaveMonTestXml(int deviceId, XElement xml);
        /// <summary>
        /// MonTest records are per device only, with no zone, unlike EQ and ambient records.
        /// </summary>
        GenericResponse SaveMonTestIfEmpty(int deviceID, string defaultXml);
    }
}
