/*
 * Represents one accessory attached to an AtmosphereDevice, identified by its device id, and
 * exposes it both as a subunit and as something that can be located. Locate state is read and
 * written over the owner's JSON-RPC connection, using "get" and "set" messages on the "Locate"
 * parameter of the "Control Wallplate" object. The last value read or written is kept in
 * LocateEnabled. Turning locate on starts a background wait that turns it off again after a
 * timeout, unless a later call that turns it off cancels the wait first. Static helpers map the
 * numeric accessory type to a display name and to a short label.
 */
using Evvofen.Atmosphere.Devices.Resources;
using Evvofen.ObvoRa.Devices;
using Microsoft.VisualStudio.Threading;
using StreamJsonRpc;

namespace Evvofen.Atmosphere.Devices.Accessories;

using System;
using System.Threading;
using System.Threading.Tasks;

public class AtmosphereAccessory : ISubunit, ILocatable
{
    /// <summary>
    /// Signals the pending auto-off wait started by the latest enabling call; it is cancelled when
    /// locate is turned off and replaced by each new enable.
    /// </summary>
    private CancellationTokenSource? _locatorCanceller;

    public AtmosphereAccessory(AtmosphereDevice owner, int deviceId, int accessoryType)
    {
        Owner = owner;
        DeviceId = deviceId;
        AccessoryType = accessoryType;
    }

    public string? Name { get; set; }
    public string? Port { get; set; }
    public int? Node { get; set; }
    public AtmosphereDevice Owner { get; }
    public int DeviceId { get; }
    public int AccessoryType { get; }
    public string AccessoryTypeString => GetAccessoryTypeString(AccessoryType);
    public string AbbreviatedAccessoryType => GetAbbreviatedAccessoryType(AccessoryType);

    public bool LocateEnabled { get; private set; }

    /// <summary>
    /// Uses the first response entry that carries a val and treats any value above zero as on, so
    /// 1.0 gives true and 0.0 gives false; if no entry has a val, a TimeoutException is thrown and
    /// LocateEnabled keeps its old value.
    /// </summary>
    public async Task<bool> GetLocateEnabledAsync()
    {
        JsonRpc rpc = await Owner.GetConnectionAsync();
        ObjectMessage[] response = await Owner.SendMessageAsync<ObjectMessage[]>(rpc,
            "get",
            new ObjectMessage
            {
                obj = "Control Wallplate",
                param = "Locate",
                device = DeviceId
            }).ConfigureAwait(false);

        foreach (ObjectMessage objectMessage in response)
        {
            if (objectMessage.val != null)
            {
                LocateEnabled = objectMessage.val > 0f;
                return LocateEnabled;
            }
        }

        throw new TimeoutException();
    }

    public async Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = null)
    {
        JsonRpc rpc = await Owner.GetConnectionAsync();
        await Owner.SendMessageAsync(rpc,
            "set",
            new ObjectMessage
            {
                obj = "Control Wallplate",
                param = "Locate",
                device = DeviceId,
                val = enabled ? 1f : 0f
            }).ConfigureAwait(false);

        // LocateEnabled changes only after the set message completes, so a send that throws leaves
        // the previous value in place.
        LocateEnabled = enabled;
        if (enabled)
        {
            timeout ??= TimeSpan.FromMinutes(5);
            _locatorCanceller = new CancellationTokenSource();
            // Blocks a long-running thread on the token's wait handle. WaitOne returns false when
            // the timeout passes first, and that sends the turn-off message; a cancel releases it
            // early and skips the call. The turn-off call is fire-and-forget, so its errors are
            // not observed here.
            Task.Factory.StartNew(() =>
            {
                if (!_locatorCanceller.Token.WaitHandle.WaitOne(timeout.Value))
                {
                    SetLocateEnabledAsync(false).Forget();
                }
            }, _locatorCanceller.Token, TaskCreationOptions.DenyChildAttach | TaskCreationOptions.LongRunning,
                TaskScheduler.Current).Forget();
        }
        else
        {
            // If locate was never enabled, the field is null and nothing is cancelled.
            _locatorCanceller?.Cancel();
        }
    }

    /// <summary>
    /// The interface view of Owner; its setter ignores assignments, so the owner given at
    /// construction stays in place.
    /// </summary>
    IContainsSubunits ISubunit.Owner
    {
        get => Owner;
        set { }
    }

    /// <summary>
    /// Uses the owner's IP text when Mac is null, giving for example "Atmosphere&lt;address&gt;.3"
    /// for device 3.
    /// </summary>
    public string UniqueIdentifier => $"Atmosphere{Owner?.Mac ?? Owner?.IP?.ToString()}.{DeviceId}";

    /// <summary>
    /// Any code outside 4 to 12, including 0 to 3, gives an empty string.
    /// </summary>
    public static string GetAbbreviatedAccessoryType(int accessoryType)
    {
        return accessoryType switch
        {
            4 => "A-XLR",
            5 => "A-RCA",
            6 => "A-BT",
            7 => "X-ANS",
            8 => "C-V",
            9 => "C-ZSV",
            10 => "X-ZPS",
            11 => "C-T4",
            12 => "C-T4BT",
            _ => string.Empty
        };
    }

    /// <summary>
    /// Names come from ApplicationStrings resources; any code not listed gives the Unknown string.
    /// </summary>
    public static string GetAccessoryTypeString(int accessoryType)
    {
        return accessoryType switch
        {
            0 => ApplicationStrings.None,
            1 => ApplicationStrings.FrontPanel,
            2 => ApplicationStrings.Virtual,
            3 => ApplicationStrings.BareAccessory,
            4 => ApplicationStrings.XlrInput,
            5 => ApplicationStrings.RcaInput,
            6 => ApplicationStrings.BluetoothInput,
            7 => ApplicationStrings.AmbientNoiseSensor,
            8 => ApplicationStrings.SingleZoneController,
            9 => ApplicationStrings.MultiZoneController,
            10 => ApplicationStrings.ZonePagingStation,
            11 => ApplicationStrings.TouchController,
            12 => ApplicationStrings.TouchControllerBT,
            _ => ApplicationStrings.Unknown
        };
    }
}
