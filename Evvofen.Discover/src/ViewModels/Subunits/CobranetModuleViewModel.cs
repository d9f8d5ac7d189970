/*
 * Copies a CobraNet device's name, address, module kind and transmitter and receiver counts into
 * reactive string properties in the constructor, so bound views show display text rather than
 * reading the device directly.
 */
using System.Linq;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Subunits;

/// <summary>
/// Shows a CobraNet module's name, address, type and transmitter and receiver counts.
/// </summary>
public class CobranetModuleViewModel : SubunitViewModel<GenericCobranetDevice>
{
    public DeviceViewModel Owner { get; }
    public GenericCobranetDevice CobranetModule { get; }
    /// <summary>
    /// Sorting follows the current Name, so a renamed module re-sorts, and the key is null when the
    /// device has no name.
    /// </summary>
    public override string SortString => Name;

    [Reactive] public string? Name { get; set; }
    [Reactive] public string IP { get; set; }
    [Reactive] public string? TransmitterCount { get; set; }
    [Reactive] public string? ReceiverCount { get; set; }
    
    [Reactive] public string? ModuleType { get; set; } 

    public CobranetModuleViewModel(DeviceViewModel owner,
        GenericCobranetDevice cobranetModule)
    {
        Owner = owner;
        CobranetModule = cobranetModule;
        Name = cobranetModule.Name;
        // Counts are prefixed display text, e.g. three receivers gives "Rxs: 3".
        ReceiverCount = $"Rxs: {cobranetModule.Receivers.Count()}";
        TransmitterCount = $"Txs: {cobranetModule.Transmitters.Count()}";
        // The address is stored as text so it binds straight to the view.
        IP = cobranetModule.IP.ToString();
        ModuleType = cobranetModule.CobranetModule.ToString();
    }
}
