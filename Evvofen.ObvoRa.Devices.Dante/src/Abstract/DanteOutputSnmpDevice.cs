/*
 * Base for an SNMP device that holds Dante chips and a set of audio output channels, and also acts
 * as a frame with group and frame numbers. Dante modules live in one protected list that the
 * subunit interfaces share. Subclasses supply the channels, the system type, group and frame
 * number access, and the MAC fetch used by InitializeAsync, which reports ready once each module
 * has a MAC.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.Channels.Outputs;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.TitanFrame;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices.Dante.Abstract;

/// <summary>
/// This is a <see cref="SnmpDevice{TMib}"/> with a Dante chips inside.
/// </summary>
/// <typeparam name="TMib"></typeparam>
/// <typeparam name="TChannelObject"></typeparam>
public abstract class DanteOutputSnmpDevice<TMib, TChannelObject> : SnmpDevice<TMib>, IHasAudioOutputs<TChannelObject>, IFrame, IContainsSubunits<IDanteModule>, IContainsSubunits, IRequiresInitialization
    where TMib : SnmpMib, new() where TChannelObject : IAudioOutputChannel
{
    protected DanteOutputSnmpDevice(string danteServicePath, int numDanteChips)
    {
        DanteServicePath = danteServicePath;
        for (var i = 0; i < numDanteChips; i++)
            _danteModules.Add(new GenericDanteDevice(danteServicePath));
    }

    protected string DanteServicePath { get; }

    protected readonly List<ISubunit> _danteModules = [];

    /// <summary>
    /// Adds a module on first read when the list is empty, so at least one module is returned.
    /// Entries other than GenericDanteDevice are filtered out.
    /// </summary>
    public IEnumerable<GenericDanteDevice> DanteModules
    {
        get
        {
            if (_danteModules.Count == 0)
                _danteModules.Add(new GenericDanteDevice(DanteServicePath));
            return _danteModules.OfType<GenericDanteDevice>();
        }
    }

    IList<ISubunit> IContainsSubunits.SubUnits => _danteModules;
    IEnumerable<IDanteModule> IContainsSubunits<IDanteModule>.SubUnits => DanteModules;

    public abstract Task<byte> GetGroupNumberAsync();

    /// <summary>
    /// Plain stored values; nothing in this class links them to the abstract get and set methods.
    /// </summary>
    public virtual byte GroupNumber { get; set; }

    public abstract Task SetGroupNumberAsync(byte groupNumber);

    public abstract Task<ushort> GetFrameNumberAsync();
    
    public virtual ushort FrameNumber
    {
        get;
        set;
    }

    public abstract Task SetFrameNumberAsync(ushort frameNumber);

    public abstract SystemTypes SystemTypeID { get; }

    /// <summary>
    /// Channel numbers are one-based: 1 maps to ElementAt(0), and 0 or a number past the end throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public TChannelObject this[int channelNumber] => Channels.ElementAt(channelNumber - 1);

    public abstract IEnumerable<TChannelObject> Channels { get; }

    #region IRequiresInit

    public bool IsInitialized => DanteModules.All(x => x.Mac != null); //all Dante chips have been initialized

    protected abstract Task GetDanteMacsAsync();

    /// <summary>
    /// Fetch errors are swallowed and the outcome is read back from IsInitialized.
    /// </summary>
    public async Task<bool> InitializeAsync()
    {
        try
        {
            if (!IsInitialized)
                await GetDanteMacsAsync().ConfigureAwait(false);
        }
        catch
        {
        }

        return IsInitialized;
    }

    #endregion
}
