/*
 * Converts the VACS view-model configuration into its Model.Vacs form, and separately checks one
 * rule that spans devices. ApplyToModel goes through each child collection in turn. For every item
 * it creates a new model object, lets that item's own ApplyToModel fill it, and assigns the
 * resulting list to the matching model property. A null source collection leaves its model
 * property as it was, but the two tone schedule lists are assigned even when null.
 * ValidateOutgoing reports its error through Messages and returns a flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Resources;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.MS528.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Properties;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using IVacs = Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IVacs;
using Localize = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
  public partial class VACS : EvvofenViewModelBase, IVacs, IToneTemplateOwner, IActionOwner, IModelParser<Evvofen.ObvoRa.Model.Vacs>
  {
    #region IVACS Members

    /// <summary>
    /// Returns false only after the error has been sent, so a caller needs just the result. For
    /// example, if one device has an intercom button action and every SIP extension has
    /// AllowOutgoingCalls false, this returns false; if no device has an intercom action, it
    /// returns true whatever the extensions say.
    /// </summary>
    public bool ValidateOutgoing()
    {
      // With no device list there are neither intercom actions nor extensions to compare, so the
      // check passes.
      if (DeviceList != null)
      {
        // At least one Intercom Button Action Call Extension must used outgoing calls, SIP_issue#20
        if (DeviceList.SelectMany(d => d.ButtonActions).OfType<IIntercomButtonAction>().Any())
        {
          // Only devices that implement ISipExtensionOwner contribute extensions, and one
          // extension allowing outgoing calls on any such device satisfies the rule.
          if (!DeviceList.OfType<ISipExtensionOwner>().SelectMany(d => d.SIPExtensions).Any(e => e.AllowOutgoingCalls))
          {
            Messages.SendError(Localize.Error_AtLeastOneSipExtensionWithOutgoingCallsMustBeDefined);
            return false;
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Each block builds a new list of newly created model objects, so the model never holds the
    /// view-model's list instances. Items convert themselves through their own ApplyToModel, and
    /// this method only collects the results.
    /// </summary>
    public void ApplyToModel(Evvofen.ObvoRa.Model.Vacs model)
    {
      // Runs before anything is read, so every collection copied below reflects whatever state the
      // cleanup leaves behind.
      CleanupReferences();
      model.UId = Uid;

      // This null check sets the pattern used by most blocks below: a null source keeps the
      // model's existing Actions, and an empty source replaces them with an empty list.
      if (ActionList != null)
      {
        List<Model.VacsAction> targetActionList = new List<Model.VacsAction>();
        // ToList materialises the sequence first, so the loop runs over a separate list rather
        // than enumerating ActionList directly.
        foreach (VACSAction sourceAction in ActionList.ToList())
        {
          Model.VacsAction targetAction = new Model.VacsAction();
          sourceAction.ApplyToModel(targetAction);
          targetActionList.Add(targetAction);
        }
        model.Actions = targetActionList;
      }

      // Categories are copied in their current order; nothing here links them to the images copied
      // next.
      if (AlertImageCategories != null)
      {
        List<Model.AlertImageCategory> targetImageCategories = new List<Model.AlertImageCategory>();
        foreach (IAlertImageCategory sourceCategory in AlertImageCategories.ToList())
        {
          Model.AlertImageCategory targetCategory = new Model.AlertImageCategory();
          sourceCategory.ApplyToModel(targetCategory);
          targetImageCategories.Add(targetCategory);
        }

        model.AlertImageCategories = targetImageCategories;
      }

      if (AlertImages != null)
      {
        List<Model.AlertImage> targetImages = new List<Model.AlertImage>();
        foreach (IAlertImage sourceImage in AlertImages)
        {
          Model.AlertImage targetImage = new Model.AlertImage();
          sourceImage.ApplyToModel(targetImage);
          targetImages.Add(targetImage);
        }

        model.AlertImages = targetImages;
      }

      // Announcement classes follow the same create, fill and add sequence, one model object per
      // source item.
      if (AnnouncementClasses != null)
      {
        List<Model.AnnouncementClass> targetClasses = new List<Model.AnnouncementClass>();
        foreach (IAnnouncementClass sourceClass in AnnouncementClasses.ToList())
        {
          Model.AnnouncementClass targetClass = new Model.AnnouncementClass();
          sourceClass.ApplyToModel(targetClass);
          targetClasses.Add(targetClass);
        }

        model.AnnouncementClasses = targetClasses;
      }

      // Chimes convert to VacsTake just as Takes and TelephonePrompts do, but each goes into its
      // own model list.
      if (Chimes != null)
      {
        List<Model.VacsTake> targetTakes = new List<Model.VacsTake>();
        foreach (IVacsTake sourceTake in Chimes.ToList())
        {
          Model.VacsTake targetTake = new Model.VacsTake();
          sourceTake.ApplyToModel(targetTake);
          targetTakes.Add(targetTake);
        }

        model.Chimes = targetTakes;
      }

      // Each controller fills a new VacsController through the IController interface, so any
      // implementing type is handled the same way.
      if (Controllers != null)
      {
        List<Model.VacsController> targetControllers = new List<Model.VacsController>();
        foreach (IController sourceController in Controllers.ToList())
        {
          Model.VacsController targetController = new Model.VacsController();
          sourceController.ApplyToModel(targetController);
          targetControllers.Add(targetController);
        }

        model.Controllers = targetControllers;
      }

      if (DayNightSchedule != null)
      {
        List<Model.DayNightEntry> targetEntries = new List<Model.DayNightEntry>();
        // Entries are written in WeekDay order regardless of the order in the source. OrderBy is
        // stable, so two entries with the same WeekDay keep their relative order.
        foreach (DayNightEntry targetEntry in DayNightSchedule.OrderBy(e => e.WeekDay).ToList())
        {
          Model.DayNightEntry entry = new Model.DayNightEntry();
          targetEntry.ApplyToModel(entry);
          targetEntries.Add(entry);
        }
        model.DayNightSchedule = targetEntries;
      }

      // The TTS defaults are copied unconditionally from TTSVoice, unlike the collections, which
      // are guarded by null checks.
      model.DefaultTTSSpeed = TTSVoice.DefaultSpeed;
      model.DefaultTTSBitRate = TTSVoice.DefaultBitRate;
      model.DefaultTTSGender = TTSVoice.DefaultGender;
      model.DefaultTTSSampleRate = TTSVoice.DefaultSampleRate;
      model.DefaultTTSVolume = TTSVoice.DefaultVolume;

      // Devices are copied in list order. ValidateOutgoing reads the same DeviceList, but nothing
      // here calls it.
      if (DeviceList != null)
      {
        List<Model.Devices.Device> targetDevices = new List<Model.Devices.Device>();
        foreach (IDevice sourceDevice in DeviceList.ToList())
        {
          Model.Devices.Device targetDevice = new Model.Devices.Device();
          sourceDevice.ApplyToModel(targetDevice);
          targetDevices.Add(targetDevice);
        }

        model.Devices = targetDevices;
      }

      if (EmailLists != null)
      {
        List<Model.EmailList> targetEmailLists = new List<Model.EmailList>();
        foreach (IEmailList sourceEmailList in EmailLists.ToList())
        {
          Model.EmailList targetEmailList = new Model.EmailList();
          sourceEmailList.ApplyToModel(targetEmailList);
          targetEmailLists.Add(targetEmailList);
        }

        model.EmailLists = targetEmailLists;
      }

      if (Events != null)
      {
        List<Model.Event> targetEvents = new List<Model.Event>();
        foreach (IEvent sourceEvent in Events.ToList())
        {
          Model.Event targetEvent = new Model.Event();
          sourceEvent.ApplyToModel(targetEvent);
          targetEvents.Add(targetEvent);
        }

        model.Events = targetEvents;
      }

      if (GlobalActions != null)
      {
        List<Model.GlobalAction> targetActions = new List<Model.GlobalAction>();
        foreach (IGlobalAction sourceAction in GlobalActions.ToList())
        {
          Model.GlobalAction targetAction = new Model.GlobalAction();
          sourceAction.ApplyToModel(targetAction);
          targetActions.Add(targetAction);
        }

        model.GlobalActions = targetActions;
      }

      // The view-model's GroupList feeds the model property named UserGroups.
      if (GroupList != null)
      {
        List<Model.UserGroup> targetGroupList = new List<Model.UserGroup>();
        foreach (IUserGroup sourceGroup in GroupList.ToList())
        {
          Model.UserGroup targetGroup = new Model.UserGroup();
          sourceGroup.ApplyToModel(targetGroup);
          targetGroupList.Add(targetGroup);
        }
        model.UserGroups = targetGroupList;
      }

      if (Languages != null)
      {
        List<Model.LanguageEntry> targetLanguageList = new List<Model.LanguageEntry>();
        foreach (ILanguageEntry sourceLanguage in Languages.ToList())
        {
          Model.LanguageEntry languageEntry = new Model.LanguageEntry();
          sourceLanguage.ApplyToModel(languageEntry);
          targetLanguageList.Add(languageEntry);
        }

        model.Languages = targetLanguageList;
      }

      // Mic passwords map one to one from MicPasswordList to model.MicPasswords.
      if (MicPasswordList != null)
      {
        List<Model.MicPassword> targetMpList = new List<Model.MicPassword>();
        foreach (IMicPassword sourceMp in MicPasswordList.ToList())
        {
          Model.MicPassword targetMp = new Model.MicPassword();
          sourceMp.ApplyToModel(targetMp);
          targetMpList.Add(targetMp);
        }

        model.MicPasswords = targetMpList;
      }

      // MS528 templates and touch mic templates go into separate model lists with separate
      // template types.
      if (MicTemplates528 != null)
      {
        List<Model.MicTemplates.Mic528Template> targetTemplate528List = new List<Model.MicTemplates.Mic528Template>();
        foreach (IMic528Template sourceTemplate528 in MicTemplates528.ToList())
        {
          Model.MicTemplates.Mic528Template targetTemplate528 = new Model.MicTemplates.Mic528Template();
          sourceTemplate528.ApplyToModel(targetTemplate528);
          targetTemplate528List.Add(targetTemplate528);
        }
        model.Mic528Templates = targetTemplate528List;
      }

      if (TouchMicTemplates != null)
      {
        List<Model.MicTemplates.TouchMicTemplate> targetTouchMicTemplates = new List<Model.MicTemplates.TouchMicTemplate>();
        foreach (ITouchMicTemplate sourceTouchMicTemplate in TouchMicTemplates.ToList())
        {
          Model.MicTemplates.TouchMicTemplate targetTouchMicTemplate = new Model.MicTemplates.TouchMicTemplate();
          sourceTouchMicTemplate.ApplyToModel(targetTouchMicTemplate);
          targetTouchMicTemplates.Add(targetTouchMicTemplate);
        }

        model.TouchMicTemplates = targetTouchMicTemplates;
      }

      // SipConfiguration is a single object, so a single new Trunk is filled instead of a list.
      if (SipConfiguration != null)
      {
        Model.Trunk targetSipConfig = new Model.Trunk();
        SipConfiguration.ApplyToModel(targetSipConfig);
        model.SipConfiguration = targetSipConfig;
      }

      if (ScheduledActions != null)
      {
        List<Model.ScheduledAction> targetSchedActions = new List<Model.ScheduledAction>();
        foreach (IScheduledAction sourceAction in ScheduledActions.ToList())
        {
          Model.ScheduledAction targetAction = new Model.ScheduledAction();
          sourceAction.ApplyToModel(targetAction);
          targetSchedActions.Add(targetAction);
        }

        model.ScheduledActions = targetSchedActions;
      }

      // A second VacsTake list, kept apart from Chimes and TelephonePrompts.
      if (Takes != null)
      {
        List<Model.VacsTake> targetTakes = new List<Model.VacsTake>();
        foreach (IVacsTake sourceTake in Takes.ToList())
        {
          Model.VacsTake targetTake = new Model.VacsTake();
          sourceTake.ApplyToModel(targetTake);
          targetTakes.Add(targetTake);
        }

        model.Takes = targetTakes;
      }

      if (TelephonePrompts != null)
      {
        List<Model.VacsTake> targetPromptsList = new List<Model.VacsTake>();
        foreach (IVacsTake sourcePrompt in TelephonePrompts.ToList())
        {
          Model.VacsTake targetPrompt = new Model.VacsTake();
          sourcePrompt.ApplyToModel(targetPrompt);
          targetPromptsList.Add(targetPrompt);
        }

        model.TelephonePrompts = targetPromptsList;
      }

      if (TelephoneTemplates != null)
      {
        List<Model.TelephoneTemplate> targetTemplateList = new List<Model.TelephoneTemplate>();
        // Templates are written in ascending OrderIndex, so the model's list position follows
        // OrderIndex and not the collection order. Ties keep their source order.
        foreach (ITelephoneTemplate sourceTemplate in TelephoneTemplates.OrderBy(t => t.OrderIndex).ToList())
        {
          Model.TelephoneTemplate targetTemplate = new Model.TelephoneTemplate();
          sourceTemplate.ApplyToModel(targetTemplate);
          targetTemplateList.Add(targetTemplate);
        }

        model.TelephoneTemplates = targetTemplateList;
      }

      // Unlike the if-guarded blocks, the null-conditional here assigns null to the model when
      // ToneScheduleDays is null, which overwrites any earlier value. The lambda given to With
      // calls the source day's ApplyToModel on the new DaySchedule.
      model.ToneScheduleDays = ToneScheduleDays?.Select(d => new Model.ToneSchedules.DaySchedule().With(apply => d.ApplyToModel(apply))).ToList();
      // The same null handling applies: a null ToneScheduleTemplates sets model.ToneTemplates to
      // null.
      model.ToneTemplates = ToneScheduleTemplates?.Select(d => new Model.ToneSchedules.ToneTemplate().With(apply => d.ApplyToModel(apply))).ToList();

      if (ZoneGroups != null)
      {
        // The four highest ushort values are left out of the model. For example, a zone group with
        // ID 0xFFFE is skipped, while one with ID 0x0005 or 0xFFFB is copied.
        ushort[] excludeIDs = new ushort[]
                                {
                                              0xFFFF, 0xFFFE,
                                              0xFFFD, 0xFFFC
                                            };
        List<Model.ZoneGroup> targetZoneGroupList = new List<Model.ZoneGroup>();
        // Filtering happens before ToList, so the excluded groups never get a model object, and
        // the remaining groups keep their source order.
        foreach (IZoneGroup sourceZoneGroup in ZoneGroups.Where(zg => !excludeIDs.Contains(zg.ID)).ToList())
        {
          Model.ZoneGroup targetZoneGroup = new Model.ZoneGroup();
          sourceZoneGroup.ApplyToModel(targetZoneGroup);
          targetZoneGroupList.Add(targetZoneGroup);
        }

        model.ZoneGroups = targetZoneGroupList;
      }
    }

    #endregion
  }
}
