/*
 * Exposes a Dante module's name, model and IP address as bindable properties, read once when
 * constructed, and sorts it by name.
 */
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Dante;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Subunits;

public class DanteModuleViewModel : SubunitViewModel<IDanteModule>
{
    public DeviceViewModel Owner { get; }
    public IDanteModule DanteModule { get; }
    public override string SortString => Name;
    [Reactive] public string? Name { get; set; }
    [Reactive] public string Model { get; set; }
    [Reactive] public string IP { get; set; }

    public DanteModuleViewModel(DeviceViewModel owner,
        IDanteModule danteModule)
    {
        Owner = owner;
        DanteModule = danteModule;
        Name = DanteModule.DanteName;
        Model = DanteModule.DanteModelName;
        // The IP is read through the IDevice interface, so the cast throws if the module does not
        // implement it.
        IP = ((IDevice)danteModule).IP.ToString();
    }
}
