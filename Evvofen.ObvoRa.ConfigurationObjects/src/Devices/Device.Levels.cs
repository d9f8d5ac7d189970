/*
 * Derives a device's monitor bundle from its active CobraNet transmitters and keeps its level
 * objects in the shared `levels` field. For MIC8 Xbus and IP-speaker types, reading
 * `LevelsDictionary` first creates that field if it is missing and then fills in that type's fixed
 * level keys. `Levels` reads the same field without filling it, so call the dictionary getter
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI;
using Evvofen.GUI.Tools;


namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase,
                               IMonitorTestOwner,
                               IZoneOwner,
                               IDevice, IIPv4Device,
                               IModelParser<Model.Devices.Device>,
                               IAudioZoneOwner,
                               IAmpSlotOwner,
                               ICobranetTransmitterOwner,
                               IVisScreenOwner,
                               IDanteModuleOwner,
                               ICobranetReceiverOwner,
                               ISipExtensionOwner,
                               IActionOwner,
                               ILogicInputOwner,
                               IAudioSourceDevice,
                               ILevelOwner
    {
        public Int32? MonitorBundle
        {
            get
            {
                // For these device families the highest bundle among the active transmitters wins;
                // if none is active, the type switch below gets a chance.
                if (((IsTitanPowerAmpUnit || IsOutboxDerivative) || IsDnaAmp) || IsTitanDsp)
                {
                    // Sorting ascending and then taking the last active entry gives the largest
                    // active bundle, e.g. active bundles 3 and 7 give 7.
                    ICobranetTransmitter activetransmitter = Transmitters.OrderBy(it => it.Bundle).LastOrDefault(it => it.IsActive);
                    if (activetransmitter != null)
                        return activetransmitter.Bundle;
                }
                switch (Type)
                {
                        case DeviceTypes.DTC_OutboxDirectionalSpeaker:
                    {
                          // This type takes the first active transmitter in list order, not the
                          // highest bundle.
                          ICobranetTransmitter trans = Transmitters.FirstOrDefault(it => it.IsActive);
                          if (trans != null)
                              return trans.Bundle;
                        break;
                    }
                }
                // Null means no active transmitter matched, or the device type has no monitor
                // bundle.
                return null;
            }
        }

        public IDictionary<string, ILevel> LevelsDictionary
        {
            get
            {
                // For any other type with no levels yet, the getter returns null rather than an
                // empty dictionary.
                if (levels == null && (Type == DeviceTypes.DTC_Mic8Xbus || IsIpSpeaker))
                    levels = new Dictionary<string, ILevel>();

                if (Type == DeviceTypes.DTC_Mic8Xbus)
                {
                    // An existing entry is kept when `Get` yields one, so repeated reads don't
                    // replace user-configured levels.
                    levels[LEVEL_MICA] = levels.Get(LEVEL_MICA) ?? CreateLevel(LEVEL_MICA);
                    levels[LEVEL_MICB] = levels.Get(LEVEL_MICB) ?? CreateLevel(LEVEL_MICB);
                    levels[LEVEL_AUX1] = levels.Get(LEVEL_AUX1) ?? CreateLevel(LEVEL_AUX1);
                    levels[LEVEL_AUX2] = levels.Get(LEVEL_AUX2) ?? CreateLevel(LEVEL_AUX2);
                    levels[LEVEL_AUX3] = levels.Get(LEVEL_AUX3) ?? CreateLevel(LEVEL_AUX3);
                    levels[LEVEL_AUX4] = levels.Get(LEVEL_AUX4) ?? CreateLevel(LEVEL_AUX4);

                }

                if (IsIpSpeaker) levels[LEVEL_MIC] = levels.Get(LEVEL_MIC) ?? CreateLevel(LEVEL_MIC);

                return levels;
            }
            set
            {
                if (value != levels)
                {
                    // The copy stops later edits to the caller's dictionary from reaching this
                    // device; change notification is raised for `Levels`.
                    levels = value != null ? new Dictionary<string, ILevel>(value) : null;
                    RaisePropertyChanged(() => Levels);
                }
            }
        }

        public IEnumerable<ILevel> Levels
        {
            get
            {

                // Because of `yield`, this check and the walk happen when the result is
                // enumerated, so changing the dictionary mid-loop throws.
                if (levels != null)
                    foreach (ILevel level in levels.Values)
                    {
                        yield return level;
                    }
            }
        }
    }
}
