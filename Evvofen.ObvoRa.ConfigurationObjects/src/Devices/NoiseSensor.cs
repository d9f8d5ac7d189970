namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
  using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
  using Evvofen.GUI.Interfaces;
  using Evvofen.GUI.Tools;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Model = Evvofen.ObvoRa.Model;

  /// <summary>
  /// Defines the <see cref="NoiseSensor" />.
  /// </summary>
  public class NoiseSensor : EvvofenViewModelBase, INoiseSensor
  {
    #region Constructors

    /// <summary>
    /// Initializes new instance of the <see cref="NoiseSensor"/>.
    /// </summary>
    /// <param name="parentgroup">The <see cref="INoiseSensorGroup"/>.</param>
    /// <param name="id">The <see cref="int"/>.</param>
    /// <param name="description">The <see cref="string"/>.</param>
    public NoiseSensor(INoiseSensorGroup parentgroup, int id, string description)
      : this(parentgroup)
    {
      this.ID = id;
      this.Description = description;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NoiseSensor"/> class.
    /// </summary>
    /// <param name="parentGroup">The <see cref="INoiseSensorGroup" />.</param>
    public NoiseSensor(INoiseSensorGroup parentGroup)
    {
      // The group is fixed for the sensor's lifetime; DisplayString and SensorZone dereference it
      // without a null check.
      this.ParentGroup = parentGroup;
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
      // For example, with group text "Amp: Noise Sensor Group 2" and ID 9 this gives "Amp: Noise
      // Sensor Group 2 - Sensor 9".
      get => string.Format("{0} - Sensor {1}", this.ParentGroup.DisplayString, this.ID);
    }

    /// <summary>
    /// Gets the ParentGroup.
    /// </summary>
    public INoiseSensorGroup ParentGroup { get; }

    /// <summary>
    /// Gets or sets the Description.
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// Gets or sets the Sensor ID.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Key]
    public int ID { get; set; }

    /// <summary>
    /// Gets or sets the SensorZoneID.
    /// </summary>
    public int? SensorZoneID { get; set; }

    /// <summary>
    /// Gets or sets the Sensor Zone.
    /// </summary>
    public IZone SensorZone
    {
      // The zone is looked up in the group's owner device, so all sensors in one group resolve
      // against the same owner's zones.
      get => this.ParentGroup.OwnerDevice?.Zones.FirstOrDefault(z => z.ID == this.SensorZoneID);

      set
      {
        if (value != null)
        {
          // Choosing a zone also sets the group's owner to that zone's owner, which changes the
          // zone lookup for every sibling sensor.
          this.ParentGroup.OwnerDevice = value.Owner;
          this.SensorZoneID = value.ID;
        }
        else
        {
          // Clearing the zone leaves the group's owner device unchanged.
          this.SensorZoneID = null;
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Makes a copy of the INoiseSensor by returning a new instance of the INoiseSensor with its member values set to the corresponding values in member "this."
    /// </summary>
    /// <returns>A copy of the current instance of INoiseSensor.</returns>
    public INoiseSensor Clone()
    {
      // A shallow copy, so the clone shares ParentGroup with the original.
      return this.MemberwiseClone() as NoiseSensor;
    }

    /// <summary>
    /// The ParseModel.
    /// </summary>
    /// <param name="model">The <see cref="Model.NoiseSensor"/>.</param>
    public void ParseModel(Model.NoiseSensor model)
    {
      this.SensorZoneID = model.SensorZoneID;
      this.ID = model.ID;
      this.Description = model.Description;
    }

    /// <summary>
    /// The ApplyToModel.
    /// </summary>
    /// <param name="model">The <see cref="Model.NoiseSensor"/>.</param>
    public void ApplyToModel(Model.NoiseSensor model)
    {
      model.Description = this.Description;
      model.ID = this.ID;
      model.SensorZoneID = this.SensorZoneID;
    }

    #endregion Methods
  }
}
