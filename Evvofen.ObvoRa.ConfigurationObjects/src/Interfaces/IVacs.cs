/*
 * Declares the root contract for one system's configuration: the lists of devices, takes, chimes,
 * events, zone groups, templates, schedules, faults and other settings it holds, the items the
 * screens have currently selected, and a set of Next... methods that hand out numbers and
 * identifiers for new entries. Child contracts such as IVacsTake, IZoneGroup, IMic528Template and
 * ITouchMicTemplate point back to it through ParentSystem, so it is the shared object they reach
 * for lookups and new numbers. It is paired with the Vacs model type through IModelParser<Vacs>.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
    using Evvofen.ObvoRa.Model;
    using Evvofen.ObvoRa.Model.Serialization;
    using Evvofen.ObvoRa.Types;
    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;

    public interface IVacs : IToneTemplateOwner, IActionOwner, IEvvofenViewModelBase, IModelParser<Vacs>
    {
        /// <summary>
        /// Typed as IVacs itself, so one system can refer to another of the same kind; nothing here
        /// says whether it may be null.
        /// </summary>
        IVacs ParentSystem { get; }
        IVacsFeatures Features { get; }

        /// <summary>Asks the user (or only tells, when no confirmation is wanted); the screens may replace it.</summary>
        UserPromptHandler UserPromptCallback { get; set; }
        IEnumerable<IIPv4Device> IPv4Devices { get; }
        IList<ITelephoneTemplate> TelephoneTemplates { get; set; }
        IList<IVacsTake> TelephonePrompts { get; set; }
        IList<VACSAction> ActionList { get; set; }
        IEnumerable<IDevice> DefaultDeviceList { get; }
        IList<IVacsTake> Takes { get; set; }
        IList<IVacsTake> Chimes { get; set; }
        IEnumerable<IDevice> Inputs { get; }
        IList<IEvent> Events { get; set; }
        /// <summary>
        /// Each entry pairs a Genders value with two strings, read by position as Item2 and Item3.
        /// </summary>
        IList<Tuple<Genders, string, string>> GenderLanguagePairs { get; }
        IList<IZoneGroup> ZoneGroups { get; set; }
        IAnnouncementClass TelephoneAnnouncementClass { get; }
        IList<IAnnouncementClass> AnnouncementClasses { get; set; }
        IAnnouncementClass CurrentlySelectedAnnouncementClass { get; set; }
        IEnumerable<IAlertImageCategory> AllAlertImageCategories { get; }
        IEnumerable<IDevice> TitanFrames { get; }
        IList<IEmailList> EmailLists { get; set; }
        IList<ITouchMicTemplate> TouchMicTemplates { get; set; }
        ILocalVacsController LocalSystem { get; }
        /// <summary>
        /// Only a getter is declared, so the list reference cannot be replaced through this
        /// contract; changes go through the list's own methods.
        /// </summary>
        IList<DisplayFault> FaultList { get; }
        DateTime CurrentSystemTime { get; set; }
        IList<IDevice> DeviceList { get; set; }
        IList<IMic528Template> MicTemplates528 { get; set; }
        IList<IUserGroup> GroupList { get; set; }

        IEnumerable<IDevice> LocalSoundcards { get; }

        IList<IAlertImageCategory> AlertImageCategories { get; set; }
        IList<IAlertImage> AlertImages { get; set; }
        IFaultDescriptionManager FaultManager { get; set; }
        ISipConfiguration SipConfiguration { get; set; }
        IList<IController> Controllers { get; set; }
        IList<IZoneOwner> GroupedOutputsList { get; }
        IList<ActionTypes> ActionTypeList { get; }
        IList<IPAUChannelNumber> IPAUOutputChannelNumbers { get; }
        IList<IPAUChannelNumber> IPAUInputChannelNumbers { get; }
        IList<RelayTypes> ActivationTypeList { get; }
        IList<RtpCodec> CodecList { get; }
        /// <summary>
        /// Holds an XElement alongside the object lists and can be replaced through the setter.
        /// </summary>
        XElement XMLLastBuiltFrom { get; set; }
        IZoneGroup CurrentlySelectedZoneGroup { get; set; }
        IList<IScheduledAction> ScheduledActions { get; set; }
        IList<IMicPassword> MicPasswordList { get; set; }
        IList<ILanguageEntry> Languages { get; set; }
        IList<IGlobalAction> GlobalActions { get; set; }
        bool EnterpriseControlled { get; set; }
        /// <summary>
        /// Unsigned counts, so neither can go below zero; both are read-only here.
        /// </summary>
        uint HDEndpoints { get; }
        uint SDEndpoints { get; }
        IEnumerable<IDevice> MonitorMics { get; }
        IMicPassword CurrentlySelectedMicPassword { get; set; }
        VACSAction DialOutIntercomAction { get; }
        VACSAction DialOutLiveAction { get; }
        VACSAction DialOutDelayedAction { get; }
        IDevice LocalTelephoneInterface { get; }
        ITelephoneTemplate CurrentlySelectedTelephoneTemplate { get; set; }
        bool IsCobranet { get; }
        bool IsDante { get; }
        IEnumerable<IAudioSource> AllAudioSources { get; }
        IDevice CurrentlySelectedDevice { get; set; }
        IList<IDaySchedule> ToneScheduleDays { get; set; }
        IList<IToneTemplate> ToneScheduleTemplates { get; set; }
        IToneTemplate CurrentlySelectedToneScheduleTemplate { get; set; }
        IList<global::Evvofen.ObvoRa.ConfigurationObjects.DayNightEntry> DayNightSchedule { get; set; }
        IScheduledAction CurrentlySelectedScheduledAction { get; set; }
        SoundcardTypes SoundcardType { get; set; }
        bool RequireSystemNumberUniqueness { get; set; }

        /// <summary>
        /// The int-returning Next... methods always give a number, since their return type cannot
        /// be null.
        /// </summary>
        int NextTelephoneTemplateID();

        int NextActionID();

        int NextPromptEntryCode();

        int NextEntryCode();

        int NextEventID();

        int NextScheduledActionID();

        int NextDeviceID();

        int NextGlobalActionID();

        /// <summary>
        /// Unlike the ID methods above, this and NextMicNumber return int?, so callers must handle
        /// null.
        /// </summary>
        int? NextVirtualMicNumber();

        int? NextMicNumber();

        /// <summary>
        /// Takes an id and may return null.
        /// </summary>
        int? NextTitanBridgeFrameNumber(int id);

        int? NextTitanAmpFrameNumber(int id);

        /// <summary>
        /// The device argument is optional and is null when left out.
        /// </summary>
        int NextZoneNumber(int startNumber, int maxZones, IDevice disregardDevice = null);

        bool ValidateOutgoing();

        void FillOutDevices();

        int NextBundleNumber(IDevice device);

        /// <summary>
        /// A bundle number is checked together with a system number, so the same bundle number can
        /// exist under different system numbers.
        /// </summary>
        bool BundleExists(int bundleNum, int systemNumber);

        int NextSIPExtensionID();

        /// <summary>
        /// Adding and removing go through these methods, alongside the settable DeviceList.
        /// </summary>
        void AddDevice(IDevice newDev);

        void RemoveDevice(IDevice dev);

        string NextIPAddress();

        /// <summary>
        /// Returns ushort, the same type as IZoneGroup.ID, so the values fit that ID directly.
        /// </summary>
        ushort NextZoneGroupID();

        int NextSystemID();

        void ChangeLocalSystemIpAddress(string oldIp, string newIp);

        /// <summary>
        /// A byte result limits these IDs to 0 through 255.
        /// </summary>
        byte NextAnnouncementClassID(IAnnouncementClass announcementClass);

        int NextAlertImageCategoryID();

        int NextTemplateID();

        int NextTouchMicTemplateID();

        int NextEmailListID();

        /// <summary>
        /// Takes a Vacs model directly, separate from the IModelParser&lt;Vacs&gt; contract.
        /// </summary>
        void ParseGroupsModel(Vacs model);

        /// <summary>
        /// Returns int, matching the int ID of IUserGroup entries in GroupList.
        /// </summary>
        int NextGroupID();

        int NextPasswordID();

        int NextImageID();

        int NextTakeID();

        /// <summary>
        /// Pairs with the read-only Inputs sequence.
        /// </summary>
        void InvalidateInputs();
    }
}
