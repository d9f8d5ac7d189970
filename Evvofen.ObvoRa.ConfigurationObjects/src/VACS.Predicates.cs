/*
 * Provides the VACS partial class's private single-purpose predicates, selectors and converters
 * over configuration objects. Most take one object and either test its type code, owner ID, ID or
 * another property, or return one of its collections or fields. The one-argument ones fit LINQ
 * method-group calls, and some are composed that way here, such as ButtonActionFrom inside
 * ActionsFromButtons. None read or write fields of the class, so they can be called in any order.
 * ParsedFrom instead builds fresh model objects through IModelParser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public partial class VACS : EvvofenViewModelBase, Interfaces.IVacs, ToneSchedules.Interfaces.IToneTemplateOwner, Interfaces.IActionOwner, IModelParser<Model.Vacs>
    {
        #region Functions
        /// <summary>
        /// True when at least one of the owner's zones implements IRelayZone. An owner with an
        /// empty zone list gives false.
        /// </summary>
        private bool IsDSpWithZones(IZoneOwner d)
        {
            return d.Zones.OfType<IRelayZone>().Any();
        }

        private bool IsDigitalMicStation(IDevice x)
        {
            return x.IsDigitalMicStation;
        }

        private bool IsValidAudioFeedDevice(IAudioSourceDevice dev)
        {
            return dev.AudioFeeds != null;
        }
        private IEnumerable<IAudioSource> AudioFeedsFrom(IAudioSourceDevice dev)
        {
            return dev.AudioFeeds;
        }
        /// <summary>
        /// Returns f as given and does not read dev.
        /// </summary>
        private IAudioSource DefaultToIndexZero(IAudioSourceDevice dev, IAudioSource f)
        {
            return f;
        }

        private DayOfWeek DayNightEntryWeekDay(DayNightEntry d)
        {
            return d.WeekDay;
        }

        /// <summary>
        /// Needs both a TouchMicTemplate input type and entry code 113. Entry code 113 with any
        /// other input type gives false. The two methods below follow the same pattern with 114 and
        /// 115.
        /// </summary>
        private bool IsZonePage(VACSAction a)
        {
            return (a.InputType == DeviceTypes.TouchMicTemplate && a.EntryCode == 113);
        }
        private bool IsPagePage(VACSAction a)
        {
            return (a.InputType == DeviceTypes.TouchMicTemplate && a.EntryCode == 114);
        }
        private bool IsCallPage(VACSAction a)
        {
            return (a.InputType == DeviceTypes.TouchMicTemplate && a.EntryCode == 115);
        }
        /// <summary>
        /// Type is nullable, so a device with a null Type never equals any DeviceTypes value and
        /// fails this and every similar equality test below.
        /// </summary>
        private bool IsGpio(IDevice d)
        {
            return d.Type == DeviceTypes.TouchMicTemplate;
        }
        /// <summary>
        /// Every condition must hold. For example, a non-IP station with IsOutputDevice null
        /// (treated as false) and two zones passes. The same device with IsOutputDevice true, or
        /// with an empty zone list, fails.
        /// </summary>
        private bool IsDigitalNamedStation(IZoneOwner d)
        {
            return (d.Type != DeviceTypes.TelephoneHandsetStation &&
                    d.Type != DeviceTypes.TelephoneSpeakerStation &&
                    !d.IsIpSpeaker &&
                    !(d.IsOutputDevice ?? false) &&
                    d.Zones.Any());
        }
        private bool IsOutputDevice(IDevice d)
        {
            return d.IsOutputDevice ?? false;
        }
        private IEnumerable<IZone> GetZones(IZoneOwner d)
        {
            return d.Zones;
        }
        private bool IsDigitalMicOrDsp(IDevice dev)
        {
            return dev.IsTitanPowerAmpUnit || dev.IsTitanDsp;
        }

        /// <summary>
        /// This is a runtime type test, so subclasses of LocalVacsController also pass.
        /// </summary>
        private bool IsLocalVacs(IController c)
        {
            return c is LocalVacsController;
        }

        private bool HasInputType(IDevice d)
        {
            return d.Type == DeviceTypes.Input;
        }
        private int IDFrom(IDevice d)
        {
            return d.ID;
        }

        private bool HasOutputType(IDevice d)
        {
            return d.Type == DeviceTypes.Output;
        }
        private int IDFrom1(IDevice d)
        {
            return d.ID;
        }
        /// <summary>
        /// A DeviceIndex of 0 or below gives false. Index 1 and higher gives true.
        /// </summary>
        private bool IsPreampOrSpeech(IAudioSource f)
        {
            return f.DeviceIndex > 0;
        }
        /// <summary>
        /// A null MicNumber makes the lifted comparison false, so both the type and an exact 65534
        /// are required.
        /// </summary>
        private bool IsMultiVacs(IDevice i)
        {
            return i.Type == DeviceTypes.TitanPowerAmp && i.MicNumber == 65534;
        }
        /// <summary>
        /// A null MonitorEnabled counts as not monitorable.
        /// </summary>
        private bool IsLiveMonitorable(IDevice x)
        {
            return x.MonitorEnabled ?? false;
        }
        /// <summary>
        /// IsAll below applies the same 255 test to the same interface.
        /// </summary>
        private bool IsAllToneClass(IAnnouncementClass c)
        {
            return c.ID == 255;
        }
        private bool IsAll(IAnnouncementClass ac)
        {
            return ac.ID == 255;
        }
        /// <summary>
        /// Tests against a literal 0. The following three methods test against
        /// AlertImageCategory.SafeAlertCategoryId instead. IsInUse1 and IsInUse2 are exact
        /// negations of IsInUse3, so every category satisfies exactly one side.
        /// </summary>
        private bool IsInUse(IAlertImageCategory c)
        {
            return c.ID != 0;
        }
        private bool IsInUse1(IAlertImageCategory c)
        {
            return !(c.ID == AlertImageCategory.SafeAlertCategoryId);
        }
        private bool IsInUse2(IAlertImageCategory c)
        {
            return !(c.ID == AlertImageCategory.SafeAlertCategoryId);
        }
        private bool IsInUse3(IAlertImageCategory c)
        {
            return c.ID == AlertImageCategory.SafeAlertCategoryId;
        }
        /// <summary>
        /// Both parts must hold. A voice with a gender but a LanguageCode of null, empty or only
        /// spaces fails, and so does a voice with a language code but no gender.
        /// </summary>
        private bool HasNeural(ITtsVoice v)
        {
            return v.Gender.HasValue && !string.IsNullOrWhiteSpace(v.LanguageCode);
        }
        private int IDFrom2(ITouchMicTemplate s)
        {
            return s.ID;
        }
        private int IDFrom3(Interfaces.IGlobalAction a)
        {
            return a.ID;
        }
        private IEnumerable<IZone> GetZones1(IZoneOwner d)
        {
            return d.Zones;
        }
        private int ZoneNumberFrom(IZone z)
        {
            return z.ZoneNumber;
        }
        /// <summary>
        /// Strict bound. An ID of 899 gives true and 900 gives false. IsTake uses the same cut-off
        /// for takes.
        /// </summary>
        private bool IsUnnamed(ITelephoneTemplate t)
        {
            return t.ID < 900;
        }
        private int IDFrom4(IVacsTake take)
        {
            return take.ID;
        }
        private int IDFrom5(IVacsTake chime)
        {
            return chime.ID;
        }
        private bool IsTake(IVacsTake p)
        {
            return p.ID < 900;
        }
        private int IDFrom6(IVacsTake prompt)
        {
            return prompt.ID;
        }
        private bool IsTitanDesktop(IDevice sc)
        {
            return sc.OwnerDeviceID == -1 && sc.Type == DeviceTypes.Input;
        }
        private bool IsTitanStationary(IDevice sc)
        {
            return sc.OwnerDeviceID == -1 && sc.Type == DeviceTypes.Output;
        }
        private bool IsTitanSc11(IDevice sc)
        {
            return sc.OwnerDeviceID == -2 && sc.Type == DeviceTypes.Output;
        }
        /// <summary>
        /// Covers every device matched by IsTitanDesktop, IsTitanStationary and IsTitanSc11, plus
        /// input devices owned by -2, which none of those three match.
        /// </summary>
        private bool IsTitanMic(IDevice sc)
        {
            return (sc.OwnerDeviceID == -1 || sc.OwnerDeviceID == -2)
                && (sc.Type == DeviceTypes.Input || sc.Type == DeviceTypes.Output);
        }
        private bool IsTitan(IDevice d)
        {
            return d.OwnerDeviceID == -1 && d.Type == DeviceTypes.TouchMicTemplate;
        }
        private bool IsTitanIpSpeaker(IDevice d)
        {
            return d.OwnerDeviceID == -1 && d.Type == DeviceTypes.IpMulti;
        }
        /// <summary>
        /// Uses the same condition as IsTitanIpSpeaker, so a device matches both or neither.
        /// </summary>
        private bool IsTitanIpMulti(IDevice d)
        {
            return d.OwnerDeviceID == -1 && d.Type == DeviceTypes.IpMulti;
        }
        /// <summary>
        /// IsOwned and IsInAStation split TouchMicTemplate devices by whether OwnerDeviceID is
        /// null. Any value, including the -1 and -2 tested above, counts as in a station.
        /// </summary>
        private bool IsOwned(IDevice d)
        {
            return d.Type == DeviceTypes.TouchMicTemplate && !d.OwnerDeviceID.HasValue;
        }
        private bool IsInAStation(IDevice d)
        {
            return d.Type == DeviceTypes.TouchMicTemplate && d.OwnerDeviceID.HasValue;
        }
        private bool IsPanel(IDevice d)
        {
            return d.Type == DeviceTypes.ControlTouchPanel;
        }
        private int IDFrom7(IController sys)
        {
            return sys.ID;
        }
        /// <summary>
        /// Only Devices.Device exposes micNumbers. Any other IDevice implementation yields null,
        /// which callers must handle. ToList returns a new list, so changing the result does not
        /// change the device's own collection, while a null micNumbers would make ToList throw.
        /// </summary>
        private List<int?> NumbersFrom(IDevice device)
        {
            var x = device as Devices.Device;
            return (device is Devices.Device) ? x.micNumbers.ToList() : null;
        }
        private List<int?> NumbersFrom1(IDevice device)
        {
            var x = device as Devices.Device;
            return (device is Devices.Device) ? x.micNumbers.ToList() : null;
        }

        private IEnumerable<IIntercomButtonAction> ButtonActionsFrom(IDevice d)
        {
            return d.ButtonActions;
        }
        private bool IsCall(IIntercomButtonAction a)
        {
            return a.ActionType == IntercomButtonActionType.CallPagePage;
        }

        private IEnumerable<ISIPExtension> SipFrom(ISipExtensionOwner d)
        {
            return d.SIPExtensions;
        }
        private bool IsOutgoing(ISIPExtension x)
        {
            return x.AllowOutgoingCalls;
        }

        private DayOfWeek DayNightEntryWeekDay1(DayNightEntry s)
        {
            return s.WeekDay;
        }
        private int IDFrom8(ITelephoneTemplate t)
        {
            return t.ID;
        }
        /// <summary>
        /// Creates an empty model and has the configuration object fill it. The explicit cast
        /// throws InvalidCastException if d does not implement IModelParser for that model type.
        /// The overload below works the same way for tone templates.
        /// </summary>
        private Model.ToneSchedules.DaySchedule ParsedFrom(IDaySchedule d)
        {
            var m = new Model.ToneSchedules.DaySchedule();
            ((IModelParser<Model.ToneSchedules.DaySchedule>)d).ApplyToModel(m);
            return m;
        }
        private Model.ToneSchedules.ToneTemplate ParsedFrom(IToneTemplate t)
        {
            var m = new Model.ToneSchedules.ToneTemplate();
            ((IModelParser<Model.ToneSchedules.ToneTemplate>)t).ApplyToModel(m);
            return m;
        }
        private DayOfWeek DayNightEntryWeekDay2(Model.DayNightEntry d)
        {
            return d.WeekDay;
        }
        /// <summary>
        /// A null Type is replaced by the enum's zero value before the lookup. It therefore matches
        /// only if one of the four listed types has that underlying value.
        /// </summary>
        private bool IsTestTone(IDevice d)
        {
            var list = new DeviceTypes[] {
                DeviceTypes.VacsGsmGateway,
                DeviceTypes.VacsPstnGateway,
                DeviceTypes.MicStation,
                DeviceTypes.AnalogMicTemplate,
            };
            return list.Contains(d.Type ?? 0);
        }
        private int IDFrom9(IVacsTake t)
        {
            return t.ID;
        }
        private bool IsWhateverIDontNeseDownNow(Devices.Device d)
        {
            return d.Type == DeviceTypes.TouchMicTemplate;
        }
        private bool IsInUse4(ITelephoneTemplate t)
        {
            return !(t.ID == Telephone.Templates.TelephoneTemplate.TelephoneTemplateIdUsePassword);
        }
        private bool IsInUse5(ITelephoneTemplate t)
        {
            return !(t.ID == Telephone.Templates.TelephoneTemplate.TelephoneTemplateIdUsePassword);
        }
        /// <summary>
        /// Splits on every hyphen. "10-20" gives ["10", "20"], "5" gives ["5"], "5-" gives ["5",
        /// ""] and "1-2-3" gives three parts. A null range throws.
        /// </summary>
        private string[] SplitRange(string range)
        {
            return range.Split('-');
        }
        private IEnumerable<IRelayZone> GetGpioZones(IZoneOwner d)
        {
            return d.Zones.OfType<IRelayZone>();
        }
        private IEnumerable<IFaultDescription> TriggersFrom(IRelayZone z)
        {
            return z.Triggers;
        }

        private IEnumerable<string> IPAddressesFrom(IDevice d)
        {
            return d.IPAddresses;
        }
        private IEnumerable<string> AllIpAddressesFrom(Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces.IController s)
        {
            return s.AllIpAddresses;
        }
        /// <summary>
        /// Accepts either of two types. IsSpeed below accepts only TitanPowerAmp.
        /// </summary>
        private bool IsPowerAmp(IDevice d)
        {
            return d.Type == DeviceTypes.TitanPowerAmp || d.Type == DeviceTypes.TitanJob;
        }
        private bool TempHasPages(ITouchMicTemplate t)
        {
            return t.Pages != null;
        }
        private IEnumerable<ITouchMicTemplatePage> PagesFrom(ITouchMicTemplate t)
        {
            return t.Pages;
        }
        private IEnumerable<ITouchMicTemplateObject> ObjectsFrom(ITouchMicTemplatePage t)
        {
            return t.Objects;
        }
        private bool HasIcons(TouchMicTemplateIconPanel p)
        {
            return p.Icons != null;
        }
        private IEnumerable<IActionIcon> IconsFrom(TouchMicTemplateIconPanel i)
        {
            return i.Icons;
        }
        private bool IsIpMulti(IDevice d)
        {
            return d.Type == DeviceTypes.TouchMicTemplate;
        }
        private IEnumerable<ITelephoneTemplateNode> TemplateNodesFrom(ITelephoneTemplate t)
        {
            return t.TemplateNodes;
        }
        private bool IsSpeed(IDevice d)
        {
            return d.Type == DeviceTypes.TitanPowerAmp;
        }
        private IEnumerable<ITouchMicTemplatePage> PagesFrom1(ITouchMicTemplate t)
        {
            return t.Pages;
        }
        /// <summary>
        /// Keeps only ActionButton objects on the page and maps each to its ButtonAction. A null
        /// ButtonAction passes through into the sequence, and nothing runs until the result is
        /// enumerated.
        /// </summary>
        private IEnumerable<VACSAction> ActionsFromButtons(ITouchMicTemplatePage p)
        {
            return p.Objects.OfType<ActionButton>().Select(ButtonActionFrom);
        }
        private VACSAction ButtonActionFrom(ActionButton b)
        {
            return b.ButtonAction;
        }
        private IEnumerable<ITouchMicTemplatePage> PagesFrom2(ITouchMicTemplate t)
        {
            return t.Pages;
        }
        /// <summary>
        /// Flattens the icons of every icon panel on the page into one sequence of their LiveAction
        /// values, evaluated lazily.
        /// </summary>
        private IEnumerable<VACSAction> ActionsFromIconPanels(ITouchMicTemplatePage p)
        {
            return p.Objects.OfType<TouchMicTemplateIconPanel>().SelectMany(PanelsFrom).Select(ButtonActionFrom1);
        }
        private IEnumerable<IActionIcon> PanelsFrom(TouchMicTemplateIconPanel pnl)
        {
            return pnl.Icons;
        }
        private VACSAction ButtonActionFrom1(IActionIcon b)
        {
            return b.LiveAction;
        }

        private bool IsIpStation(IDevice d)
        {
            return d.Type == DeviceTypes.IpStation;
        }

        /// <summary>
        /// IsButton, IsEntry and IsAction classify an action by the runtime type of its Parent. A
        /// null Parent fails all three, and a parent implementing several of these interfaces
        /// passes each matching test.
        /// </summary>
        private bool IsButton(VACSAction a)
        {
            return (a.Parent as IEvent) != null;
        }
        private bool IsEntry(VACSAction a)
        {
            return (a.Parent as IScheduledAction) != null;
        }
        private bool IsAction(VACSAction a)
        {
            return (a.Parent as IGlobalAction) != null;
        }
        private IEnumerable<IZone> GetZones2(IZoneOwner d)
        {
            return d.Zones;
        }
        private int ZoneNumberFrom1(IZone z)
        {
            return z.ZoneNumber;
        }
        private ushort IDFrom1(IZoneGroup z)
        {
            return z.ID;
        }
        /// <summary>
        /// A null ZoneNumbers collection is treated as having no zones.
        /// </summary>
        private bool AnyZone(VACSAction z)
        {
            var x = z.ZoneNumbers;
            return (x == null) ? false : x.Any();
        }
        private IEnumerable<IPickerMicTemplatePage> GetPickerPages(ITouchMicTemplate t)
        {
            return t.Pages.OfType<IPickerMicTemplatePage>();
        }
        /// <summary>
        /// A Parent that is not a Devices.Device comes back as null. HasValidDevice rejects that
        /// case along with devices flagged IsDefault.
        /// </summary>
        private Devices.Device DeviceFrom(VACSAction act)
        {
            return act.Parent as Devices.Device;
        }
        private bool HasValidDevice(Devices.Device device)
        {
            return device != null && !device.IsDefault;
        }
        private int IDFrom10(IVacsTake d)
        {
            return d.ID;
        }
        private int IDFrom11(IVacsTake c)
        {
            return c.ID;
        }
        private bool IsOnDay(DayNightEntry e, DayOfWeek day)
        {
            return e.WeekDay == day;
        }
        /// <summary>
        /// Checks HasValue first, so a device with no type is never in the list. IsSdDevice applies
        /// the same check to its own list.
        /// </summary>
        private bool IsHdDevice(IDevice d, DeviceTypes[] hdList)
        {
            return d.Type.HasValue && hdList.Contains(d.Type.Value);
        }
        private bool IsSdDevice(IDevice d, DeviceTypes[] sdList)
        {
            return d.Type.HasValue && sdList.Contains(d.Type.Value);
        }
        /// <summary>
        /// A null MicNumber is looked up as 0. Such a device is therefore reported invalid unless
        /// validNums contains 0.
        /// </summary>
        private bool HasInvalidMicNumber(IDevice i, List<int> validNums)
        {
            return !validNums.Contains(i.MicNumber ?? 0);
        }
        /// <summary>
        /// Uses lifted equality. A null MicNumber matches a null micNum, and a null on only one
        /// side never matches.
        /// </summary>
        private bool HasMicNumber(IDevice i, int? micNum)
        {
            return i.MicNumber == micNum;
        }
        #endregion
    }
}
