/*
 * Chooses the log puller for a device by the runtime type of its RealDevice: an IPX gets an
 * IpxLogPuller and an II24MicStation gets an I24MicStationLogPuller.
 */
using System;
using Evvofen.ObvoRa.Devices;
using Evvofen.Discover.ViewModels;
using Evvofen.ObvoRa.Devices.IPX;

namespace Evvofen.Discover.Repositories.LogPullers
{
    public static class DeviceLogPullerFactory
    {
        public static IDeviceLogPuller CreateLogPuller(DeviceViewModel device)
        {
            switch (device.RealDevice)
            {
                case IPX realDevice:
                    return new IpxLogPuller(realDevice);
                case II24MicStation i24Device:
                    return new I24MicStationLogPuller(i24Device);
                default:
                    // Any other type, including a null RealDevice, throws
                    // InvalidOperationException naming device.Type.
                    throw new InvalidOperationException($"Device type: {device.Type} not implemented");
            }
        }
    }
}
