/*
 * Base for I24 digital microphone stations that reads and writes mic number, group number and the
 * locate flag through DigitalMicStationManager objects. Each value is cached in a property only
 * after the device call succeeds. The version is decoded from a packed program-version word,
 * falling back to the network-status query. Firmware is uploaded over FTP to the station's IP, and
 * every log operation throws NotSupportedException.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using FluentFTP;
using Evvofen.ObvoRa.Devices.Logs.Model;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor.I24.Types;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Abstract
{
    /// <summary>
    ///     Represents a communications interface between a network node and any I24
    ///     enabled digital microphone station.
    /// </summary>
    public abstract class I24MicStation<TObjectSet> :
        I24Device<TObjectSet>,
        II24MicStation
        where TObjectSet : II24ObjectSet<DigitalMicStationManager>, new()
    {
        #region IFirmwareFileUpdatable

        public string FirmwareUpdateUserName { get; set; }
        public string FirmwareUpdatePassword { get; set; }
        public string FirmwareFileExtensionFilter
        {
            get { return "Mic Station Firmware|*.enupd"; }
        }
        public event EventHandler<FileProgressEventArgs> FileProgress;

        public override async Task<DeviceVersion> GetVersionAsync()
        {
            // The null-conditional operator turns a null UWORD into a null version, which selects
            // the fallback below.
            UWORD tmpWord = await ObjectSet.DeviceManager.ProductProgramVersion.GetAsync().ConfigureAwait(false);
            ushort? tmpVersion = tmpWord?.Value;
            if(tmpVersion.HasValue)
                return Version = DeviceVersion.Parse(string.Format("{0}.{1}.{2}.{3}",
                    ( tmpVersion.Value & 0xF000 ) >> 12,
                    ( tmpVersion.Value & 0x0F00 ) >> 8,
                    ( tmpVersion.Value & 0x00F0 ) >> 4,
                    ( tmpVersion.Value & 0x000F )
                ));
            // The inherited network-status query, with its 0.5-second timeout, is used when the
            // device manager returns no value.
            return await base.GetVersionAsync().ConfigureAwait(false);
        }

        public async Task UpdateFirmwareFileAsync(string filePath, SemaphoreSlim cts)
        {
            // Progress is reported only as 0 of 100 before the upload and 100 of 100 after it,
            // with nothing in between.
            FileProgress?.Invoke(this, new FileProgressEventArgs(0, 100));
            using (var client = new FtpClient(IP.ToString()))
            {
                await client.AutoConnectAsync();
                // The whole file is read into memory and uploaded as firmware.enupd, overwriting
                // any existing remote file. A null IP throws when the client is constructed.
                var data = File.ReadAllBytes(filePath);

                await client.UploadAsync(data, "firmware.enupd", FtpRemoteExists.Overwrite);
            }
            FileProgress?.Invoke(this, new FileProgressEventArgs(100, 100));
        }

        public (bool can, string reason) CanUpdateToVersion(string versionString)
        {
            // Every version is accepted with an empty reason.
            return (true, "");
        }
        public (bool can, string reason) CanUpdateToFilename(string filename)
        {
            return (true, "");
        }

        #endregion

        #region ILogDevice

        /// <summary>
        /// Because these members throw directly instead of returning a faulted task, the exception
        /// surfaces at the call itself, before any await.
        /// </summary>
        public Task<Log> GetLogAsync(string logName) => throw new NotSupportedException();

        public Task<IEnumerable<Log>> GetAllLogsAsync() => throw new NotSupportedException();

        public Task DeleteLogsAsync() => throw new NotSupportedException();

        #endregion

        #region II24MicStation

        public ushort MicNumber { get; set; }

        public async Task<ushort> GetMicNumberAsync()
        {
            UWORD result = await ObjectSet.DeviceManager.MicNumber.GetAsync().ConfigureAwait(false);
            // MicNumber is set only after the read succeeds, from the UWORD cast to ushort.
            MicNumber = (ushort)result;
            return MicNumber;
        }

        public async Task SetMicNumberAsync(ushort micNumber)
        {
            // If the device write throws, the cached MicNumber keeps its previous value.
            await ObjectSet.DeviceManager.MicNumber.SetAsync(micNumber).ConfigureAwait(false);
            MicNumber = micNumber;
        }

        public async Task<byte> GetGroupNumberAsync()
        {
            UBYTE result = await ObjectSet.DeviceManager.GroupNumber.GetAsync().ConfigureAwait(false);
            GroupNumber = (byte)result;
            return GroupNumber;
        }

        public async Task SetGroupNumberAsync(byte groupNumber)
        {
            await ObjectSet.DeviceManager.GroupNumber.SetAsync(groupNumber).ConfigureAwait(false);
            GroupNumber = groupNumber;
        }

        public bool LocateEnabled { get; set; }

        public async Task<bool> GetLocateEnabledAsync()
        {
            BOOLEAN result = await ObjectSet.DeviceManager.LocateEnabled.GetAsync().ConfigureAwait(false);
            LocateEnabled = (bool)result;
            return LocateEnabled;
        }

        /// <summary>
        /// The cached LocateEnabled is updated only after the device write completes.
        /// </summary>
        public async Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = default)
        {
            await ObjectSet.DeviceManager.LocateEnabled.SetAsync(enabled).ConfigureAwait(false);
            LocateEnabled = enabled;
        }

        #endregion
    }
}
