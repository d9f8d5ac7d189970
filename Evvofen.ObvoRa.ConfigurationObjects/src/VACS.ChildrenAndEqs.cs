#region Usings

using System.Linq;
using System.Collections.Generic;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
#endregion



namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public partial class VACS
    {
        public IEnumerable<IEvvofenViewModelBase> GetChildren()
        {
            // Always an empty sequence; VACS exposes no child view models.
            yield break;
        }

        public IEnumerable<IIPv4Device> IPAffectedBy
        {
            get
            {
                // Lazy iterator: Controllers and DeviceList are read only when enumerated, and
                // changing either during enumeration fails the enumeration. Controllers always
                // come before devices.
                foreach (var Controller in Controllers)
                    yield return Controller;
                foreach (var device in DeviceList)
                    yield return device;

            }
        }
        #region Eq and Mask
        /// <summary>
        /// Gets a list of device EQ and Mask objects. To get this list, this method iterates through all devices.
        /// </summary>
        public IEnumerable<ISoundMaskEQObject> DeviceEqs
        {
            // Lazy; each enumeration walks every device again.
            get
            {
                foreach (var device in DeviceList)
                {
                    //add eq objects owned by the source device
                    var feedOwner = device as IAudioSourceDevice;
                    // A device that is both an audio source and a zone owner passes both checks,
                    // so its source EQs come first, then its zone EQs; owners with a null
                    // SoundMaskingEQ are skipped.
                    if (feedOwner != null)
                        foreach (var eqOwner in feedOwner.AudioFeeds.OfType<ISoundMaskEQOwner>().Where(i => i.SoundMaskingEQ != null))
                            yield return eqOwner.SoundMaskingEQ;

                    //add eq objects owned by the zone device
                    var zoneOwner = device as IZoneOwner;
                    if (zoneOwner != null)
                        foreach (var eqOwner in zoneOwner.Zones.OfType<ISoundMaskEQOwner>().Where(i => i.SoundMaskingEQ != null))
                            yield return eqOwner.SoundMaskingEQ;
                }
            }
        }
        #endregion
    }
}
