/*
 * Adds to the partial Device view model the settings that apply only to certain device types:
 * CobraNet addresses kept in the shared ipAddresses list for NeXus devices, command and report
 * ports for amplifier slots, emergency paging settings, and four local zone group choices for
 * digital mic stations. Getters return null when the device type does not match, while most
 * setters store values whatever the type. Setters raise change notifications, some also for
 * dependent properties such as IP. Each zone group property is derived from its ID by a lookup in
 * ParentSystem.ZoneGroups that goes through the cached-value helpers.
 */
using System;
using System.Linq;
using System.Net;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Validators.Devices;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device,
        IModelParser<Model.Devices.Device>, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner,
        IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
    {
        #region Public Properties

        /// <summary>
        /// Kept in slot 1 of ipAddresses. Even the getter pads the list with EmptyIP up to two
        /// entries, so reading can grow it; a list holding one address becomes [address, EmptyIP],
        /// and EmptyIP is returned.
        /// </summary>
        [IpAddress]
        public string GlobalCobraNetIP
        {
            get
            {
                if (this.Type == DeviceTypes.NeXus)
                {
                    while (this.ipAddresses.Count < 2)
                        this.ipAddresses.Add(EmptyIP);

                    return this.ipAddresses[1];
                }

                return null;
            }
            set
            {
                if (this.Type == DeviceTypes.NeXus)
                {
                    while (this.ipAddresses.Count < 2)
                        this.ipAddresses.Add(EmptyIP);

                    // Null is stored as EmptyIP, so slot 1 always holds a string once it exists.
                    this.ipAddresses[1] = value ?? EmptyIP;
                    this.RaisePropertyChanged(() => this.GlobalCobraNetIP);

                    // Update IP for IP table sorting.
                    this.RaisePropertyChanged(() => this.IP);
                }
            }
        }

        /// <summary>
        /// Kept in slot 3 of ipAddresses; the getter returns null unless the list has at least four
        /// entries and slot 3 is not EmptyIP, so an unset backup reads as null rather than EmptyIP.
        /// </summary>
        [IpAddress(AllowEmptyIp = true)]
        public string BackupGlobalCobraNetIP
        {
            get
            {
                return this.Type == DeviceTypes.NeXus && this.ipAddresses.Count >= 4 && this.ipAddresses[3] != EmptyIP ? this.ipAddresses[3] : null;
            }
            set
            { 
                if (this.Type == DeviceTypes.NeXus)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        // Clearing trims the list to two entries, which drops slots 2 and 3
                        // together, for example [a, b, c, d] becomes [a, b]. A shorter list is
                        // left as it is.
                        while (this.ipAddresses.Count > 2)
                            this.ipAddresses.RemoveAt(this.ipAddresses.Count - 1);
                    }
                    else
                    {
                        // Pads with EmptyIP before writing slot 3, for example [a, b] becomes [a,
                        // b, EmptyIP, value].
                        while (this.ipAddresses.Count < 4)
                            this.ipAddresses.Add(EmptyIP);

                        this.ipAddresses[3] = value;
                    }

                    // Trimming or padding also changes slot 2, so BackupLocalCobraNetIP is
                    // notified along with this property.
                    this.RaisePropertyChanged(() => this.BackupLocalCobraNetIP);
                    this.RaisePropertyChanged(() => this.BackupGlobalCobraNetIP);

                    // Update IP for IP table sorting.
                    this.RaisePropertyChanged(() => this.IP);
                }
            }
        }

        // Added to ensure correct sorting on Readonly IP-list in Device Table.
        public string SortableIPAddress
        {
            get
            {
                IPAddress addr;
                // An IP that does not parse as an address sorts as an empty string; a parsed one
                // is passed to SortingHelper.Sortify.
                return IPAddress.TryParse(this.IP, out addr) ? SortingHelper.Sortify(addr) : string.Empty;
            }
        }

        public int? CommandPort
        {
            get
            {
                // For amplifier slots a missing port is defaulted to 12301 and written back to the
                // field on first read, so the default sticks. Setting null makes the next read
                // restore 12301. Other device types read null, but the setter still stores the
                // value.
                return this.Type == DeviceTypes.AmplifierSlot ? (this.commandPort ?? (this.commandPort = 12301)) : (int?)null;
            }
            set
            {
                this.commandPort = value;
                this.RaisePropertyChanged(() => this.CommandPort);
            }
        }

        public int? ReportPort
        {
            get
            {
                // Same pattern as CommandPort, with 12302 as the default written back on first
                // read.
                return this.Type == DeviceTypes.AmplifierSlot ? (this.reportPort ?? (this.reportPort = 12302)) : (int?)null;
            }
            set
            {
                this.reportPort = value;
                this.RaisePropertyChanged(() => this.ReportPort);
            }
        }

        public bool? EmergencyPagingEnabled
        {
            get
            {
                // Needs to be a nullable bool so that IDE doesn't 'ghost' when the EmergencyPagingDevice ComboBox doesn't have a selected item.
               
                switch (this.type)
                {
                    case DeviceTypes.DigitalMicStation:
                    case DeviceTypes.DigitalMicStationM:
                    case DeviceTypes.GlobalDigitalMicStationM:
                        // The three mic station types default to false, written back on first
                        // read. Every other type reads null, but the field keeps any stored value.
                        return _emergencyPagingEnabled ?? (_emergencyPagingEnabled = false);

                    default: return null;
                }

            }
            set
            {
                // Notifies only on a real change. The value is stored for any device type, even
                // though the getter hides it for non-mic stations.
                if (_emergencyPagingEnabled != value)
                {
                    _emergencyPagingEnabled = value;
                    this.RaisePropertyChanged(() => EmergencyPagingEnabled);
                }
            }
        }

        /// <summary>
        /// No device type check; the value is stored and returned as given.
        /// </summary>
        public int? EmergencyPagingBundle
        {
            get { return this.emergencyPagingBundle; }
            set
            {
                this.emergencyPagingBundle = value;
                this.RaisePropertyChanged(() => this.EmergencyPagingBundle);
            }
        }

        public int? EmergencyPagingButtonNumber
        {
            get { return this.emergencyPagingButtonNumber; }
            set
            {
                this.emergencyPagingButtonNumber = value;
                this.RaisePropertyChanged(() => this.EmergencyPagingButtonNumber);
            }
        }

        public int? EmergencyPagingEntryCode
        {
            get { return this.emergencyPagingEntryCode; }
            set
            {
                this.emergencyPagingEntryCode = value;
                this.RaisePropertyChanged(() => EmergencyPagingEntryCode);
            }
        }

        #region Digital Mic Station Configuration

        public int? MicLocal1ID
        {
            get
            {
                // Non-mic stations read null, but micLocal1ID is kept, so the value comes back if
                // IsDigitalMicStation becomes true again.
                return this.IsDigitalMicStation ? this.micLocal1ID : (int?)null;
            }
            set
            {
                if (this.micLocal1ID != value)
                {
                    this.micLocal1ID = value;
                    this.RaisePropertyChanged(() => this.MicLocal1ID);
                    // MicLocal1 is derived from this ID, so it is notified too.
                    this.RaisePropertyChanged(() => this.MicLocal1);
                }
            }
        }

        public IZoneGroup MicLocal1
        {
            get
            {
                if (!this.MicLocal1ID.HasValue)
                    return null;

                // On the first read, takes the first zone group whose ID matches. The result is
                // null if there is no parent system, no zone groups or no match. The value found
                // is stored with SetCachedValue and later reads return the cached value.
                return this.HasCachedValue(() => this.MicLocal1)
                           ? this.GetCachedValue(() => this.MicLocal1)
                           : this.SetCachedValue(
                               () => this.MicLocal1, this.ParentSystem?.ZoneGroups?.FirstOrDefault(zg => zg.ID == this.MicLocal1ID));
            }
            // Assigning null clears the ID, and the getter then returns null without a lookup.
            set { this.MicLocal1ID = (int?)value?.ID; }
        }

        public int? MicLocal2ID
        {
            get
            {
                // Same rule as MicLocal1ID: hidden for non-mic stations but kept in micLocal2ID.
                return this.IsDigitalMicStation ? this.micLocal2ID : (int?)null;
            }
            set
            {
                if (this.micLocal2ID != value)
                {
                    this.micLocal2ID = value;
                    this.RaisePropertyChanged(() => this.MicLocal2ID);
                    this.RaisePropertyChanged(() => this.MicLocal2);
                }
            }
        }

        public IZoneGroup MicLocal2
        {
            get
            {
                if (!this.MicLocal2ID.HasValue)
                    return null;

                // Same cached lookup as MicLocal1, keyed on MicLocal2ID.
                return this.HasCachedValue(() => this.MicLocal2)
                           ? this.GetCachedValue(() => this.MicLocal2)
                           : this.SetCachedValue(
                               () => this.MicLocal2, this.ParentSystem?.ZoneGroups?.FirstOrDefault(zg => zg.ID == this.MicLocal2ID));
            }
            set { this.MicLocal2ID = (int?)value?.ID; }
        }

        public int? MicLocal3ID
        {
            get
            {
                // Same rule as MicLocal1ID, for micLocal3ID.
                return this.IsDigitalMicStation ? this.micLocal3ID : (int?)null;
            }
            set
            {
                if (this.micLocal3ID != value)
                {
                    this.micLocal3ID = value;
                    this.RaisePropertyChanged(() => this.MicLocal3ID);
                    this.RaisePropertyChanged(() => this.MicLocal3);
                }
            }
        }

        public IZoneGroup MicLocal3
        {
            get
            {
                if (!this.MicLocal3ID.HasValue)
                    return null;

                // Same cached lookup as MicLocal1, keyed on MicLocal3ID.
                return this.HasCachedValue(() => this.MicLocal3)
                           ? this.GetCachedValue(() => this.MicLocal3)
                           : this.SetCachedValue(
                               () => this.MicLocal3, this.ParentSystem?.ZoneGroups?.FirstOrDefault(zg => zg.ID == this.MicLocal3ID));
            }
            set { this.MicLocal3ID = (int?)value?.ID; }
        }

        public int? MicLocal4ID
        {
            get
            {
                // Same rule as MicLocal1ID, for micLocal4ID.
                return this.IsDigitalMicStation ? this.micLocal4ID : (int?)null;
            }
            set
            {
                if (this.micLocal4ID != value)
                {
                    this.micLocal4ID = value;
                    this.RaisePropertyChanged(() => this.MicLocal4ID);
                    this.RaisePropertyChanged(() => this.MicLocal4);
                }
            }
        }

        public IZoneGroup MicLocal4
        {
            get
            {
                if (!this.MicLocal4ID.HasValue)
                    return null;

                // Same cached lookup as MicLocal1, keyed on MicLocal4ID.
                return this.HasCachedValue(() => this.MicLocal4)
                           ? this.GetCachedValue(() => this.MicLocal4)
                           : this.SetCachedValue(
                               () => this.MicLocal4, this.ParentSystem?.ZoneGroups?.FirstOrDefault(zg => zg.ID == this.MicLocal4ID));
            }
            set
            {
                // Goes through the MicLocal4ID setter, so the change check and both notifications
                // apply here too.
                MicLocal4ID = (int?)value?.ID;
            }
        }
        #endregion
        #endregion
    }
}
