/*
 * Represents a mic station on the CS5400 object set that reports system type 21521. It adds an
 * emergency page switch backed by the device manager's BackupAnnounceEnable member. Both the
 * setter and the getter update the cached EmergencyPageEnabled after the device call, so the cache
 * holds the last value written or read.
 */
using Evvofen.ObvoRa.Devices.Dante.Abstract;
using Evvofen.ObvoRa.Devices.Dante.IPCSD.CS5400;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Dante.IPCSD
{
    public class CS5416 :
        DanteI24MicStation<CS5400Objects>,
        IEmergencyMicStation
    {
        public CS5416(string danteServicePath)
            : base(danteServicePath, 1)
        {
            
        }

        public override SystemTypes SystemTypeID => (SystemTypes)21521;

        public bool EmergencyPageEnabled { get; set; }

        public async Task SetEmergencyPageEnabledAsync(bool emergencyPageEnabled)
        {
            await ObjectSet.DeviceManager.BackupAnnounceEnable.SetAsync(emergencyPageEnabled);
            // The cache changes only after the await completes, so a failed set leaves the
            // previous value in place.
            EmergencyPageEnabled = emergencyPageEnabled;
        }

        public async Task<bool> GetEmergencyPageEnabledAsync()
        {
            var value = (bool)await ObjectSet.DeviceManager.BackupAnnounceEnable.GetAsync();
            // A read also refreshes the cache, so an external change on the device is picked up
            // here.
            EmergencyPageEnabled = value;
            return value;
        }

        protected override async Task GetDanteMacsAsync()
        {
            // First() throws if DanteModules is empty; only the first module gets a MAC.
            var dm = DanteModules.First();
            var mac = await ObjectSet.DeviceManager.DanteMacAddress.GetAsync().ConfigureAwait(false);
            // BitConverter.ToString gives dash-separated pairs such as "00-1A-2B"; removing the
            // dashes leaves "001A2B".
            dm.Mac = System.BitConverter.ToString(mac.Data).Replace("-", string.Empty);
        }
    }
}
