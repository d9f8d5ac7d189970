/*
 * Holds the part of the Device view model that deals with amplifier slots, background-music (BGM)
 * source settings and whether a device has input levels. AmpSlots creates its observable
 * collection on first read. For some device types it fills an empty collection with default slots,
 * and it keeps AmpSlotsCollectionChanged attached to whichever collection is current. IsBGMSource
 * decides, by device type, whether the flag applies and what its default is. Its setter clears
 * zone references in the parent system, resets transmitter bundles and the channel count, and then
 * raises change notifications for every dependent property. FirstBGMInput only has a value while
 * IsBGMSource is true.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using GalaSoft.MvvmLight.Messaging;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.Model;
    using Evvofen.ObvoRa.Types;
    using Evvofen.GUI.Tools;

    public partial class Device : EvvofenViewModelBase, IMonitorTestOwner, IZoneOwner, IDevice, IIPv4Device, IAudioZoneOwner, IAmpSlotOwner, ICobranetTransmitterOwner, IVisScreenOwner, IDanteModuleOwner, ICobranetReceiverOwner, ISipExtensionOwner, IActionOwner, ILogicInputOwner, IAudioSourceDevice, ILevelOwner
    {
        /// <summary>
        /// Returns null whenever HasAmpSlots is false, even if a collection was stored earlier.
        /// </summary>
        public IList<IAmpSlot> AmpSlots
        {
            get
            {
                if (!this.HasAmpSlots)
                {
                    return null;
                }

                // On the first read the collection is created empty and hooked. For the device
                // types handled below, that empty collection is then seen as empty and replaced by
                // the defaults in the same call.
                if (this.ampSlots == null)
                {
                    this.ampSlots = new ObservableCollection<IAmpSlot>();
                    this.ampSlots.CollectionChanged += this.AmpSlotsCollectionChanged;
                }

                // The default slots are only built when the collection is empty, so a loaded or
                // user-edited list is never replaced; the new collection built for them gets the
                // CollectionChanged hook attached again.
                if ((this.Type == DeviceTypes.BMAD || this.Type == DeviceTypes.SAMP || this.Type == DeviceTypes.TDIS16)
                    && this.ampSlots != null && !this.ampSlots.Any())
                {
                    // For BMAD, SAMP and TDIS16 the replacement holds eight slots numbered 1 to 8,
                    // all InputMono and all created with the flag set to true.
                    this.ampSlots = new ObservableCollection<IAmpSlot>
                                        {
                                            new AmpSlot(
                                                this, 1, AmpTypes.InputMono, true), 
                                            new AmpSlot(
                                                this, 2, AmpTypes.InputMono, true), 
                                            new AmpSlot(
                                                this, 3, AmpTypes.InputMono, true), 
                                            new AmpSlot(
                                                this, 4, AmpTypes.InputMono, true), 
                                            new AmpSlot(
                                                this, 5, AmpTypes.InputMono, true), 
                                            new AmpSlot(
                                                this, 6, AmpTypes.InputMono, true), 
                                            new AmpSlot(
                                                this, 7, AmpTypes.InputMono, true), 
                                            new AmpSlot(
                                                this, 8, AmpTypes.InputMono, true)
                                        };
                    this.ampSlots.CollectionChanged += this.AmpSlotsCollectionChanged;
                }
                else if (this.Type == DeviceTypes.STA4 || this.Type == DeviceTypes.TDIS)
                {
                    // STA4 and TDIS get six StereoVirtual slots numbered 1 to 6, and only while
                    // the collection is empty. Any other device type keeps whatever the collection
                    // holds, which may be empty.
                    if (this.ampSlots != null && !this.ampSlots.Any())
                    {
                        this.ampSlots = new ObservableCollection<IAmpSlot>
                                            {
                                                new AmpSlot(
                                                    this, 1, AmpTypes.StereoVirtual, true), 
                                                new AmpSlot(
                                                    this, 2, AmpTypes.StereoVirtual, true), 
                                                new AmpSlot(
                                                    this, 3, AmpTypes.StereoVirtual, true), 
                                                new AmpSlot(
                                                    this, 4, AmpTypes.StereoVirtual, true), 
                                                new AmpSlot(
                                                    this, 5, AmpTypes.StereoVirtual, true), 
                                                new AmpSlot(
                                                    this, 6, AmpTypes.StereoVirtual, true), 
                                            };
                        this.ampSlots.CollectionChanged += this.AmpSlotsCollectionChanged;
                    }
                }
       
                return this.ampSlots;
            }

            set
            {
                // This is a reference comparison: assigning the same instance does nothing and
                // raises no notification.
                if (this.ampSlots == value)
                {
                    return;
                }

                if (this.ampSlots != null)
                {
                    this.ampSlots.CollectionChanged -= this.AmpSlotsCollectionChanged;
                }

                // The incoming items are copied into a new ObservableCollection, so later changes
                // to the caller's list are not observed here.
                this.ampSlots = value != null ? new ObservableCollection<IAmpSlot>(value) : null;
                if (this.ampSlots != null)
                {
                    this.ampSlots.CollectionChanged += this.AmpSlotsCollectionChanged;
                }

                // Raised for a null assignment as well, after the old handler has been detached.
                this.RaisePropertyChanged(() => this.AmpSlots);
            }
        }

        /// <summary>
        /// Null unless IsBGMSource is true. For TitanManager the value is fixed at 1 and the stored
        /// field is ignored.
        /// </summary>
        public int? FirstBGMInput
        {
            get
            {
                if (this.IsBGMSource == true && this.Type == DeviceTypes.TitanManager)
                {
                    return 1;
                }

                // The first read while BGM is on stores 1 as the default, so later reads return
                // the stored field.
                return this.IsBGMSource == true
                           ? this.firstBGMInput ?? (this.firstBGMInput = 1)
                           : (int?)null;
            }

            set
            {
                // Compares against the raw field rather than the getter, so the TitanManager
                // override and the null-when-off rule are not applied here.
                if (this.firstBGMInput == value)
                {
                    return;
                }

                // Null and values below 1 are clamped. For example, setting 0 or -3 stores 1,
                // while setting 5 stores 5.
                this.firstBGMInput = value ?? 1;
                if (this.firstBGMInput < 1)
                {
                    this.firstBGMInput = 1;
                }

                // The notifications are queued on the UI dispatcher, so they run after the setter
                // has returned and handlers read the stored value.
                Deployment.Current.Dispatcher.BeginInvoke(
                    () =>
                        {
                            this.RaisePropertyChanged(() => this.HasAlternateSource);
                            this.ValidateNotifyProperty(() => this.FirstBGMFrameInput);
                            var feeds = this.AudioFeeds;
                            if (feeds == null)
                            {
                                return;
                            }

                            // Each audio feed is told that its MicNumber changed, walking the
                            // feeds from last to first.
                            foreach (var feed in feeds.Reverse())
                            {
                                feed.RaisePropertyChanged("MicNumber");
                            }
                        });
            }
        }

        /// <summary>
        /// Null whenever CanBeBgmSource is false. Titan power amp units and Titan DSPs are checked
        /// before the type switch and default to false.
        /// </summary>
        public bool? IsBGMSource
        {
            get
            {
                if (!this.CanBeBgmSource)
                {
                    return null;
                }

                if (this.IsTitanPowerAmpUnit || this.IsTitanDsp)
                {
                    // The ?? assignment writes the default into the field on the first read, so a
                    // read can change state and later reads return that stored value.
                    return this.isBGMSource ?? (this.isBGMSource = false);
                }

                switch (this.Type)
                {
                    case DeviceTypes.STA4:
                    case DeviceTypes.TDIS:
                        return this.isBGMSource ?? (this.isBGMSource = false);
                    case DeviceTypes.STA8:
                    case DeviceTypes.TitanManager:
                        return this.isBGMSource ?? (this.isBGMSource = false);
                    case DeviceTypes.VADAPTCS:
                        return this.isBGMSource ?? (this.isBGMSource = false);
                    case DeviceTypes.MatrixDSP:
                        return this.isBGMSource ?? (this.isBGMSource = false);
                    case DeviceTypes.FilterDSP:
                        return this.isBGMSource ?? (this.isBGMSource = false);
                    // Titan and Telephone always report true, whatever the field holds or the
                    // setter was given.
                    case DeviceTypes.Titan:
                        return true;
                    case DeviceTypes.AmpDSP:
                        // AmpDSP and USB_Mic default to true on first read. The other listed types
                        // default to false.
                        return this.isBGMSource ?? (this.isBGMSource = true);
                    case DeviceTypes.Mic:
                        return this.isBGMSource ?? (this.isBGMSource = false);
                    case DeviceTypes.Telephone:
                        return true;
                    case DeviceTypes.USB_Mic:
                        return this.isBGMSource ?? (this.isBGMSource = true);
                    case DeviceTypes.LSA:
                    case DeviceTypes.DanteTransmitter:
                        return this.isBGMSource ?? (this.isBGMSource = false);
                    // Types not listed report null, as do those that fail CanBeBgmSource.
                    default:
                        return null;
                }
            }

            set
            {
                // For false or null, every zone owner in the parent system whose BGMDeviceID
                // points at this device loses that reference. In each of its audio zones a
                // positive BGMChannelIndex is reset to 0, while 0 or negative values stay as they
                // are. This clean-up runs even when the value is unchanged.
                if (value != true)
                {
                    if (this.ParentSystem != null && this.ParentSystem.DeviceList != null)
                    {
                        this.ParentSystem.DeviceList.OfType<IZoneOwner>()
                            .Where(a => a.BGMDeviceID == this.ID).ToList().ForEach(
                                a =>
                                    {
                                        a.BGMDeviceID = null;
                                        a.Zones.OfType<IAudioZone>().ToList().ForEach(
                                            b => { b.BGMChannelIndex = b.BGMChannelIndex > 0 ? 0 : b.BGMChannelIndex; });
                                    });
                    }
                }

                // Everything below runs only when the new value differs from the stored field.
                if (value != this.isBGMSource)
                {
                    // Transmitter bundles are reset to 0 only when a previous value existed, so
                    // the first assignment from null leaves them untouched.
                    if (this.isBGMSource.HasValue)
                    {
                        foreach (var transmitter in this.transmitters)
                        {
                            transmitter.Bundle = 0;
                        }
                    }

                    // Turning BGM on guarantees at least one channel: a null or 0 count becomes 1,
                    // and an existing count such as 4 stays 4. Any other value sets the count to
                    // 0.
                    if (value == true)
                    {
                        if (this.numChannels.GetValueOrDefault() == 0)
                        {
                            this.numChannels = 1;
                        }
                    }
                    else
                    {
                        this.numChannels = 0;
                    }

                    // The field is written before the notifications so that handlers reading
                    // IsBGMSource and its dependent properties see the new state.
                    this.txFilledOut = false;
                    this.isBGMSource = value;

                    this.RaisePropertyChanged(() => this.IsBGMSource);
                    this.RaisePropertyChanged(() => this.FirstBGMFrameInput);
                    this.RaisePropertyChanged(() => this.FirstBGMInput);
                    this.RaisePropertyChanged(() => this.MicNumber);
                    this.RaisePropertyChanged(() => this.MicDescription);
                    this.RaisePropertyChanged(() => this.NumChannels);
                    this.RaisePropertyChanged(() => this.AudioFeeds);

                    this.RaisePropertyChanged(() => this.Transmitters);
                    this.RaisePropertyChanged(() => this.ExtraInfo);
                    // AudioFeeds is read after the change, and each feed then gets MicNumber and
                    // IsExternalBgm notifications, from last to first.
                    var audioFeeds = this.AudioFeeds;
                    if (audioFeeds != null)
                    {
                        foreach (var feed in audioFeeds.Reverse())
                        {
                            feed.RaisePropertyChanged("MicNumber");
                            feed.RaisePropertyChanged("IsExternalBgm");
                        }
                    }

                    // ParentSystem may be null, as in the zone clean-up above.
                    this.ParentSystem?.InvalidateInputs();
                    this.RaisePropertyChanged(() => this.HasAlternateSource);
                    this.RaisePropertyChanged(() => this.CanBeBgmSource);
                }
            }
        }

        /// <summary>
        /// True only for a fixed set of eight device types. It is not tied to IsBGMSource or to the
        /// amp slots.
        /// </summary>
        public bool HasInputLevels
        {
            get
            {
                return this.Type == DeviceTypes.ADVGateway || this.Type == DeviceTypes.ServerPort
                       || this.Type == DeviceTypes.STA4 || this.Type == DeviceTypes.TDIS
                       || this.Type == DeviceTypes.Titan || this.Type == DeviceTypes.AmpDSP
                       || this.Type == DeviceTypes.STA8 || this.Type == DeviceTypes.TitanManager;
            }
        }
    }
}
