/*
 * Wraps an atmosphere accessory for display, copying its port, node, name, type text and device id
 * once when constructed. Three commands start, stop or toggle the accessory's locate mode, and
 * LocateActive tracks whether locate is running. Starting locate sets the flag, asks the accessory
 * to locate for 30 seconds, then polls in the background until the accessory reports locate off,
 * and clears the flag on the main thread. SortString is built from the port and a zero-padded
 * node.
 */
using Evvofen.Atmosphere.Devices.Accessories;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace Evvofen.Discover.ViewModels.Subunits;

public class AtmosphereAccessoryViewModel : SubunitViewModel<AtmosphereAccessory>, ILocatableViewModel
{
    public AtmosphereAccessoryViewModel(DeviceViewModel owner, AtmosphereAccessory accessory)
    {
        Owner = owner;
        Accessory = accessory;
        Port = accessory.Port;
        Node = accessory.Node;
        Name = accessory.Name;
        Description = accessory.AccessoryTypeString;
        Type = accessory.AbbreviatedAccessoryType;
        DeviceId = accessory.DeviceId;
        PrettyPort = $"{Port}{Node}";

        ToggleLocateCommand = ReactiveCommand.CreateFromTask(async () =>
        {
            // The toggle picks its action from the current LocateActive flag, so the flag must
            // reflect the real state for the toggle to work.
            if (LocateActive) await StopLocateAsync();
            else await LocateAsync();
        });

        LocateCommand = ReactiveCommand.CreateFromTask(() => LocateAsync());

        StopLocateCommand = ReactiveCommand.CreateFromTask(() => StopLocateAsync());

        _sortablePort = this
            .WhenAnyValue(x => x.Node, x => x.Port)
            .Select(x =>
            {
                var (node, port) = x;
                // The node is padded to two digits so ports sort correctly as text: port "A" with
                // node 3 gives "A03" and node 12 gives "A12", while a null node gives just "A".
                // PrettyPort stays unpadded ("A3").
                var nodeVal = $"{node:00}";
                return $"{port}{nodeVal}";
            }).ToProperty(this, x => x.SortString);
    }

    private DeviceViewModel Owner { get; }
    public override string SortString => _sortablePort.Value;

    public string Port { get; }
    public int? Node { get; }
    public string Name { get; }

    public string PrettyPort { get; }
    public string Description { get; }
    public string Type { get; }
    public int DeviceId { get; }
    private AtmosphereAccessory Accessory { get; }

    public ReactiveCommand<Unit, Unit> ToggleLocateCommand { get; }

    public async Task StopLocateAsync()
    {
        // The flag is cleared only after the accessory call returns; a failure here propagates to
        // the caller with LocateActive unchanged.
        await Accessory.SetLocateEnabledAsync(false);
        LocateActive = false;
    }

    public ReactiveCommand<Unit, Unit> StopLocateCommand { get; }

    [Reactive] public bool LocateActive { get; set; }

    public async Task LocateAsync()
    {
        try
        {
            // Set before awaiting, so a toggle made while the request is in flight sees locate as
            // active.
            LocateActive = true;
            await Accessory.SetLocateEnabledAsync(true, TimeSpan.FromSeconds(30));
            _ = Task.Run(async () =>
            {
                // We have a 30 second timeout, but the meters dont seem to respond to that, so we poll at 10 second intervals until the device goes false.
                while (await this.Accessory.GetLocateEnabledAsync())
                    await Task.Delay(TimeSpan.FromSeconds(10));

                // Marshalled to the main thread because LocateActive is a reactive property bound
                // by the UI, and this runs on a thread-pool thread.
                RxApp.MainThreadScheduler.Schedule(() => LocateActive = false);
            });
        }
        catch
        {
            Messages.SendError("Error setting locate enabled", Owner);
        }
    }

    public ReactiveCommand<Unit, Unit> LocateCommand { get; }

    private readonly ObservableAsPropertyHelper<string> _sortablePort;
}
