/*
 * Reads and writes the system XML along with the tone schedule, numbered lookup tables, prompts
 * and lifeline XML. It can also delete the lifeline XML and the config files.
 */
using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Manages the System XML record in the database
    /// </summary>
    public interface ISystemXmlRepository
    {
        XElement GetSystem();
        /// <summary>
        /// The system type is passed as a string here, not as the SystemType enum.
        /// </summary>
        GenericResponse SaveSystemXml(string systemType, XElement newXml);
        XElement GetToneScheduleXml();
        GenericResponse SaveToneScheduleXml(XElement el);
        GenericResponse SaveLookupTableXml(int tableNumber, XElement el);
        XElement GetPromptsXml();
        XElement GetLifelineXml();
        GenericResponse SaveLifelineXml(XElement lifelineDoc);
        GenericResponse DeleteLifelineXml();
        GenericResponse DeleteConfigFiles();
        /// <summary>
        /// Takes both the current and the loaded XML.
        /// </summary>
        GenericResponse SaveComparedFiles(XElement current, XElement loaded);
    }
}
