/*
 * Base for devices driven over HTTP through a Dante service. SetGpioAsync posts a mask and value
 * as JSON to the device's gpio endpoint. Locate mode is built on that call: turning it on lights
 * both LEDs and the beeper, turning it off clears every bit, and an optional timeout schedules the
 * switch-off. LocateEnabled only records the last completed locate call; GetLocateEnabledAsync
 * returns it without contacting the device.
 */
using Flurl;
using Flurl.Http;
using Evvofen.Dante.Api.Contracts.Dante;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using System;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Dante.IPCSD
{
    public abstract class IPCSDx : GenericDanteDevice, ILocatable
    {
        public const string DantePrefix = "IPCSDX";
        public const string DantePrefixEn = "CS540X";

        [Flags]
        public enum GpioFlags : ushort
        {
            None         = 0,
            ReadyLed     = 0x0001,
            BusyLed      = 0x0002,
            Beeper       = 0x0004,
        }

        protected IPCSDx(string danteServicePath, string danteName)
            : base(danteServicePath, danteName)
        {
        }

        public Task<bool> GetLocateEnabledAsync() => Task.FromResult(LocateEnabled);

        public async Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = default)
        {
            ushort values = 0;
            if (enabled)
                values = (ushort)(GpioFlags.ReadyLed | GpioFlags.BusyLed | GpioFlags.Beeper);

            // The timer starts only when enabling. The background task calls this method with
            // false after the delay, and a later call does not stop a timer that is already
            // pending.
            if (enabled && timeout.HasValue)
            {
                Task.Run(async () =>
                {
                    await Task.Delay(timeout.Value).ConfigureAwait(false);
                    await SetLocateEnabledAsync(false).ConfigureAwait(false);
                }).Forget();
            }

            // Mask 0xffffffff writes every GPIO bit, so disabling also clears bits set earlier
            // through other SetGpioAsync calls.
            await SetGpioAsync(0xffffffff, values);
            // Set only after the post completes, so a failed request leaves the old state.
            LocateEnabled = enabled;
        }

        public bool LocateEnabled { get; private set; }

        public async Task SetGpioAsync(uint mask, uint values)
        {
            // Builds DanteServicePath/devices/{DanteName}/gpio; Url.Combine joins the segments
            // with single slashes.
            await Url.Combine(DanteServicePath, "devices", DanteName, "gpio")
                .PostJsonAsync(new GpioValues
                {
                    Mask = mask,
                    Value = values
                });
        }
    }
}
