/*
 * Wraps one network device for the UI, exposing each readable or writable device setting as a
 * property view model that pulls its value asynchronously, formats it for display and, for some,
 * pushes edits back. The constructor uses reflection on the concrete device type to decide which
 * settings are editable, seeds values from the device's cached properties, and builds subunit view
 * models once according to the kind of container the device is. RefreshAllPropertiesCommand pulls
 * every property in a fixed order while holding a static semaphore shared by all instances, which
 * limits how many devices refresh at the same time. Status drives refreshes: entering Connecting
 * starts one, and a refresh that ends while still Connecting schedules another after a delay.
 * Locate commands switch the device's identify mode on and off and track it through LocateActive.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evvofen.Atmosphere.Devices.Accessories;
using Evvofen.Discover.ViewModels.Subunits;
using DynamicData;
using DynamicData.Binding;
using Evvofen.Discover.Helpers;
using Evvofen.ObvoRa.Devices;
using Evvofen.ObvoRa.Devices.Dante;
using Evvofen.ObvoRa.Devices.Events;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace Evvofen.Discover.ViewModels
{
  public class DeviceViewModel
    : ReactiveObject, IIdentifiable<string>, ILocatableViewModel, System.ComponentModel.IEditableObject
  {
    /// <summary>
    /// Uses the configured batch size when it is positive and falls back to 200 otherwise, so a
    /// setting of 0 or -5 gives 200. This field must stay above PollLocker because static
    /// initializers run in textual order; if it came after, CreateDeviceSemaphore would read 0 and
    /// create a semaphore that never admits anyone.
    /// </summary>
    private static readonly int BatchSize = (Properties.Settings.Default.IPXConnectionBatchSize > 0) ? Properties.Settings.Default.IPXConnectionBatchSize : 200;
    /// <summary>
    /// One semaphore for every DeviceViewModel, so at most BatchSize refreshes run concurrently
    /// across all devices.
    /// </summary>
    private static readonly System.Threading.SemaphoreSlim PollLocker = CreateDeviceSemaphore();

    private readonly ObservableAsPropertyHelper<bool> _canLocateHelper;
    private readonly ObservableAsPropertyHelper<string> _displayStringHelper;
    private readonly ObservableAsPropertyHelper<string> _group;
    private readonly ObservableAsPropertyHelper<bool> _hasAtmosphereAccessoriesHelper;
    private readonly ObservableAsPropertyHelper<bool> _hasDanteModulesHelper;
    private readonly ObservableAsPropertyHelper<bool> _hasCobranetModulesHelper;
    private readonly ObservableAsPropertyHelper<bool> _hasSubunitsHelper;
    private readonly ObservableAsPropertyHelper<int> _index;
    private readonly ObservableAsPropertyHelper<string> _ipString;
    private readonly ObservableAsPropertyHelper<bool> _isRefreshing;
    private readonly ObservableAsPropertyHelper<string> _sortableIp;
    private readonly ObservableAsPropertyHelper<string> _sortableNetmask;
    private readonly ObservableAsPropertyHelper<string> _type;
    private readonly ObservableAsPropertyHelper<string> _statusStringHelper;

    /// <summary>
    /// Placeholder text that formatters return when a value does not apply to this device or cannot
    /// be set.
    /// </summary>
    private const string NotAvailable = "---";
    #region Backing Fields
    /// <summary>
    /// Local timestamp of the last completed refresh, combined with the device's own timestamp in
    /// LastResponse.
    /// </summary>
    private Nullable<DateTime> _lastResponse;
    #endregion


    public DeviceViewModel(IDevice realDevice)
    {
      RealDevice = realDevice;

      RealDevice.CameOnline += RealDevice_CameOnline;
      RealDevice.RebootRequired += RealDevice_RebootRequired;

      var subunits = new ObservableCollection<SubunitViewModel>();
      // The read-only list mirrors the local collection, which is filled only by the switch
      // further down in this constructor.
      Subunits = subunits.ToObservableChangeSet().AsObservableList();

      _sortableIp = this.WhenAnyValue(x => x.IP)
        .Select(ip => SortHelper.GetSortableIpAddress(ip?.ToString()))
        .ToProperty(this, x => x.SortableIp);
      _sortableNetmask = this.WhenAnyValue(x => x.Netmask)
        .Select(netmask => SortHelper.GetSortableIpAddress(netmask?.ToString()))
        .ToProperty(this, x => x.SortableNetmask);

      _ipString = this.WhenAnyValue(x => x.IP).Select(x => x?.ToString())
        .ToProperty(this, x => x.IPString);

      var getType = RealDevice.GetType();

      var ipProperty = getType.GetProperty("IP");
      var ipAttributes = ipProperty?.GetCustomAttributes(typeof(ReadOnlyAttribute), false) as ReadOnlyAttribute[];
      // A ReadOnlyAttribute with IsReadOnly true makes the property non-editable; if the device
      // type has no such property at all, the chain yields null and the value counts as settable.
      // The same pattern repeats for the properties below.
      CanSetIP = ipAttributes?.FirstOrDefault(a => a.IsReadOnly) == null;

      var netmaskProperty = getType.GetProperty("SubnetMask");
      var netmaskAttributes = netmaskProperty?.GetCustomAttributes(
        typeof(ReadOnlyAttribute), false) as ReadOnlyAttribute[];
      CanSetNetmask = netmaskAttributes?.FirstOrDefault(a => a.IsReadOnly) == null;

      var descriptionProperty = getType.GetProperty("Name");
      var descriptionAttributes =
        descriptionProperty?.GetCustomAttributes(typeof(ReadOnlyAttribute), false) as ReadOnlyAttribute[];
      CanSetDescription = descriptionAttributes?.FirstOrDefault(a => a.IsReadOnly) == null;

      var locationProperty = getType.GetProperty("Location");
      var locationAttributes =
        locationProperty?.GetCustomAttributes(typeof(ReadOnlyAttribute), false) as
          ReadOnlyAttribute[];
      CanSetLocation = locationAttributes?.FirstOrDefault(a => a.IsReadOnly) == null;

      var micNumberProperty = getType.GetProperty("MicNumber");
      var micNumberAttributes = micNumberProperty?.GetCustomAttributes(
        typeof(ReadOnlyAttribute), false) as ReadOnlyAttribute[];
      CanSetMicNumber = micNumberAttributes?.FirstOrDefault(a => a.IsReadOnly) == null;

      var groupNumberProperty = getType.GetProperty("GroupNumber");
      var groupNumberAttributes = groupNumberProperty?.GetCustomAttributes(
	      typeof(ReadOnlyAttribute), false) as ReadOnlyAttribute[];
      CanSetGroupNumber = groupNumberAttributes?.FirstOrDefault(a => a.IsReadOnly) == null;

      var hostnameProperty = getType.GetProperty(nameof(Hostname));
      var hostnameAttributes =
        hostnameProperty?.GetCustomAttributes(typeof(ReadOnlyAttribute), false) as
          ReadOnlyAttribute[];
      CanSetHostname = hostnameAttributes?.FirstOrDefault(a => a.IsReadOnly) == null;

      // If GetNameAsync returns a null task, it awaits a completed null result instead. Devices
      // whose name is read-only display the placeholder rather than the value.
      Description = new DevicePropertyViewModel<string>("Description", this,
        async () => await (RealDevice.GetNameAsync() ?? Task.FromResult<string>(null)).ConfigureAwait(false),
        x => CanSetDescription ? x : NotAvailable,
        d => RealDevice.SetNameAsync(d), true);
      KernelVersion = new DevicePropertyViewModel<string>("Kernel Version", this,
        async () =>
        {
          // Devices without kernel support yield null, and any exception while reading is also
          // turned into null, which the formatter shows as the placeholder.
          if (!(RealDevice is IKernelDevice kernelDev)) return null;
          try
          {
            return await kernelDev.GetKernelVersionAsync();
          }
          catch
          {
            return null;
          }
        }, x => x ?? NotAvailable, null, false);
      MicNumber = new DevicePropertyViewModel<int?>("Mic Number", this,
        async () =>
        {
          if (!(RealDevice is IMicStation micDev)) return null;
          var micNum = await micDev.GetMicNumberAsync();
          // Zero or negative numbers are treated as unset and displayed as the placeholder.
          return micNum > 0 ? micNum : (int?) null;
        }, x => x?.ToString() ?? NotAvailable,
        async m =>
        {
	        // The cast to ushort keeps only the low 16 bits in an unchecked context, so 65537
	        // would be written as 1.
	        if (RealDevice is IMicStation micDev && m != null)
		        await micDev.SetMicNumberAsync((ushort) m.Value).ConfigureAwait(false);
        }, true);
      SerialNumber = new DevicePropertyViewModel<string>("Serial Number", this,
        async () =>
        {
          if (!(RealDevice is ISerialNumberIdentifiable serial)) return null;
          try
          {
            return await serial.GetSerialNumberAsync();
          }
          catch
          {
            return null;
          }
        }, x => x, null, false);
      GroupNumber = new DevicePropertyViewModel<int?>("Group Number", this,
        async () =>
        {
          if (!(RealDevice is IMicStation micDev)) return null;
          var groupNum = await micDev.GetGroupNumberAsync();
          return groupNum > 0 ? groupNum : (int?)null;
        }, x => x?.ToString() ?? NotAvailable,
        async m =>
        {
	        // The cast to byte keeps only the low 8 bits in an unchecked context, so 257 would be
	        // written as 1.
	        if (RealDevice is IMicStation micDev && m != null)
		        await micDev.SetGroupNumberAsync((byte) m.Value).ConfigureAwait(false);
        }, true);
      Model = new DevicePropertyViewModel<string>("Model", this,
        async () =>
        {
          if (RealDevice is IModelDistinguishable dev) return await dev.GetModelAsync();
          return null;
        }, x => RealDevice is IModelDistinguishable ? x : NotAvailable, null, false);
      Hostname = new DevicePropertyViewModel<string>(nameof(Hostname), this,
        async () =>
        {
          if (RealDevice is IHostAddressable host)
            return await host.GetHostnameAsync();
          return null;
        }, x => CanSetHostname ? x : NotAvailable,
        async h =>
        {
          if (h == null) return;
          if (RealDevice is IHostAddressable host)
            await host.SetHostnameAsync(h).ConfigureAwait(false);
        }, true);
      Uptime = new DevicePropertyViewModel<TimeSpan?>(nameof(Uptime), this,
        async () =>
        {
          if (RealDevice is IUptimeTrackable uptime)
            return await uptime.GetUptimeAsync();
          return null;
        }, ToPrettyFormat, null, false);
      Locate = new DevicePropertyViewModel<bool?>(nameof(Locate), this,
        async () =>
        {
          if (RealDevice is ILocatable locate) return await locate.GetLocateEnabledAsync();
          return null;
        }, _ => Locate?.ToString(),
        async l =>
        {
	        if (RealDevice is ILocatable locate && l != null)
		        await locate.SetLocateEnabledAsync(l.Value);
        }, false);
      // Starts with the device's cached subnet mask, so a value shows before the first pull
      // completes.
      Netmask = new DevicePropertyViewModel<IPAddress>("Netmask", this, async () => await RealDevice.GetSubnetMaskAsync(),
        x => x?.ToString(), null, false) {Value = RealDevice.SubnetMask};

      Version = new DevicePropertyViewModel<string>(nameof(Version), this,
        async () =>
        {
          var version = (await RealDevice.GetVersionAsync().ConfigureAwait(false))?.ToString();
          if (RealDevice is IBuildTrackableDevice buildDev)
          {
            var build = await buildDev.GetBuildNumberAsync();
            // Appends the build to the version, e.g. version 1.2.3 with build 45 becomes
            // "1.2.3b45"; a null build leaves the version unchanged.
            if (build != null) version = $"{version}b{build}";
          }

          return version;
        }, x => x, null, false);
      Location = new DevicePropertyViewModel<string>(nameof(Location), this,
        async () => await RealDevice.GetLocationAsync(), x => CanSetLocation ? x : NotAvailable,
        l => RealDevice.SetLocationAsync(l), true);
      // Virtual devices always display the placeholder; other devices show the MAC reduced to
      // uppercase hex digits.
      Mac = new DevicePropertyViewModel<string>(nameof(RealDevice.Mac), this,
        async () => await RealDevice.GetMacAsync(), x => RealDevice is IVirtualDevice ? NotAvailable : ScrubMac(x), null, false) {Value = ScrubMac(RealDevice.Mac)};

      // RealDevice is get-only, so this runs once with the current device and copies its cached
      // values in. Location and Version are filled only while still null, and Uptime keeps its
      // previous value when the device supplies none.
      this.WhenAnyValue(x => x.RealDevice).Subscribe(x =>
      {
	      Mac.Value = ScrubMac(x?.Mac);
	      IP = x?.IP;
	      Description.Value = x?.Name ?? x?.Description;
        if (Location.Value == null && x?.Location is string cts)
          Location.Value = cts;
        Uptime.Value = (x as IUptimeTrackable)?.Uptime ?? Uptime.Value;
        if (Version.Value == null && x?.Version?.ToString() is string ctv)
          Version.Value = ctv;
      });
      RefreshAllPropertiesCommand = ReactiveCommand.CreateFromTask<bool?, bool>(async reportErrors =>
      {
        // Waits for a slot in the shared semaphore; the finally block always releases it,
        // including when a pull throws.
        await PollLocker.WaitAsync().ConfigureAwait(false);
        try
        {
          // The pulls run one after another and && short-circuits, so the first pull that returns
          // false skips all remaining ones and the result is false.
          var success = await Model.PullCommand.Execute(reportErrors)
                        && await Hostname.PullCommand.Execute(reportErrors)
                        && await Version.PullCommand.Execute(reportErrors)
                        && await Netmask.PullCommand.Execute(reportErrors)
                        && await Mac.PullCommand.Execute(reportErrors)
                        && await SerialNumber.PullCommand.Execute(reportErrors)
                        && await Description.PullCommand.Execute(reportErrors)
                        && await Location.PullCommand.Execute(reportErrors)
                        && await KernelVersion.PullCommand.Execute(reportErrors)
                        && await GroupNumber.PullCommand.Execute(reportErrors)
                        && await MicNumber.PullCommand.Execute(reportErrors)
                        && await Uptime.PullCommand.Execute(reportErrors);

          // The timestamp is recorded even when a pull failed, but only a full success sets Status
          // to Connected; an exception skips both and returns false.
          LastResponse = DateTime.Now;
          if (success) Status = DeviceConnectionState.Connected;
          return success;
        }
        catch
        {
          return false;
        }
        finally
        {
          PollLocker.Release();
        }
      });
      _isRefreshing = RefreshAllPropertiesCommand.IsExecuting.ToProperty(this, x => x.IsRefreshing);

      _group = this.WhenAnyValue(x => x.RealDevice)
        .Select(x => x is IContainsSubunits<IDevice> ? $"{x.Mac} {x.GetType().Name}" : x is ISubunit s && s.Owner != null ? $"{s.Owner.Mac} {s.Owner.GetType().Name}" : "Standalone Devices")
        .ToProperty(this, x => x.Group);
      _index = this.WhenAnyValue(x => x.RealDevice)
        .Select(x => x is ISubunit s ? s.Owner?.SubUnits.IndexOf(s) + 1 ?? 0 : 0)
        .ToProperty(this, x => x.Index);
      _type = this.WhenAnyValue(x => x.RealDevice)
        .Select(x => x?.GetType().Name ?? "unknown")
        .ToProperty(this, x => x.Type);

      subunits.Clear();
      // Only the first matching case runs. Atmosphere accessories with Node 0 or less are left
      // out, while Dante and Cobranet modules are all included.
      switch (RealDevice)
      {
        case IContainsSubunits<AtmosphereAccessory> acc:
          foreach (var a in acc.SubUnits.Where(n => n.Node > 0))
            subunits.Add(new AtmosphereAccessoryViewModel(this, a));
          break;
        case IContainsSubunits<IDanteModule> dante:
          foreach (var d in dante.SubUnits)
            subunits.Add(new DanteModuleViewModel(this, d));
          break;
        case IContainsSubunits<GenericCobranetDevice> cobranet:
          foreach (var c in cobranet.SubUnits)
            subunits.Add(new CobranetModuleViewModel(this, c));
          break;
      }

      _hasSubunitsHelper = Subunits.CountChanged
        .Select(s => s > 0)
        .ToProperty(this, x => x.HasSubunits);
      _hasAtmosphereAccessoriesHelper = Subunits.CountChanged
        .Select(_ => Subunits.Items.OfType<AtmosphereAccessoryViewModel>().Any())
        .ToProperty(this, x => x.HasAtmosphereAccessories);
      _hasDanteModulesHelper = Subunits.CountChanged
        .Select(_ => Subunits.Items.OfType<DanteModuleViewModel>().Any())
        .ToProperty(this, x => x.HasDanteModules);
      _hasCobranetModulesHelper = Subunits.CountChanged
        .Select(_ => Subunits.Items.OfType<CobranetModuleViewModel>().Any())
        .ToProperty(this, x => x.HasCobranetModules);


      DetailsExpanded = true;
      // Collapses the details once more than 8 subunits exist and never re-expands them here.
      Subunits.CountChanged.Subscribe(c =>
      {
        if (c > 8) DetailsExpanded = false;
      });

      _canLocateHelper = this.WhenAnyValue(x => x.RealDevice).Select(d => d is ILocatable)
        .ToProperty(this, x => x.CanLocate);
      ToggleLocateCommand = ReactiveCommand.CreateFromTask(async () =>
      {
        // Chooses the action from LocateActive, not from the device's current locate state.
        if (LocateActive) await StopLocateAsync();
        else await LocateAsync();
      }, this.WhenAnyValue(x => x.RealDevice).Select(d => d is ILocatable));
      LocateCommand = ReactiveCommand.CreateFromTask(LocateAsync,
        this.WhenAnyValue(x => x.RealDevice).Select(d => d is ILocatable));
      StopLocateCommand = ReactiveCommand.CreateFromTask(StopLocateAsync,
        this.WhenAnyValue(x => x.RealDevice).Select(d => d is ILocatable));

      _displayStringHelper = this.WhenAnyValue(
          x => x.Type,
          x => x.Description.Value,
          x => x.Mac.Value,
          x => x.IP,
          (type, description, mac, ip) =>
          {
            if (!string.IsNullOrWhiteSpace(description)) return $"{type}: {description}";
            return ip != null ? $"{type} at {ip} {mac}" : "Unknown " + type;
          }).ToProperty(this, x => x.DisplayString);
      
      _statusStringHelper = this.WhenAnyValue(x => x.Status).Select(x => x.ToString())
        .ToProperty(this, x => x.StatusString);

      // Refresh again if we've been hung in the "connecting" status for a while.
      RefreshAllPropertiesCommand.IsExecuting.Skip(1).Subscribe(async (x) =>
      {
        // Skip(1) ignores the initial false that IsExecuting reports on subscription. Because each
        // retry ends by coming back here, retries repeat every 60 seconds until a refresh succeeds
        // and sets Connected.
        if (!x && Status == DeviceConnectionState.Connecting)
        {
          await Task.Delay(TimeSpan.FromSeconds(60));
          RefreshAllPropertiesCommand.Execute().Subscribe();
        }
      });

      // If we go to "connecting" status, refresh all.
      this.WhenAnyValue(x => x.Status).Subscribe(s =>
      {
        // Setting Connecting starts a refresh immediately, and a successful refresh moves Status
        // to Connected.
        if (s == DeviceConnectionState.Connecting)
          RefreshAllPropertiesCommand.Execute().Subscribe();
      });
    }

    /// <summary>
    /// Uppercases the text and keeps only hex digits, so "aa:bb-cc" becomes "AABBCC"; null stays
    /// null.
    /// </summary>
    public static string ScrubMac(string mac)
    {
	    if (mac is null) return null;
	    return new string(mac.ToUpper().ToCharArray()
		    .Where(c =>
			    "0123456789ABCDEF".Contains(c)).ToArray());
    }

		public bool CanLocate => _canLocateHelper.Value;

    public IObservableList<SubunitViewModel> Subunits { get; }
    public DevicePropertyViewModel<string> Description { get; }
    public DevicePropertyViewModel<string> KernelVersion { get; }
    public DevicePropertyViewModel<string> Location { get; }
    public DevicePropertyViewModel<string> Mac { get; }
    public DevicePropertyViewModel<string> Model { get; }
    public DevicePropertyViewModel<string> Hostname { get; }
    public DevicePropertyViewModel<TimeSpan?> Uptime { get; }
    public DevicePropertyViewModel<bool?> Locate { get; }
    public DevicePropertyViewModel<IPAddress> Netmask { get; }
    public DevicePropertyViewModel<string> Version { get; }
    public DevicePropertyViewModel<int?> MicNumber { get; }
    public DevicePropertyViewModel<string> SerialNumber { get; }
    public DevicePropertyViewModel<int?> GroupNumber { get; }
    public ReactiveCommand<bool?, bool> RefreshAllPropertiesCommand { get; }

    public string SortableIp => _sortableIp.Value;

    public string SortableNetmask => _sortableNetmask.Value;

    [Reactive] public bool RequiresReboot { get; set; }
    public IDevice RealDevice { get; }
    public string Group => _group.Value;
    public int Index => _index.Value;

    [Reactive] public bool IsSelected { get; set; }

    [Reactive] public IPAddress IP { get; set; }

    /// <summary>
    /// Unparsable or null text is ignored and IP keeps its previous value; a valid address updates
    /// IP, which in turn updates IPString, SortableIp and DisplayString.
    /// </summary>
    public string IPString
    {
      get => _ipString?.Value;
      set
      {
	      if (value != null && IPAddress.TryParse(value, out var ip))
		      IP = ip;
      }
    }

    public bool HasSubunits => _hasSubunitsHelper.Value;
    public bool HasAtmosphereAccessories => _hasAtmosphereAccessoriesHelper.Value;
    public bool HasDanteModules => _hasDanteModulesHelper.Value;
    public bool HasCobranetModules => _hasCobranetModulesHelper.Value;
    public string Type => _type.Value;

    public DateTime? LastResponse
    {
      // Returns the later of the locally recorded refresh time and the device's own last response,
      // or just the device's when nothing is recorded locally. The setter changes only the local
      // value.
      get => _lastResponse.HasValue ? RealDevice.LastResponse > _lastResponse.Value 
        ? RealDevice.LastResponse : _lastResponse.Value : RealDevice.LastResponse;
      set => this.RaiseAndSetIfChanged(ref _lastResponse, value);
    }

    public bool CanSetIP { get; }

    public bool CanSetNetmask { get; }

    public bool CanSetDescription { get; }

    public bool CanSetMicNumber { get; }
    public bool CanSetGroupNumber { get; }

    public bool CanSetLocation { get; }
    public bool CanSetHostname { get; }

    public bool IsRefreshing => _isRefreshing.Value;

    [Reactive] public bool DetailsExpanded { get; set; }

    public string DisplayString => _displayStringHelper.Value;

    /// <summary>
    /// Identity falls back from IP to MAC to description, so it can change as those values are
    /// filled in.
    /// </summary>
    public string Id => IP?.ToString() ?? Mac.Value ?? Description.Value;

    /// <summary>
    /// Does nothing for devices that cannot locate; LocateActive is cleared only after the device
    /// call finishes without throwing.
    /// </summary>
    public async Task StopLocateAsync()
    {
      if (!(RealDevice is ILocatable locate)) return;
      await locate.SetLocateEnabledAsync(false);
      LocateActive = false;
    }

    public async Task LocateAsync()
    {
      if (!(RealDevice is ILocatable locate)) return;
      try
      {
        // LocateActive is set before the device call so the toggle reflects the request at once.
        // Locate is enabled for 30 seconds.
        LocateActive = true;
        await locate.SetLocateEnabledAsync(true, TimeSpan.FromSeconds(30));
        // A background loop polls every 10 seconds until the device reports locate off, then
        // clears LocateActive on the main thread; the scheduler's cancellation token ends the
        // delay.
        RxApp.TaskpoolScheduler.ScheduleAsync(async (_, c) =>
        {
          while (await locate.GetLocateEnabledAsync())
            await Task.Delay(TimeSpan.FromSeconds(10), c);
          RxApp.MainThreadScheduler.Schedule(() => LocateActive = false);
        });
      }
      catch
      {
        // Any exception from enabling locate is reported as an error message rather than thrown to
        // the command.
        Messages.SendError("Error setting locate enabled", this);
      }
    }

    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> StopLocateCommand { get; }
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ToggleLocateCommand { get; }
    public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> LocateCommand { get; }
    [Reactive] public bool LocateActive { get; set; }

    [Reactive] public DeviceConnectionState Status { get; set; }

    public string StatusString => _statusStringHelper.Value;

    /// <summary>
    /// Reads BatchSize, which must already be initialized when PollLocker is created.
    /// </summary>
    public static SemaphoreSlim CreateDeviceSemaphore() => new SemaphoreSlim(BatchSize);


    /// <summary>
    /// A device coming back online clears the reboot flag set by RealDevice_RebootRequired.
    /// </summary>
    void RealDevice_CameOnline(object sender, CameOnlineEventArgs e)
    {
      RequiresReboot = false;
    }


    void RealDevice_RebootRequired(object sender, RebootRequiredEventArgs e)
    {
      RequiresReboot = true;
    }

    /// <summary>
    /// Whole days, hours and minutes are written with plural suffixes and a trailing space, and
    /// seconds are dropped: 1 day 2 hours 5 seconds gives "1 day 2 hours ". A nonzero span under
    /// one minute gives an empty string, while exactly zero gives "0 minutes".
    /// </summary>
    static string ToPrettyFormat(TimeSpan? span)
    {
      if (span == null) return null;
      var updTime = span.Value;
      if (updTime == TimeSpan.Zero)
        return "0 minutes";
      var sb = new StringBuilder();
      if (updTime.Days > 0)
        sb.AppendFormat("{0} day{1} ", updTime.Days, (updTime.Days > 1 ? "s" : string.Empty));
      if (updTime.Hours > 0)
        sb.AppendFormat("{0} hour{1} ", updTime.Hours, (updTime.Hours > 1 ? "s" : string.Empty));
      if (updTime.Minutes > 0)
        sb.AppendFormat("{0} minute{1} ", updTime.Minutes, (updTime.Minutes > 1 ? "s" : string.Empty));
      return sb.ToString();
    }

    public override string ToString() => RealDevice.ToString();

    /// <summary>
    /// The IEditableObject members only toggle this flag; no values are saved or restored on
    /// cancel.
    /// </summary>
    [Reactive] public bool IsEditing { get; set; }

    public void BeginEdit() => IsEditing = true;

    public void EndEdit() => IsEditing = false;

    public void CancelEdit() => IsEditing = false;
  }
}
