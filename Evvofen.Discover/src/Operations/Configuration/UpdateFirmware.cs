/*
 * A firmware update operation that opens one modal popup for the selected devices. IsValidInternal
 * enables it only when every device is an Atmosphere device or the firmware-updatable devices
 * share one concrete type. PopupFactory repeats that check on the devices it actually wraps before
 * building the popup's view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.Discover.Resources;
using Evvofen.Discover.ViewModels;
using Evvofen.Discover.ViewModels.Operations;
using Evvofen.Discover.Views;
using Evvofen.ObvoRa.Devices;


namespace Evvofen.Discover.Operations.Configuration
{
    public class UpdateFirmware : PopupDiscoverOperation<UpdateFirmwarePopup>
    {
        public UpdateFirmware(IObservable<IEnumerable<DeviceViewModel>> operableDevices) : base(operableDevices, PopupFactory)
        {
            ShowModal = true;
        }

        public override string ButtonCaption => ApplicationStrings.Firmware;

        public override string Hint => ApplicationStrings.ttFirmware;

        public override Resources.Icons.Svg.SingleColorSvgImage Icon => new Resources.Icons.Svg.Firmware();

        protected override bool IsValidInternal(IList<DeviceViewModel> operableDevices)
        {
            if (operableDevices == null) return false;
            else if (operableDevices.Count <= 0) return false;
            if (operableDevices.All(d => d.RealDevice is Atmosphere.Devices.AtmosphereDevice)) return true;
            else return operableDevices.Select(d => d.RealDevice).OfType<IFirmwareFileUpdatable>().Select(c => c.GetType()).Distinct().Count() == 1;
        }

        private static IList<UpdateFirmwarePopup> PopupFactory(IEnumerable<DeviceViewModel> devices)
        {
            // Reuses the sequence when it is already a list, avoiding a second enumeration.
            var @derived = (devices as IList<DeviceViewModel>) ?? devices.ToList();

            var model = new UpdateFirmwareViewModel(null);

            foreach (var item in @derived)
            {
                if (!(item.RealDevice is IFirmwareFileUpdatable target)) continue;
                model.Devices.Add(new FirmwareDeviceViewModel(item, target, null));
            }

            var fwDevices = model.Devices.Select(d => d.DeviceObject).ToList();
            var atmos = fwDevices.All(d => d is Atmosphere.Devices.AtmosphereDevice);
            var gc = fwDevices.Select(c => c.GetType()).Distinct().Count() == 1;
            // All on an empty list is true, so a selection with no updatable devices passes and
            // gets a popup with an empty device list.
            if (!atmos && !gc)
            {
                Messages.SendError(ApplicationStrings.errAllDevicesMustBeOfTheSameType, @derived.FirstOrDefault());
                // Returns null after the error has been reported against the first selected
                // device.
                return null;
            }

            return new List<UpdateFirmwarePopup>
            {
                new UpdateFirmwarePopup(model)
                {
                    ViewModel = model
                }
            };

        }
    }
}
