/*
 * Lists the machine's audio capture (wave-in) and playback (wave-out) devices through native calls
 * wrapped in SafeNativeMethods. Each method reads the device count, then fills one capabilities
 * record per device index and returns the records in index order. A count of zero or less gives an
 * empty list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Evvofen.ObvoRa.SMC.Web.Helpers.Sound;

namespace Evvofen.ObvoRa.SMC.Web.Helpers
{
    public static class SoundDeviceManager
    {
        public static List<SafeNativeMethods.WaveInCaps> GetCaptureDevices()
        {
            var devices = new List<SafeNativeMethods.WaveInCaps>();

            int devc = SafeNativeMethods.waveInGetNumDevs();

            if (devc > 0)
                for (int idev = 0; idev < SafeNativeMethods.waveInGetNumDevs(); idev++)
                {
                    // A new record is made for each device, so every list entry holds the values
                    // of its own device. The size argument tells the native call how large the
                    // record's buffer is.
                    SafeNativeMethods.WaveInCaps caps = new SafeNativeMethods.WaveInCaps();
                    // Retrieve the device capabilities
                    SafeNativeMethods.waveInGetDevCapsA(idev, ref caps, Marshal.SizeOf(typeof(SafeNativeMethods.WaveInCaps)));

                    devices.Add(caps);
                }

            return devices;
        }

        public static List<SafeNativeMethods.WaveOutCaps> GetPlaybackDevices()
        {
            var devices = new List<SafeNativeMethods.WaveOutCaps>();

            int devc = SafeNativeMethods.waveOutGetNumDevs();

            if (devc > 0)
                for (int idev = 0; idev < devc; idev++)
                {
                    SafeNativeMethods.WaveOutCaps caps = new SafeNativeMethods.WaveOutCaps();
                    // Retrieve the device capabilities
                    SafeNativeMethods.waveOutGetDevCapsA(idev, ref caps, Marshal.SizeOf(typeof(SafeNativeMethods.WaveOutCaps)));
                    devices.Add(caps);
                }

            return devices;
        }

    }
}
