/*
 * Drives one Dante amplifier by reading its settings in bulk into a cached parameter dictionary
 * and writing changes through individual device messages. Uptime, PoE type, locate level and
 * timeout, masking and login credentials are all read from GetAllDataAsync, which reuses its
 * dictionary for 30 seconds; most setters send their message and then call ClearCache so the next
 * read refetches. Firmware updates flow from an Intel HEX file through checksummed 256-byte chunk
 * uploads, an end marker, a checksum comparison with the device, a version write and a reset.
 * Several getters compare Version, which GetVersionAsync sets and InitializeAsync calls, against
 * RequiredVersion before touching the device.
 */
using Flurl;
using Flurl.Http;
using Evvofen.ObvoRa.Logging;
using Microsoft.VisualStudio.Threading;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Generic = Evvofen.ObvoRa.Devices.Dante.Generic;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania;

using Evvofen.ObvoRa.Devices.Dante.Obsania.Messages;
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;

public abstract class ObsaniaAmp : Generic.GenericDanteDevice, IRequiresInitialization, IDevice, IUptimeTrackable, IFirmwareFileUpdatable, IPoEEnabled, IAudibleLocatable, ILocatable, ITimeoutLocatable, IConfigurableAuthorization, IAuthorizable
{
    /// <summary>
    /// How long a GetAllDataAsync result is reused before a cached read goes back to the device.
    /// </summary>
    protected readonly TimeSpan TimeToCache = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Single-slot lock held while the bulk parameter dictionary is refetched, so two refetches
    /// never overlap.
    /// </summary>
    protected readonly AsyncSemaphore _allDataSemaphore = new(1);
    /// <summary>
    /// Single-slot semaphore handed to every conmon message send and user-parameter read in this
    /// class.
    /// </summary>
    internal readonly AsyncSemaphore CommunicationLocker = new(1);
    /// <summary>
    /// Time of the last successful bulk read; ClearCache sets it to DateTime.MinValue, which makes
    /// the age check in GetAllDataAsync fail and forces a refetch.
    /// </summary>
    private DateTime _allDataTimeStamp;
    /// <summary>
    /// Cancels the pending automatic locate switch-off started by SetLocateEnabledAsync; replaced
    /// for each new timed locate.
    /// </summary>
    protected CancellationTokenSource _locateTimeoutCanceller;
    /// <summary>
    /// The only PoE types SetPoETypeAsync accepts, and the set reported by the IPoEEnabled
    /// availability members.
    /// </summary>
    protected readonly HashSet<PoEType> availablePoETypes = new() { PoEType.PoE, PoEType.PoEPlus, PoEType.ATPlus };
    /// <summary>
    /// Chooses the ResetToFactoryDefaultsAsync path: true only clears name and location, false
    /// sends the full factory reset message with the subclass's speaker file.
    /// </summary>
    public bool SoftReset { get; set; } = true;

    /// <summary>
    /// Raised after each successful bulk read in GetAllDataAsync, just before the cache timestamp
    /// is updated; reads served from the cache do not raise it.
    /// </summary>
    public event EventHandler CacheRetrieved;

    protected virtual void OnCacheRetrieved()
    {
        CacheRetrieved?.Invoke(this, EventArgs.Empty);
    }

    protected ObsaniaAmp(string danteServicePath, string danteName, string vendor)
        : base(danteServicePath, danteName)
    {
        Vendor = vendor;
        DanteName = danteName;
    }

    /// <summary>
    /// Converts a string of hex digit pairs into bytes, two characters per byte, so "0A1F" gives
    /// {0x0A, 0x1F}. An odd length throws ArgumentException before any parsing, and a non-hex pair
    /// throws FormatException from byte.Parse. ParseHexFileBytes calls it once per record line.
    /// </summary>
    internal static byte[] GetBytes(string hexString)
    {
        // This is being overly safe.
        if (hexString.Length % 2 != 0)
        {
            throw new ArgumentException(
                string.Format(CultureInfo.InvariantCulture, "The binary key cannot have an odd number of digits: {0}", hexString));
        }

        // Output length is half the string length, so an empty string gives an empty array.
        var returnBytes = new byte[hexString.Length / 2];
        for (var i = 0; i < returnBytes.Length; i++)
        {
            var byteValue = hexString.Substring(i * 2, 2);
            returnBytes[i] = byte.Parse(byteValue, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        return returnBytes;
    }

    #region Initialization

    public bool IsInitialized { get; private set; } = false;

    /// <summary>
    /// Reads the version once; any exception is swallowed and leaves IsInitialized false, so a
    /// later call tries again. Once true, further calls return at once without contacting the
    /// device. Because GetVersionAsync sets Version, this is also what lets the version-gated
    /// getters pass.
    /// </summary>
    public async Task<bool> InitializeAsync()
    {
        if (!IsInitialized)
        {
            try
            {
                await GetVersionAsync().ConfigureAwait(false);
                IsInitialized = true;
            }
            catch { }

        }

        return IsInitialized;
    }

    #endregion Initialization

    #region IUptime

    /// <inheritdoc/>
    public virtual async Task<TimeSpan?> GetUptimeAsync()
    {

        // Reuses the cached bulk read when it is younger than TimeToCache.
        var payload = await GetAllDataAsync(useCache: true).ConfigureAwait(false);
        // Three bytes form a 24-bit minute count, high byte first: 0x00, 0x01, 0x2C give 256 + 44
        // = 300 minutes, five hours.
        int minutes = (payload[AccParameter.CURRENT_UPTIME_1] << 16)
           + (payload[AccParameter.CURRENT_UPTIME_2] << 8)
           + (payload[AccParameter.CURRENT_UPTIME_3]);

        return (Uptime = TimeSpan.FromMinutes(minutes));
    }

    public TimeSpan? Uptime { get; set; }

    #endregion IUptime

    #region IFirmwareFileUpdatable

    #region Properties

    public string FirmwareUpdateUserName { get; set; }
    public string FirmwareUpdatePassword { get; set; }

    /// <summary>
    /// File dialog filter in the "description|pattern" form.
    /// </summary>
    public string FirmwareFileExtensionFilter => "Amp Firmware|*.hex";

    #endregion Properties

    #region Methods

    /// <summary>
    /// Raised by SendFirmwareBlobAsync with the current byte offset and the total blob length.
    /// </summary>
    public event EventHandler<FileProgressEventArgs> FileProgress;

    /// <summary>
    /// Returns true if the <see cref="IDevice"/> can successfully update to the given filename
    /// </summary>
    /// <param name="filename"></param>
    /// <returns></returns>
    public virtual (bool, string) CanUpdateToFilename(string filename)
    {
        // ParseHexFileVersion throws FormatException for a file whose first line lacks the
        // expected prefix, so such a file never reaches the return; any parsable file is reported
        // as updatable with its four-part version as the message.
        var version = ParseHexFileVersion(filename);

        return (true, version.ToString());
    }

    /// <summary>
    /// Returns true if the <see cref="IDevice"/> can successfully update to the given version
    /// </summary>
    /// <param name="versionString"></param>
    /// <returns></returns>
    public virtual (bool, string) CanUpdateToVersion(string versionString)
    {
        return (true, "");
    }

    /// <summary>
    /// Updates the firmware from the given firmware file
    /// </summary>
    /// <param name="filePath"></param>
    /// <param name="cts"></param>
    /// <returns></returns>
    public virtual async Task UpdateFirmwareFileAsync(string filePath, SemaphoreSlim cts)
    {
        // Fails before any data is sent when the first line does not carry a version.
        var newVersion = ParseHexFileVersion(filePath);
        if (newVersion is null)
        {
            throw new FormatException("Firmware file format is invalid");
        }
        var firmwareBlob = ParseHexFileBytes(filePath);

        // The whole blob is uploaded from offset 0 and then the end marker is sent; only after
        // that is the device asked for its checksum.
        var start = 0;
        await SendFirmwareBlobAsync(cts, firmwareBlob, start).ConfigureAwait(false);
        await SendFirmwareFileCompleteAsync().ConfigureAwait(false);

        // The caller's semaphore doubles as a cancel flag: the caller keeps it held while the
        // update should continue, and once it can be taken within 10 ms the slot is released again
        // and the update stops with TaskCanceledException. The same check is repeated before each
        // later step.
        if (await cts.WaitAsync(10))
        {
            cts.Release();
            throw new TaskCanceledException();
        }
        // The file side uses the striped checksum over the whole blob, not the per-chunk checksum
        // checked during upload.
        var fileChecksum = firmwareBlob.GetFirmwareChunkStripedChecksum();
        var checksumFromDevice = await GetFirmwareChecksumAsync().ConfigureAwait(false);

        // The version write and reset happen only when both checksums agree; on a mismatch no
        // reset is sent and the caller gets a FormatException asking for a retry.
        if (fileChecksum == checksumFromDevice)
        {
            if (await cts.WaitAsync(10))
            {
                cts.Release();
                throw new TaskCanceledException();
            }

            await SetFirmwareVersionAsync(newVersion).ConfigureAwait(false);

            if (await cts.WaitAsync(10))
            {
                cts.Release();
                throw new TaskCanceledException();
            }

            await SendFirmwareResetAsync().ConfigureAwait(false);
        }
        else
        {
            throw new FormatException("Checksum of the file and device do no match. Retry the update.");
        }
    }

    protected virtual async Task<ushort> GetFirmwareChecksumAsync()
    {
        // Read request for the amplifier storage checksum, sent with a 10-second timeout.
        var msg = new AL003MControlFirmwareStorageMessage(
            AccHeader.ACC_HEADER_READ,
            AccFirmwareStorageType.Amplifier,
            AccFirmwareStorageFunction.Checksum);

        var resp = await msg.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker,
            TimeSpan.FromMilliseconds(10000)).ConfigureAwait(false);

        // A null reply or any length other than six bytes is rejected.
        if (resp?.Length != 6)
        {
            throw new InvalidOperationException("Response to GetFirmwareChecksumAsync was invalid");
        }

        // Bytes 2 and 3 hold the checksum high byte first: 0x12 and 0x34 give 0x1234.
        return (ushort)((resp[2] << 8) + resp[3]);
    }

    protected virtual async Task SetFirmwareVersionAsync(Version version)
    {
        var msg = new AL003MSetFirmwareVersionMessage(version);

        await msg.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);

        // Expires the bulk cache so the next cached read refetches from the device.
        ClearCache();
    }

    protected virtual async Task SendFirmwareBlobAsync(SemaphoreSlim cts, byte[] firmwareBlob, int index = 0)
    {
        // sequenceNumber counts accepted chunks from 0; consecutiveErrors counts failures since
        // the last accepted chunk.
        ushort sequenceNumber = 0;
        int consecutiveErrors = 0;
        while (index < firmwareBlob.Length)
        {
            // The cancel check sits outside the try, so cancellation is never absorbed by the
            // retry logic below.
            if (await cts.WaitAsync(10))
            {
                cts.Release();
                throw new TaskCanceledException();
            }

            try
            {
                // Progress is reported before every attempt, retries included, as the current
                // offset against the total length.
                FileProgress?.Invoke(this, new FileProgressEventArgs(index, firmwareBlob.Length));
                // Chunks are 256 bytes and the last may be shorter: a 600-byte blob goes out at
                // offsets 0, 256 and 512 with sequence numbers 0, 1 and 2, the last holding 88
                // real bytes.
                var chunk = firmwareBlob.Skip(index).Take(256).ToArray();
                // The checksum is taken before the resize below, so it is computed over the real
                // bytes of a short final chunk only.
                var expectedChecksum = chunk.GetFirmwareChunkChecksum();

                Logger.Verbose("Sending sequence {sequenceNumber} with index {index} and checksum {expectedChecksum}", Logger.LogParams(new object[] { sequenceNumber, index, expectedChecksum.ToString("x") }));

                // resize chunk to append payload with 0s
                Array.Resize(ref chunk, 256);

                var msg = new AL003MSendFirmwareChunkMessage(AccFirmwareStorageType.Amplifier, sequenceNumber, chunk);
                var resp = await msg.SendConmonMessageAsync(
                    DanteServicePath,
                    DanteName ?? throw new InvalidOperationException("Must provide dante name"),
                    Vendor,
                    CommunicationLocker,
                    TimeSpan.FromMilliseconds(10000))
                    .ConfigureAwait(false);

                // The device answers with a two-byte checksum of what it received; anything else
                // counts as a failed attempt.
                if (resp?.Length != 2)
                {
                    throw new InvalidOperationException("Response to SendFirmwareBlobAsync was invalid");
                }

                // High byte first: reply bytes 0x01 and 0x2C give 300.
                var actualChecksum = (resp[0] << 8) + resp[1];

                if (actualChecksum != expectedChecksum)
                {
                    throw new FormatException("Checksum received does not match excepted checksum. Retransmit packet.");
                }

                // Offset and sequence number advance only after the device confirms the checksum;
                // on any exception they stay put, so the same chunk is resent with the same
                // sequence number.
                index += 256;
                sequenceNumber++;

                // A success resets the failure count, so the limit applies to consecutive failures
                // of one chunk, not to the whole upload.
                consecutiveErrors = 0;
            }
            catch (Exception ex)
            {
                consecutiveErrors++;
                // Attempts one through nine are logged and retried at once; the tenth consecutive
                // failure is logged as an error and rethrown, ending the upload.
                if (consecutiveErrors < 10)
                {
                    Logger.Info("Error sending firmware data. Error = {exception}. Retransmitting attempt {retryCount}", Logger.LogParams(new object[] { ex.Message, consecutiveErrors }));
                }
                else
                {
                    Logger.Error("Error sending firmware data. Error = {exception}. Retry count exceeded, aborting", Logger.LogParams(new object[] { ex.Message }));
                    throw;
                }
            }
        }
    }

    protected virtual Version ParseHexFileVersion(string fileName)
    {
        // Only the first line is read; an empty file makes First throw InvalidOperationException.
        var firstLine = File.ReadLines(fileName).First();

        // The first line must start with "10DB"; the next four two-character fields are parsed as
        // decimal integers into major, minor, build and revision, so a line "10DB01020304..."
        // gives 1.2.3.4. Any other start throws FormatException, as does a non-decimal field
        // through int.Parse.
        return firstLine.StartsWith("10DB")
            ? new Version(
                int.Parse(firstLine.Substring(4, 2)),
                int.Parse(firstLine.Substring(6, 2)),
                int.Parse(firstLine.Substring(8, 2)),
                int.Parse(firstLine.Substring(10, 2)))
            : throw new FormatException();
    }

    protected virtual byte[] ParseHexFileBytes(string fileName)
    {
        var text = File.ReadAllLines(fileName);
        List<byte> allBytes = new();
        // The first line, which carries the version, is skipped, and only lines starting with ':'
        // are treated as Intel HEX records; the colon is dropped before hex conversion.
        foreach (var line in text.Skip(1).Where(line => line.StartsWith(":")))
        {
            var bytes = GetBytes(line[1..]);
            // Intel HEX record layout: byte 0 is the data length, bytes 1 and 2 the load address,
            // byte 3 the record type, then the data and one trailing checksum byte.
            var length = bytes[0];
            var address = (bytes[1] << 8) + bytes[2];
            var type = bytes[3];
            // Only type 0 data records contribute, taking the bytes after the four header bytes
            // and before the trailing checksum: ":0400000001020304F2" yields 01 02 03 04. Data is
            // appended in file order.
            if (type == 0)
            {
                allBytes.AddRange(bytes.Skip(4).Take(bytes.Length - 5));
            }
        }

        var blob = allBytes.ToArray();
        return blob;
    }

    protected virtual async Task SendFirmwareFileCompleteAsync()
    {
        // Sequence number 0xFFFF with an empty payload is the message UpdateFirmwareFileAsync
        // sends once every chunk has been accepted.
        var msg = new AL003MSendFirmwareChunkMessage(AccFirmwareStorageType.Amplifier, 0xFFFF, Array.Empty<byte>());

        try
        {
            await msg.SendConmonMessageAsync(
                DanteServicePath,
                DanteName ?? throw new InvalidOperationException("Must provide dante name"),
                Vendor,
                CommunicationLocker,
                TimeSpan.FromMilliseconds(10000)).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            // Logged and rethrown, so UpdateFirmwareFileAsync stops before the checksum
            // comparison.
            Logger.Error("Error sending firmware file complete: {ErrorMessage}", Logger.LogParams(new object[] { ex.Message }));
            throw;
        }
    }

    protected virtual async Task SendFirmwareResetAsync()
    {
        // Sent with the send-and-forget call, so no reply is read back.
        var msg = new AL003MResetFirmwareMessage();

        await msg.SendAndForgetConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);
    }

    #endregion Methods

    #endregion IFirmwareFileUpdatable

    #region IDevice

    #region Properties

    public string Vendor { get; }

    /// <summary>
    /// Hostname and DanteName are the same value, so setting one changes the target of every later
    /// message.
    /// </summary>
    public string Hostname
    {
        get => DanteName;
        set => DanteName = value;
    }

    /// <summary>
    /// Last bulk read keyed by parameter; replaced wholesale on each refetch and never emptied by
    /// ClearCache, which only ages the timestamp.
    /// </summary>
    protected Dictionary<AccParameter, byte> AllDataBlob { get; set; }

    public bool MaskingEnabled { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The device is written first; LocateLevel changes only after the send completes, so a failed
    /// send leaves it as it was.
    /// </summary>
    public virtual async Task SetLocateLevelAsync(double level)
    {
        var findMeLevelMessage = new AL003MSetLocateLevelMessage() { Level = level };
        await findMeLevelMessage.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker);

        LocateLevel = level;

        ClearCache();
    }

    /// <summary>
    /// A value indicating whether Locate is enabled for this device
    /// </summary>
    public bool LocateEnabled { get; set; }

    /// <summary>
    /// The level of Locate in dB
    /// </summary>
    public double LocateLevel { get; set; }

    /// <summary>
    /// Gets a value indicating whether Locate is enabled for this device
    /// </summary>
    /// <returns></returns>
    public Task<bool> GetLocateEnabledAsync()
    {
        // Returns the last value this instance set; the device is not queried.
        return Task.FromResult(LocateEnabled);
    }

    /// <summary>
    /// The level of Locate in dB
    /// </summary>
    public virtual async Task<double> GetLocateLevelAsync()
    {
        // Throws FirmwareOutdatedException when the version read by GetVersionAsync is below
        // RequiredVersion; the name, location and locate timeout methods use the same check.
        if (Version < RequiredVersion)
        {
            throw new FirmwareOutdatedException(this, nameof(GetLocateLevelAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());
        }

        var payload = await GetAllDataAsync(useCache: true);

        // The stored byte is offset by 50: a stored 44 gives -6, and the byte range 0 to 255 maps
        // to -50 through 205.
        var level = payload[AccParameter.VOL_FINDME];
        LocateLevel = level - 50;

        return LocateLevel;
    }

    /// <summary>
    /// Sets a value indicating whether Locate is enabled for this device
    /// </summary>
    /// <param name="enabled">Indicates whether Locate should be enabled for this device</param>
    public virtual async Task SetLocateEnabledAsync(bool enabled, TimeSpan? timeout = null)
    {
        // The timeout is written to the device before locate is switched on.
        if (timeout.HasValue)
        {
            await SetLocateTimeoutAsync(timeout.Value).ConfigureAwait(false);
        }
        var setLocateEnabledMessage = new AL003MSetLocateEnableMessage() { LocateEnabled = enabled };
        await setLocateEnabledMessage.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);

        LocateEnabled = enabled;

        // Switching off cancels any pending automatic switch-off.
        if (!LocateEnabled)
        {
            _locateTimeoutCanceller?.Cancel();
        }

        // For a timed enable the previous timer is cancelled and a fresh delay is started without
        // awaiting it; when it runs to completion the method calls itself with false. A cancelled
        // delay still runs the continuation, which then does nothing because of the IsCanceled
        // check.
        if (timeout.HasValue && enabled)
        {
            _locateTimeoutCanceller?.Cancel();
            _locateTimeoutCanceller = new CancellationTokenSource();
            System.Threading.Tasks.Task.Delay(timeout.Value, _locateTimeoutCanceller.Token).ContinueWith(async (t) =>
            {
                if (!t.IsCanceled)
                {
                    await SetLocateEnabledAsync(false).ConfigureAwait(false);
                }
            }).Forget();
        }
        ClearCache();
    }

    #endregion Methods

    #region Device Properties

    /// <summary>
    /// ReadOnly(false) marks the property as editable for components that honour
    /// System.ComponentModel attributes.
    /// </summary>
    [System.ComponentModel.ReadOnly(false)]
    public override string Name { get; set; }

    [System.ComponentModel.ReadOnly(false)]
    public override string Location { get; set; }

    #endregion Device Properties

    #region Device Methods

    /// <summary>
    /// Gets the version metadata for this device
    /// </summary>
    /// <returns></returns>
    public override async Task<DeviceVersion> GetVersionAsync()
    {
        // All four version bytes are requested in one read.
        var version = await new AL003MReadUserParameterMessage(new AccParameter[]
        {
            AccParameter.VER_YEAR,
            AccParameter.VER_MONTH,
            AccParameter.VER_DATE,
            AccParameter.VER_NUMBER
        })
            .GetPropertiesAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);

        // All four must come back; a partial reply throws InvalidOperationException and leaves
        // Version unchanged. Bytes 1, 2, 3 and 4 become version 1.2.3.4.
        if (version.Count == 4)
        {
            var newVersion = new DeviceVersion()
            {
                MajorInt = version[AccParameter.VER_YEAR],
                MinorInt = version[AccParameter.VER_MONTH],
                PatchInt = version[AccParameter.VER_DATE],
                BuildInt = version[AccParameter.VER_NUMBER],
            };
            return Version = newVersion;
        }
        else
        {
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Gets the name metadata for this device
    /// </summary>
    /// <returns></returns>
    public override async Task<string> GetNameAsync()
    {
        if (Version < RequiredVersion)
        {
            throw new FirmwareOutdatedException(this, nameof(GetNameAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());
        }

        // Sixteen consecutive parameters starting at number 280 are read, one ASCII character
        // each.
        var name = await new AL003MReadUserParameterMessage((from a in Enumerable.Range(280, 16) select (AccParameter)a).ToArray())
            .GetPropertiesAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);

        // Characters are taken up to the first zero byte, so trailing NUL padding is dropped:
        // "Hall" followed by twelve zeros decodes to "Hall".
        Name =
            System.Text.Encoding.ASCII.GetString(name.Select(p => p.Value)
            .TakeWhile(a => a != 0).ToArray());

        return Name;
    }

    /// <summary>
    /// Overwrites the name metadata for this device
    /// </summary>
    /// <returns></returns>
    public override async Task SetNameAsync(string name)
    {
        // The key starts at SPEAKER_1 and is incremented as ToDictionary visits each byte, so each
        // character lands on the next parameter in order.
        var locationIndex = AccParameter.SPEAKER_1;

        // Padding to 16 with NUL bytes overwrites any longer previous value; PadRight never
        // shortens, so a string over 16 characters yields one parameter per character. Non-ASCII
        // characters become '?' under ASCII encoding.
        var locationProps = System.Text.Encoding.ASCII.GetBytes(name.PadRight(16, '\0'))
            .ToDictionary(_ => locationIndex++);

        var message = new AL003MSetUserParameterMessage(locationProps);
        await message.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);
        ClearCache();
    }

    /// <summary>
    /// Gets the location metadata for this device
    /// </summary>
    /// <returns></returns>
    public override async Task<string> GetLocationAsync()
    {
        if (Version < RequiredVersion)
        {
            throw new FirmwareOutdatedException(this, nameof(GetLocationAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());
        }

        // Same scheme as the name, using the sixteen parameters starting at 260.
        var location = await new AL003MReadUserParameterMessage((from a in Enumerable.Range(260, 16) select (AccParameter)a).ToArray())
            .GetPropertiesAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);

        // A null reply keeps the previous Location value.
        if (location != null)
        {
            Location =
                System.Text.Encoding.ASCII.GetString(location.Select(p => p.Value)
                .TakeWhile(a => a != 0).ToArray());
        }

        return Location;
    }

    /// <summary>
    /// Overwrites the location metadata for this device
    /// </summary>
    /// <returns></returns>
    public override async Task SetLocationAsync(string location)
    {
        // Same key-increment and 16-byte NUL padding scheme as SetNameAsync, starting at
        // LOCATION_1.
        var locationIndex = AccParameter.LOCATION_1;

        var locationProps = System.Text.Encoding.ASCII.GetBytes(location.PadRight(16, '\0'))
            .ToDictionary(_ => locationIndex++);

        var message = new AL003MSetUserParameterMessage(locationProps);
        await message.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);
        ClearCache();
    }

    #endregion Device Methods

    #endregion IDevice

    #region IPoEEnabled

    #region Properties

    public PoEType PoEType { get; set; }

    #endregion Properties

    #region Methods

    public virtual async Task<PoEType> GetPoETypeAsync()
    {
        var payload = await GetAllDataAsync(useCache: true).ConfigureAwait(false);
        var poeSetting = payload[AccParameter.T2P_TYPE];

        // Stored 0 and 1 both mean plain PoE, 128 PoEPlus and 129 ATPlus; any other byte keeps the
        // current PoEType instead of failing.
        var type = poeSetting switch
        {
            0 => PoEType.PoE,
            1 => PoEType.PoE,
            128 => PoEType.PoEPlus,
            129 => PoEType.ATPlus,
            _ => PoEType
        };

        return PoEType = type;
    }

    public virtual async Task SetPoETypeAsync(PoEType poeType)
    {
        // Rejected before any message is sent.
        if (!availablePoETypes.Contains(poeType))
        {
            throw new ArgumentException($"PoEType {poeType} is not available.");
        }

        var message = new AL003MSetPoeTypeMessage()
        {
            PoE = poeType
        };
        await message.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);

        PoEType = poeType;
        ClearCache();
    }

    #endregion Methods

    #endregion IPoEEnabled

    #region ITimeoutLocatable

    #region Properties

    /// <summary>
    /// Duration for Locate to operation
    /// </summary>
    public TimeSpan LocateTimeout { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Duration for Locate to operation
    /// </summary>
    public virtual async Task<TimeSpan> GetLocateTimeoutAsync()
    {
        if (Version < RequiredVersion)
        {
            throw new FirmwareOutdatedException(this, nameof(GetLocateTimeoutAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());
        }

        var payload = await GetAllDataAsync(useCache: true).ConfigureAwait(false);

        // Two bytes form the timeout in seconds, high byte first: 1 and 44 give 256 + 44 = 300
        // seconds.
        var seconds = payload[AccParameter.FINDME_TIME_H] * 256 + payload[AccParameter.FINDME_TIME];

        return (LocateTimeout = TimeSpan.FromSeconds(seconds));
    }

    /// <summary>
    /// Duration for Locate to operation
    /// </summary>
    public virtual async Task SetLocateTimeoutAsync(TimeSpan timeout)
    {
        if (Version < RequiredVersion)
        {
            throw new FirmwareOutdatedException(this, nameof(SetLocateTimeoutAsync), Version?.ToString() ?? string.Empty, RequiredVersion.ToString());
        }

        var setTimeoutMessage = new AL003MSetLocateTimeoutMessage() { LocateTimeout = timeout };
        await setTimeoutMessage.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker).ConfigureAwait(false);

        // The local value changes only after the send succeeds.
        LocateTimeout = timeout;

        ClearCache();
    }

    #endregion Methods

    #endregion ITimeoutLocatable

    #region Protected Data Block

    public virtual async Task<Dictionary<AccParameter, byte>> GetAllDataAsync(bool useCache)
    {
        // The freshness check runs without the lock: the dictionary is returned when it is not
        // null and younger than TimeToCache. useCache false always refetches.
        if (useCache &&
        DateTime.Now.Subtract(_allDataTimeStamp) < TimeToCache &&
        (AllDataBlob is not null))
        {
            return AllDataBlob;
        }

        // Refetches are serialised by _allDataSemaphore, which is released when the using block
        // ends.
        using (await _allDataSemaphore.EnterAsync().ConfigureAwait(false))
        {
            try
            {
                // The whole parameter range from VOL_MASTER to VER_NUMBER is read in one call;
                // every cached getter indexes into this dictionary.
                AllDataBlob = await this.GetPropertiesRangeAsync(AccParameter.VOL_MASTER, AccParameter.VER_NUMBER).ConfigureAwait(false);
                OnCacheRetrieved();
                _allDataTimeStamp = DateTime.Now;
            }
            catch
            {
                // A failed read gets exactly one more attempt; if that also throws, the exception
                // leaves the method with the old dictionary and timestamp untouched.
                AllDataBlob = await this.GetPropertiesRangeAsync(AccParameter.VOL_MASTER, AccParameter.VER_NUMBER).ConfigureAwait(false);
                OnCacheRetrieved();
                _allDataTimeStamp = DateTime.Now;
            }
        }

        return AllDataBlob;
    }

    #endregion Protected Data Block

    #region Device

    /// <summary>
    /// Awaits the operation and discards any exception it throws; used for best-effort reset steps.
    /// </summary>
    protected static async Task IgnoreErrors(Func<Task> operation)
    {
        try
        {
            await operation();
        }
        catch { }
    }

    /// <summary>
    /// Reset the device to factory defaults
    /// </summary>
    /// <returns></returns>
    public override async Task ResetToFactoryDefaultsAsync()
    {
        // Soft path: clears name and location by writing empty strings, which become all NUL
        // padding, each followed by a two-second pause, with failures ignored.
        if (SoftReset)
        {
            await IgnoreErrors(() => SetNameAsync("")).ConfigureAwait(false);
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
            await IgnoreErrors(() => SetLocationAsync("")).ConfigureAwait(false);
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(2)).ConfigureAwait(false);
        }
        else
        {
            // Hard path: the subclass supplies the speaker file for the factory reset message,
            // which is sent without reading a reply, then five seconds pass before the subclass's
            // patch parameters are written.
            var speakerFile = GetSpeakerFile();


            var factoryResetMessage = new AL003MFactoryResetMessage(speakerFile);

            await factoryResetMessage.SendAndForgetConmonMessageAsync(
                DanteServicePath,
                DanteName ?? throw new InvalidOperationException("Must provide dante name"),
                Vendor,
                CommunicationLocker).ConfigureAwait(false);


            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);

            var patchBytes = GetPatchBytes();

            // An empty patch dictionary skips both the write and its five-second pause.
            if (patchBytes.Any())
            {
                var setPropertiesMessage = new AL003MSetUserParameterMessage(patchBytes);
                await setPropertiesMessage.SendConmonMessageAsync(
                    DanteServicePath,
                    DanteName ?? throw new InvalidOperationException("Must provide dante name"),
                    Vendor,
                    CommunicationLocker).ConfigureAwait(false);

                await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            }
        }

        // Both paths then turn DHCP on, wait five seconds and send the firmware reset; failures
        // here are swallowed, and DhcpEnabled is set locally only when the DHCP call succeeds.
        try
        {
            await SetDhcpEnabledAsync(true).ConfigureAwait(false);
            DhcpEnabled = true;

            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);
            await SendFirmwareResetAsync().ConfigureAwait(false);
        }
        catch { }

        ClearCache();
    }

    /// <summary>
    /// Subclasses supply the payload of the hard factory reset message.
    /// </summary>
    protected abstract byte[] GetSpeakerFile();

    /// <summary>
    /// Subclasses supply parameters written after the hard factory reset; an empty dictionary means
    /// none.
    /// </summary>
    protected abstract Dictionary<AccParameter, byte> GetPatchBytes();

    /// <summary>
    /// Falls back to the class name when Name is null, empty or whitespace.
    /// </summary>
    public override string ToString() => string.IsNullOrWhiteSpace(Name) ? nameof(ObsaniaAmp) : $"ObsaniaAmp {Name}";

    #endregion Device

    #region IConfigurableHostname

    public Task<string> GetHostnameAsync()
    {
        return Task.FromResult(Hostname);
    }

    /// <summary>
    /// The rename is posted as JSON to devices/{current name}/rename under the service path, so the
    /// URL is built before Hostname changes; the local name, and DanteName with it, is updated only
    /// if the post does not throw.
    /// </summary>
    public async Task SetHostnameAsync(string hostname)
    {
        await Url.Combine(DanteServicePath, "devices", DanteName, "rename").PostJsonAsync(hostname).ConfigureAwait(false);
        Hostname = hostname;
        ClearCache();
    }

    #endregion IConfigurableHostname

    #region IGenericDevice

    /// <summary>
    /// Expiring instead of discarding means the next cached read refetches, while AllDataBlob keeps
    /// its old contents until then.
    /// </summary>
    internal void ClearCache()
    {
        _allDataTimeStamp = DateTime.MinValue;
    }

    #endregion IGenericDevice

    #region IMaskingEQ

    public virtual async Task<bool> GetMaskingEnabledAsync()
    {
        var payload = await GetAllDataAsync(useCache: true).ConfigureAwait(false);
        // Any nonzero stored byte means enabled.
        return MaskingEnabled = payload[AccParameter.SWITCH_MASKING_EQ] != 0;
    }

    public virtual async Task SetMaskingEnabledAsync(bool enabled)
    {
        var test = new AL003MSwitchMaskingEQMessage(enabled);

        await test.SendConmonMessageAsync(
                   DanteServicePath,
                   DanteName ?? throw new InvalidOperationException("Must provide dante name"),
                   Vendor,
                   CommunicationLocker);

        // Updated only after the send completes, then the cache is expired.
        MaskingEnabled = enabled;
        ClearCache();
    }

    #endregion IMaskingEQ

    #region IPoEEnabled Availability

    /// <summary>
    /// Explicit interface members, reachable only through an IPoEEnabled reference; both answer
    /// from availablePoETypes.
    /// </summary>
    Task<IEnumerable<PoEType>> IPoEEnabled.GetAvailablePoETypesAsync()
    {
        return Task.FromResult(availablePoETypes.AsEnumerable());
    }

    Task<bool> IPoEEnabled.IsPoETypeAvailableAsync(PoEType poeType)
    {
        return Task.FromResult(availablePoETypes.Contains(poeType));
    }

    #endregion IPoEEnabled Availability

    #region IAuthorizable

    /// <summary>
    /// Once IsAuthorized is true the stored credentials are not rechecked until LogOutAsync clears
    /// it.
    /// </summary>
    public virtual async Task<bool> LogInAsync()
    {
        if (!IsAuthorized)
        {
            var payload = await GetAllDataAsync(useCache: true).ConfigureAwait(false);

            // The stored username occupies sixteen parameters, one ASCII byte each; NUL bytes are
            // removed wherever they appear before comparing.
            var userNameBytes = new byte[]
            {
                payload[AccParameter.USERNAME_1],
                payload[AccParameter.USERNAME_2],
                payload[AccParameter.USERNAME_3],
                payload[AccParameter.USERNAME_4],
                payload[AccParameter.USERNAME_5],
                payload[AccParameter.USERNAME_6],
                payload[AccParameter.USERNAME_7],
                payload[AccParameter.USERNAME_8],
                payload[AccParameter.USERNAME_9],
                payload[AccParameter.USERNAME_10],
                payload[AccParameter.USERNAME_11],
                payload[AccParameter.USERNAME_12],
                payload[AccParameter.USERNAME_13],
                payload[AccParameter.USERNAME_14],
                payload[AccParameter.USERNAME_15],
                payload[AccParameter.USERNAME_16]
            };

            var userName = System.Text.Encoding.ASCII.GetString(userNameBytes).Replace("\0", string.Empty);

            // The raw stored password bytes are kept for the byte comparison below; a text form is
            // derived only for the default check.
            var passwordBytes = new byte[]
            {
                payload[AccParameter.PASSWORD_1],
                payload[AccParameter.PASSWORD_2],
                payload[AccParameter.PASSWORD_3],
                payload[AccParameter.PASSWORD_4],
                payload[AccParameter.PASSWORD_5],
                payload[AccParameter.PASSWORD_6],
                payload[AccParameter.PASSWORD_7],
                payload[AccParameter.PASSWORD_8],
                payload[AccParameter.PASSWORD_9],
                payload[AccParameter.PASSWORD_10],
                payload[AccParameter.PASSWORD_11],
                payload[AccParameter.PASSWORD_12],
                payload[AccParameter.PASSWORD_13],
                payload[AccParameter.PASSWORD_14],
                payload[AccParameter.PASSWORD_15],
                payload[AccParameter.PASSWORD_16]
            };

            var passwordMatched = false;
            var passwordString = System.Text.Encoding.ASCII.GetString(passwordBytes).Replace("\0", string.Empty);
            // When the device holds an empty or "admin" password and the local Password is empty
            // or "admin", the login matches and Password is set to "admin".
            if (passwordString is "" or "admin" && (Password is "" or "admin"))
            {
                passwordMatched = true;
                Password = "admin";
            }

            if (!passwordMatched)
            {
                // Otherwise the local Password goes through the same encoding the set-password
                // message uses, and the result must equal the sixteen stored bytes exactly.
                var hashedBytes = AL003MSetPasswordMessage.GeneratePasswordBytes(Password);

                passwordMatched = hashedBytes.SequenceEqual(passwordBytes);
            }

            // The username must match exactly, case included, in addition to the password.
            IsAuthorized = Username == userName && passwordMatched;

            return IsAuthorized;
        }
        else
        {
            return IsAuthorized;
        }
    }

    /// <summary>
    /// The username is sent before the password; local credentials change only after both sends
    /// complete, and IsAuthorized is left as it was.
    /// </summary>
    public virtual async Task SetUserNameAndPasswordAsync(string userName, string password)
    {
        var userNameMessage = new AL003MSetUsernameMessage(userName);
        await userNameMessage.SendConmonMessageAsync(
            DanteServicePath,
            DanteName ?? throw new InvalidOperationException("Must provide dante name"),
            Vendor,
            CommunicationLocker);

        var passwordMessage = new AL003MSetPasswordMessage(password);
        await passwordMessage.SendConmonMessageAsync(
            DanteServicePath,
            DanteName,
            Vendor,
            CommunicationLocker);

        Username = userName;
        Password = password;
    }

    /// <summary>
    /// Only clears the local flag; nothing is sent to the device.
    /// </summary>
    public Task LogOutAsync()
    {
        IsAuthorized = false;
        return Task.CompletedTask;
    }

    #endregion IAuthorizable

    #region Authorization

    public string Username { get; set; }
    public string Password { get; set; }
    public bool IsAuthorized { get; protected set; }

    #endregion Authorization

    /// <summary>
    /// Minimum device version for the gated getters and for SetLocateTimeoutAsync.
    /// </summary>
    protected static readonly DeviceVersion RequiredVersion = DeviceVersion.Parse("21.12.20.2");
}
