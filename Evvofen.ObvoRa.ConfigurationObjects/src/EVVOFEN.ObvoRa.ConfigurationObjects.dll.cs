/*
 * Holds one system's configuration as bindable properties and keeps those properties consistent
 * with each other. Endpoint counts are computed on each read by matching every device's type
 * against a fixed list of types. Assigned lists are copied into new ObservableCollections, and
 * most setters notify by building a lambda that reads the property back. The device and take
 * setters move event subscriptions from the old collection to the new one. The action setter
 * re-parents actions across devices, default devices, scheduled actions, events and global
 * actions, while some getters rebuild or prune cached state whenever they are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Resources;
using System.Reflection;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using GalaSoft.MvvmLight;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
	public partial class VACS : EvvofenViewModelBase, IVacs, IToneTemplateOwner, IActionOwner, IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<Vacs>
	{
		public uint HDEndpoints
		{
			get
			{
				// Counts the devices in DeviceList whose type appears in this list, so DeviceList
				// must not be null when this is read. A device with no Type is checked as the
				// enum's default value.
				DeviceTypes[] hdList = new DeviceTypes[]
				{
					DeviceTypes.SmartModule_HD_24_BIT_96_KHZ,
					DeviceTypes.RIC_D16,
					DeviceTypes.Titan_SLIC8_1U,
					DeviceTypes.Titan_SLIC8_2U,
					DeviceTypes.Titan_SLIC16_BP,
					DeviceTypes.Titan_SLIC8_1U_DA_IT,
					DeviceTypes.Titan_SLIC8_2U_DA_IT,
					DeviceTypes.Titan_SLIC16,
					DeviceTypes.Titan_HD_Amplifier_2U,
					DeviceTypes.Titan_2_Channel_Amplifier_2U_470_volt_Inrush_current,
					DeviceTypes.Titan_4_Channel_Amplifier_1U,
					DeviceTypes.ATI_55_00_002,
					DeviceTypes.ATI_55_00_005,
					DeviceTypes.ATI_55_00_010,
					DeviceTypes.ATI_55_00_025,
					DeviceTypes.ATI_55_00_050,
					DeviceTypes.ATI_55_00_100,
					DeviceTypes.V128,
					DeviceTypes.SVWS,
					DeviceTypes.NA211125_IT,
					DeviceTypes.NA211125_H_IT,
					DeviceTypes.TITAN_ETHERNET_PAGING_SERVER,
					DeviceTypes.TITAN_ETHERNET_PAGING_CLIENT,
					DeviceTypes.ILC4_0,
					DeviceTypes.DSC_4_IT,
					DeviceTypes.DSC_8_IT,
					DeviceTypes.SMART_MODULE_IPC_HD_AMPLIFIER,
					DeviceTypes.TITAN_PANEL,
					DeviceTypes.SMARTMODULE_EXPANDER,
					DeviceTypes.ILC8_0,
					DeviceTypes.TIGER_HD_DANTE_AMP,
					DeviceTypes.OU9004_DANTE,
					DeviceTypes.SOFTWARE_TARGET,
					DeviceTypes.DICAS_16_1_Intelligent_Amplifier,
					DeviceTypes.WAVIGATE_WMB01,
					DeviceTypes.TITAN_INT_1,
					DeviceTypes.TITAN_SLIC16_F_BP
				};
				// Worked example: devices of types RIC_D16, V128 and RIC_IT give 2 here and 1 from
				// SDEndpoints. A type that is in neither list is counted by neither property.
				return (uint)Enumerable.Count<IDevice>(this.DeviceList, (IDevice device) => Enumerable.Contains<DeviceTypes>(hdList, device.Type.GetValueOrDefault()));
			}
		}

		
		public Guid Uid
		{
			get
			{
				// The id is created lazily, so the first read fixes a random Guid and later reads
				// return that same value until a set replaces it.
				return (this._uid ?? (this._uid = new Guid?(Guid.NewGuid()))).Value;
			}
			set
			{
				Guid? uid = this._uid;
				Guid? guid = new Guid?(value);
				// Notifies only when the stored value changes or no value was stored yet. For
				// example, with _uid null, setting Guid.Empty matches on value but not on
				// HasValue, so it is stored and notified.
				if (!(uid.GetValueOrDefault() == guid.GetValueOrDefault() & uid != null == (guid != null)))
				{
					this._uid = new Guid?(value);
					// Builds the expression () => this.Uid so that the base class can take the
					// property name from it.
					base.RaisePropertyChanged<Guid>(Expression.Lambda<Func<Guid>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_Uid")), new ParameterExpression[0]));
				}
			}
		}

		
		public uint SDEndpoints
		{
			get
			{
				DeviceTypes[] sdList = new DeviceTypes[]
				{
					DeviceTypes.RIC_IT,
					DeviceTypes.RIC_C8,
					DeviceTypes.ATP_12_00_004,
					DeviceTypes.ATP_12_00_008,
					DeviceTypes.ATI_55_00_SD,
					DeviceTypes.Titan_Paging_Position_1U,
					DeviceTypes.Titan_Paging_Position_2U,
					DeviceTypes.Titan_Paging_Position_BP,
					DeviceTypes.TITAN_AUTO_CHIME,
					DeviceTypes.TiTAN_DICAS_3
				};
				// Same counting as HDEndpoints but against the standard-definition list. A device
				// whose type is in neither list is ignored.
				return (uint)Enumerable.Count<IDevice>(this.DeviceList, (IDevice device) => Enumerable.Contains<DeviceTypes>(sdList, device.Type.GetValueOrDefault()));
			}
		}

		
		public bool IsCobranet
		{
			get
			{
				// Both checks compare against distinct enum values, so IsCobranet and IsDante are
				// never true at the same time.
				return this.SoundcardType == SoundcardTypes.HDSoundcardCobranetPrimary || this.SoundcardType == SoundcardTypes.HDSoundcardCobranetSecondary;
			}
		}

		
		public bool IsDante
		{
			get
			{
				return this.SoundcardType == SoundcardTypes.HDSoundcardDantePrimary || this.SoundcardType == SoundcardTypes.HDSoundcardDanteSecondary;
			}
		}

		
		public IList<DisplayFault> FaultList
		{
			get
			{
				return this._faultList;
			}
		}

		
		public IFaultDescriptionManager FaultManager { get; set; }

		
		public IList<IVacsTake> Takes
		{
			get
			{
				// Created on first read together with its change handler, so the getter never
				// returns null.
				if (this._takes == null)
				{
					this._takes = new ObservableCollection<IVacsTake>();
					this._takes.CollectionChanged += this.takes_CollectionChanged;
				}
				return this._takes;
			}
			set
			{
				if (this._takes != value)
				{
					// Detaching the old collection stops its later changes from reaching
					// takes_CollectionChanged.
					if (this._takes != null)
					{
						this._takes.CollectionChanged -= this.takes_CollectionChanged;
					}
					// The assigned list is copied, so later edits to the caller's list are not
					// seen here. Assigning null leaves _takes null only until the next read, which
					// creates a fresh, subscribed collection.
					this._takes = ((value != null) ? new ObservableCollection<IVacsTake>(value) : null);
					if (this._takes != null)
					{
						this._takes.CollectionChanged += this.takes_CollectionChanged;
					}
					base.RaisePropertyChanged<IList<IVacsTake>>(Expression.Lambda<Func<IList<IVacsTake>>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_Takes")), new ParameterExpression[0]));
				}
			}
		}

		public IList<IVacsTake> Chimes
		{
			get
			{
				return this._chimes;
			}
			set
			{
				if (this._chimes != value)
				{
					// Unlike Takes, this collection is neither created lazily nor watched for
					// changes, so reading it can return null.
					this._chimes = ((value != null) ? new ObservableCollection<IVacsTake>(value) : null);
					base.RaisePropertyChanged<IList<IVacsTake>>(Expression.Lambda<Func<IList<IVacsTake>>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_Chimes")), new ParameterExpression[0]));
				}
			}
		}

		public IList<IVacsTake> TelephonePrompts
		{
			get
			{
				return this._telephonePrompts;
			}
			set
			{
				if (this._telephonePrompts != value)
				{
					this._telephonePrompts = ((value != null) ? new ObservableCollection<IVacsTake>(value) : null);
					base.RaisePropertyChanged<IList<IVacsTake>>(Expression.Lambda<Func<IList<IVacsTake>>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_TelephonePrompts")), new ParameterExpression[0]));
				}
			}
		}

		public bool EnterpriseControlled
		{
			get
			{
				return this._enterpriseControlled;
			}
			set
			{
				// Notifies on every assignment, even when the value does not change.
				this._enterpriseControlled = value;
				base.RaisePropertyChanged<bool>(Expression.Lambda<Func<bool>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_EnterpriseControlled")), new ParameterExpression[0]));
			}
		}

		public static ObvoRaNumberingScheme NumberingScheme { get; set; }

		
		public ILocalVacsController LocalSystem
		{
			get
			{
				// Returns the first controller that implements ILocalVacsController, or null if
				// there is none. Reading Controllers here also drops any later local controllers.
				return Enumerable.FirstOrDefault<ILocalVacsController>(Enumerable.OfType<ILocalVacsController>(this.Controllers));
			}
		}

		public ISipConfiguration SipConfiguration
		{
			get
			{
				// Created lazily and given this instance. If null is assigned, the next read
				// creates a new one.
				return this._sipConfiguration ?? (this._sipConfiguration = new SipConfiguration(this));
			}
			set
			{
				this._sipConfiguration = value;
				base.RaisePropertyChanged<ISipConfiguration>(Expression.Lambda<Func<ISipConfiguration>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_SipConfiguration")), new ParameterExpression[0]));
			}
		}

		public IList<IUserGroup> GroupList
		{
			get
			{
				return this._groupList;
			}
			set
			{
				if (this._groupList != value)
				{
					this._groupList = ((value != null) ? new ObservableCollection<IUserGroup>(value) : null);
					base.RaisePropertyChanged<IList<IUserGroup>>(Expression.Lambda<Func<IList<IUserGroup>>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_GroupList")), new ParameterExpression[0]));
				}
			}
		}

		public IList<IMicPassword> MicPasswordList
		{
			get
			{
				return this._micPasswordList;
			}
			set
			{
				if (this._micPasswordList != value)
				{
					this._micPasswordList = ((value != null) ? new ObservableCollection<IMicPassword>(value) : null);
					base.RaisePropertyChanged<IList<IMicPassword>>(Expression.Lambda<Func<IList<IMicPassword>>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_MicPasswordList")), new ParameterExpression[0]));
				}
			}
		}

		public IMicPassword CurrentlySelectedMicPassword
		{
			get
			{
				return this._currentlySelectedMicPassword;
			}
			set
			{
				if (this._currentlySelectedMicPassword != value)
				{
					this._currentlySelectedMicPassword = value;
					base.RaisePropertyChanged<IMicPassword>(Expression.Lambda<Func<IMicPassword>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_CurrentlySelectedMicPassword")), new ParameterExpression[0]));
					// Once the selection changes, the remove command re-evaluates whether it can
					// run. The command may not have been created yet, in which case this step is
					// skipped.
					RelayCommand removeMicPasswordCommand = this._removeMicPasswordCommand;
					if (removeMicPasswordCommand == null)
					{
						return;
					}
					removeMicPasswordCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public IDevice CurrentlySelectedDevice
		{
			get
			{
				return this._currentlySelectedDevice;
			}
			set
			{
				if (this._currentlySelectedDevice != value)
				{
					this._currentlySelectedDevice = value;
					base.RaisePropertyChanged<IDevice>(Expression.Lambda<Func<IDevice>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_CurrentlySelectedDevice")), new ParameterExpression[0]));
				}
			}
		}

		public IList<IDevice> DeviceList
		{
			get
			{
				return this._deviceList;
			}
			set
			{
				if (this._deviceList != value)
				{
					if (this._deviceList != null)
					{
						// Each device in the old list is unhooked so that it no longer reports
						// property changes to this instance.
						foreach (IDevice item in this._deviceList)
						{
							item.PropertyChanged -= this.device_PropertyChanged;
						}
						this._deviceList.CollectionChanged -= this.DeviceList_CollectionChanged;
					}
					this._deviceList = ((value != null) ? new ObservableCollection<IDevice>(value) : null);
					if (this._deviceList != null)
					{
						// Only the devices present at assignment are subscribed here.
						foreach (IDevice item2 in this._deviceList)
						{
							item2.PropertyChanged += this.device_PropertyChanged;
						}
						this._deviceList.CollectionChanged += this.DeviceList_CollectionChanged;
					}
					base.RaisePropertyChanged<IList<IDevice>>(Expression.Lambda<Func<IList<IDevice>>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_DeviceList")), new ParameterExpression[0]));
				}
			}
		}

		public IList<IZoneOwner> GroupedOutputsList
		{
			get
			{
				// Returns a new list on every read: every zone owner that is not a digital mic
				// station, then one synthetic Device if any mic stations exist.
				List<IZoneOwner> list = Enumerable.ToList<IZoneOwner>(Enumerable.Where<IZoneOwner>(Enumerable.OfType<IZoneOwner>(this.DeviceList), (IZoneOwner zoneOwner) => !zoneOwner.IsDigitalMicStation));
				List<IDevice> list2 = Enumerable.ToList<IDevice>(Enumerable.Where<IDevice>(this.DeviceList, (IDevice device) => device.IsDigitalMicStation));
				if (Enumerable.Any<IDevice>(list2))
				{
					// Merges the zones of all mic stations that are also zone owners. For example,
					// stations with 2 and 3 zones give one "Mic Outputs" entry with 5 zones.
					Device item = new Device(this)
					{
						Description = "Mic Outputs",
						OverrideZones = Enumerable.ToList<IZone>(Enumerable.SelectMany<IZoneOwner, IZone>(Enumerable.OfType<IZoneOwner>(list2), (IZoneOwner zoneOwner) => zoneOwner.Zones))
					};
					list.Add(item);
				}
				return list;
			}
		}

		public IEnumerable<IDevice> DefaultDeviceList
		{
			get
			{
				// Built once and cached, so later reads return the same sequence.
				return this._defaultDeviceList ?? (this._defaultDeviceList = BuildDefaultDeviceList());
			}
		}

		public IEnumerable<IDevice> TitanFrames
		{
			get
			{
				// Syncs the cached _titanFrames with DeviceList. Power amp units not yet cached
				// are appended, which keeps the order in which they were first seen.
				foreach (IDevice item in Enumerable.Where<IDevice>(Enumerable.Where<IDevice>(this.DeviceList, (IDevice device) => device.IsTitanPowerAmpUnit), (IDevice device) => !this._titanFrames.Contains(device)))
				{
					this._titanFrames.Add(item);
				}
				// Entries no longer in DeviceList are removed. ToList takes a snapshot first, so
				// the collection is not changed while it is being enumerated. A cached device that
				// stays in DeviceList is kept, even if it no longer counts as a power amp unit.
				foreach (IDevice current in Enumerable.ToList<IDevice>(Enumerable.Where<IDevice>(this._titanFrames, (IDevice di) => !this.DeviceList.Contains(di))))
				{
					this._titanFrames.Remove(current);
				}
				return this._titanFrames;
			}
		}

		public IList<VACSAction> ActionList
		{
			get
			{
				return this._actionList;
			}
			set
			{
				if (this._actionList != value)
				{
					// Unlike the other list setters, null becomes an empty collection, so
					// ActionList stays non-null after any assignment.
					this._actionList = ((value == null) ? new ObservableCollection<VACSAction>() : new ObservableCollection<VACSAction>(value));
					// Each action's parent is reset to the object that holds it, whether a device,
					// default device, scheduled action, event or global action.
					if (this.DeviceList != null)
					{
						foreach (IActionOwner actionOwner in Enumerable.OfType<IActionOwner>(this.DeviceList))
						{
							foreach (VACSAction action in actionOwner.Actions)
							{
								action.SetParent(actionOwner);
							}
						}
					}
					// Reading DefaultDeviceList builds and caches the default devices if that has
					// not happened yet.
					if (this.DefaultDeviceList != null)
					{
						foreach (IActionOwner defaultOwner in Enumerable.OfType<IActionOwner>(this.DefaultDeviceList))
						{
							foreach (VACSAction action in defaultOwner.Actions)
							{
								action.SetParent(defaultOwner);
							}
						}
					}
					if (this.ScheduledActions != null)
					{
						foreach (IScheduledAction scheduledAction in this.ScheduledActions)
						{
							VACSAction action = scheduledAction.Action;
							if (action != null)
							{
								action.SetParent(scheduledAction);
							}
						}
					}
					if (this.Events != null)
					{
						foreach (IEvent vacsEvent in this.Events)
						{
							foreach (VACSAction action in vacsEvent.Actions)
							{
								action.SetParent(vacsEvent);
							}
						}
					}
					if (this.GlobalActions != null)
					{
						foreach (IGlobalAction globalAction in this.GlobalActions)
						{
							VACSAction ownedAction = globalAction.OwnedAction;
							if (ownedAction != null)
							{
								ownedAction.SetParent(globalAction);
							}
						}
					}
					base.RaisePropertyChanged<IList<VACSAction>>(Expression.Lambda<Func<IList<VACSAction>>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_ActionList")), new ParameterExpression[0]));
				}
			}
		}

		IEnumerable<VACSAction> IActionOwner.Actions
		{
			get
			{
				return this.ActionList;
			}
		}

		public void AddAction(VACSAction action)
		{
			// Adding is skipped when the list is null or already holds the action, so duplicates
			// are never added.
			if (this.ActionList != null && !this.ActionList.Contains(action))
			{
				this.ActionList.Add(action);
			}
		}

		public void RemoveAction(VACSAction action)
		{
			// Removing an action that is not in the list, or removing when the list is null, does
			// nothing.
			if (this.ActionList != null && this.ActionList.Contains(action))
			{
				this.ActionList.Remove(action);
			}
		}

		
		public IList<IController> Controllers
		{
			get
			{
				if (this._controllers != null)
				{
					// Keeps only the first local controller and removes any others on every read.
					// For example, [L1, R, L2, L3] becomes [L1, R]. The ToList snapshot is needed
					// because the removals change _controllers.
					List<IController> list = Enumerable.ToList<IController>(Enumerable.Skip<IController>(Enumerable.Where<IController>(this._controllers, (IController controller) => controller is ILocalVacsController), 1));
					foreach (IController item in list)
					{
						this._controllers.Remove(item);
					}
				}
				return this._controllers;
			}
			set
			{
				if (this._controllers != value)
				{
					// The assigned list is copied, so later changes to the caller's list do not
					// affect this collection.
					this._controllers = ((value != null) ? new ObservableCollection<IController>(value) : null);
					base.RaisePropertyChanged<IList<IController>>(Expression.Lambda<Func<IList<IController>>>(Expression.Property(Expression.Constant(this, typeof(VACS)), typeof(VACS).GetMethod("get_Controllers")), new ParameterExpression[0]));
				}
			}
		}
	}
}
