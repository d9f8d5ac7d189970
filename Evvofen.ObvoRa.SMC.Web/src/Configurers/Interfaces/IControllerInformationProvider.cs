/*
 * Exposes queries for application settings, the list of network descriptions, the local sound card
 * and the system time, which comes back as a string.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces
{
    public interface IControllerInformationProvider
    {
        ApplicationSettings GetApplicationSettings();
        List<NetworkDescription> GetNetworkProperties();
        LocalSoundCard GetLocalSoundcard();
        string GetSystemTime();
    }
}
