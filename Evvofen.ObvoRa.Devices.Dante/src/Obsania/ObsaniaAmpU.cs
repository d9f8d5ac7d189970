/*
 * Controls a networked device over a UDP parameter protocol. Most getters first compare the
 * device's firmware version with a minimum. They then either read a few consecutive parameters
 * directly or pull the whole 2048-entry parameter map through GetAllDataUAsync, which caches it,
 * and decode the bytes into properties. Setters send one write message and then call ClearCache.
 * Firmware updates parse a hex file, stream it in 480-byte chunks with per-chunk checksums and
 * device-side resume, and verify a whole-file checksum before writing the version and resetting;
 * two one-slot semaphores mark update and factory reset in progress so GetAllDataUAsync refuses to
 * read meanwhile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.Messages;
using System.Globalization;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

public abstract class ObsaniaAmpU : ObsaniaAmp, ILEDBrightness, ITempTrackable, IGainRollback, IPoePowerMatchGain, IGeneratesPinkNoise, ITimeoutPinkNoise, IFirmwareFileUpdatable, IPoEEnabled
{
    /// <summary>
    /// One slot, so CurrentCount is 0 exactly while an update holds it; GetAllDataUAsync checks
    /// that count and throws rather than read the device mid-update.
    /// </summary>
    public readonly SemaphoreSlim _firmwareUpdateLock = new(1, 1);
    /// <summary>
    /// Same one-slot pattern as the update lock, held for the length of ResetToFactoryDefaultsAsync
    /// and checked by GetAllDataUAsync.
    /// </summary>
    public readonly SemaphoreSlim _factoryResetLock = new(1, 1);
    /// <summary>
    /// Source for the pending pink-noise auto-off timer; replaced on each timed enable and
    /// cancelled on disable so only the latest timer can switch the noise off.
    /// </summary>
    private CancellationTokenSource? _pinkNoiseTimeoutCanceller;
    /// <summary>
    /// Set to the local time of the last complete 2048-entry fetch in GetAllDataUAsync.
    /// </summary>
    private DateTime _allDataTimeStamp;
    protected TimeSpan _allDataCacheTimeout = TimeSpan.FromMinutes(2);
    public ushort obsaniaSendPort = 7000;         //port to which to send requests
    public ushort obsaniaResponsePort = 0;      //port in which to listen for response

    /// <summary>
    /// Minimum firmware for every method that starts with the Version &lt; RequiredVersion gate;
    /// those methods throw FirmwareOutdatedException below it, while GetVersionAsync skips the gate
    /// because it is what fills in Version.
    /// </summary>
    private static readonly DeviceVersion RequiredVersion = DeviceVersion.Parse("21.12.20.2");

    //  CONTRUCTORS
    protected ObsaniaAmpU(string danteServicePath, string danteName, string Vendor) : base(danteServicePath, danteName, Vendor)
    {
        // The base list is replaced, not extended, so SetPoETypeAsync accepts exactly these five
        // types and rejects any other.
        DanteName = danteName;
        availablePoETypes.Clear();
        availablePoETypes.Add(PoEType.UPoE);
        availablePoETypes.Add(PoEType.PoEPlusA);
        availablePoETypes.Add(PoEType.PoEPlusB);
        availablePoETypes.Add(PoEType.PoEStandard);
        availablePoETypes.Add(PoEType.PoEHighPower);
    }

    /// <summary>
    /// Checks every required key and throws on the first one missing, so a short or partial payload
    /// fails with a named parameter instead of a KeyNotFoundException later in the decoding.
    /// </summary>
    private void ValidatePayloadKeys(Dictionary<AccParameter, byte> payload, params AccParameter[] requiredKeys)
    {
        foreach (var requiredKey in requiredKeys)
        {
            if (!payload.ContainsKey(requiredKey))
            {
                throw new InvalidOperationException($"Missing required key {requiredKey} in payload");
            }
        }
    }

    //  PUBLIC PROPERTIES and METHODS
    public override async Task<TimeSpan?> GetUptimeAsync()
    {
        // Reads three consecutive parameters starting at CURRENT_UPTIME_1 directly from the
        // device, bypassing the cached map so the value is current.
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetUptimeAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var message = new AL006ReadSpecificParameterMessage(IP, AccParameter.CURRENT_UPTIME_1, 3);
        var payload = await message.GetPropertiesAsync(obsaniaSendPort, obsaniaResponsePort, CommunicationLocker, true).ConfigureAwait(false);

        ValidatePayloadKeys(payload, AccParameter.CURRENT_UPTIME_1, AccParameter.CURRENT_UPTIME_2, AccParameter.CURRENT_UPTIME_3);
        // Big-endian 24-bit minute count: bytes 0x00, 0x01, 0x2C give 0 + 256 + 44 = 300 minutes,
        // so Uptime becomes 5 hours.
        var minutes = (payload[AccParameter.CURRENT_UPTIME_1] << 16) + (payload[AccParameter.CURRENT_UPTIME_2] << 8) + payload[AccParameter.CURRENT_UPTIME_3];
        return Uptime = TimeSpan.FromMinutes(minutes);
    }

    public int LEDBrightness { get; set; }

    /// <summary>
    /// Sends the new brightness and clears the cache; LEDBrightness itself is only updated by the
    /// next GetLEDBrightnessAsync read.
    /// </summary>
    public async Task SetLEDBrightnessAsync(int brightness)
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetLocateLevelAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var setLEDMessage = new AL006SetLEDBrightnessMessage
        {
            Brightness = brightness
        };

        // Waits up to five seconds for the send; the other setters here pass null for this
        // argument.
        await setLEDMessage.SendUDPMessageWithoutReturnIPAsync(this, TimeSpan.FromSeconds(5)).ConfigureAwait(false);
        ClearCache();
    }

    public async Task<int> GetLEDBrightnessAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetLEDBrightnessAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());
        // The brightness comes from the cached full parameter map, so it reflects the device only
        // as of the last complete fetch or the last ClearCache.
        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        ValidatePayloadKeys(payload, AccParameter.STATE_LED1);
        return LEDBrightness = payload[AccParameter.STATE_LED1];
    }

    public double? Temp { get; set; }

    public async Task<double?> GetTempAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetTempAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var message = new AL006ReadSpecificParameterMessage(IP, AccParameter.TEMP_PROTECT_H, 2);
        // Two consecutive parameters from TEMP_PROTECT_H give the high and low bytes of the
        // reading.
        var payload = await message.GetPropertiesAsync(obsaniaSendPort, obsaniaResponsePort, this.CommunicationLocker, true).ConfigureAwait(false);

        ValidatePayloadKeys(payload, AccParameter.TEMP_PROTECT_H, AccParameter.TEMP_PROTECT_L);
        // Value is in tenths: high byte 0x01 and low byte 0x04 make 260, stored as 26.0.
        var tempRaw = (payload[AccParameter.TEMP_PROTECT_H] << 8) + payload[AccParameter.TEMP_PROTECT_L];
        return Temp = tempRaw / 10.0;
    }

    public int? Rollback { get; set; } //in dB
    public int? Start { get; set; }     //temp start temp to scale, in degress C
    public async Task<double?> GetCurrentRollbackAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetCurrentRollbackAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());
        // Can't use all data here, because if the user is using gain rollback devices twice in a row this will keep returning cached data
        Logger.Verbose("getting all data rollback");
        // Four consecutive parameters starting at TEMP_PROTECT_DB: rollback rate, start
        // temperature, then the temperature high and low bytes, all refreshed in one request.
        var message = new AL006ReadSpecificParameterMessage(IP, AccParameter.TEMP_PROTECT_DB, 4);
        var payload = await message.GetPropertiesAsync(obsaniaSendPort, obsaniaResponsePort, this.CommunicationLocker, true).ConfigureAwait(false);

        ValidatePayloadKeys(payload, AccParameter.TEMP_PROTECT_DB, AccParameter.TEMP_PROTECT_START, AccParameter.TEMP_PROTECT_H, AccParameter.TEMP_PROTECT_L);
        Rollback = payload[AccParameter.TEMP_PROTECT_DB];

        Start = payload[AccParameter.TEMP_PROTECT_START];
        var tempRaw = (payload[AccParameter.TEMP_PROTECT_H] << 8) + payload[AccParameter.TEMP_PROTECT_L];
        Temp = tempRaw / 10.0;

        // Rollback is the rate per degree above Start, in hundredths: Temp 50.0, Start 40 and
        // Rollback 25 give (50 - 40) * 0.25 = 2.5; at or below Start the result is 0.
        return Temp > Start
            ? (Temp - Start) * (Rollback / 100.0)
            : 0;
    }

    public bool PoePowerMatchGainEnabled { get; set; }
    public int PoePowerPercentage { get; set; }

    public async Task SetPoePowerMatchGainEnabledAsync(bool enabled, int poePower)
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetLocateLevelAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var setPoePowerMatchGainMessage = new AL006SetPoePowerMatchGainMessage
        {
            PoePowerMatchGainEnabled = enabled,
            PoePower = poePower,
        };
        // One message carries both the enable flag and the power value; there is no separate
        // percentage setter.
        await setPoePowerMatchGainMessage.SendUDPMessageWithoutReturnIPAsync(this, null);
        ClearCache();
    }

    public async Task<bool> GetPoePowerMatchGainEnabledAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetPoePowerMatchGainEnabledAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        ValidatePayloadKeys(payload, AccParameter.USER_POEP_LIMIT_MODIFY);
        // Bit 7 of USER_POEP_LIMIT_MODIFY is the enable flag and the low seven bits are the
        // percentage, so 0xB2 reads as enabled with 0x32 = 50.
        return PoePowerMatchGainEnabled = (payload[AccParameter.USER_POEP_LIMIT_MODIFY] & 0x80) != 0;
    }

    public async Task<int> GetPoePowerPercentageAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetPoePowerPercentageAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        ValidatePayloadKeys(payload, AccParameter.USER_POEP_LIMIT_MODIFY);
        // Masks off the enable bit; 0xB2 and 0x32 both yield 50.
        return PoePowerPercentage = payload[AccParameter.USER_POEP_LIMIT_MODIFY] & 0x7F;
    }

    public bool PinkNoiseEnabled { get; set; }
    public double PinkNoiseLevel { get; set; }
    public TimeSpan PinkNoiseTimeout { get; set; }

    /// <summary>
    /// Returns the locally tracked flag only, which SetPinkNoiseEnabledAsync and its timer
    /// maintain; the device is not queried.
    /// </summary>
    public Task<bool> GetPinkNoiseEnabledAsync() => Task.FromResult(PinkNoiseEnabled);

    public async Task<double> GetPinkNoiseLevelAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetPinkNoiseLevelAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        ValidatePayloadKeys(payload, AccParameter.VOL_NOISE);
        var level = payload[AccParameter.VOL_NOISE];
        // The device stores the level offset by 50, so a raw byte of 30 reads as -20 and a raw 50
        // as 0.
        PinkNoiseLevel = level - 50;
        return PinkNoiseLevel;
    }

    /// <summary>
    /// No firmware gate here, and the default level of -50 matches a raw device value of 0 under
    /// the offset used by the getter.
    /// </summary>
    public async Task SetPinkNoiseEnabledAsync(bool enabled, TimeSpan timeout, double level = -50)
    {
        var setPinkNoiseEnabledMessage = new AL006SetPinkNoiseEnableMessage
        {
            PinkNoiseEnabled = enabled,
            Level = level,
            PinkNoiseTimeout = timeout
        };
        await setPinkNoiseEnabledMessage.SendUDPMessageWithoutReturnIPAsync(this, null);

        // The flag is set only after the send returns, so a failed send leaves the previous state.
        PinkNoiseEnabled = enabled;

        if (!PinkNoiseEnabled)
        {
            // Disabling stops any pending auto-off timer; the timer's own call lands here too and
            // cancels its already finished source.
            _pinkNoiseTimeoutCanceller?.Cancel();
        }

        // A zero timeout means no auto-off; a nonzero one cancels the previous timer first so only
        // the newest enable can switch the noise off.
        if (timeout != TimeSpan.Zero && enabled)
        {
            _pinkNoiseTimeoutCanceller?.Cancel();
            _pinkNoiseTimeoutCanceller = new CancellationTokenSource();
            // Fire-and-forget: the delay is cancellable through the source, and when it runs out
            // uncancelled the continuation calls this method with false and a zero timeout to
            // switch the noise off.
            Task.Delay(timeout, _pinkNoiseTimeoutCanceller.Token).ContinueWith(async t =>
            {
                if (!t.IsCanceled)
                {
                    await SetPinkNoiseEnabledAsync(false, TimeSpan.Zero).ConfigureAwait(false);
                }
            }).Forget();
        }
        ClearCache();
    }

    public async Task<TimeSpan> GetPinkNoiseTimeoutAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetPinkNoiseTimeoutAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        ValidatePayloadKeys(payload, AccParameter.NOISE_TIME_H, AccParameter.NOISE_TIME_L);
        // Seconds as a big-endian 16-bit value: 0x01 and 0x2C give 256 + 44 = 300 seconds.
        var seconds = (payload[AccParameter.NOISE_TIME_H] * 256) + payload[AccParameter.NOISE_TIME_L];
        return PinkNoiseTimeout = TimeSpan.FromSeconds(seconds);
    }

    public string FirmwareFileExtensionFilter => "Amp Firmware|*.hex";
    public string FirmwareUpdateUserName { get; set; }
    public string FirmwareUpdatePassword { get; set; }

    public event EventHandler<FileProgressEventArgs> FileProgress;

    /// <summary>
    /// Reports the version found in the file's first line; a file that does not parse makes
    /// ParseHexFileVersion throw rather than return false.
    /// </summary>
    public override (bool, string) CanUpdateToFilename(string filename)
    {
        var newVersion = ParseHexFileVersion(filename);
        return (true, newVersion.ToString());
    }

    public override (bool, string) CanUpdateToVersion(string versionString) => (true, "");

    /// <summary>
    /// The cts semaphore acts as a cancel flag: whenever its count is above zero, the next
    /// WaitAsync(10) check takes the slot, gives it straight back so the signal stays set, and
    /// throws TaskCanceledException. A check runs between steps and before each chunk.
    /// </summary>
    public override async Task UpdateFirmwareFileAsync(string filePath, SemaphoreSlim cts)
    {
        // Held for the whole update; while held, GetAllDataUAsync throws instead of reading.
        await _firmwareUpdateLock.WaitAsync();
        try
        {
            var newVersion = ParseHexFileVersion(filePath);
            if (newVersion == null) throw new FormatException("Firmware file format is invalid");

            // ParseHexFileBytes skips the first line, which ParseHexFileVersion has just read as
            // the version.
            var firmwareBlob = ParseHexFileBytes(filePath);

            var start = 0;
            // The start index may be moved forward inside SendFirmwareBlobAsync if the device
            // reports a resumable earlier transfer.
            await SendFirmwareBlobAsync(cts, firmwareBlob, start).ConfigureAwait(false);

            //If this is the last block of firmware, the sequence number should be set to 0xFFFF.
            await SendFirmwareFileCompleteAsync().ConfigureAwait(false);
            if (await cts.WaitAsync(10))
            {
                cts.Release();
                throw new TaskCanceledException();
            }
            //After sending the last FW data, transfer the differential sum(sum of all)
            //in FW data sent by 64 bytes using the CHK0 and CHK1 fields of
            //FW Firmware Chunk Transfer of all FWDATA presently sent in one file.
            var fileChecksum = firmwareBlob.GetFirmwareChunkStripedChecksum();
            // Compared with the striped checksum of the whole parsed blob; only on a match are the
            // version written and the device reset.
            var checksumFromDevice = await GetFirmwareChecksumAsync().ConfigureAwait(false);

            if (fileChecksum == checksumFromDevice)
            {
                Logger.Verbose("Expected Checksum: {fileChecksum} Received Checksum: {checksumFromDevice}", Logger.LogParams(fileChecksum, checksumFromDevice));
                if (await cts.WaitAsync(10))
                {
                    cts.Release();
                    throw new TaskCanceledException();
                }

                // Records the file's version on the device before the reset that follows.
                await SetFirmwareVersionAsync(newVersion).ConfigureAwait(false);
                if (await cts.WaitAsync(10))
                {
                    cts.Release();
                    throw new TaskCanceledException();
                }

                await SendFirmwareResetAsync().ConfigureAwait(false);
                if (await cts.WaitAsync(10))
                {
                    cts.Release();
                    throw new TaskCanceledException();
                }
            }
            else
            {
                if (await cts.WaitAsync(10))
                {
                    cts.Release();
                    throw new TaskCanceledException();
                }

                // Zeroing the stored version marks the device image as not valid before the
                // mismatch is reported.
                await SetFirmwareVersionAsync(new Version(0, 0, 0, 0));

                throw new FormatException("Checksum mismatch - expected: " + fileChecksum + " received: " + checksumFromDevice + " Retry the update");
            }
        }
        finally
        {
            _firmwareUpdateLock.Release();
        }
    }

    protected override async Task<ushort> GetFirmwareChecksumAsync()
    {
        var msg = new AL006ControlFirmwareStorageMessage(AccHeader.ACC_HEADER_READ, AccFirmwareStorageType.Amplifier, AccFirmwareStorageFunction.Checksum);
        // Allows up to 45 seconds, longer than any other request here, for the device to answer.
        var resp = await msg.SendUDPMessageAsync(IP, obsaniaSendPort, 0, CommunicationLocker, TimeSpan.FromSeconds(45)).ConfigureAwait(false);

        if (resp?.Length <= 17) throw new InvalidOperationException("Response to GetFirmwareChecksumAsync was invalid");
        // Device checksum is big-endian in bytes 15 and 16 of the reply; a null reply or one of 17
        // bytes or fewer is refused by the check above.
        return (ushort)((resp[15] << 8) + resp[16]);
    }

    protected override async Task SetFirmwareVersionAsync(Version version)
    {
        var msg = new AL006SetFirmwareVersionMessage(version);
        // The reply is discarded; only the completed send matters, and ClearCache follows.
        _ = await msg.SendUDPMessageAsync(IP, obsaniaSendPort, 0, CommunicationLocker, TimeSpan.FromSeconds(10)).ConfigureAwait(false);
        ClearCache();
    }

    /// <summary>
    /// Streams the blob in 480-byte chunks with sequence numbers from 0, each acknowledged with its
    /// checksum. One failure retries the same chunk, the second and third ask the device where to
    /// resume, the fourth restarts from index 0 with the version zeroed, and the fifth consecutive
    /// failure is logged and rethrown.
    /// </summary>
    protected override async Task SendFirmwareBlobAsync(SemaphoreSlim cts, byte[] firmwareBlob, int index = 0)
    {
        ushort sequenceNumber = 0;
        int consecutiveErrors = 0;
        // The same resume query message is reused before the loop and on the retry path.
        var checkResume = new AL006ControlFirmwareStorageMessage(AccHeader.ACC_HEADER_READ, AccFirmwareStorageType.Amplifier, AccFirmwareStorageFunction.Resume);

        (index, sequenceNumber) = await HandleResumeResponseAsync(checkResume, firmwareBlob, index, sequenceNumber);

        while (index < firmwareBlob.Length)
        {
            if (await cts.WaitAsync(10))
            {
                cts.Release();
                throw new TaskCanceledException();
            }
            try
            {
                // Progress is raised before each chunk with the byte offset and total length, so a
                // 1000-byte blob reports 0, 480 and 960 of 1000.
                FileProgress?.Invoke(this, new FileProgressEventArgs(index, firmwareBlob.Length));
                byte[] chunk = firmwareBlob.Skip(index).Take(480).ToArray();
                // The checksum is taken before padding, so it covers only the real bytes of a
                // short final chunk.
                ushort expectedChecksum = chunk.GetFirmwareChunkChecksum();
                Logger.Verbose("Sending sequence {sequenceNumber} with index {index} and checksum {expectedChecksum} to IP {IP}", Logger.LogParams(sequenceNumber, index, expectedChecksum.ToString("x"), IP.ToString()));

                // Pads the last chunk with zeros to the fixed size: with 1000 bytes, the chunk at
                // 960 has 40 real bytes and 440 zeros.
                Array.Resize(ref chunk, 480);
                var msg = new AL006SendFirmwareChunkMessage(AccFirmwareStorageType.Amplifier, sequenceNumber, chunk);
                var resp = await msg.SendUDPMessageAsync(IP, obsaniaSendPort, 0, CommunicationLocker, TimeSpan.FromMilliseconds(3000)).ConfigureAwait(false);

                // An acknowledgement must be exactly 17 bytes; anything else counts as a failure
                // for the retry logic below.
                if (resp?.Length != 17) throw new InvalidOperationException("Response to SendFirmwareBlobAsync was invalid");

                // The device echoes its checksum big-endian in bytes 13 and 14.
                int actualChecksum = (resp[13] * 256) + resp[14];

                if (actualChecksum != expectedChecksum) throw new FormatException("Checksum received does not match expected checksum. Retransmit packet.");
                index += 480;
                sequenceNumber++;
                // Any success resets the failure count, so the thresholds below count only an
                // unbroken run of failures.
                consecutiveErrors = 0;
                // 50 ms pause between chunks.
                await Task.Delay(50);
            }
            catch (Exception ex)
            {
                consecutiveErrors++;
                // A first failure falls through and the loop resends the same chunk with the same
                // index and sequence number.
                if (consecutiveErrors > 1)
                {
                    if (consecutiveErrors <= 3)
                    {
                        (index, sequenceNumber) = await HandleResumeResponseAsync(checkResume, firmwareBlob, index, sequenceNumber);
                        continue;
                    }
                    else if (consecutiveErrors <= 4)
                    {
                        var version = new Version(0, 0, 0, 0);
                        // Zeroing the version and restarting from index 0 gives the transfer one
                        // full fresh attempt before giving up.
                        await SetFirmwareVersionAsync(version);
                        index = 0;
                        sequenceNumber = 0;
                        continue;
                    }
                    Logger.Error("Error sending firmware data. Error = {exception}. Retry count exceeded, aborting on IP {IP}", Logger.LogParams(ex.Message, IP.ToString()));
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Asks the device for its resume state. When the reply is 21 bytes with byte 15 equal to 1,
    /// the reported offset is checked against the file; otherwise the given index and sequence
    /// number come back unchanged.
    /// </summary>
    private async Task<(int Index, ushort SequenceNumber)> HandleResumeResponseAsync(AL006ControlFirmwareStorageMessage checkResume, byte[] firmwareBlob, int index, ushort sequenceNumber)
    {
        var resumeResponse = await checkResume.SendUDPMessageAsync(IP, obsaniaSendPort, 0, CommunicationLocker, TimeSpan.FromSeconds(30)).ConfigureAwait(false);

        if (resumeResponse?.Length == 21 && resumeResponse[15] == 0x01)
        {
            // Byte 16 counts 4096-byte units, since 256 * 16 = 4096: a value of 3 gives index
            // 12288.
            index = (resumeResponse[16] * 256) * 16;
            // Integer division, so 12288 / 480 = 25 and the next sequence is 26.
            ushort newSequenceNumber = (ushort)((index / 480) + 1);

            int expectedResumeChecksum = (resumeResponse[17] << 8) + resumeResponse[18];

            // Checksums the file prefix the device claims to hold, to compare with the value in
            // reply bytes 17 and 18.
            byte[] resumeChunk = firmwareBlob.Take(index).ToArray();
            ushort calculatedResumeChecksum = resumeChunk.GetFirmwareChunkStripedChecksum();

            if (calculatedResumeChecksum != expectedResumeChecksum)
            {
                var version = new Version(0, 0, 0, 0);
                // Mismatch: the version is zeroed and the transfer restarts from index 0, sequence
                // 0.
                await SetFirmwareVersionAsync(version);
                index = 0;
                sequenceNumber = 0;
            }
            else
            {
                // Match: resumes at the start of the next whole chunk, so sequence 26 gives index
                // 12480 and the chunk containing byte 12288 is not resent.
                index = newSequenceNumber * 480;
                sequenceNumber = newSequenceNumber;
            }
        }
        return (index, sequenceNumber);
    }

    protected override Version ParseHexFileVersion(string fileName)
    {
        // Only the first line is read; it must start with "10E0", and four two-digit decimal
        // fields after that prefix become the version parts, so "10E021122002" gives 21.12.20.2.
        var line = File.ReadLines(fileName).First();
        var version = line.StartsWith("10E0")
            ? new Version(int.Parse(line.Substring(4, 2)), int.Parse(line.Substring(6, 2)), int.Parse(line.Substring(8, 2)), int.Parse(line.Substring(10, 2)))
            : throw new FormatException();

        return version;
    }

    protected override byte[] ParseHexFileBytes(string fileName)
    {
        var lines = File.ReadAllLines(fileName);
        var bytes = new List<byte>();

        // The first line carries the version and is skipped; only lines that start with ':' are
        // decoded.
        foreach (var line in lines.Skip(1).Where(line => line.StartsWith(":")))
        {
            byte[] lineData = HexToBytes(line.Substring(1));

            // Each decoded record holds a count byte, a two-byte address, a type byte, the data
            // and a trailing checksum byte.
            var lineNumBytes = lineData[0];
            var lineAddress = (lineData[1] << 8) + lineData[2];
            var lineType = lineData[3];

            // Only type 0 records add bytes, in file order.
            if (lineType == 0)
            {
                // Drops the four header bytes and the last checksum byte: a 21-byte record with 16
                // data bytes adds exactly those 16.
                bytes.AddRange(lineData.Skip(4).Take(lineData.Length - 5));
            }
        }

        return bytes.ToArray();
    }

    protected override async Task SendFirmwareFileCompleteAsync()
    {
        // The end-of-file marker is an empty chunk with sequence number 0xFFFF.
        var msg = new AL006SendFirmwareChunkMessage(AccFirmwareStorageType.Amplifier, 0xFFFF, Array.Empty<byte>());
        try
        {
            var resp = await msg.SendUDPMessageAsync(IP, obsaniaSendPort, 0, CommunicationLocker, TimeSpan.FromSeconds(30)).ConfigureAwait(false);

        }
        catch (Exception ex)
        {
            // Logged here and then rethrown, so the update aborts before the checksum comparison.
            Logger.Error("Error sending firmware file complete: {ErrorMessage}", ex.Message);
            throw;
        }
    }

    protected override async Task SendFirmwareResetAsync()
    {
        var msg = new AL006ResetFirmwareMessage();
        await msg.SendUDPMessageWithoutReturnIPAsync(this, null);
    }
    /// <summary>
    /// Cached full parameter map from GetAllDataUAsync; it counts as usable only when it holds all
    /// 2048 entries.
    /// </summary>
    private Dictionary<AccParameter, byte>? AllDataBlob { get; set; } //cached get
    public override async Task SetLocateLevelAsync(double level)
    {
        // Not gated by the firmware version, unlike its getter.
        var findMeLevelMessage = new AL006SetLocateLevelMessage
        {
            Level = level
        };

        await findMeLevelMessage.SendUDPMessageWithoutReturnIPAsync(this, null);
        LocateLevel = level;
        ClearCache();
    }

    public override async Task<double> GetLocateLevelAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetLocateLevelAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        ValidatePayloadKeys(payload, AccParameter.VOL_FINDME);
        var level = payload[AccParameter.VOL_FINDME];
        // Same offset of 50 as the pink-noise level: raw 45 becomes -5.
        LocateLevel = level - 50;
        return LocateLevel;
    }

    public override async Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = null)
    {
        if (timeout != null)
        {
            // The device timeout is written first, and that call carries the firmware gate, so a
            // timed enable on old firmware throws before anything else is sent.
            await SetLocateTimeoutAsync(timeout.Value).ConfigureAwait(false);
        }
        var setLocateEnabledMessage = new AL006SetLocateEnableMessage
        {
            LocateEnabled = enabled
        };
        await setLocateEnabledMessage.SendUDPMessageWithoutReturnIPAsync(this, null).ConfigureAwait(false);

        LocateEnabled = enabled;

        // Disabling, including the timer's own call, cancels any pending auto-off.
        if (!LocateEnabled)
        {
            _locateTimeoutCanceller?.Cancel();
        }

        // Same timer scheme as pink noise, but null rather than zero means no timeout; on expiry
        // it calls this method with false and no timeout.
        if (timeout != null && enabled)
        {
            _locateTimeoutCanceller?.Cancel();
            _locateTimeoutCanceller = new CancellationTokenSource();
            Task.Delay(timeout.Value, _locateTimeoutCanceller.Token).ContinueWith(async t =>
            {
                if (!t.IsCanceled)
                {
                    await SetLocateEnabledAsync(false).ConfigureAwait(false);
                }
            }).Forget();
        }
        ClearCache();
    }

    /// <summary>
    /// ReadOnlyAttribute(false) from System.ComponentModel lets property editors treat the override
    /// as editable.
    /// </summary>
    [ReadOnly(false)]
    public override string Name { get; set; }

    [ReadOnly(false)]
    public override string Location { get; set; }

    /// <summary>
    /// Not gated, because the gate in the other methods depends on the Version this sets.
    /// </summary>
    public override async Task<DeviceVersion> GetVersionAsync()
    {
        try
        {
            // Four consecutive parameters from YEAR become the major, minor, patch and build parts
            // compared with RequiredVersion.
            var message = new AL006ReadSpecificParameterMessage(IP, AccParameter.YEAR, 4);
            var payload = await message.GetPropertiesAsync(this.obsaniaSendPort, this.obsaniaResponsePort, this.CommunicationLocker, true).ConfigureAwait(false);

            ValidatePayloadKeys(payload, AccParameter.YEAR, AccParameter.MONTH, AccParameter.DATE, AccParameter.NUMBER);
            var deviceVersion = new DeviceVersion
            {
                MajorInt = payload[AccParameter.YEAR],
                MinorInt = payload[AccParameter.MONTH],
                PatchInt = payload[AccParameter.DATE],
                BuildInt = payload[AccParameter.NUMBER],
            };
            Version = deviceVersion;
            return deviceVersion;
        }
        catch
        {
            // Every failure, including missing keys and timeouts, becomes a bare
            // InvalidOperationException without the original exception attached.
            throw new InvalidOperationException();
        }
    }

    public override async Task<string> GetNameAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetNameAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        // Looks up SPEAKER_1 to SPEAKER_16 by enum name, so the 16 bytes come back in name order
        // whatever the numeric enum values are.
        var nameKeys = Enumerable.Range(1, 16).Select(i => (AccParameter)Enum.Parse(typeof(AccParameter), $"SPEAKER_{i}")).ToArray();
        ValidatePayloadKeys(payload, nameKeys);

        var nameBytes = nameKeys.Select(key => payload[key]).ToArray();
        // ASCII with trailing NUL padding removed, so a 5-character name followed by 11 zero bytes
        // returns just those 5 characters.
        Name = Encoding.ASCII.GetString(nameBytes).TrimEnd('\0');
        return Name;
    }

    public override async Task SetNameAsync(string name)
    {
        var locationIndex = AccParameter.SPEAKER_1;

        // Pads to 16 with NULs and, through the post-increment in the key selector, assigns bytes
        // to SPEAKER_1, SPEAKER_1 + 1 and so on; this needs the 16 names to have consecutive enum
        // values and the name to be at most 16 characters, since PadRight never shortens.
        Dictionary<AccParameter, byte> locationProps = Encoding.ASCII.GetBytes(name.PadRight(16, '\0')).ToDictionary(_ => locationIndex++);

        var message = new AL006SetUserParameterMessage(locationProps);
        await message.SendUDPMessageWithoutReturnIPAsync(this).ConfigureAwait(false);
        ClearCache();
    }

    public override async Task<string> GetLocationAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetLocationAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        // Reads LOCATION_1 to LOCATION_16 by name, as the name getter does with SPEAKER_n.
        var locationKeys = Enumerable.Range(1, 16).Select(i => (AccParameter)Enum.Parse(typeof(AccParameter), $"LOCATION_{i}")).ToArray();
        ValidatePayloadKeys(payload, locationKeys);

        var locationBytes = locationKeys.Select(key => payload[key]).ToArray();
        return Encoding.ASCII.GetString(locationBytes).TrimEnd('\0');
    }

    public override async Task SetLocationAsync(string location)
    {
        var locationIndex = AccParameter.LOCATION_1;

        // Same packing as SetNameAsync, so LOCATION_1 to LOCATION_16 must have consecutive enum
        // values and the location must be at most 16 characters.
        Dictionary<AccParameter, byte> locationProps = Encoding.ASCII.GetBytes(location.PadRight(16, '\0')).ToDictionary(_ => locationIndex++);

        var message = new AL006SetUserParameterMessage(locationProps);
        await message.SendUDPMessageWithoutReturnIPAsync(this).ConfigureAwait(false);
        ClearCache();
    }

    public override async Task<PoEType> GetPoETypeAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetPoETypeAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        ValidatePayloadKeys(payload, AccParameter.T2P_TYPE);
        var poeSetting = payload[AccParameter.T2P_TYPE];
        // Raw values 0x00 to 0x03 all read as UPoE, 0x80 to 0x83 select the other four types, and
        // any other value keeps the current PoEType.
        var poeType = poeSetting switch
        {
            0x00 => PoEType.UPoE,
            0x01 => PoEType.UPoE,
            0x02 => PoEType.UPoE,
            0x03 => PoEType.UPoE,
            0x80 => PoEType.PoEPlusA,
            0x81 => PoEType.PoEPlusB,
            0x82 => PoEType.PoEStandard,
            0x83 => PoEType.PoEHighPower,
            _ => PoEType
        };
        return this.PoEType = poeType;
    }

    public override async Task SetPoETypeAsync(PoEType poeType)
    {
        // Only the five types added in the constructor are accepted.
        if (!availablePoETypes.Contains(poeType))
        {
            throw new ArgumentException($"PoEType {poeType} is not available.");
        }
        var message = new AL006SetPoeTypeMessage
        {
            PoE = poeType
        };

        await message.SendUDPMessageWithoutReturnIPAsync(this).ConfigureAwait(false);
        this.PoEType = poeType;
        ClearCache();
    }

    public override async Task<TimeSpan> GetLocateTimeoutAsync()
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetLocateTimeoutAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var payload = await GetAllDataUAsync(true).ConfigureAwait(false);
        ValidatePayloadKeys(payload, AccParameter.FINDME_TIME_H, AccParameter.FINDME_TIME);
        // The seconds are big-endian over FINDME_TIME_H and FINDME_TIME, so 0x00 and 0x3C give 60
        // seconds.
        var seconds = (payload[AccParameter.FINDME_TIME_H] * 256) + payload[AccParameter.FINDME_TIME];
        return LocateTimeout = TimeSpan.FromSeconds(seconds);
    }

    public override async Task SetLocateTimeoutAsync(TimeSpan timeout)
    {
        if (Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetLocateLevelAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());

        var setTimeoutMessage = new AL006SetLocateTimeoutMessage
        {
            LocateTimeout = timeout
        };

        await setTimeoutMessage.SendUDPMessageWithoutReturnIPAsync(this).ConfigureAwait(false);
        LocateTimeout = timeout;
        ClearCache();
    }

    /// <summary>
    /// Returns the cached map when it is complete and useCache is set; otherwise fetches under a
    /// lock, retrying up to retries more times with 5-second pauses. If the last attempt still is
    /// not complete, the incomplete map is returned after logging, while a
    /// FirmwareOutdatedException is rethrown at once.
    /// </summary>
    public async Task<Dictionary<AccParameter, byte>> GetAllDataUAsync(bool useCache, bool ignoreVersion = false, int retries = 2)
    {
        // Refuses to run during a firmware update or factory reset, even when a cached map exists.
        if (_factoryResetLock.CurrentCount == 0 || _firmwareUpdateLock.CurrentCount == 0)
            throw new InvalidOperationException("factory reset in progress — cannot retrieve fresh data.");

        // The cache check comes before the lock, so callers that queue on the lock each perform
        // their own fetch once they get in.
        if (AllDataBlob != null &&
            AllDataBlob.Count == 2048 &&
            useCache)
        {
            return AllDataBlob;
        }

        using (await _allDataSemaphore.EnterAsync().ConfigureAwait(false))
        {
            Logger.Verbose("entering get all data");
            int attempts = 0;
            // With the default retries of 2, at most three fetch attempts are made.
            while (attempts <= retries)
            {
                try
                {
                    // The gate sits inside the try so the catch below can recognise it and rethrow
                    // without retrying; ignoreVersion lets callers skip it.
                    if (!ignoreVersion && Version < RequiredVersion) throw new FirmwareOutdatedException(this, nameof(GetAllDataUAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());
                    var allDataMessage = new AL006ReadParametersMessage(this);
                    AllDataBlob = await allDataMessage.GetPropertiesAsync(this.obsaniaSendPort, 0, this.CommunicationLocker).ConfigureAwait(false);

                    if (AllDataBlob != null && AllDataBlob.Count == 2048)
                    {
                        OnCacheRetrieved();
                        _allDataTimeStamp = DateTime.Now;
                        break;
                    }
                    else
                    {
                        attempts++;
                        if (attempts > retries)
                        {
                            Logger.Error($"Payload size {AllDataBlob?.Count ?? 0} != 2048 something is wrong with comms we have retried " + retries + " times.");
                            break;
                        }
                        else
                        {
                            Logger.Error($"Payload size {AllDataBlob?.Count ?? 0} != 2048, retrying ({attempts}/{retries})...");
                            await Task.Delay(5000).ConfigureAwait(false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    attempts++;
                    if (ex is FirmwareOutdatedException || attempts > retries)
                    {
                        Logger.Error("Error retrieving all data: {ErrorMessage}", ex.Message);
                        throw;
                    }
                    await Task.Delay(5000).ConfigureAwait(false);
                }
            }
        }
        Logger.Verbose("exiting get all data");
        return AllDataBlob;
    }

    /// <summary>
    /// While the lock is held, GetAllDataUAsync throws. The reset sends the speaker file and then
    /// turns DHCP back on, and the cache is cleared only after a successful run.
    /// </summary>
    public override async Task ResetToFactoryDefaultsAsync()
    {
        await _factoryResetLock.WaitAsync();
        try
        {
            byte[] speakerFile = GetSpeakerFile();
            var factoryResetMessage = new AL006FactoryResetMessage(speakerFile);
            var resp = await factoryResetMessage.SendUDPMessageWithoutReturnIPAsync(this, TimeSpan.FromSeconds(15)).ConfigureAwait(false);
            await SetDhcpEnabledAsync(true).ConfigureAwait(false);
            DhcpEnabled = true;
        }
        catch
        {
            // Any failure, including one from the DHCP call, is replaced with this exception and
            // its cause is dropped.
            throw new InvalidOperationException("Response to ResetToFactoryDefaultsAsync caused an exception");
        }
        finally
        {
            _factoryResetLock.Release();
        }
        ClearCache();
    }

    /// <summary>
    /// Sends a parameter dictionary, shaped like the map GetAllDataUAsync returns, in the same
    /// message type that a factory reset uses; failures become an InvalidOperationException.
    /// </summary>
    public async Task ReapplyPreviousConfig(Dictionary<AccParameter, byte> config)
    {
        try
        {
            var factoryResetMessage = new AL006FactoryResetMessage(config);
            var resp = await factoryResetMessage.SendUDPMessageWithoutReturnIPAsync(this, TimeSpan.FromSeconds(15)).ConfigureAwait(false);
        }
        catch
        {
            throw new InvalidOperationException("Response to ReapplyPreviousConfig caused an exception");
        }
        ClearCache();
    }

    public override string ToString() => string.IsNullOrWhiteSpace(this.Name) ? "ObsaniaAmpU" : $"ObsaniaAmpU {this.Name}";

    public override async Task<bool> GetMaskingEnabledAsync()
    {
        // A single direct read; there is no key validation here, so a reply without the parameter
        // throws KeyNotFoundException.
        var message = new AL006ReadSpecificParameterMessage(IP, AccParameter.SWITCH_MASKING_EQ, 1);
        var payload = await message.GetPropertiesAsync(obsaniaSendPort, obsaniaResponsePort, this.CommunicationLocker, true).ConfigureAwait(false);

        return MaskingEnabled = payload[AccParameter.SWITCH_MASKING_EQ] != 0;
    }

    public override async Task SetMaskingEnabledAsync(bool enabled)
    {
        var maskingEQMessage = new AL006SwitchMaskingEQMessageCH1(enabled);
        await maskingEQMessage.SendUDPMessageWithoutReturnIPAsync(this).ConfigureAwait(false);
        MaskingEnabled = enabled;
        ClearCache();
    }

    /// <summary>
    /// Once IsAuthorized is true it is returned without asking the device. Otherwise the username
    /// and password bytes are read from a fresh, uncached map and compared with Username and
    /// Password.
    /// </summary>
    public override async Task<bool> LogInAsync()
    {
        if (!IsAuthorized)
        {
            // Bypasses the cache so a credential change made since the last fetch is seen.
            var payload = await GetAllDataUAsync(useCache: false).ConfigureAwait(false);

            byte[] userNameBytes = [payload[AccParameter.USERNAME_1], payload[AccParameter.USERNAME_2],
                payload[AccParameter.USERNAME_3], payload[AccParameter.USERNAME_4],payload[AccParameter.USERNAME_5],payload[AccParameter.USERNAME_6],
                payload[AccParameter.USERNAME_7], payload[AccParameter.USERNAME_8],payload[AccParameter.USERNAME_9],payload[AccParameter.USERNAME_10],
                payload[AccParameter.USERNAME_11], payload[AccParameter.USERNAME_12],payload[AccParameter.USERNAME_13],payload[AccParameter.USERNAME_14],
                payload[AccParameter.USERNAME_15], payload[AccParameter.USERNAME_16]];

            // Removes every NUL, not just trailing ones, before the exact comparison with
            // Username.
            string userName = Encoding.ASCII.GetString(userNameBytes).Replace("\0", string.Empty);

            byte[] passwordBytes = [payload[AccParameter.PASSWORD_1], payload[AccParameter.PASSWORD_2],payload[AccParameter.PASSWORD_3],
                payload[AccParameter.PASSWORD_4],payload[AccParameter.PASSWORD_5],payload[AccParameter.PASSWORD_6],payload[AccParameter.PASSWORD_7],
                payload[AccParameter.PASSWORD_8],payload[AccParameter.PASSWORD_9],payload[AccParameter.PASSWORD_10],payload[AccParameter.PASSWORD_11],
                payload[AccParameter.PASSWORD_12],payload[AccParameter.PASSWORD_13],payload[AccParameter.PASSWORD_14],payload[AccParameter.PASSWORD_15],
                payload[AccParameter.PASSWORD_16]];

            var passwordMatched = false;
            var passwordString = Encoding.ASCII.GetString(passwordBytes).Replace("\0", string.Empty);
            // When the stored and the entered passwords are each either empty or the same fixed
            // default string, they match without hashing, and the entered password is set to that
            // default.
            if ((passwordString == "" || passwordString == "admin") &&
                (this.Password == "" || this.Password == "admin"))
            {
                passwordMatched = true;
                this.Password = "admin";
            }

            if (!passwordMatched)
            {
                //Check if the password is correct by hashing it.
                var hashedBytes = AL006SetPasswordMessage.GeneratePasswordBytes(Password);
                // Otherwise the entered password is turned into bytes by the same generator the
                // set-password message uses and must equal all 16 stored bytes, length included.
                passwordMatched = hashedBytes.SequenceEqual(passwordBytes);
            }
            return IsAuthorized = (Username == userName && passwordMatched) ? true : false;
        }
        return IsAuthorized;
    }

    /// <summary>
    /// Sends the username first and then the password. Local Username and Password change only
    /// after both sends return, and IsAuthorized is left as it was.
    /// </summary>
    public override async Task SetUserNameAndPasswordAsync(string userName, string password)
    {
        var setUsernameMessage = new AL006SetUsernameMessage(userName);
        await setUsernameMessage.SendUDPMessageWithoutReturnIPAsync(this).ConfigureAwait(false);
        var setPassWordMessage = new AL006SetPasswordMessage(password);
        await setPassWordMessage.SendUDPMessageWithoutReturnIPAsync(this).ConfigureAwait(false);
        Username = userName;
        Password = password;
    }

    /// <summary>
    /// Parses pairs of hex digits, so "0A1F" gives 0x0A and 0x1F; an odd length throws
    /// ArgumentException and a non-hex pair throws from byte.Parse.
    /// </summary>
    internal static byte[] HexToBytes(string hexString)
    {
        if (hexString.Length % 2 != 0)
        {
            throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The binary key cannot have an odd number of digits: {0}", hexString));
        }

        var bytes = new byte[hexString.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            var byteText = hexString.Substring(i * 2, 2);
            bytes[i] = byte.Parse(byteText, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        return bytes;
    }

}
