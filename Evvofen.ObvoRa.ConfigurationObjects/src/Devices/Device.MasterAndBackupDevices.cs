/*
 * Part of the Device view model that links this device to other devices and to a telephone prompt,
 * and exposes a few display values that depend on the device type. Each link is held as an ID. Its
 * object getter looks the ID up in the parent system's lists and stores the result with
 * SetCachedValue, so later reads return the cached object. Setters write only the ID. Several ID
 * getters return null unless Type matches specific device types, so a stored ID can stay hidden.
 * Setters raise change notifications for the properties derived from the value they change.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI;
using Evvofen.GUI.Tools;
using Model = Evvofen.ObvoRa.Model.Devices.Device;

#endregion

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice
    {
        #region IZoneOwner Members

        public IVacsTake IntercomRequestPrompt
        {
            get
            {
                // Returns the cached prompt if there is one. Otherwise it takes the first
                // telephone prompt whose ID matches IntercomRequestPromptID, which gives null when
                // ParentSystem or its prompt list is null, and caches that result.
                if (this.HasCachedValue(() => this.IntercomRequestPrompt))
                {
                    return this.GetCachedValue(() => this.IntercomRequestPrompt);
                }

                var prompt = this.ParentSystem?.TelephonePrompts?.FirstOrDefault(p => p.ID == this.IntercomRequestPromptID);
                this.SetCachedValue(() => this.IntercomRequestPrompt, prompt);
                return prompt;
            }
            // Only the ID is stored; the prompt object is looked up again on a later get.
            set
            {
                if (value == null)
                {
                    this.IntercomRequestPromptID = null;
                }
                else
                {
                    this.IntercomRequestPromptID = value.ID;
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this device is a 1200 device. Will return true if this is a Gateway 1202
        ///     or 1203.
        /// </summary>
        /// <value>
        ///     <c>null</c>, if another device type; <c>true</c>, if 1200 (1202, 1203); otherwise, <c>false</c>.
        /// </value>
        public bool? Is1200
        {
            // For a Gateway, an unset value defaults to true and is written to the field on the
            // first read, without a change notification. For any other type the result is null,
            // whatever the field holds.
            get =>
                this.Type == DeviceTypes.Gateway
                    ? this.is1200 ?? (this.is1200 = true)
                    : null;
            set
            {
                // The value is stored for every type but is visible only while Type is Gateway.
                this.is1200 = value;

                this.RaisePropertyChanged(() => this.Is1200);
            }
        }

        /// <summary>
        ///     Gets or sets the ID of the master device.
        /// </summary>
        /// <value>
        ///     The master device ID, or <c>null</c> for device types without a master device.
        /// </value>
        public int? MasterDeviceID
        {
            // Only CobranetTransmitter and AmplifierSlot expose the stored ID; other types read
            // null even when the field is set.
            get => this.Type == DeviceTypes.CobranetTransmitter ||
                   this.Type == DeviceTypes.AmplifierSlot
                ? this.masterDeviceID
                : null;
            set
            {
                // The raw field is compared, not the getter, so assigning the current value raises
                // nothing. PotentialTitanSources and MasterDevice are notified because both depend
                // on this ID.
                if (this.masterDeviceID != value)
                {
                    this.masterDeviceID = value;
                    this.RaisePropertyChanged(() => this.MasterDeviceID);
                    this.RaisePropertyChanged(() => this.PotentialTitanSources);
                    this.RaisePropertyChanged(() => this.MasterDevice);
                }
            }
        }

        /// <summary>
        ///     Gets or sets the master device.
        /// </summary>
        /// <value>
        ///     The master device, or <c>null</c> if none is set.
        /// </value>
        public IDevice MasterDevice
        {
            get
            {
                // Going through the MasterDeviceID getter means device types without a master
                // return null before any lookup.
                if (this.MasterDeviceID == null)
                {
                    return null;
                }

                if (this.HasCachedValue(() => this.MasterDevice))
                {
                    return this.GetCachedValue(() => this.MasterDevice);
                }

                var device = this.ParentSystem?.DeviceList?.FirstOrDefault(d => d.ID == this.MasterDeviceID);
                this.SetCachedValue(() => this.MasterDevice, device);
                return device;
            }
            // A null device clears the ID; otherwise the device's ID is stored and
            // MasterDeviceID's notifications fire.
            set => this.MasterDeviceID = value != null ? (int?)value.ID : null;
        }

        public IDevice BackupDnaDevice
        {
            get
            {
                if (this.BackupDnaDeviceID == null)
                {
                    return null;
                }

                // Same cached lookup as MasterDevice: the first device in the parent's DeviceList
                // with a matching ID, or null.
                if (this.HasCachedValue(() => this.BackupDnaDevice))
                {
                    return this.GetCachedValue(() => this.BackupDnaDevice);
                }

                var device = this.ParentSystem?.DeviceList?.FirstOrDefault(d => d.ID == this.BackupDnaDeviceID);
                this.SetCachedValue(() => this.BackupDnaDevice, device);
                return device;
            }
            set => this.BackupDnaDeviceID = value != null ? (int?)value.ID : null;
        }

        /// <summary>
        ///     Gets or sets the ID of the camera device the device is connected to.
        /// </summary>
        /// <value>
        ///     The ID of the camera this device is connected to.
        /// </value>
        public int? BasDeviceID
        {
            // Only the VidiomicLAD388 and VidiomicHDAD503 types expose a connected camera ID.
            get => this.Type == DeviceTypes.VidiomicLAD388 ||
                                              this.Type == DeviceTypes.VidiomicHDAD503
                ? this.basDeviceID
                : null;
            // There is no equality check, so every assignment raises all three notifications.
            set
            {
                this.basDeviceID = value;

                // Keeps each camera ID on at most one device. If this device is set to 7 and
                // another device already holds 7, that device's BasDeviceID is set to null through
                // its own setter.
                if (this.basDeviceID != null && this.ParentSystem != null)
                {
                    foreach (var zeroCam in this.ParentSystem.DeviceList.Where(d => d != this && d.BasDeviceID == this.BasDeviceID))
                    {
                        zeroCam.BasDeviceID = null;
                    }
                }

                this.RaisePropertyChanged(() => this.BasDeviceID);
                this.RaisePropertyChanged(() => this.ExtraInfo);
                this.RaisePropertyChanged(() => this.BasDevice);
            }
        }

        /// <summary>
        ///     Gets or sets the camera device the device is connected to.
        /// </summary>
        /// <value>
        ///     The camera this device is connected to.
        /// </value>
        public IDevice BasDevice
        {
            get
            {
                // A null ID, including one hidden by the type check, returns null without touching
                // the cache.
                if (this.BasDeviceID == null)
                {
                    return null;
                }

                if (this.HasCachedValue(() => this.BasDevice))
                {
                    return this.GetCachedValue(() => this.BasDevice);
                }

                var device = this.ParentSystem?.DeviceList?.FirstOrDefault(d => d.ID == this.BasDeviceID);
                this.SetCachedValue(() => this.BasDevice, device);
                return device;
            }
            // Assigning a device stores its ID and runs the camera-sharing check in BasDeviceID.
            set => this.BasDeviceID = value != null ? (int?)value.ID : null;
        }

        /// <summary>
        /// Follows the connected camera to that camera's backup DNA device; it is null if either
        /// link or the parent is missing.
        /// </summary>
        public IList<IDanteModule> BackupDanteModules => this.BasDevice?.BackupDnaDevice?.DanteModules;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the microphone number description, logic input mic number for a logic input device or mic number for all
        ///     other devices
        /// </summary>
        public string MicDescription
        {
            get
            {
                // The SIP telephone types are tested first, so later branches never apply to them.
                // An IsBGMSource of null or false picks LogicMicNumber1C.
                if (this.Type == DeviceTypes.SipCoiTelephone || this.Type == DeviceTypes.SipGwTelephone)
                {
                    return this.IsBGMSource == true
                               ? ApplicationStrings.LogicInputMicNumberC
                               : ApplicationStrings.LogicMicNumber1C;
                }

                // A digital mic station is tested before IsLogicDevice, so it gets MicNumberC even
                // if it also counts as a logic device.
                if (this.IsDigitalMicStation)
                {
                    return ApplicationStrings.MicNumberC;
                }

                if (this.IsLogicDevice)
                {
                    return ApplicationStrings.LogicInputMicNumberC;
                }

                return ApplicationStrings.MicNumberC;
            }
        }

        public string Model
        {
            // Only digital mic stations and IP speakers have a model. When it is unset, the SKM
            // name is stored on the first read.
            get => this.Type == DeviceTypes.DigitalMicStation || this.IsIpSpeaker
                ? this.model ?? (this.model = MicModels.SKM.ToString())
                : null;
            set
            {
                this.model = value;
                this.RaisePropertyChanged(() => this.Model);
            }
        }

        public string Version
        {
            // Never returns null; an unset version reads as an empty string.
            get => this.version ?? string.Empty;
            set
            {
                this.version = value;
                this.RaisePropertyChanged(() => this.Version);
            }
        }

        #endregion

        #region Public Methods and Operators

        public bool HasMicNumber(int micNumber)
        {
            // Checks mic slots 24 down to 1 through GetMicNumber(i + 1) and stops at the first
            // match. The order affects only how many slots are read, not the result.
            for (var i = 23; i >= 0; i--)
            {
                if (this.GetMicNumber(i + 1) == micNumber)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
