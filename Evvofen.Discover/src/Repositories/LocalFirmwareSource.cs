/*
 * Copies firmware images embedded in the application into a per-user folder so they exist as files
 * on disk, reporting success as a bool.
 */
using System;
using System.Threading.Tasks;
using System.IO;
using Evvofen.Discover.Resources;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.Discover.Repositories
{
    public class LocalFirmwareSource
        : IFirmwareSource
    {
        /// <summary>
        /// Runs on a thread pool thread; any exception, such as a failed directory or file write,
        /// is logged and the task returns false instead of faulting.
        /// </summary>
        public Task<bool> PlaceFirmwareAsync() => Task.Run(() =>
        {
            try {
                // FirmwareLocation is rebuilt on each read, so it is read once here and the same
                // path serves the directory and every file.
                string applicationFirmwarePath = FirmwareLocation;
                if (!Directory.Exists(applicationFirmwarePath))
                    Directory.CreateDirectory(applicationFirmwarePath);

                // Load the resources and write them to the firmware directory.
                var resources =
                    new (string name, byte[] data)[]
                {
                    // IPX system firmware
                    (name: "PelneTor_IPX_System_Release_v0x1310b571.tgz",
                     data: IncludedFirmware.PelneTor_IPX_System_Release_v0x1310b571),
                    // IPX resource file
                    (name: "PelneTor_IPX_Release_FS_v0x1650b893.tgz",
                     data: IncludedFirmware.PelneTor_IPX_Release_FS_v0x1650b893),
                };
                foreach (var resource in resources) {
                    string filePath = Path.Combine(applicationFirmwarePath, resource.name);
                    // An existing file of the same name is never overwritten, so repeated calls
                    // write only missing files and send one status message for each file written.
                    if (!File.Exists(filePath)) {
                        File.WriteAllBytes(filePath, resource.data);
                        Messages.SendStatus($"Created new file: {filePath}");
                    }
                }

                return true;
            } catch (Exception ex) {
                Logger.Exception(ex);
                return false;
            }
        });

        /// <summary>
        /// Resolves to the per-user LocalApplicationData folder plus PelneTor\Firmware.
        /// </summary>
        public string FirmwareLocation => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "PelneTor",
            "Firmware"
        );
    }
}
