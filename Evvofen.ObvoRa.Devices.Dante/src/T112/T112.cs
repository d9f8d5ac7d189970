/*
 * Models an amplifier frame that carries one Dante module and is built either from a JSON response
 * or on demand. The module list seeds itself with one GenericDanteDevice on first read.
 * Initialization counts as done once every such module has a MAC. InitializeAsync fetches that MAC
 * over the frame's connection, and the first successful connection also creates the twelve
 * channels that the indexer searches. The module list and the _initialized flag are the state
 * these calls share.
 */
using System.Diagnostics.CodeAnalysis;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.ObvoRa.Devices.TitanOne;
using Evvofen.ObvoRa.Devices.TitanOne.Model;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Newtonsoft.Json.Linq;

namespace Evvofen.ObvoRa.Devices.Dante.T112;

public class T112 : TitanOneFrame, IContainsSubunits<IDanteModule>, IContainsSubunits
{
    /// <summary>
    /// Exposed as a writable IList through IContainsSubunits, so it may hold other ISubunit types;
    /// DanteModules keeps only GenericDanteDevice items via OfType.
    /// </summary>
    private readonly List<ISubunit> _danteModules = [];
    private bool _initialized;

    public T112(string danteServicePath)
    {
        DanteServicePath = danteServicePath;
    }

    public IEnumerable<GenericDanteDevice> DanteModules
    {
        get
        {
            // Any read, including IsInitialized, adds the single default module when the list is
            // empty, so the list is never left empty after access.
            if (_danteModules.Count == 0) _danteModules.Add(new GenericDanteDevice(DanteServicePath));
            return _danteModules.OfType<GenericDanteDevice>();
        }
    }

    /// <summary>
    /// All returns true for an empty sequence, so this is true when the list holds no
    /// GenericDanteDevice.
    /// </summary>
    public override bool IsInitialized => DanteModules.All(a => a.Mac is not null);
    public override SystemTypes SystemTypeID => SystemTypes.T112Amplifier;
    private string DanteServicePath { get; }
    IList<ISubunit> IContainsSubunits.SubUnits => _danteModules;
    IEnumerable<IDanteModule> IContainsSubunits<IDanteModule>.SubUnits => DanteModules;

    public new IEnumerable<TitanOneChannel>? Channels { get; private set; }

    /// <summary>
    /// Channels stays null until a connection has succeeded once; a number outside 1 to 12 yields
    /// null.
    /// </summary>
    public new TitanOneChannel? this[int channelNumber] =>
        Channels!.FirstOrDefault(c => c.ChannelNumber == channelNumber);

    public override async Task<bool> InitializeAsync()
    {
        try
        {
            // Failures while fetching the MAC are swallowed, and the result only reports whether
            // every module now has a MAC.
            if (!IsInitialized)
                await GetDanteMacAsync()
                    .ConfigureAwait(false);
        }
        catch
        {
            /* Don't care, might be a fake node with no mac available until its set by the user. */
        }

        return IsInitialized;
    }

    [SuppressMessage("ReSharper", "GenericEnumeratorNotDisposed")]
    public static T112 Parse(string danteServicePath, string response)
    {
        JObject j = JObject.Parse(response);
        T112 rv = new(danteServicePath);
        GenericDanteDevice? primary = rv.DanteModules.FirstOrDefault();
        // A MAC of "aa:bb:cc:dd:ee:ff" becomes "AABBCCDDEEFF"; a missing key leaves the value
        // null.
        if (primary is not null) primary.Mac = j["danteMac"]?.ToString().ToUpper().Replace(":", string.Empty);

        rv.Mac = j["mac"]?.ToString().ToUpper().Replace(":", string.Empty);
        rv.Name = j["name"]?.ToString();


        return rv;
    }

    private async Task GetDanteMacAsync()
    {
        // The modules are copied to a list before awaiting, so the loop below works on a fixed
        // set.
        var tmpList = DanteModules.ToList();
        TitanOneConnection? c = await GetConnectionAsync()
            .ConfigureAwait(false);

        Network? network = await c.GetAsync<Network>("/network")
            .ConfigureAwait(false);

        if (network is not null)
            foreach (GenericDanteDevice t in tmpList)
                t.Mac = network.DanteMac.ToUpper().Replace("-", string.Empty).Replace(":", string.Empty);
    }

    protected override async Task<TitanOneConnection?> GetConnectionAsync()
    {
        TitanOneConnection? connection = await base.GetConnectionAsync()
            .ConfigureAwait(false);
        if (connection is not null && !_initialized)
            try
            {
                // The flag is set before the awaits, so a call made while channels are still being
                // created skips creating them again.
                _initialized = true;

                Channels =
                [
                    await TitanOneChannel.CreateAsync(this, 1)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 2)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 3)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 4)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 5)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 6)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 7)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 8)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 9)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 10)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 11)
                        .ConfigureAwait(false),
                    await TitanOneChannel.CreateAsync(this, 12)
                        .ConfigureAwait(false)
                ];
            }
            catch (Exception e)
            {
                // Clearing the flag lets the next successful connection retry channel creation;
                // Channels keeps whatever value it had before.
                _initialized = false;
                Logger.Exception(e);
            }

        return connection;
    }
}
