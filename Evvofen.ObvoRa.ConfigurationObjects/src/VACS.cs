/*
 * A partial view model for the configuration that exposes filtered views of DeviceList, selection
 * properties and lazily built commands. The filtered views are LINQ queries that run again on each
 * read, so they always follow the current DeviceList. Each command is created on first read and
 * cached in its field. Selection setters raise PropertyChanged and ask the matching remove or
 * delete command to re-check CanExecute. Some getters also fill in defaults before returning, such
 * as a full week of day/night entries and a default tone template.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Helpers;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using JetBrains.Annotations;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public partial class VACS : EvvofenViewModelBase, IVacs
    {
		/// <summary>
		/// Flattens the zones of every IP audio unit into one sequence, ignoring every other device
		/// type.
		/// </summary>
		public IEnumerable<IZone> IpauChannelList
		{
			get
			{
				return
					DeviceList.OfType<IZoneOwner>().Where(dvc => dvc.Type == DeviceTypes.IpAudioUnit)
						.SelectMany(ipau => ipau.Zones);
			}
		}

		public IEnumerable<IDevice> NoiseSensorDeviceList
		{
			get { return DeviceList.Where(d => d.Type.IsNoiseSensor()); }
		}

		public IUserGroup CurrentlySelectedUserGroup
		{
			get { return _currentlySelectedUserGroup; }

			set
			{
				// Returning early when the value is unchanged avoids raising notifications and
				// command refreshes that do nothing.
				if (_currentlySelectedUserGroup == value)
					return;
				_currentlySelectedUserGroup = value;
				RaisePropertyChanged(() => CurrentlySelectedUserGroup);
				// The remove command exists only after RemoveUserGroupCommand has been read once,
				// so until then there is nothing to refresh.
				if (_removeUserGroupCommand != null) _removeUserGroupCommand.RaiseCanExecuteChanged();
			}
		}

		public ICommand AddUserGroupCommand
		{
			get
			{
				// The command is built on first read and the same instance is returned afterwards,
				// so bindings and later RaiseCanExecuteChanged calls all target one object.
				return _addUserGroupCommand
				       ?? (_addUserGroupCommand = new RelayCommand(AddUserGroup_Execute));
			}
		}

		public ICommand RemoveUserGroupCommand
		{
			get
			{
				// The CanExecute predicate is re-checked whenever CurrentlySelectedUserGroup
				// changes.
				return _removeUserGroupCommand
				       ?? (_removeUserGroupCommand = new RelayCommand(RemoveUserGroup_Execute, RemoveUserGroup_CanExecute));
			}
		}



		#region Mic Password Stuff

		public ICommand AddMicPasswordCommand
		{
			get
			{
				return _addMicPasswordCommand
				       ?? (_addMicPasswordCommand = new RelayCommand(AddMicPassword_Execute));
			}
		}

		/// <summary>
		/// remove mic password
		/// </summary>
		public ICommand RemoveMicPasswordCommand
		{
			get
			{
				return _removeMicPasswordCommand
				       ?? (_removeMicPasswordCommand = new RelayCommand(RemoveMicPassword_Execute, RemoveMicPassword_CanExecute));
			}
		}


		public IEnumerable<IDevice> ExternalTitanSources
		{
			get { return DeviceList.Where(dev => dev.Type.IsExternalTitanAudioSource()); }
		}

		#endregion

		public IEnumerable<VACSAction> ActionList528
		{
			get { return GetActionList(DeviceTypes.Controller528); }
		}

		public IEnumerable<IDevice> RelayDevices
		{
			get { return DeviceList.OfType<IZoneOwner>().Where(dev => dev.Type == DeviceTypes.RelayTriggerUnit); }
		}

		public IController CurrentlySelectedSystem
		{
			// The first read falls back to LocalSystem. If LocalSystem is also null, the field
			// stays null and the fallback is tried again on the next read.
			get { return _currentlySelectedSystem ?? (_currentlySelectedSystem = LocalSystem); }
			set
			{
				if (_currentlySelectedSystem == value)
					return;
				_currentlySelectedSystem = value;
				RaisePropertyChanged(() => CurrentlySelectedSystem);
				// Reading DeleteSystemCommand creates the command if needed, so this refresh works
				// even before anything has bound to it.
				DeleteSystemCommand.RaiseCanExecuteChanged();
			}
		}

		public RelayCommand AddSystemCommand
		{
			get
			{
				return _addSystemCommand
				       ?? (_addSystemCommand =
					       new RelayCommand(AddSystem_Execute));
			}
		}

		public RelayCommand DeleteSystemCommand
		{
			get
			{
				return _deleteSystemCommand
				       ?? (_deleteSystemCommand =
					       new RelayCommand(DeleteSystem_Execute, DeleteSystem_CanExecute));
			}
		}

		public IEnumerable<IDevice> DigitalMics
		{
			get
			{
				return
					DeviceList.Where(
						device =>
							device.Type == DeviceTypes.Microphone100 || device.Type == DeviceTypes.Microphone200 || device.Type == DeviceTypes.Microphone300 ||
							device.Type == DeviceTypes.Microphone103);
			}
		}

		/// <summary>
		/// These option lists have private setters, so callers can read them but only this class
		/// assigns them.
		/// </summary>
		public IEnumerable<MicLanguages> MicLanguageList { get; private set; }

		public IEnumerable<ScheduleMode> ScheduleModeList { get; private set; }

		public IEnumerable<SidekickType> SidekickTypeList { get; private set; }

		public IEnumerable<DeviceTypes> DeviceTypeList { get; private set; }

		public IEnumerable<CobranetTransmitterTypes> TransmitterTypeList { get; private set; }

		public IEnumerable<CobranetReceiverTypes> ReceiverTypeList { get; private set; }

		public IDaySchedule CurrentlySelectedToneScheduleDay
		{
			get { return _currentlySelectedToneScheduleDay; }
			set
			{
				_currentlySelectedToneScheduleDay = value;
				RaisePropertyChanged(() => CurrentlySelectedToneScheduleDay);
			}
		}

		public DialoutViewModel DialoutDefinition
		{
			get
			{
				// The view model is created once with this VACS as its owner and then reused.
				if (_dialoutDefinition == null)
					_dialoutDefinition = new DialoutViewModel(this);
				return _dialoutDefinition ?? (_dialoutDefinition = new DialoutViewModel(this));
			}
		}

		public AdvancedPhoneSettingsViewModel AdvancedPhoneSettingsDefinition
		{
			get
			{
				if (_advancedPhoneSettingsDefinition == null)
					_advancedPhoneSettingsDefinition = new AdvancedPhoneSettingsViewModel(this);
				return _advancedPhoneSettingsDefinition ?? (_advancedPhoneSettingsDefinition = new AdvancedPhoneSettingsViewModel(this));
			}
		}

		public RelayCommand AddTelephoneTemplateCommand
		{
			get
			{
				return _addTelephoneTemplateCommand
				       ?? (_addTelephoneTemplateCommand = new RelayCommand(AddTelephoneTemplate_Execute));
			}
		}

		public RelayCommand RemoveTelephoneTemplateCommand
		{
			get
			{
				return _removeTelephoneTemplateCommand
				       ?? (_removeTelephoneTemplateCommand = new RelayCommand(RemoveTelephoneTemplate_Execute, RemoveTelephoneTemplate_CanExecute));
			}
		}

		public IEnumerable<IAudioSource> AllAudioSources
		{
			// Devices whose AudioFeeds is null are skipped, so SelectMany does not fail on
			// them.
			get { return DeviceList.OfType<IAudioSourceDevice>().Where(d => d.AudioFeeds != null).SelectMany(d => d.AudioFeeds, (d, source) => source); }
		}

		public IEnumerable<IIPv4Device> IPv4Devices
		{
			get
			{
				// This is an iterator, so it runs lazily, and each enumeration walks DeviceList
				// again.
				foreach (var device in DeviceList.OfType<IIPv4Device>())
					yield return device;
			}
		}

		public IScheduledAction CurrentlySelectedScheduledAction
		{
			get { return _currentlySelectedScheduledAction; }
			set
			{
				if ( _currentlySelectedScheduledAction == value)
				{
					return;
				}
				_currentlySelectedScheduledAction = value;
				RaisePropertyChanged(() => CurrentlySelectedScheduledAction);
				// Deleting a scheduled action is possible only with a selection, so the command
				// re-checks CanExecute here.
				RemoveScheduledActionCommand.RaiseCanExecuteChanged();
			}
		}

		public IList<DayNightEntry> DayNightSchedule
		{
			get
			{
				// Ensures there is one entry for each weekday, adding a blank entry (null times,
				// false flag) for any missing day. Days are visited from Sunday (0) to Saturday
				// (6), so all earlier days are present before each insert and index (int)day is
				// never past the end. For example, [Sat] becomes [Sun, Mon, … Fri, Sat]. Reading
				// the property changes the stored list but raises no PropertyChanged, and
				// duplicate days are left as they are.
				bool changed = false;
				foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().ToList())
				{
					var entry = _dayNightSchedule.FirstOrDefault(e => e.WeekDay == day);
					if (entry == null)
					{
						entry = new DayNightEntry(day, null, null, false);
						_dayNightSchedule.Insert((int)day, entry);
						changed = true;
					}
				}
				// Stored entries may be in any order, so after any insert the list is re-sorted by
				// WeekDay and replaced with a new list.
				if (changed)
					_dayNightSchedule = _dayNightSchedule.OrderBy(e => e.WeekDay).ToList();
				return _dayNightSchedule;
			}
			set
			{
				if (_dayNightSchedule == value)
					return;
				// A given List is stored as that same instance; any other IList is copied into a
				// new List.
				_dayNightSchedule = value as List<DayNightEntry> ?? new List<DayNightEntry>(value);
				RaisePropertyChanged(() => DayNightSchedule);
			}
		}

		public IToneTemplate CurrentlySelectedToneScheduleTemplate
		{
			// ToneScheduleTemplates always adds a template when empty, so this fallback returns
			// its first item rather than null.
			get { return _currentlySelectedToneScheduleTemplate ?? (_currentlySelectedToneScheduleTemplate = ToneScheduleTemplates.FirstOrDefault()); }
			set
			{
				// There is no equality check here, so every assignment raises the notification.
				_currentlySelectedToneScheduleTemplate = value;
				RaisePropertyChanged(() => CurrentlySelectedToneScheduleTemplate);
			}
		}

		public IList<IToneTemplate> ToneScheduleTemplates
		{
			get
			{
				if (_toneScheduleTemplates == null)
					_toneScheduleTemplates = new ObservableCollection<IToneTemplate>();
				// An empty collection gets a "Default Template" on read, so the list is never
				// empty. Because the add goes through the ObservableCollection, listeners see it
				// as a collection change.
				if (!_toneScheduleTemplates.Any())
					_toneScheduleTemplates.Add(new ToneTemplate(this) { Name = "Default Template" });
				return _toneScheduleTemplates;
			}
			set
			{
				if (_toneScheduleTemplates == value)
					return;
				// An ObservableCollection is kept as that same instance; any other list is wrapped
				// in a new ObservableCollection, so change notifications keep working.
				_toneScheduleTemplates = value as ObservableCollection<IToneTemplate> ?? new ObservableCollection<IToneTemplate>(value);
				RaisePropertyChanged(() => ToneScheduleTemplates);
			}
		}

		public IList<IDaySchedule> ToneScheduleDays
		{
			get { return _toneScheduleDays ?? (_toneScheduleDays = new ObservableCollection<IDaySchedule>()); }
			set
			{
				if (_toneScheduleDays == value)
					return;
				_toneScheduleDays = value as ObservableCollection<IDaySchedule> ?? new ObservableCollection<IDaySchedule>(value);
				RaisePropertyChanged(() => ToneScheduleDays);
			}
		}

		public ITelephoneTemplate CurrentlySelectedTelephoneTemplate
		{
			// The fallback is the first telephone template. It is null when there are no
			// templates, and then it is tried again on the next read.
			get { return _currentlySelectedTelephoneTemplate ?? (_currentlySelectedTelephoneTemplate = TelephoneTemplates.FirstOrDefault()); }
			set
			{
				if (_currentlySelectedTelephoneTemplate == value)
					return;
				_currentlySelectedTelephoneTemplate = value;
				// Removing a template depends on the selection, so the command is refreshed before
				// the property change is announced.
				RemoveTelephoneTemplateCommand.RaiseCanExecuteChanged();
				RaisePropertyChanged(() => CurrentlySelectedTelephoneTemplate);
			}
		}

		public VACSAction DialOutIntercomAction
		{
			// The dial-out actions are the telephone's intercom, live and delayed actions. The
			// result is null if there is none.
			get { return ActionList.FirstOrDefault(a => a.InputType == DeviceTypes.Telephone && a.Type == ActionTypes.Intercom); }
		}

		public VACSAction DialOutLiveAction
		{
			get { return ActionList.FirstOrDefault(a => a.InputType == DeviceTypes.Telephone && a.Type == ActionTypes.Live); }
		}

		public VACSAction DialOutDelayedAction
		{
			get { return ActionList.FirstOrDefault(a => a.InputType == DeviceTypes.Telephone && a.Type == ActionTypes.Delayed); }
		}

		public IDevice LocalTelephoneInterface
		{
			// Null-conditional access gives null when there is no LocalSystem, no device list, or
			// no telephone device.
			get { return LocalSystem?.DeviceList?.FirstOrDefault(d => d.Type == DeviceTypes.Telephone); }
		}

	    IVacs IVacs.ParentSystem
	    {
		    // The VACS is its own parent system, so walking up ParentSystem ends here.
		    get { return this; }
	    }

	    /// <summary>
	    /// The JetBrains annotation marks the property as used implicitly, such as through binding
	    /// or reflection, so it is not reported as unused.
	    /// </summary>
	    [UsedImplicitly]
	    public XElement XMLLastBuiltFrom
	    {
		    get { return _xmlLastBuiltFrom; }
		    set
		    {
			    if (_xmlLastBuiltFrom == value)
				    return;
			    _xmlLastBuiltFrom = value;
			    RaisePropertyChanged(() => XMLLastBuiltFrom);
		    }
	    }

	    public IList<IPAUChannelNumber> IPAUOutputChannelNumbers
	    {
		    get;
			private set;
	    }

	    public IList<IPAUChannelNumber> IPAUInputChannelNumbers
	    {
		    get;
			private set;
	    }

	    public IList<RtpCodec> CodecList { get; private set; }

	    public IList<RelayTypes> ActivationTypeList
	    {
		    get;
		    private set;
	    }

	    public DateTime CurrentSystemTime
	    {
		    // Until a value is set, each read returns the local clock at that moment. After any
		    // assignment, the stored value is returned and no longer follows the clock, because
		    // the setter takes a non-nullable DateTime and cannot clear it.
		    get { return _currentSystemTime ?? DateTime.Now; }
		    set
		    {
			    _currentSystemTime = value;
				RaisePropertyChanged(() => CurrentSystemTime);
		    }
	    }
    }

}
