/*
 * Exception for an operation that the device's firmware is too old to support. It carries either a
 * fixed message or the device, operation and version details that Message turns into text.
 */
using System;

namespace Evvofen.ObvoRa.Devices
{
    public class FirmwareOutdatedException : Exception
    {
        public IDevice Device { get; }

        public string Operation { get; }

        public string CurrentVersion { get; }

        public string RequiredVersion { get; }

        /// <summary>
        /// Only set by the message-only constructor; when present it takes priority over the
        /// detailed fields.
        /// </summary>
        private readonly string _message;

        public FirmwareOutdatedException(string message)
        {
            _message = message;
        }

        public FirmwareOutdatedException(IDevice device, string operation, string currentVersion,
            string requiredVersion)
        {
            Device = device;
            Operation = operation;
            CurrentVersion = currentVersion;
            RequiredVersion = requiredVersion;
        }

        public override string Message
        {
            get
            {
                if (_message != null)
                {
                    return _message;
                }

                // The detailed text is used only when the device and all three strings are present
                // and non-blank; otherwise the generic sentence below is returned.
                if (Device != null &&
                    !String.IsNullOrWhiteSpace(Operation) &&
                    !String.IsNullOrWhiteSpace(CurrentVersion) &&
                    !String.IsNullOrWhiteSpace(RequiredVersion))
                {
                    return String.Format("Device {0} at {1} does not support {2} on its current firmware version {3}." +
                                         " Update it to {4} to enable this feature.", Device.Name, Device.IP, Operation,
                        CurrentVersion, RequiredVersion);
                }
                else
                {
                    return "The operation is not supported by the current version of firmware on the device.";
                }
            }
        }
    }
}
