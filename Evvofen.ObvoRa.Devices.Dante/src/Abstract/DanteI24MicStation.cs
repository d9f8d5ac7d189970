/*
 * Models an I24 mic station that carries one or more Dante chips, each represented by a
 * GenericDanteDevice kept in one subunit list that both subunit interfaces expose. The constructor
 * creates one module per chip. Initialization asks the subclass to fetch the modules' MAC
 * addresses and counts as done once each module has one. ResetAsync resets the modules before the
 * station itself, and two extra queries read kernel version and uptime through the object set's
 * device manager and cache them.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.ObvoRa.Devices.Dante.Generic;
using Evvofen.ObvoRa.Logging;

namespace Evvofen.ObvoRa.Devices.Dante.Abstract;

public abstract class DanteI24MicStation<TObjectSet> : I24MicStation<TObjectSet>, IContainsSubunits<IDanteModule>, IContainsSubunits, IRequiresInitialization where TObjectSet : II24ObjectSet<DigitalMicStationManager>, new()
{
    protected DanteI24MicStation(string danteServicePath, int numDanteChips)
    {
        DanteServicePath = danteServicePath;
        for (var i = 0; i < numDanteChips; i++)
            _danteModules.Add(new GenericDanteDevice(danteServicePath));
    }

    private string DanteServicePath { get; }

    /// <summary>
    /// Reading this property adds one module when the list is empty, so callers see at least one
    /// module even if the constructor was given zero chips. Only GenericDanteDevice entries are
    /// returned, so other subunits added through the shared list are skipped.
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

    private readonly List<ISubunit> _danteModules = [];

    IList<ISubunit> IContainsSubunits.SubUnits => _danteModules;

    IEnumerable<IDanteModule> IContainsSubunits<IDanteModule>.SubUnits => DanteModules;

    #region IRequiresInit

    bool IRequiresInitialization.IsInitialized => DanteModules.All(x => x.Mac != null); //all Dante chips have been initialized

    protected abstract Task GetDanteMacsAsync();

    /// <summary>
    /// Exceptions from the subclass fetch are swallowed. The result is whatever IsInitialized
    /// reports afterwards, so a failed or partial fetch returns false instead of throwing.
    /// </summary>
    async Task<bool> IRequiresInitialization.InitializeAsync()
    {
        try
        {
            if (!((IRequiresInitialization)this).IsInitialized)
                await GetDanteMacsAsync().ConfigureAwait(false);
        }
        catch
        {
        }

        return ((IRequiresInitialization)this).IsInitialized;
    }

    #endregion

    /// <summary>
    /// A failing module reset is logged and the loop moves on, so the base reset still runs after
    /// every module has been tried.
    /// </summary>
    public override async Task ResetAsync()
    {
        foreach (var module in DanteModules)
        {
            try
            {
                await module.ResetAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        await base.ResetAsync().ConfigureAwait(false);
    }

    #region The Extra Stuff

    public string? KernelVersion { get; private set; }

    public async Task<string?> GetKernelVersionAsync()
    {
        var resp = await ObjectSet.DeviceManager.KernelVersion.GetAsync();
        return KernelVersion = (string)resp;
    }

    public TimeSpan? Uptime { get; private set; }

    /// <summary>
    /// The seconds count becomes a TimeSpan, for example 90 becomes one minute thirty seconds, and
    /// is cached in Uptime.
    /// </summary>
    public async Task<TimeSpan?> GetUptimeAsync()
    {
        var resp = await ObjectSet.DeviceManager.UptimeSeconds.GetAsync();
        return Uptime = TimeSpan.FromSeconds(resp.Value);
    }

    #endregion
}
