namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
  using global::GalaSoft.MvvmLight.Command;
  using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
  using Evvofen.ObvoRa.ConfigurationObjects.Resources;
  using Evvofen.ObvoRa.Model.Devices;
  using Evvofen.GUI.Interfaces;
  using Evvofen.GUI.Tools;
  using Evvofen.GUI.Tools.DataAnnotations;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.DataAnnotations;
  using System.Linq;

  /// <summary>
  /// Defines the <see cref="TitanMonitorPoint" />.
  /// </summary>
  public class TitanMonitorPoint : EvvofenViewModelBase, ITitanMonitorPoint
  {
    #region Fields

    /// <summary>
    /// The _testZoneId.
    /// </summary>
    private int? testZoneId;

    /// <summary>
    /// The _type.
    /// </summary>
    private string pointType;

    /// <summary>
    /// The _description.
    /// </summary>
    private string description;

    /// <summary>
    /// The beforeEdit.
    /// </summary>
    private TitanMonitorPoint beforeEdit = null;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TitanMonitorPoint"/> class.
    /// </summary>
    /// <param name="owner">The <see cref="IMonitorTest"/> .</param>
    public TitanMonitorPoint(IMonitorTest owner)
    {
      // The owner is fixed at construction; zone lookups go through it, so a point built with a
      // null owner has no available zones and no test zone.
      this.Owner = owner;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the owned objects.
    /// </summary>
    protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
    {
      get
      {
        yield break;
      }
    }

    /// <summary>
    /// Gets the Display String.
    /// </summary>
    public override string DisplayString
    {
      // With a blank or whitespace description only the Id is shown, e.g. "7"; otherwise "7:
      // Lobby".
      get => !string.IsNullOrWhiteSpace(this.Description) ? string.Format("{0}: {1}", this.Id, this.Description) : string.Format("{0}", this.Id);
    }

    /// <summary>
    /// Gets or sets the Id.
    /// </summary>
    [Display(ResourceType = typeof(ApplicationStrings), Name = "ID")]
    public int Id { get; set; }

    /// <summary>
    /// Gets the Owner.
    /// </summary>
    [Hidden]
    public IMonitorTest Owner { get; }

    /// <summary>
    /// Gets the AvailableZones.
    /// </summary>
    [Hidden]
    public IList<IZone> AvailableZones
    {
      // Either link in the owner chain may be null, and then the list is null rather than empty.
      get => this.Owner?.Owner?.Zones;
    }

    /// <summary>
    /// Gets or sets the TestZone.
    /// </summary>
    public IAudioZone TestZone
    {
      // Only audio zones qualify, so an id that matches a non-audio zone, or that matches no zone,
      // reads back as null even though TestZoneId keeps the id.
      get => this.AvailableZones?.OfType<IAudioZone>().FirstOrDefault(z => z.ID == this.TestZoneId);

      // Only the id is stored, so the zone object itself is never held; a null zone clears the id.
      set => this.TestZoneId = value == null ? null : (int?)value.ID;
    }

    /// <summary>
    /// Gets or sets the TestZoneId.
    /// </summary>
    [Hidden]
    public int? TestZoneId
    {
      get => this.testZoneId;

      set
      {
        if (this.testZoneId != value)
        {
          this.testZoneId = value;
          // TestZone is computed from the id, so bindings to it need their own notification
          // whenever the id changes.
          this.RaisePropertyChanged(() => this.TestZone);
          this.RaisePropertyChanged(() => this.TestZoneId);
        }
      }
    }

    /// <summary>
    /// Gets or sets the Type.
    /// </summary>
    [Display(ResourceType = typeof(ApplicationStrings), Name = "PointType")]
    public string PointType
    {
      get => this.pointType;

      set
      {
        if (this.pointType != value)
        {
          this.pointType = value;
          this.RaisePropertyChanged(() => this.PointType);
        }
      }
    }

    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    [Display(ResourceType = typeof(ApplicationStrings), Name = "Description")]
    public string Description
    {
      get => this.description;

      set
      {
        if (this.description != value)
        {
          this.description = value;
          this.RaisePropertyChanged(() => this.Description);
          // DisplayString depends on Description, so it is raised here too.
          this.RaisePropertyChanged(() => this.DisplayString);
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The BeginEdit.
    /// </summary>
    public override void BeginEdit()
    {
      // A nested BeginEdit keeps the first snapshot, so cancelling goes back to the state from
      // before the outermost edit began.
      if (this.beforeEdit == null)
      {
        this.beforeEdit = this.Clone() as TitanMonitorPoint;
      }
      base.BeginEdit();
    }

    /// <summary>
    /// The CancelEdit.
    /// </summary>
    public override void CancelEdit()
    {
      // Id is not restored, so an Id change made during the edit survives a cancel.
      if (this.beforeEdit != null)
      {
        this.Description = this.beforeEdit.Description;
        this.PointType = this.beforeEdit.PointType;
        this.TestZoneId = this.beforeEdit.TestZoneId;
        // The snapshot is dropped so that a later BeginEdit takes a fresh one.
        this.beforeEdit = null;
      }
      base.CancelEdit();
    }

    /// <summary>
    /// The EndEdit.
    /// </summary>
    public override void EndEdit()
    {
      // Committing only discards the snapshot; the current values stay as they are.
      this.beforeEdit = null;
      base.EndEdit();
    }

    /// <summary>
    /// The Clone.
    /// </summary>
    /// <returns>The <see cref="ITitanMonitorPoint"/>.</returns>
    public ITitanMonitorPoint Clone()
    {
      // The clone shares the same owner, so it sees the same zone list.
      return new TitanMonitorPoint(this.Owner)
      {
        Description = this.Description,
        Id = this.Id,
        PointType = this.PointType,
        TestZoneId = this.TestZoneId
      };
    }

    /// <summary>
    /// The ParseModel.
    /// </summary>
    /// <param name="model">The <see cref="ExternalMonitorPoint"/> .</param>
    public void ParseModel(ExternalMonitorPoint model)
    {
      this.Id = model.Id;
      this.Description = model.Description;
      this.PointType = model.PointType;
      // The model's zone id maps onto the test zone id; no check is made that the zone exists.
      this.TestZoneId = model.ZoneId;
    }

    /// <summary>
    /// The ApplyToModel.
    /// </summary>
    /// <param name="model">The <see cref="ExternalMonitorPoint"/>.</param>
    public void ApplyToModel(ExternalMonitorPoint model)
    {
      model.Id = this.Id;
      model.Description = this.Description;
      model.PointType = this.PointType;
      model.ZoneId = this.TestZoneId;
    }

    #endregion Methods
  }
}
