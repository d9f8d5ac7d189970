using System.Collections.Generic;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces
{
    /// <summary>
    /// Manages the SIP server configuration file.
    /// </summary>
    public interface ISipConfigRepository
    {
        /// <summary>
        /// isTcp selects the transport. The extension list goes into the same configuration file.
        /// </summary>
        GenericResponse SaveSipServerConfigXml(int sipPort, string localIp, bool isTcp, List<string> extensions);
    }
}
