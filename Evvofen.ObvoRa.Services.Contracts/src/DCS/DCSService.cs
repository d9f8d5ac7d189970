/*
 * Defines a WCF service contract for reading sources, controllers, zones, devices, device statuses
 * and control groups, for playing a program on a control group, and for adding or updating device
 * records, plus the types these operations exchange. A Zone refers back to the Device that owns it
 * and computes its device-local number from that device's start zone. The collection types
 * subclass List<T> so operations can return named collections. In classes marked DataContract only
 * DataMember members are serialized, while Controller, Source and Network carry no contract
 * attribute and are serialized by their public properties.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Evvofen.ObvoRa.Services.Contracts.DCS
{
  /// <summary>
  /// Lookups of a single item take an int number, except SelectExistingDevice, which takes the
  /// device number as a string.
  /// </summary>
  [ServiceContract(Namespace = "http://zendeza.com/")]
  public interface IDCSService
  {
    [OperationContract]
    Sources SourceDescriptions();

    [OperationContract]
    Controllers Controllers();

    [OperationContract]
    CustomSourceDescription CustomSourceDescription(int id);

    [OperationContract]
    FeatureNames FeatureNames();

    [OperationContract]
    Zone Zone(int zoneID);

    [OperationContract]
    Zones Zones();

    [OperationContract]
    List<Device> Devices();

    [OperationContract]
    Device Device(int deviceID);

    [OperationContract]
    DeviceStatuses DeviceStatuses();

    [OperationContract]
    ControlGroups ControlGroups();

    [OperationContract]
    ControlGroup ControlGroup(int controlGroupNumber);

    [OperationContract]
    string PlayProgram(int commandId, int controlGroup, int program);

    [OperationContract]
    DatabaseDevice NewDevice();

    [OperationContract]
    void AddDevice(DatabaseDevice device);

    [OperationContract]
    void UpdateControllers(DatabaseDevice device, String controllerIP, String ControllerDescription);

    [OperationContract]
    void UpdateZones(int startZoneNumberOfTheDevice, String zoneDescription);

    [OperationContract]
    DatabaseDevice SelectExistingDevice(string deviceNumber);

    [OperationContract]
    void UpdateDevice(DatabaseDevice device);
  }

  [DataContract]
  public class ControlGroup
  {
    /// <summary>
    /// These defaults apply only when the object is built in code; the data contract serializer
    /// does not run constructors, so a received ControlGroup carries just what was sent.
    /// Description and Zones start as null.
    /// </summary>
    public ControlGroup()
    {
      this.Number = 0;
      this.CustomProgramDescriptions = new List<CustomSourceDescription>();
      this.CustomBgmDescriptions = new List<CustomSourceDescription>();
    }
    [DataMember]
    public int Number { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public bool IncludeLocalSources { get; set; }

    [DataMember]
    public Zones Zones { get; set; }
    [DataMember]
    public List<CustomSourceDescription> CustomProgramDescriptions { get; set; }
  
    [DataMember]
    public List<CustomSourceDescription> CustomBgmDescriptions { get; set; }

  }

  public class Controller
  {
    public string IP { get; set; }
    public string Description { get; set; }
  }

  [Serializable]
  public class Controllers : List<Controller>
  {
    public Controllers() { }
    public Controllers(List<Controller> controllers) : base(controllers) { }
  }

  [CollectionDataContract(Name = "ControlGroups")]
  public class ControlGroups : List<ControlGroup>
  {
    public ControlGroups() { }
    public ControlGroups(List<ControlGroup> controlGroups) : base(controlGroups) { }
  }

  [DataContract]
  public class CustomSourceDescription
  {
    public CustomSourceDescription(int id, string description)
    {
      ID = id;
      Description = description;
    }

    [DataMember]
    public int ID { get; private set; }

    [DataMember]
    public string Description { get; set; }
  }

  [DataContract]
  public class Device
  {
    /// <summary>
    /// DeviceID and Description are fixed here and have no setter; neither they nor Zones are data
    /// members, so only the controller IP, device IP and start zone are serialized.
    /// </summary>
    public Device(int deviceID, string description)
    {
      this.Description = description;
      this.DeviceID = deviceID;
    }

    [DataMember]
    public string ControllerIP { get; set; }

    [DataMember]
    public string DeviceIP { get; set; }

    /// <summary>
    /// Zone.LocalZoneNumber subtracts this value from a zone's number to get the zone's position
    /// within this device.
    /// </summary>
    [DataMember]
    public int StartZone { get; set; }

    public int DeviceID { get; }
    public string Description { get; }
    public virtual IEnumerable<Zone> Zones { get; set; }
  }

  [DataContract]
  public class DeviceStatus
  {
    public DeviceStatus(string deviceIP, string controllerIP, string deviceName)
    {
      DeviceName = deviceName;
      ControllerIP = controllerIP;
      DeviceIP = deviceIP;
    }

    [DataMember]
    public string ControllerIP { get; private set; }

    [DataMember]
    public string DeviceIP { get; private set; }

    [DataMember]
    public string DeviceName { get; private set; }

    /// <summary>
    /// The constructor leaves this null, so callers must treat null as distinct from false.
    /// </summary>
    [DataMember]
    public bool? IsFaulted { get; set; }
  }

  [CollectionDataContract(Name = "DeviceStatuses")]
  public class DeviceStatuses : List<DeviceStatus>
  {
    public DeviceStatuses() { }

    public DeviceStatuses(IEnumerable<DeviceStatus> deviceStatuses) : base(deviceStatuses) { }
  }

  public class Network
  {
    public string IP { get; set; }
    public string Subnet { get; set; }
    public string Gateway { get; set; }
  }

  public class Source
  {
    public string Number { get; set; }
    public string Description { get; set; }
  }

  public class Sources : List<Source>
  {
    public Sources() { }
    public Sources(List<Source> sources) : base(sources) { }
  }

  [DataContract]
  public class Zone
  {
    [DataMember]
    public int Number { get; set; }
    /// <summary>
    /// Converts the zone number to a 1-based position within the owning device: with Number 12 and
    /// Owner.StartZone 9, (12 - 9) + 1 = 4, and the device's first zone gives 1. Owner must be
    /// assigned or the getter throws a NullReferenceException; Owner is not a data member, so it
    /// has to be set on the side that reads this value.
    /// </summary>
    public int LocalZoneNumber { get { return (Number - Owner.StartZone) + 1; } }

    [DataMember]
    public string Description { get; set; }
    public List<string> Features { get; set; }
    public List<Source> BgmSources { get; set; }
    public List<Source> PgmSources { get; set; }

    public int BgmBundle { get; set; }
    public int BgmChannel { get; set; }
    public int BgmLevel { get; set; }
    public bool BgmMute { get; set; }

    public int PgmChannel { get; set; }
    public int PgmLevel { get; set; }
    public bool PgmMute { get; set; }

    public Device Owner { get; set; }

    [DataMember]
    public string ControllerIP { get; set; }
  }

  public class Zones : List<Zone>
  {
    public Zones() { }
    public Zones(List<Zone> zones) : base(zones) { }
  }
}
