/*
 * Deletes the FreeSWITCH configuration, or updates it from the system XML together with the local
 * IPv4 address.
 */
using System.Xml.Linq;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Manages the local FreeSWITCH configuration.
    /// </summary>
    public interface IFreeswitchConfigRepository
    {
        GenericResponse DeleteFreeswitchConfiguration();
        GenericResponse UpdateFreeswitch(XElement systemXml, string localIpv4);
    }
}
