using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers
{
  /// <summary>
  /// The basic remote controller
  /// </summary>
  public abstract class Controller : EvvofenViewModelBase, IController
  {
    #region Need for some edit
    /// <summary>
    /// the backup controller, hold all values for cancel edit
    /// </summary>
    private Controller beforeEdit;
    #endregion


    #region Constants

    /// <summary>
    /// the default number of transmitters
    /// </summary>
    protected static int DefaultRtpTransmitters = 8;
    #endregion

    #region declarations
    private string description;
    private int id = 0;
    /// <summary>
    /// gets all IP addresses as strings
    /// </summary>
    [Hidden]
    public abstract IEnumerable<string> AllIpAddresses { get; }

    /// <summary>
    /// Gets all IP addresses as typed addresses
    /// </summary>
    [Hidden]
    public abstract IEnumerable<IPAddress> AllTypedIpAddresses { get; }

    private string ip;

    private IVacs parentSystem;

    #endregion

    #region ctor and dtor

    /// <summary>
    /// Initializes a new instance of the <see cref="Controller"/> class.
    /// </summary>
    /// <param name="parentSystem">The parent system.</param>
    protected Controller(IVacs parentSystem)
    {
      // The parent is needed from the start because reading ID asks it for the next system ID.
      ParentSystem = parentSystem;
    }
    #endregion

    #region properties

    [Hidden]
    public IVacs ParentSystem
    {
      get
      {
        return parentSystem;
      }
      private set
      {
        parentSystem = value;
        RaisePropertyChanged(() => ParentSystem);
      }
    }

    /// <summary>
    /// Gets or sets the ID.
    /// </summary>
    /// <value>
    /// The ID.
    /// </value>
    [Key]
    [Hidden]
    public int ID
    {
      get
      {
        // Zero marks an ID not yet assigned, so the first read asks the parent system for one and
        // keeps it; a model ID of 0 is also replaced on first read.
        if (id == 0)
        {
          // Set to -1 first so that if NextSystemID throws, the field is no longer 0 and later
          // reads return -1 instead of asking again.
          id = -1;//in case of network exception
          id = ParentSystem.NextSystemID();
        }
        return id;
      }
      set
      {

        id = value;
        RaisePropertyChanged(() => ID);
        RaisePropertyChanged(() => DisplayString);
      }
    }

    /// <summary>
    /// Gets the type of the controller.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    [Display(Order = -1, ResourceType = typeof(ApplicationStrings), Name = "ControllerType")]
    public AnnouncementControllerType Type { get { return ControllerType; } }

    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>
    /// The description.
    /// </value>
    [Display(Order = -1, ResourceType = typeof(ApplicationStrings), Name = "Description")]
    public string Description
    {
      get
      {
        return description;
      }
      set
      {
        description = value;
        RaisePropertyChanged(() => Description);
        RaisePropertyChanged(() => DisplayString);
      }
    }

    /// <summary>
    /// gets the type of the controller
    /// </summary>
    protected abstract AnnouncementControllerType ControllerType { get; }

    /// <summary>
    /// gets or sets the IP
    /// </summary>
    [IpAddress]
    [MediumField]
    [Required]
    [UniqueInOwner("ParentSystem", new string[] { "IPv4Devices", "AllIpAddresses" }, UseMemberNameInLookup = false)]
    [Display(Order = -1, ResourceType = typeof(ApplicationStrings),
      Name = "IPAddress", Description = "ttIPAddress")]
    public string IP
    {
      get
      {
        return GetIpAddress();
      }
      set
      {
        SetIpAddress(value);
      }
    }

    [Hidden]
    public IPAddress TypedIP
    {
      get
      {
        try
        {
          // Returns null instead of throwing when IP is not a parsable address, for example the
          // empty default.
          return IPAddress.Parse(IP);
        }
        catch
        {
          return null;
        }
      }
    }

    [Hidden]
    public virtual bool IsMe
    {
      get
      {
        return false;
      }
    }

    #endregion

    #region overrides

    /// <summary>
    /// all properties and values that implements the <see cref="IEvvofenViewModelBase" /> interface.
    /// </summary>
    protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
    {
      get
      {
        // A controller owns no child view models.
        yield break;
      }
    }

    /// <summary>
    /// Gets the display string.
    /// </summary>
    [Hidden]
    public override string DisplayString
    {
      get
      {
        // Falls back to the ID in invariant culture when there is no description; reading ID here
        // may assign a new system ID.
        return string.IsNullOrEmpty(Description) ? ID.ToString(CultureInfo.InvariantCulture) : Description;
      }
    }

    public override void BeginEdit()
    {
      if (beforeEdit == null)
      {
        // The memberwise copy holds the values from when editing started; it is made only once, so
        // nested BeginEdit calls keep the first snapshot.
        beforeEdit = this.MemberwiseClone() as Controller;
        if (beforeEdit == null)
        { return; }
      }
      base.BeginEdit();
    }

    public override void CancelEdit()
    {
      if (beforeEdit != null)
      {
        // Only Description and IP are restored on cancel; the ID and other fields keep any edited
        // value.
        Description = beforeEdit.Description;
        IP = beforeEdit.IP;
      }
      // Clearing the snapshot lets the next BeginEdit take a fresh copy.
      beforeEdit = null;
      base.CancelEdit();
    }

    public override void EndEdit()
    {
      beforeEdit = null;
      base.EndEdit();
    }

    #endregion

    #region methods

    private string GetIpAddress()
    {
      // A null address is replaced once by the device empty address and stored, so IP never
      // returns null.
      return ip ?? (ip = Device.EmptyIP);
    }

    /// <summary>
    /// Sets the ip address. So it is not necceasry to use the Full interface
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void SetIpAddress(string value)
    {
      // No validation happens here; the attributes on IP check the format and uniqueness among the
      // parent system's addresses.
      ip = value;
      RaisePropertyChanged(() => IP);
    }

    public virtual void ApplyToModel(VacsController model)
    {
      model.Type = Type;
      model.Description = Description;
      model.ID = ID;
      model.IP = IP;
    }

    public virtual void ParseModel(VacsController model)
    {
      // A model of another controller kind is rejected before any field is copied, so a mismatch
      // leaves this object unchanged.
      if (model.Type != Type)
      { throw new ArgumentException("Type does not match" , "model"); }
      Description = model.Description;
      // ID is copied after Description, so DisplayString is raised again with the final ID.
      ID = model.ID;
      IP = model.IP;
    }

    internal static IController FromModel(VACS parentSystem, VacsController model)
    {
      // The IsMe flag is checked before the type, so the local controller is created whatever type
      // the entry holds.
      if (model.IsMe)
      {
        LocalVacsController lvc = new LocalVacsController(parentSystem);
        lvc.ParseModel(model);
        return lvc;
      }
      if (model.Type == AnnouncementControllerType.Remote)
      {
        RemoteVacsController rvc = new RemoteVacsController(parentSystem);
        rvc.ParseModel(model);
        return rvc;
      }
      if (model.Type == AnnouncementControllerType.Acs)
      {
        AcsController acs = new AcsController(parentSystem);
        acs.ParseModel(model);
        return acs;
      }
      if (model.Type == AnnouncementControllerType.AcsLifeline)
      {
        AcsLifeline acsl = new AcsLifeline(parentSystem);
        acsl.ParseModel(model);
        return acsl;
      }
      if(model.Type == AnnouncementControllerType.LanCom)
      { throw new NotImplementedException("LanCom Device not implemented"); }
      if (model.Type == AnnouncementControllerType.Remote8000)
      {
        Remote8000Controller rvc = new Remote8000Controller(parentSystem);
        rvc.ParseModel(model);
        return rvc;
      }
      if (model.Type == AnnouncementControllerType.VacsLifeline)
      {
        VacsLifeline vacs = new VacsLifeline(parentSystem);
        vacs.ParseModel(model);
        return vacs;
      }
      if (model.Type == AnnouncementControllerType.Remote5400)
      {
        Remote5400Controller rvc = new Remote5400Controller(parentSystem);
        rvc.ParseModel(model);
        return rvc;
      }
      // Any other type yields null, so callers must handle a missing controller.
      return null;
    }
    #endregion
  }
}
