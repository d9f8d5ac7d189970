using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Manages the Groups xml record in the database
    /// </summary>
    public interface IGroupsXmlRepository
    {
        XElement GetGroupsXml();
        /// <summary>
        /// The whole groups document is saved as one element.
        /// </summary>
        GenericResponse SaveGroupXml(XElement newXml);
    }
}
