/*
 * Partial Device members that expose a display name, category, status icon and a set of settings
 * that apply only to certain device types. Most type-specific getters return null when Type does
 * not match, while their setters store the backing field whatever the type, so a value kept for
 * one type reappears if the device is switched back to that type. Several getters also default or
 * clamp their backing field on read and write the result back. ExternalTitanSource and
 * ButtonTemplate resolve a stored ID against the parent system's lists and keep the result through
 * the cache helpers, and their setters write only the ID.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Globalization;
	using System.Linq;
	using Types;
	using Validators.Devices;
	using System.Windows.Media.Imaging;
	using System.Windows.Media;
	using System.IO;
	using Interfaces;
	using MicTemplates.MS528.Interfaces;
    using System.Linq.Expressions;

	public partial class Device
	{
        #region Properties

        /// <summary>
        /// Gets the device type name.
        /// </summary>
        /// <value>The type of the device.</value>
        public string DeviceTypeName
        {
            get
            {
                // A null Type is answered before the converter is called, so the converter only
                // ever receives a real device type.
                if (this.Type == null)
                {
                    return "Unknown";
                }
                if (this.Type == DeviceTypes.SIP_Device_Interface_for_Panels)
                {
                    // An owned SIP panel interface (OwnerDeviceID set) gets a fixed label, and a
                    // standalone one falls back to the converter's friendly name. The as string
                    // cast yields null if the converter returns anything other than a string.
                    return OwnerDeviceID == null ? FriendlyNameConverter.Convert(this.Type, typeof (string), null, CultureInfo.CurrentCulture) as string : "SIP Telephone Interface";
                }
                return FriendlyNameConverter.Convert(this.Type, typeof(string), null, CultureInfo.CurrentCulture) as string;
            }
        }

        /// <summary>
        /// Gets the device category.
        /// </summary>
        /// <value>The device category.</value>
        public string DeviceCategory
        {
            get
            {
                if (this.Type == null)
                    return "Unknown";

                // Type.Value is only reached after the null check above. The category depends on
                // both the device type and the parent system's soundcard type, so ParentSystem
                // must be set before this is read.
                var category = GetDeviceCategory(this.Type.Value, ParentSystem.SoundcardType);

                return category;
            }
        }

        // Typed object so that the class loads where WPF is absent (tests under Mono).
        private static object _errorImage;

        /// <summary>
        /// Gets the error image.
        /// </summary>
        public static BitmapImage ErrorImage
        {
            get
            {
                // The image is built on first read and then shared by every Device, because the
                // field is static.
                if (_errorImage == null)
                {
                    var image = new BitmapImage();
                    MemoryStream stream = new MemoryStream(Resources.ApplicationImages.linkStatusUndiscovered);
                    image.SetSource(stream);
                    _errorImage = image;
                }

                return (BitmapImage)_errorImage;
            }
        }

        // Typed object so that the class loads where WPF is absent (tests under Mono).
        private static object _disabledImage;

        /// <summary>
        /// Gets the disabled image.
        /// </summary>
        public static BitmapImage DisabledImage
        {
            get
            {
                if (_disabledImage == null)
                {
                    var image = new BitmapImage();
                    MemoryStream stream = new MemoryStream(Resources.ApplicationImages.disabled);
                    image.SetSource(stream);
                    _disabledImage = image;
                }

                return (BitmapImage)_disabledImage;
            }
        }


        /// <summary>
        /// Gets the device status icon.
        /// </summary>
        /// <value>The device status icon.</value>
        public ImageSource DeviceStatusIcon
        {
            get
            {
                // Disabled takes precedence, so a disabled device shows the disabled image even
                // when it also fails validation.
                if (Disabled)
                {
                    return DisabledImage;
                }
                // Runs full validation of this object on every read, with validateAllProperties
                // set to true. Any failing result gives the error image, and a valid device gets
                // null, meaning no icon.
                var vc = new ValidationContext(this, null, null);
                List<ValidationResult> errors = new List<ValidationResult>();
                Validator.TryValidateObject(this, vc, errors, true);
                return errors.Any() ? (ImageSource)ErrorImage : null;
            }
        }

        private string supervisionMethod;
        /// <summary>
        /// Gets or sets the supervision method.
        /// </summary>
        /// <value>The supervision method.</value>
        public string SupervisionMethod
        {
            get
            {
                // Only TCP devices expose a method. The first read stores the "Ping" default in
                // the field, not just in the returned value.
                if (Type == DeviceTypes.TCP_Device)
                {
                    if (supervisionMethod == null)
                        supervisionMethod = "Ping";

                    // The stored method is returned only if it is one of SupervisionMethods. For
                    // example, a stored "Foo" that is not in that list reads as null, although the
                    // field still holds "Foo".
                    return SupervisionMethods.FirstOrDefault(
                        m => m == supervisionMethod);
                }

                return null;
            }
            set
            {
                // The value is stored and announced whatever the device type, and the getter does
                // the type filtering.
                supervisionMethod = value;
                RaisePropertyChanged(() => SupervisionMethod);
            }
        }

        private string supervisionDetails;
        /// <summary>
        /// Gets or sets the supervision details.
        /// </summary>
        /// <value>The supervision details.</value>
        public string SupervisionDetails
        {
            get
            {
                return Type == DeviceTypes.TCP_Device
                    ? supervisionDetails
                    : null;
            }
            set
            {
                supervisionDetails = value;
                RaisePropertyChanged(() => SupervisionDetails);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has expansion.
        /// </summary>
        /// <value><c>true</c> if this instance has expansion; otherwise, <c>false</c>.</value>
        public bool? HasExpansion
        {
            get
            {
                // Only ED88018 devices report expansion, with an unset field read as false. Every
                // other type reads null.
                if (Type == DeviceTypes.ED88018)
                    return hasExpansion ?? false;

                return null;
            }
            set
            {
                // Nothing happens unless the value really changes, because the work below rebuilds
                // the action slots.
                if (hasExpansion != value)
                {
                    hasExpansion = value;
                    // The flag is cleared so that BuildActionSlots builds again for the new
                    // expansion state. LogicInputSlotCount is then announced because it depends on
                    // that state.
                    builtActionSlots = false;
                    BuildActionSlots();
                    RaisePropertyChanged(() => LogicInputSlotCount);
                    RaisePropertyChanged(() => HasExpansion);
                }
            }
        }

        /// <summary>
        /// Gets or sets the input output channel.
        /// </summary>
        /// <value>The input output channel.</value>
        public IPAUChannelNumber? InputOutputChannel
        {
            get
            {
                // Both IPAU and IPAU_Output expose the stored channel, and any other type reads
                // null.
                if (Type == DeviceTypes.IPAU ||
                    Type == DeviceTypes.IPAU_Output)
                    return inputOutputChannel;

                return null;
            }
            set
            {
                inputOutputChannel = value;
                RaisePropertyChanged(() => InputOutputChannel);
            }
        }

        /// <summary>
        /// Gets or sets the bus.
        /// </summary>
        /// <value>The bus.</value>
        public int? Bus
        {
            get
            {
                switch (Type)
                {
                    // An IPAU returns the stored bus unchanged, including null or out-of-range
                    // values.
                    case DeviceTypes.IPAU:
                        return bus;
                    // For an IPAU_Output the field is defaulted and clamped to 1..8 and written
                    // back. For example, a stored 0 becomes 1 and a stored 12 becomes 8.
                    case DeviceTypes.IPAU_Output:
                        if (bus == null)
                            bus = 1;

                        if (bus < 1)
                            bus = 1;

                        if (bus > 8)
                            bus = 8;

                        return bus;

                    default:
                        return (int?)null;
                }
            }
            set
            {
                // The setter does not clamp, so an out-of-range bus is only corrected on the next
                // read as IPAU_Output.
                bus = value;
                RaisePropertyChanged(() => Bus);
            }
        }

        /// <summary>
        /// Gets or sets the intercom request prompt ID.
        /// </summary>
        /// <value>The intercom request prompt ID.</value>
        public int? IntercomRequestPromptID
        {
            get
            {
                if (Type == DeviceTypes.SIP_Device_Interface_for_Panels)
                    return intercomRequestPromptID;

                return null;
            }
            set
            {
                // IntercomRequestPrompt is announced too, since it changes whenever the ID
                // changes.
                if (intercomRequestPromptID != value)
                {
                    intercomRequestPromptID = value;
                    RaisePropertyChanged(() => IntercomRequestPromptID);
                    RaisePropertyChanged(() => IntercomRequestPrompt);
                }
            }
        }

        /// <summary>
        /// Gets or sets the bus manager IP.
        /// </summary>
        /// <value>The bus manager IP.</value>
        public String BusManagerIP
        {
            get
            {
                if (Type == DeviceTypes.IPAU)
                {
                    // An IPAU with no address gets EmptyIP, which is stored so later reads return
                    // the same value.
                    return _busManagerIP ?? (_busManagerIP = EmptyIP);
                }

                return null;
            }
            set
            {
                _busManagerIP = value;
                RaisePropertyChanged(() => BusManagerIP);
            }
        }

        public int? ExternalSourceID
        {
            get 
            {
                // For an IPAU an unset source reads as 0 and 0 is stored. ExternalTitanSource
                // therefore always sees a value for IPAU devices and null for every other type.
                if(Type ==  DeviceTypes.IPAU)
                return externalSourceID ?? (externalSourceID = 0);

                return (int?)null;
            }
            set
            {
                if (externalSourceID != value)
                {
                    externalSourceID = value;
                    RaisePropertyChanged(() => ExternalSourceID);
                    // ExternalTitanSource is announced alongside the ID because it is derived from
                    // it.
                    RaisePropertyChanged(() => ExternalTitanSource);
                }
            }
        }


        public IEnumerable<IDevice> PotentialTitanSources
        {
            get
            {
                
                // A non-IPAU device keeps an empty candidate list, so the sync below empties the
                // collection.
                var potentials = new List<IDevice>();

                // The candidates are the other IPAU devices in the parent system, with null
                // entries and this device excluded.
                if (Type == DeviceTypes.IPAU)
                    potentials = ParentSystem.DeviceList.Where(a => a == null ? false :
                        a.Type == DeviceTypes.IPAU &&
                        a != this).ToList();

                // The existing collection is synced in place instead of being replaced, so each
                // read returns the same instance. Stale entries are removed from a ToList copy, so
                // the collection is not changed while it is being enumerated.
                foreach (var p in potentialTitanSources.Where(a => !potentials.Contains(a)).ToList())
                    potentialTitanSources.Remove(p);

                // New candidates are appended at the end, and entries that are still valid keep
                // their position.
                foreach(var p in potentials.Where(a => !potentialTitanSources.Contains(a)))
                    potentialTitanSources.Add(p); 

                return potentialTitanSources;
            }
        }
       
        public IDevice ExternalTitanSource
        {
            get
            {
                // When no source ID is set, null is returned without touching the cache.
                if (!ExternalSourceID.HasValue)
                    return null;

                if (HasCachedValue(() => ExternalTitanSource))
                    return GetCachedValue(() => ExternalTitanSource);

                // This yields null if ParentSystem or DeviceList is null or no device has the ID.
                // That null is cached as well, for example ID 0 when no device has ID 0.
                var externalSource = ParentSystem?.DeviceList?.FirstOrDefault(a => a.ID == ExternalSourceID.Value);

                SetCachedValue(() => ExternalTitanSource, externalSource);
                return externalSource;
            }
            set
            {
                // Writing through ExternalSourceID means notifications fire only when the ID
                // actually changes.
                if(value != null)
                    ExternalSourceID = value.ID;
                else
                    ExternalSourceID = null;
            }
        }


        /// <summary>
        /// Gets or sets the backup DNA device ID.
        /// </summary>
        /// <value>The backup DNA device ID.</value>
        public int? BackupDnaDeviceID
        {
            get
            {
                // The backup DNA ID only applies to BasDeviceProxy devices.
                if (Type == DeviceTypes.BasDeviceProxy)
                    return backupDnaDeviceID;

                return null;
            }
            set
            {
                // BackupDnaDevice and ExtraInfo are announced because both are derived from this
                // ID. This happens on every set, even when the value is unchanged.
                backupDnaDeviceID = value;
                RaisePropertyChanged(() => BackupDnaDevice);
                RaisePropertyChanged(() => ExtraInfo);
                RaisePropertyChanged(() => BackupDnaDeviceID);
            }
        }


        /// <summary>
        /// Gets the backup DNA IP address.
        /// </summary>
        /// <value>The backup DNA IP address.</value>
        public string BackupDnaIPAddress => BasDevice?.BackupDnaDevice?.IP;

        /// <summary>
        /// Gets the BAS IP address.
        /// </summary>
        /// <value>The bas IP address.</value>
        public string BasIPAddress => BasDevice?.IP;

      
        /// <summary>
        /// Gets or sets the input transmitter.
        /// </summary>
        /// <value>The input transmitter.</value>
        public int? InputTransmitter
        {
            get
            {
                // For IPAU_Output the field is defaulted and clamped to 0..2 and written back. For
                // example, -1 becomes 0 and 5 becomes 2. Any other type reads null.
                if (Type == DeviceTypes.IPAU_Output)
                {
                    if (inputTransmitter == null)
                        inputTransmitter = 0;

                    if (inputTransmitter < 0)
                        inputTransmitter = 0;

                    if (inputTransmitter > 2)
                        inputTransmitter = 2;

                    return inputTransmitter;
                }

                return null;
            }
            set
            {
                inputTransmitter = value;
                RaisePropertyChanged(() => InputTransmitter);
            }
        }

        public int? MicTemplateID
        {
            get
            {
                // Unlike the other type-specific settings, the template ID is returned whatever
                // the device type.
                return micTemplateID;
            }
            set
            {
                // Every dependent template view is announced on each set, with no check for
                // whether the value changed.
                micTemplateID = value;
                RaisePropertyChanged(() => MicTemplateID);
                RaisePropertyChanged(() => ExtraInfo);
                RaisePropertyChanged(() => ButtonTemplate);
                RaisePropertyChanged(() => TouchMicTemplate);
            }
        }

        public IMic528Template ButtonTemplate
        {
            get
            {
                // A null ID returns null before the cache is consulted.
                if (MicTemplateID == null)
                    return null;

                if (HasCachedValue(() => ButtonTemplate))
                    return GetCachedValue<IMic528Template>(() => ButtonTemplate);

                // Only MS528 devices resolve a template. Every other type caches and returns null.
                if (Type == DeviceTypes.MS528)
                {
                    // The as cast turns a matching template that is not an IMic528Template into
                    // null, and that null is cached. A missing ParentSystem or template list also
                    // gives null.
                    var mic = ParentSystem?.MicTemplates528?.FirstOrDefault(t => t.ID == this.MicTemplateID) as IMic528Template;

                    SetCachedValue(() => ButtonTemplate, mic);
                    return mic;
                }

                SetCachedValue(() => ButtonTemplate, null);
                return null;
            }
            set
            {
                // Setting a template stores only its ID, and the MicTemplateID setter announces
                // ButtonTemplate.
                if (value == null)
                    MicTemplateID = null;
                else
                    MicTemplateID = value.ID;
            }
        }
        #endregion
    }
}
