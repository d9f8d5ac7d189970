namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
  using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
  using Evvofen.GUI.Interfaces;
  using Evvofen.GUI.Tools;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using Model = Evvofen.ObvoRa.Model;
  
  /// <summary>
  /// Defines the <see cref="NoiseSensorGroup" />.
  /// </summary>
  public class NoiseSensorGroup : EvvofenViewModelBase, INoiseSensorGroup
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="NoiseSensorGroup"/> class.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public NoiseSensorGroup()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NoiseSensorGroup"/> class.
    /// </summary>
    /// <param name="parentDevice">The <see cref="IDevice"/> .</param>
    /// <param name="groupNum">The <see cref="int"/> .</param>
    public NoiseSensorGroup(IDevice parentDevice, int groupNum)
      : this(parentDevice)
    {
      // Each group gets eight sensors with consecutive ids: group n covers (n-1)*8+1 to n*8, e.g.
      // group 2 holds sensors 9 through 16.
      this.GroupNumber = groupNum;
      this.NoiseSensors.Clear();
      for (int i = 0; i < 8; i++)
      {
        int sensorId = ((this.GroupNumber - 1) * 8) + i + 1;
        this.NoiseSensors.Add(new NoiseSensor(this, sensorId, "Sensor " + sensorId));
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="NoiseSensorGroup"/> class.
    /// </summary>
    /// <param name="device">The <see cref="IDevice"/> .</param>
    public NoiseSensorGroup(IDevice device)
    {
      // Sets only the parent; the sensor list starts empty, and the chained constructor fills it
      // afterwards.
      this.ParentDevice = device;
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
        // NoiseSensors has a public setter and may be set to null, so it is checked before
        // iterating.
        if (this.NoiseSensors != null)
        {
          foreach (var noiseSensor in this.NoiseSensors)
          {
            yield return noiseSensor;
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets the NoiseSensors.
    /// </summary>
    public IList<INoiseSensor> NoiseSensors { get; set; } = new List<INoiseSensor>();

    /// <summary>
    /// Gets the Display String.
    /// </summary>
    public override string DisplayString
    {
      // ParentDevice is dereferenced without a check, so a group made with the parameterless
      // constructor throws here.
      get => string.Format(@"{0}: Noise Sensor Group {1}", this.ParentDevice.DisplayString, this.GroupNumber);
    }

    /// <summary>
    /// Gets or sets the GroupNumber.
    /// </summary>
    public int GroupNumber { get; set; }

    /// <summary>
    /// Gets or sets the OwnerDeviceID.
    /// </summary>
    public int? OwnerDeviceID { get; set; }

    /// <summary>
    /// Gets or sets the OwnerDevice.
    /// </summary>
    public IZoneOwner OwnerDevice
    {
      // The owner is resolved by id among all zone owners in the parent's system; an id with no
      // matching device gives null.
      get => this.ParentDevice.ParentSystem.DeviceList.OfType<IZoneOwner>().FirstOrDefault(d => d.ID == this.OwnerDeviceID);

      set
      {
        if (value != null)
          this.OwnerDeviceID = value.ID;
        else
          this.OwnerDeviceID = null;
      }
    }

    /// <summary>
    /// Gets the parent device.
    /// </summary>
    public IDevice ParentDevice { get; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Creates a copy of a NoiseSensorGroup.
    /// </summary>
    /// <returns>A NoiseSensorGroup.</returns>
    public INoiseSensorGroup Clone()
    {
      // A shallow copy shares ParentDevice and the owner id, so the sensor list is replaced with
      // one holding clones of each sensor.
      var noiseSensorGroupClone = this.MemberwiseClone() as NoiseSensorGroup;
      if (noiseSensorGroupClone != null)
      {
        noiseSensorGroupClone.NoiseSensors = new List<INoiseSensor>();
        noiseSensorGroupClone.NoiseSensors.Clear();
        foreach (var noiseSensor in this.NoiseSensors)
        {
          // Each cloned sensor still refers to the original group as its parent, not to this
          // clone.
          noiseSensorGroupClone.NoiseSensors.Add(noiseSensor.Clone());
        }
        return noiseSensorGroupClone;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// The ApplyToModel.
    /// </summary>
    /// <param name="model">The <see cref="Model.NoiseSensorGroup"/>.</param>
    public void ApplyToModel(Model.NoiseSensorGroup model)
    {
      // The model id carries the group number, and ParseModel reads it back the same way.
      model.ID = this.GroupNumber;
      model.OwnerDeviceID = this.OwnerDeviceID;

      if (this.NoiseSensors != null)
      {
        var ss = new List<Model.NoiseSensor>();

        foreach (var s in this.NoiseSensors)
        {
          Model.NoiseSensor ms = new Model.NoiseSensor();

          s.ApplyToModel(ms);

          ss.Add(ms);
        }

        // A new list replaces the model's sensors, so any model sensors not present here are
        // dropped.
        model.Sensors = ss;
      }
    }

    /// <summary>
    /// The ParseModel.
    /// </summary>
    /// <param name="model">The <see cref="Model.NoiseSensorGroup"/> .</param>
    public void ParseModel(Model.NoiseSensorGroup model)
    {
      this.GroupNumber = model.ID;
      this.OwnerDeviceID = model.OwnerDeviceID;

      // A model with no sensor list leaves the current sensors unchanged instead of clearing them.
      if (model.Sensors != null)
      {
        var ss = new List<INoiseSensor>();

        foreach (var s in model.Sensors)
        {
          // Parsed sensors are parented to this group, so their zone lookups use this group's
          // owner device.
          NoiseSensor vms = new NoiseSensor(this);

          vms.ParseModel(s);

          ss.Add(vms);
        }

        this.NoiseSensors = ss;
      }
    }

    #endregion Methods
  }
}
