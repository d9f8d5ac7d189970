using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
	/// <summary>
	/// The part of VACS that the first commit lacks: the backing fields the other parts use and the
	/// system settings IVacs names that no other part declares.
	/// </summary>
	public partial class VACS
	{
		private readonly IVacsFeatures _features = new VacsFeatures();

		// Collections start empty: the getters of the other parts read them without a null check.
		private ObservableCollection<IAlertImageCategory> _alertImageCategories = new ObservableCollection<IAlertImageCategory>();
		private ObservableCollection<IAlertImage> _alertImages;
		private readonly List<IAlertImageCategory> _allAlertImageCategories = new List<IAlertImageCategory>();
		private ObservableCollection<IAnnouncementClass> _announcementClasses = new ObservableCollection<IAnnouncementClass>();
		private List<DayNightEntry> _dayNightSchedule = new List<DayNightEntry>();
		private ObservableCollection<IDevice> _deviceList = new ObservableCollection<IDevice>();
		private ObservableCollection<IEmailList> _emailLists;
		private ObservableCollection<IEvent> _events = new ObservableCollection<IEvent>();
		private readonly List<Tuple<Genders, string, string>> _genderLanguagePairs = new List<Tuple<Genders, string, string>>();
		private ObservableCollection<IGlobalAction> _globalActions = new ObservableCollection<IGlobalAction>();
		private readonly List<IDevice> _inputs = new List<IDevice>();
		private ObservableCollection<ILanguageEntry> _languages = new ObservableCollection<ILanguageEntry>();
		private ObservableCollection<IMic528Template> _micTemplates528 = new ObservableCollection<IMic528Template>();
		private ObservableCollection<IScheduledAction> _scheduledActions = new ObservableCollection<IScheduledAction>();
		private ObservableCollection<IVacsTake> _takes;
		private ObservableCollection<IVacsTake> _telephonePrompts = new ObservableCollection<IVacsTake>();
		private ObservableCollection<ITelephoneTemplate> _telephoneTemplates = new ObservableCollection<ITelephoneTemplate>();
		private readonly List<IDevice> _titanFrames = new List<IDevice>();
		private ObservableCollection<IDaySchedule> _toneScheduleDays;
		private ObservableCollection<IToneTemplate> _toneScheduleTemplates;
		private ObservableCollection<ITouchMicTemplate> _touchMicTemplates = new ObservableCollection<ITouchMicTemplate>();
		private ObservableCollection<IZoneGroup> _zoneGroups = new ObservableCollection<IZoneGroup>();

		private IAnnouncementClass _currentlySelectedAnnouncementClass;
		private IScheduledAction _currentlySelectedScheduledAction;
		private IController _currentlySelectedSystem;
		private ITelephoneTemplate _currentlySelectedTelephoneTemplate;
		private IDaySchedule _currentlySelectedToneScheduleDay;
		private IToneTemplate _currentlySelectedToneScheduleTemplate;
		private IUserGroup _currentlySelectedUserGroup;
		private IZoneGroup _currentlySelectedZoneGroup;

		private AdvancedPhoneSettingsViewModel _advancedPhoneSettingsDefinition;
		private DialoutViewModel _dialoutDefinition;
		private DateTime? _currentSystemTime;
		private XElement _xmlLastBuiltFrom;

		private Guid? _uid;
		private bool _enterpriseControlled;
		private ISipConfiguration _sipConfiguration;
		private ObservableCollection<VACSAction> _actionList = new ObservableCollection<VACSAction>();
		private ObservableCollection<IVacsTake> _chimes = new ObservableCollection<IVacsTake>();
		private ObservableCollection<IController> _controllers = new ObservableCollection<IController>();
		private readonly ObservableCollection<DisplayFault> _faultList = new ObservableCollection<DisplayFault>();
		private ObservableCollection<IUserGroup> _groupList = new ObservableCollection<IUserGroup>();
		private ObservableCollection<IMicPassword> _micPasswordList = new ObservableCollection<IMicPassword>();
		private List<IDevice> _defaultDeviceList;
		private IMicPassword _currentlySelectedMicPassword;
		private IDevice _currentlySelectedDevice;

		private RelayCommand _removeScheduledActionCommand;
		private RelayCommand _addMicPasswordCommand;
		private RelayCommand _addSystemCommand;
		private RelayCommand _addTelephoneTemplateCommand;
		private RelayCommand _addUserGroupCommand;
		private RelayCommand _deleteSystemCommand;
		private RelayCommand _removeMicPasswordCommand;
		private RelayCommand _removeTelephoneTemplateCommand;
		private RelayCommand _removeUserGroupCommand;
		private SoundcardTypes _soundcardType;
		private bool _requireSystemNumberUniqueness;

		private UserPromptHandler _userPromptCallback;

		/// <summary>
		/// Asks through Messages unless a screen sets its own prompt: a confirmation waits for the
		/// user's yes/no; a plain message is shown as an error and answers false; with
		/// generateMessage the text also goes out as a status line.
		/// </summary>
		public UserPromptHandler UserPromptCallback
		{
			get
			{
				return _userPromptCallback ?? ((message, generateMessage, confirmOption, canCancel) =>
				{
					if (generateMessage)
						Evvofen.GUI.Tools.Messages.SendStatus(message);
					if (confirmOption)
						return Evvofen.GUI.Tools.Messages.UserVerify(message);
					Evvofen.GUI.Tools.Messages.SendError(message);
					return System.Threading.Tasks.Task.FromResult(false);
				});
			}
			set { _userPromptCallback = value; }
		}

		public RelayCommand RemoveScheduledActionCommand
		{
			get
			{
				return _removeScheduledActionCommand
				       ?? (_removeScheduledActionCommand = new RelayCommand(RemoveScheduledAction_Execute, RemoveScheduledAction_CanExecute));
			}
		}

		public IVacsFeatures Features
		{
			get { return _features; }
		}

		public SoundcardTypes SoundcardType
		{
			get { return _soundcardType; }
			set
			{
				if (_soundcardType == value) return;
				_soundcardType = value;
				RaisePropertyChanged(() => SoundcardType);
			}
		}

		public bool RequireSystemNumberUniqueness
		{
			get { return _requireSystemNumberUniqueness; }
			set
			{
				if (_requireSystemNumberUniqueness == value) return;
				_requireSystemNumberUniqueness = value;
				RaisePropertyChanged(() => RequireSystemNumberUniqueness);
			}
		}

		private IVacsTake _currentlySelectedTake;
		private IVacsTake _currentlySelectedChime;
		private IVacsTake _currentlySelectedTelephonePrompt;

		public IVacsTake CurrentlySelectedTake
		{
			get { return _currentlySelectedTake; }
			set
			{
				if (_currentlySelectedTake == value) return;
				_currentlySelectedTake = value;
				RaisePropertyChanged(() => CurrentlySelectedTake);
			}
		}

		public IVacsTake CurrentlySelectedChime
		{
			get { return _currentlySelectedChime; }
			set
			{
				if (_currentlySelectedChime == value) return;
				_currentlySelectedChime = value;
				RaisePropertyChanged(() => CurrentlySelectedChime);
			}
		}

		public IVacsTake CurrentlySelectedTelephonePrompt
		{
			get { return _currentlySelectedTelephonePrompt; }
			set
			{
				if (_currentlySelectedTelephonePrompt == value) return;
				_currentlySelectedTelephonePrompt = value;
				RaisePropertyChanged(() => CurrentlySelectedTelephonePrompt);
			}
		}

		/// <summary>
		/// The element of the XML the system was last built from that <paramref name="newXml"/>
		/// edits: the first element of one of <paramref name="nodeTypes"/> with its name and ID.
		/// A copy is returned, so the caller may change it; null when there is none.
		/// </summary>
		private XElement GetChangedXml(IEnumerable<string> nodeTypes, XElement newXml)
		{
			var old = XMLLastBuiltFrom?.DescendantsAndSelf().FirstOrDefault(e =>
				nodeTypes.Contains(e.Name.LocalName) && e.Name == newXml.Name &&
				(string)e.Attribute("ID") == (string)newXml.Attribute("ID"));
			return old == null ? null : new XElement(old);
		}

		/// <summary>
		/// One default device for each device type that has default actions: the actions
		/// without a device are parented to them.
		/// </summary>
		private List<IDevice> BuildDefaultDeviceList()
		{
			var list = new List<IDevice>();
			foreach (DeviceTypes type in Enum.GetValues(typeof(DeviceTypes)).Cast<DeviceTypes>().Distinct())
			{
				var device = CreateDefaultDevice(type);
				if (device.HasDefaultActions) list.Add(device);
			}
			return list;
		}

		/// <summary>
		/// The system's own action slots are those of its global actions.
		/// </summary>
		public void BuildActionSlots()
		{
			if (GlobalActions == null) return;
			foreach (var globalAction in GlobalActions.ToList())
				globalAction.BuildActionSlots();
		}
	}
}
