/*
 * Declares the messages the web layer sends to running services and devices. These cover special
 * commands, device configuration XML, display identification, announcement and event control, PDRP
 * playback, lifeline forcing, and reading or setting device levels. GetOnlineDevices and GetLevels
 * return lists, and every other member returns a GenericResponse.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces
{
    public interface IServiceCommunicator
    {
        GenericResponse RunSpecialCommand(string command, bool waitForResponse);
        List<Device> GetOnlineDevices();
        GenericResponse SendToDeviceConfigService(XElement node, bool waitForResponse);
        GenericResponse IdentifyDisplay(string ipAddress);
        GenericResponse KillAnnouncement(string ipAddress, int announcementID);
        GenericResponse ForceLifeline(int systemNumber);
        GenericResponse SendEvvofenNetReset(string ipAddress);
        GenericResponse StartEvent(int eventID);
        GenericResponse StopEvent(int eventID);
        /// <summary>
        /// Playback targets are given as three separate ID lists (PDRPs, zone groups and zones),
        /// plus one announcement class.
        /// </summary>
        GenericResponse PlayPdrps(IList<int> pdrpIDs, IList<int> zoneGroupIDs, IList<int> zoneIDs,
            int announcementClassID);
        List<DeviceLevel> GetLevels(string ip, DeviceTypes deviceType, string[] deviceLevels, int zoneNumber, string[] zoneLevels);
        /// <summary>
        /// The night-time offset is nullable, so callers may leave it out.
        /// </summary>
        GenericResponse SetLevel(string ip, int deviceID, DeviceTypes deviceType, string name, int zoneId, int level, int? nightTimeOffset);
    }
}
