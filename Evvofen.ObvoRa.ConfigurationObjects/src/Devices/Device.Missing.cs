using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    /// <summary>
    /// Members of Device that the other parts call and the first commit lacks.
    /// </summary>
    public partial class Device
    {
        private bool removeExt8000Zone_CanExecute()
        {
            return CurrentlySelectedExt8000Zone != null;
        }

        private bool removeCoController_CanExecute()
        {
            return CurrentlySelectedCoController != null;
        }

        /// <summary>
        /// Feeds 1 to NumberOfAnalogIns are the device's analog inputs; negative indexes are BGM
        /// feeds and 0 is none.
        /// </summary>
        private bool IsTheAudioFeedIndexAnalogInput(int index)
        {
            return index > 0 && (NumberOfAnalogIns == null || index <= NumberOfAnalogIns.Value);
        }

        /// <summary>The mic numbers this device holds, without handing out new ones.</summary>
        public IEnumerable<int> MicList => micNumbers.Where(n => n.HasValue).Select(n => n.Value);

        /// <summary>
        /// The device's sub-type (a <see cref="DeviceSubTypes"/> number); the model holds none, so
        /// it stays null unless set.
        /// </summary>
        public int? DeviceSubType { get; set; }

        /// <summary>A zone no device is assigned to any more leaves this device.</summary>
        private void RemoveUnassignedZone(IZone zone)
        {
            zones.Remove(zone);
        }
    }
}
