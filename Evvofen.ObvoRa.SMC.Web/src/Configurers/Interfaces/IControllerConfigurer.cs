/*
 * Declares the controller operations the web layer can request: network settings, reboot, system
 * time, sound card and Dante modes, and starting, stopping and configuring named services. Every
 * member returns a GenericResponse, so callers must check that response to learn the outcome.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces
{
    public interface IControllerConfigurer
    {
        /// <summary>
        /// Takes the old address as well as the new one, so callers must supply both the current
        /// and the replacement settings.
        /// </summary>
        GenericResponse SetNetworkProperties(string newIpAddress, string netMask, string gateway, string oldIpAddress);
        GenericResponse RebootSystem();
        GenericResponse ControlService(string serviceName, bool enabled);
        GenericResponse RestartService(string serviceName);
        GenericResponse ClearOrphanedSecondaryXml(List<int> monTestDevices, List<int> eqDevices, List<int> ambientDevices);
        GenericResponse StartServices(string[] serviceNames);
        GenericResponse SetRecoveryOptions(string serviceName);
        /// <summary>
        /// Takes any enumerable of service names, whereas StartServices takes an array.
        /// </summary>
        GenericResponse StopServices(IEnumerable<string> strings);
        GenericResponse SetSystemType(string vacslifeline);
        GenericResponse SetAutomatic(string serviceName);
        /// <summary>
        /// The command is a raw integer, and the interface sets no range on it.
        /// </summary>
        GenericResponse SendServiceControlCode(string serviceName, int command);
        GenericResponse SetServiceEnabled(string serviceName, bool enabled);
        GenericResponse SetSoundcardMode(int mode);
        GenericResponse Set1200(bool is1200);
        GenericResponse EnableDante(bool enabled);
        GenericResponse StopAllServices();
        GenericResponse SetRecoveryAndStartTypeForRunningService(string serviceName);
        GenericResponse SetSystemTime(string invariantTime);
        GenericResponse StartAllServices();
    }
}
