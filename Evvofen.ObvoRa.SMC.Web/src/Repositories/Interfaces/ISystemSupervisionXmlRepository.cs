/*
 * Gets and saves the system supervision configuration as a single XElement.
 */
using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    public interface ISystemSupervisionXmlRepository
    {
        XElement GetSystemSupervisionConfigXml();
        GenericResponse SaveSystemSupervisionConfigXml(XElement el);
    }
}
