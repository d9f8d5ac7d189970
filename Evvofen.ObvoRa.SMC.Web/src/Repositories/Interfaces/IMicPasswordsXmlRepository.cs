using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Manages the Mic Passwords xml in the database
    /// </summary>
    public interface IMicPasswordsXmlRepository
    {
        XElement GetMicPasswordsXml();
        /// <summary>
        /// The password list is read and written as one XML element.
        /// </summary>
        GenericResponse SavePasswordXml(XElement xml);
    }
}
