/*
 * Converts a Vacs configuration model to and from its XML forms: the main configuration document
 * rooted at IEDvACSConfig, a schedule_data tone schedule document, and separate lookup documents
 * for device access codes, user groups and mic passwords. Each section or item is handed to its
 * own serializer, built around a fresh or existing model object, whose LoadXml fills that object
 * and whose BuildXml returns its element. Every method reads or writes the Model given to the
 * constructor. LoadXml replaces only the properties whose sections it finds and leaves the rest as
 * they were. Most collections are sorted by ID both on load and on save, so a save after a load
 * writes items in a stable order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Evvofen.ObvoRa.Model.Devices;
using System;
using System.IO;
using System.Xml;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.Model.Serialization.Devices;
using Evvofen.ObvoRa.Model.Serialization.MicTemplates;
using Evvofen.ObvoRa.Model.Serialization.ToneSchedules;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
    /// <summary>
    /// Serializer for the whole Vacs model; the Model property it reads and writes is inherited
    /// from the base class and is the instance passed to the constructor.
    /// </summary>
    public class VacsXmlSerializer : ObvoRaXmlSerializer<Vacs>
    {
        public VacsXmlSerializer(Vacs model) : base(model)
        {
        }

        /// <summary>
        /// Fills Model from the configuration root element. Each section is looked up by element
        /// name, not by position, so the order of sections in the file does not matter. The Parse
        /// calls here throw on malformed numbers, GUIDs or enum names, which leaves Model holding
        /// the sections already read before the failure.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            // Removes every attribute from the passed element itself before reading, so the
            // caller's element is changed; child elements keep their attributes.
            el.RemoveAttributes();

            // get the id of the vacs configuration
            var id = (string)el.ReadValueString("uid", "value");
            // A missing or blank uid leaves Model.UId as it was; a non-blank value that is not a
            // GUID makes Guid.Parse throw.
            if (!String.IsNullOrWhiteSpace(id))
            {
                Model.UId = Guid.Parse(id);
            }

            // get the default tts settings
            var defaultTTS = el.Element("tts")?.Element("defaults");
            // Each TTS default is optional: an absent child keeps the model's current value, while
            // a present one must parse or the load throws.
            if (defaultTTS != null)
            {
                var speed = defaultTTS.Element("speed");
                var volume = defaultTTS.Element("volume");
                var sampleRate = defaultTTS.Element("sample_rate");
                var bitRate = defaultTTS.Element("bit_rate");
                var gender = defaultTTS.Element("gender");

                if (speed != null)
                {
                    Model.DefaultTTSSpeed = Int32.Parse(speed.Value);
                }
                if (volume != null)
                {
                    Model.DefaultTTSVolume = Int32.Parse(volume.Value);
                }
                if (sampleRate != null)
                {
                    Model.DefaultTTSSampleRate = Int32.Parse(sampleRate.Value);
                }
                if (bitRate != null)
                {
                    Model.DefaultTTSBitRate = Int32.Parse(bitRate.Value);
                }
                if (gender != null)
                {
                    // Gender text is matched against the Genders member names ignoring case, so
                    // any casing of a member name maps to the same member; an unknown name throws.
                    Model.DefaultTTSGender = (Genders)Enum.Parse(typeof(Genders), gender.Value, true);
                }
            }

            // get the takes
            var takes = el.Element("takes");
            // When the takes element exists the list is replaced even if it has no take children,
            // so an empty section clears the model's takes while a missing section keeps them.
            if (takes != null)
            {
                var takeList = new List<VacsTake>();

                // Only direct take children are read, in document order; each gets its own
                // VacsTake filled by a fresh serializer, and the list is then sorted by ID.
                foreach (var t in takes.Elements("take"))
                {
                    var vTake = new VacsTake();
                    new VacsTakeXmlSerializer(vTake).LoadXml(t);
                    takeList.Add(vTake);
                }

                Model.Takes = takeList.OrderBy(t => t.ID).ToList();
            }

            // get the chimes
            var chimes = el.Element("chimes");
            // Chimes use the same take model and serializer as takes; only the wrapper element
            // name separates them from takes and telephone prompts.
            if (chimes != null)
            {
                var chimeList = new List<VacsTake>();

                foreach (var c in chimes.Elements("take"))
                {
                    var vTake = new VacsTake();
                    new VacsTakeXmlSerializer(vTake).LoadXml(c);
                    chimeList.Add(vTake);
                }

                Model.Chimes = chimeList.OrderBy(c => c.ID).ToList();
            }

            // get the telephone prompts
            var telephonePrompts = el.Element("telephone_prompts");
            if (telephonePrompts != null)
            {
                var telephonePromptList = new List<VacsTake>();

                foreach (var p in telephonePrompts.Elements("take"))
                {
                    var vTake = new VacsTake();
                    new VacsTakeXmlSerializer(vTake).LoadXml(p);
                    telephonePromptList.Add(vTake);
                }

                Model.TelephonePrompts = telephonePromptList.OrderBy(p => p.ID).ToList();
            }

            // get the sip conf
            var sipConf = el.Element("sip_configuration")?.Elements().FirstOrDefault();
            // Only the first child element of sip_configuration is read, whatever its name, and
            // becomes the single trunk; any further children are ignored.
            if (sipConf != null)
            {
                var sipTrunk = new Trunk();
                // A fresh Trunk is built, so an existing SipConfiguration is replaced whenever the
                // section has a child element.
                new TrunkXmlSerializer(sipTrunk).LoadXml(sipConf);
                Model.SipConfiguration = sipTrunk;
            }

            // get languages
            var languages = el.Element("languages");
            if (languages != null)
            {
                var languageList = new List<LanguageEntry>();

                // Children must be named Language with a capital L; XML names are case-sensitive,
                // so lowercase language elements would be skipped.
                foreach (var l in languages.Elements("Language"))
                {
                    var lEntry = new LanguageEntry();
                    new LanguageEntryXmlSerializer(lEntry).LoadXml(l);
                    languageList.Add(lEntry);
                }

                // Languages are kept ordered by EVVOFENCode, matching the order used when saving.
                Model.Languages = languageList.OrderBy(l => l.EVVOFENCode).ToList();
            }

            // Day Night schedule, deprecated
            var dayNightList = new List<DayNightEntry>();

            // The deprecated sections below search all descendants of the root instead of one
            // wrapper element, so a matching element is collected wherever it sits, including
            // inside another section. Unlike the sections above, each list is assigned only when
            // at least one item was found, so an absent section leaves the model property
            // untouched.
            foreach (var n in el.Descendants("day_night_entry"))
            {
                var dayNight = new DayNightEntry();
                new DayNightEntryXmlSerializer(dayNight).LoadXml(n);
                dayNightList.Add(dayNight);
            }

            if (dayNightList.Count > 0)
            {
                // Day-night entries are sorted by WeekDay, not ID, which is the same order
                // BuildXml uses when writing them.
                Model.DayNightSchedule = dayNightList.OrderBy(n => n.WeekDay).ToList();
            }

            // Telephone templates, deprecated
            var telephoneTemplateList = new List<TelephoneTemplate>();

            foreach (var t in el.Descendants("telephone_template"))
            {
                var templ = new TelephoneTemplate();
                new TelephoneTemplateXmlSerializer(templ).LoadXml(t);
                telephoneTemplateList.Add(templ);
            }

            if (telephoneTemplateList.Count > 0)
            {
                Model.TelephoneTemplates = telephoneTemplateList.OrderBy(t => t.ID).ToList();
            }

            // Alert Image Categories, deprecated
            var alertImageCategoryList = new List<AlertImageCategory>();

            foreach (var c in el.Descendants("alertimagecategory"))
            {
                var cat = new AlertImageCategory();
                new AlertImageCategoryXmlSerializer(cat).LoadXml(c);
                alertImageCategoryList.Add(cat);
            }

            if (alertImageCategoryList.Count > 0)
            {
                Model.AlertImageCategories = alertImageCategoryList.OrderBy(t => t.ID).ToList();
            }

            // Alert Images, deprecated
            var alertImageList = new List<AlertImage>();

            foreach (var a in el.Descendants("alertimage"))
            {
                var img = new AlertImage();
                new AlertImageXmlSerializer(img).LoadXml(a);
                alertImageList.Add(img);
            }

            if (alertImageList.Count > 0)
            {
                Model.AlertImages = alertImageList.OrderBy(t => t.ID).ToList();
            }

            // Systems, deprecated
            var vacsControllerList = new List<VacsController>();

            foreach (var s in el.Descendants("system"))
            {
                var ctrl = new VacsController();
                new VacsSystemXmlSerializer(ctrl).LoadXml(s);
                vacsControllerList.Add(ctrl);
            }

            if (vacsControllerList.Count > 0)
            {
                Model.Controllers = vacsControllerList.OrderBy(t => t.ID).ToList();
            }

            // Announcements, deprecated
            var announcementClassList = new List<AnnouncementClass>();

            // Announcements are first sorted by the value attribute of their Priority child, with
            // a missing node or attribute counting as 0 and a non-numeric value throwing, and are
            // then re-sorted by ID below. Because OrderBy is stable, the priority order survives
            // only among classes with equal IDs: two classes with ID 3 and priorities 5 and 2 end
            // up with priority 2 first.
            foreach (var d in el.Descendants("announcement").OrderBy(d =>
            {
                var pNode = d.Element("Priority");
                if (pNode == null) return 0;
                var pAttr = pNode.Attribute("value");
                return pAttr == null ? 0 : Int32.Parse(pAttr.Value);
            }))
            {
                var cls = new AnnouncementClass();
                new AnnouncementClassXmlSerializer(cls).LoadXml(d);
                announcementClassList.Add(cls);
            }

            if (announcementClassList.Count > 0)
            {
                Model.AnnouncementClasses = announcementClassList.OrderBy(a => a.ID).ToList();
            }

            // Zone Groups, deprecated
            var zoneGroupList = new List<ZoneGroup>();

            foreach (var d in el.Descendants("zonegroup"))
            {
                var zg = new ZoneGroup();
                new ZoneGroupXmlSerializer(zg).LoadXml(d);
                zoneGroupList.Add(zg);
            }

            if (zoneGroupList.Count > 0)
            {
                Model.ZoneGroups = zoneGroupList.OrderBy(zg => zg.ID).ToList();
            }

            // Events, deprecated
            var eventList = new List<Event>();

            foreach (var e in el.Descendants("event"))
            {
                var evt = new Event();
                new EventXmlSerializer(evt).LoadXml(e);
                eventList.Add(evt);
            }

            if (eventList.Count > 0)
            {
                Model.Events = eventList.OrderBy(e => e.ID).ToList();
            }

            // Global Action, deprecated
            var globalActionList = new List<GlobalAction>();

            foreach (var d in el.Descendants("global_action"))
            {
                var ga = new GlobalAction();
                new GlobalActionXmlSerializer(ga).LoadXml(d);
                globalActionList.Add(ga);
            }

            if (globalActionList.Count > 0)
            {
                Model.GlobalActions = globalActionList.OrderBy(a => a.ID).ToList();
            }

            // Sms List, deprecated
            var emailList = new List<EmailList>();

            foreach (var d in el.Descendants("sms_list"))
            {
                var es = new EmailList();
                new EmailListXmlSerializer(es).LoadXml(d);
                emailList.Add(es);
            }

            if (emailList.Count > 0)
            {
                Model.EmailLists = emailList.OrderBy(e => e.ID).ToList();
            }

            // Vacs Actions, deprecated
            var vacsActionList = new List<VacsAction>();

            // Matches only elements named action; global_action and scheduled_action are different
            // names and are not picked up here.
            foreach (var a in el.Descendants("action"))
            {
                var act = new VacsAction();
                new VacsActionXmlSerializer(act).LoadXml(a);
                vacsActionList.Add(act);
            }

            // Drops Switch actions whose input is not one of four device types. ToList copies the
            // matching items first, because removing from vacsActionList while enumerating a Where
            // over that same list would throw. Example: a Switch action with input
            // OdysseySwitchboard stays, a Switch action with any other input type is removed, and
            // every non-Switch action is kept.
            foreach (var a in vacsActionList.Where(a => a.Type == ActionTypes.Switch && a.InputType != DeviceTypes.OdysseySwitchboard && a.InputType != DeviceTypes.MCSwitchboard && a.InputType != DeviceTypes.Cs1000StationCard && a.InputType != DeviceTypes.LastResortIP).ToList())
            {
                vacsActionList.Remove(a);
            }

            if (vacsActionList.Count > 0)
            {
                Model.Actions = vacsActionList.OrderBy(a => a.ID).ToList();
            }

            // Devices, formerly IP Intercoms
            var deviceList = new List<Device>();

            foreach (var d in el.Descendants("device"))
            {
                // Unlike the other sections, this serializer is built without a model object, and
                // the loaded device is read from its Model property after LoadXml.
                var xmlS = new DeviceXmlSerializer();
                xmlS.LoadXml(d);
                deviceList.Add(xmlS.Model);
            }

            if (deviceList.Count > 0)
            {
                Model.Devices = deviceList.OrderBy(ip => ip.ID).ToList();
            }

            // Automatic schedules, formerly scheduled_actions
            var scheduledActionList = new List<ScheduledAction>();

            foreach (var d in el.Descendants("scheduled_action"))
            {
                var sa = new ScheduledAction();
                new ScheduledActionXmlSerializer(sa).LoadXml(d);
                scheduledActionList.Add(sa);
            }

            if (scheduledActionList.Count > 0)
            {
                Model.ScheduledActions = scheduledActionList.OrderBy(a => a.ID).ToList();
            }

            // Mic 528 templates
            var templates = el.Element("templates");
            // Inside the templates wrapper, template elements are found with Descendants, so
            // nested ones at any depth are read too; the list is replaced whenever the wrapper
            // exists.
            if (templates != null)
            {
                var tList = new List<Mic528Template>();

                foreach (var t in templates.Descendants("template"))
                {
                    var template = new Mic528Template();
                    new Mic528TemplateXmlSerializer(template).LoadXml(t);
                    tList.Add(template);
                }

                Model.Mic528Templates = tList.OrderBy(a => a.ID).ToList();
            }

            // Touch Mic Templates
            templates = el.Element("mic_templates_550");
            // Reuses the templates variable for the touch mic section; only direct
            // mic_template_550 children are read.
            if (templates != null)
            {
                var tList = new List<TouchMicTemplate>();

                foreach (var t in templates.Elements("mic_template_550"))
                {
                    var template = new TouchMicTemplate();
                    new TouchMicTemplateXmlSerializer(template).LoadXml(t);
                    tList.Add(template);
                }

                Model.TouchMicTemplates = tList.OrderBy(a => a.ID).ToList();
            }
        }

        /// <summary>
        /// Builds the full configuration element by streaming into a string: wrapper elements come
        /// from the XmlWriter, each item's XML comes from its own serializer and is inserted as raw
        /// text, and the result is parsed back into an XElement. WriteRaw does not check what it
        /// inserts, so a malformed item fragment only shows up as an exception from the final
        /// parse. A section whose collection is null is left out, and an empty collection still
        /// writes an empty wrapper.
        /// </summary>
        public override XElement BuildXml()
        {
            var sw = new StringWriter();
            // The writer buffers its output into sw; the Close call near the end flushes it, and
            // the text read before that could be incomplete.
            var writer = XmlWriter.Create(sw);
            writer.WriteStartElement("IEDvACSConfig");

            // write the vacss configuration id
            if (Model.UId != null)
            {
                writer.WriteInstanceValueString("uid", null, Model.UId.ToString());
            }

            // takes
            if (Model.Takes != null)
            {
                writer.WriteStartElement("takes");

                // Each take's element is turned into a string and written raw inside takes, which
                // is the wrapper whose direct take children LoadXml reads.
                foreach (var take in Model.Takes.OrderBy(a => a.ID).ToList())
                {
                    var ser = new VacsTakeXmlSerializer(take);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // chimes
            if (Model.Chimes != null)
            {
                writer.WriteStartElement("chimes");

                foreach (var chime in Model.Chimes.OrderBy(a => a.ID).ToList())
                {
                    var ser = new VacsTakeXmlSerializer(chime);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // telephone prompts
            if (Model.TelephonePrompts != null)
            {
                writer.WriteStartElement("telephone_prompts");

                foreach (var prompt in Model.TelephonePrompts.OrderBy(a => a.ID).ToList())
                {
                    var ser = new VacsTakeXmlSerializer(prompt);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // sip conf
            if (Model.SipConfiguration != null)
            {
                writer.WriteStartElement("sip_configuration");

                var ser = new TrunkXmlSerializer(Model.SipConfiguration);
                writer.WriteRaw(ser.BuildXml().ToString());

                writer.WriteEndElement();
            }

            // default tts settings
            writer.WriteStartElement("tts");
            // The tts defaults block is written on every save, even if no defaults were ever
            // loaded, so a later reload sets all five defaults from whatever values the model
            // held.
            writer.WriteStartElement("defaults");
            writer.WriteElementString("speed", Model.DefaultTTSSpeed.ToString());
            writer.WriteElementString("volume", Model.DefaultTTSVolume.ToString());
            writer.WriteElementString("sample_rate", Model.DefaultTTSSampleRate.ToString());
            writer.WriteElementString("bit_rate", Model.DefaultTTSBitRate.ToString());
            // Gender is written as the enum's string form, which LoadXml reads back with
            // Enum.Parse.
            writer.WriteElementString("gender", Model.DefaultTTSGender.ToString());
            writer.WriteEndElement();
            writer.WriteEndElement();

            // languages
            if (Model.Languages != null)
            {
                writer.WriteStartElement("languages");

                foreach (var a in Model.Languages.OrderBy(a => a.EVVOFENCode).ToList())
                {
                    var ser = new LanguageEntryXmlSerializer(a);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // day night schedule
            if (Model.DayNightSchedule != null)
            {
                // Entries sit inside a day_night_schedule wrapper; LoadXml finds day_night_entry
                // elements anywhere in the tree, so the wrapper name is not checked on load.
                writer.WriteStartElement("day_night_schedule");

                foreach (var entry in Model.DayNightSchedule.OrderBy(a => a.WeekDay).ToList())
                {
                    var ser = new DayNightEntryXmlSerializer(entry);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // Systems
            if (Model.Controllers != null)
            {
                // Controllers are saved under systems, while LoadXml collects system elements
                // anywhere under the root.
                writer.WriteStartElement("systems");

                foreach (var a in Model.Controllers.OrderBy(a => a.ID).ToList())
                {
                    var ser = new VacsSystemXmlSerializer(a);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // announcements
            if (Model.AnnouncementClasses != null)
            {
                writer.WriteStartElement("announcements");

                foreach (var a in Model.AnnouncementClasses.OrderBy(a => a.ID).ToList())
                {
                    var ser = new AnnouncementClassXmlSerializer(a);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // Mic 528 Templates
            if (Model.Mic528Templates != null)
            {
                writer.WriteStartElement("templates");

                foreach (var t in Model.Mic528Templates.OrderBy(t => t.ID).ToList())
                {
                    var ser = new Mic528TemplateXmlSerializer(t);
                    // Mic 528 templates are saved in the form produced by BuildCondensedXml rather
                    // than BuildXml.
                    writer.WriteRaw(ser.BuildCondensedXml().ToString());
                }

                writer.WriteEndElement();
            }

            // telephone templates
            if (Model.TelephoneTemplates != null)
            {
                writer.WriteStartElement("telephone_templates");

                foreach (var t in Model.TelephoneTemplates.OrderBy(t => t.ID).ToList())
                {
                    var ser = new TelephoneTemplateXmlSerializer(t);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // alert templates
            if (Model.AlertImageCategories != null)
            {
                writer.WriteStartElement("alertimagecategories");

                foreach (var c in Model.AlertImageCategories.OrderBy(c => c.ID).ToList())
                {
                    var ser = new AlertImageCategoryXmlSerializer(c);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // alert images
            if (Model.AlertImages != null)
            {
                writer.WriteStartElement("alertimages");

                foreach (var i in Model.AlertImages.OrderBy(i => i.ID).ToList())
                {
                    var ser = new AlertImageXmlSerializer(i);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // sms lists
            if (Model.EmailLists != null)
            {
                // EmailLists are saved under the sms_lists wrapper; LoadXml fills EmailLists from
                // sms_list elements found anywhere under the root.
                writer.WriteStartElement("sms_lists");

                foreach (var s in Model.EmailLists.OrderBy(a => a.ID).ToList())
                {
                    var ser = new EmailListXmlSerializer(s);
                    writer.WriteRaw(ser.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            if (Model.Devices != null)
            {
                writer.WriteStartElement("devices");
                // Devices are saved under devices; LoadXml reads device elements anywhere under
                // the root, so it does not depend on this wrapper.
                foreach (var dev in Model.Devices.OrderBy(a => a.ID).ToList())
                {
                    var sub = new DeviceXmlSerializer(dev);
                    writer.WriteRaw(sub.BuildXml().ToString());
                }
                writer.WriteEndElement();
            }

            // actions
            if (Model.Actions != null)
            {
                writer.WriteStartElement("actions");

                // On save, a Switch action is written only when its input is one of the four
                // device types kept on load. Every action of any other type is written.
                foreach (var a in Model.Actions.Where(a => a.Type != ActionTypes.Switch || a.InputType == DeviceTypes.OdysseySwitchboard || a.InputType == DeviceTypes.MCSwitchboard || a.InputType == DeviceTypes.Cs1000StationCard || a.InputType == DeviceTypes.LastResortIP).OrderBy(a => a.ID).Select(act => new VacsActionXmlSerializer(act)))
                {
                    // Select creates each action serializer as the loop advances, after the filter
                    // and the sort by ID have been applied.
                    writer.WriteRaw(a.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // Zone groups, deprecated
            if (Model.ZoneGroups != null)
            {
                writer.WriteStartElement("zonegroups");

                // The remaining deprecated sections are still written whenever their lists are
                // set, so values that were loaded survive a save and reload.
                foreach (var zg in Model.ZoneGroups.OrderBy(a => a.ID).Select(zg => new ZoneGroupXmlSerializer(zg)))
                {
                    writer.WriteRaw(zg.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // Event triggers, deprecated
            if (Model.Events != null)
            {
                writer.WriteStartElement("events");

                foreach (var evt in Model.Events.OrderBy(a => a.ID).Select(evt => new EventXmlSerializer(evt)))
                {
                    writer.WriteRaw(evt.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // Global actions, deprecated
            if (Model.GlobalActions != null)
            {
                writer.WriteStartElement("global_actions");

                foreach (var ga in Model.GlobalActions.OrderBy(a => a.ID).Select(act => new GlobalActionXmlSerializer(act)))
                {
                    writer.WriteRaw(ga.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // Schedules, formerly scheduled_actions
            if (Model.ScheduledActions != null)
            {
                writer.WriteStartElement("scheduled_actions");

                // Written under scheduled_actions; LoadXml reads scheduled_action elements
                // anywhere under the root.
                foreach (var sa in Model.ScheduledActions.OrderBy(a => a.ID).Select(sact => new ScheduledActionXmlSerializer(sact)))
                {
                    writer.WriteRaw(sa.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            // Touch Mic 550 templates
            if (Model.TouchMicTemplates != null)
            {
                writer.WriteStartElement("mic_templates_550");

                // Touch mic templates go back under mic_templates_550, the wrapper whose direct
                // children LoadXml reads.
                foreach (var t in Model.TouchMicTemplates.OrderBy(a => a.ID).Select(template => new TouchMicTemplateXmlSerializer(template)))
                {
                    writer.WriteRaw(t.BuildXml().ToString());
                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // Close ends any open elements and flushes the writer into sw, so the string parsed
            // next holds the whole document.
            writer.Close();

            // Parsing the text back returns an XElement tree to the caller and rejects any
            // malformed raw fragment written above.
            return XElement.Parse(sw.ToString());
        }

        /// <summary>
        /// Loads tone templates and day schedules from a schedule_data element. A null element is
        /// ignored, and an element with any other name throws ArgumentException before Model is
        /// touched. Each section replaces its model list only when its wrapper exists, and items
        /// keep document order with no sorting.
        /// </summary>
        public void LoadToneScheduleXML(XElement el)
        {
            if (el == null)
            {
                return;
            }

            if (el.Name != "schedule_data")
            {
                throw new ArgumentException("Incorrect node", nameof(el));
            }

            // TONE TEMPLATES
            var templateEl = el.Element("tone_templates");
            if (templateEl != null)
            {
                var templateList = new List<ToneTemplate>();

                foreach (var t in templateEl.Elements("tone_template"))
                {
                    var template = new ToneTemplate();
                    // Tone templates and day schedules use static serializer methods that take the
                    // target object and the element, instead of an instance built around the
                    // model.
                    ToneTemplateXmlSerializer.LoadXml(template, t);
                    templateList.Add(template);
                }

                Model.ToneTemplates = templateList;
            }

            // DAY SCHEDULES
            var dayEl = el.Element("day_schedules");
            if (dayEl != null)
            {
                var dayList = new List<DaySchedule>();

                foreach (var d in dayEl.Elements("day"))
                {
                    var day = new DaySchedule();
                    DayScheduleXmlSerializer.LoadXml(day, d);
                    dayList.Add(day);
                }

                Model.ToneScheduleDays = dayList;
            }
        }

        /// <summary>
        /// Builds a schedule_data element holding tone_templates and day_schedules; both wrappers
        /// are present even when the model lists are null or no day passes the filters.
        /// </summary>
        public XElement BuildToneScheduleXML(DateTime cutoffTime)
        {
            var scheduleData = new XElement("schedule_data");

            // TONE TEMPLATES
            var toneTemplates = new XElement("tone_templates");

            if (Model.ToneTemplates != null)
            {
                // Templates are written in list order with no filtering or sorting.
                foreach (var t in Model.ToneTemplates)
                {
                    toneTemplates.Add(ToneTemplateXmlSerializer.BuildXml(t));
                }
            }

            scheduleData.Add(toneTemplates);

            // DAY SCHEDULES
            var daysEl = new XElement("day_schedules");

            if (Model.ToneScheduleDays != null)
            {
                // A day is written only if it has at least one day template, tone event or tone,
                // and only if its Date is not earlier than cutoffTime; days go out in ascending
                // Date order. Example: with a cutoff at midnight, a day dated exactly at that
                // midnight is kept, one dated a minute earlier is dropped, and a day whose three
                // lists are all empty is dropped whatever its date.
                foreach (var d in Model.ToneScheduleDays.Where(d2 => d2.DayTemplates.Count > 0 || d2.ToneEvents.Count > 0 || d2.Tones.Count > 0).OrderBy(s => s.Date).ToList())
                {
                    if (d.Date >= cutoffTime)
                    {
                        daysEl.Add(DayScheduleXmlSerializer.BuildXml(d));
                    }
                }
            }

            scheduleData.Add(daysEl);

            return scheduleData;
        }

        /// <summary>
        /// Builds a table that maps each device access code to a speed-dial code derived from the
        /// zone of its owner device. Model.Devices is enumerated without a null check, so it must
        /// be set before calling.
        /// </summary>
        public XElement BuildZoneLookupTableXML()
        {
            var xE = new XElement("IEDvACSConfig");
            var descEl = new XElement("Desc", "Intercom Codes");
            xE.Add(descEl);

            var intAccessList = new List<int>();
            foreach (var intercom in Model.Devices.Where(a => a.AccessCode != null))
            {
                if (intercom.AccessCode == null) continue;
                // An access code that has already been written is skipped, so the first device in
                // Devices order with a given code wins.
                if (intAccessList.Contains((int)intercom.AccessCode)) continue;
                if (intercom.OwnerDeviceID == null) continue;

                // The owner is found by ID with SingleOrDefault, which throws if two devices share
                // that ID; a missing owner gives null, and the device is then skipped because no
                // zone is found.
                var ownerDevice = Model.Devices.SingleOrDefault(d => d.ID == intercom.OwnerDeviceID);
                // The zone ID is the device's NodeID minus the owner's NodeIDOffset; for NodeID 25
                // and offset 20, the zone with ID 5 is looked up.
                var zone = ownerDevice?.Zones.Find(a => a.ID == intercom.NodeID - ownerDevice.NodeIDOffset);
                if (zone == null) continue;
                // The speed-dial code counts up from the owner's Start, which defaults to 1 when
                // it has no value: Start 100 with zone 5 gives 104, and no Start with zone 5 gives
                // 5.
                var speedDialCode = ownerDevice.Start.GetValueOrDefault(1) + zone.ID - 1;
                var sEl = new XElement(
                    "code",
                    new XAttribute("id", intercom.AccessCode),
                    new XElement("result", new XAttribute("value", speedDialCode))
                    );

                xE.Add(sEl);
                intAccessList.Add((int)intercom.AccessCode);
            }

            return xE;
        }

        /// <summary>
        /// Returns a new tree with the same names, attributes and child nodes, rebuilding every
        /// element recursively and passing other nodes such as text and comments through unchanged.
        /// The attributes and nodes still belong to the input tree, so XElement copies them when
        /// they are added, and the input element is not modified.
        /// </summary>
        public static XElement NormalizeEndTags(XElement element)
        {
            return new XElement(
                element.Name,
                element.Attributes(),
                element.Nodes().Select(
                    n =>
                    {
                        if (n is XElement e)
                            return NormalizeEndTags(e);
                        return n;
                    }
                )
            );
        }

        /// <summary>
        /// Builds the user group lookup document: an IEDvACSConfig root with a Desc element,
        /// followed by one element per group in list order. When UserGroups is null only the bare
        /// root is returned, without the Desc element.
        /// </summary>
        public XElement BuildGroupXML()
        {
            var xE = new XElement("IEDvACSConfig");

            if (Model.UserGroups == null) return xE;

            var descEl = new XElement("Desc") { Value = "Companies Lookups" };
            xE.Add(descEl);

            foreach (var ug in Model.UserGroups.Select(g => new UserGroupXmlSerializer(g)))
            {
                xE.Add(ug.BuildXml());
            }

            return xE;
        }

        /// <summary>
        /// Replaces UserGroups with one entry for each company element found anywhere under xE; if
        /// there are none, the list becomes empty instead of keeping the old groups.
        /// </summary>
        public void LoadGroupXML(XElement xE)
        {
            // company
            var cL = new List<UserGroup>();
            foreach (var c in xE.Descendants("company"))
            {
                var comp = new UserGroup();
                new UserGroupXmlSerializer(comp).LoadXml(c);

                cL.Add(comp);
            }

            Model.UserGroups = cL;
        }

        /// <summary>
        /// Replaces MicPasswords with one entry per Password element found anywhere under xE, in
        /// document order; the match is case-sensitive, so lowercase password elements are not
        /// read.
        /// </summary>
        public void LoadMicPasswordXML(XElement xE)
        {
            var mpL = new List<MicPassword>();

            foreach (var mp in xE.Descendants("Password"))
            {
                var spwd = new MicPassword();
                new MicPasswordXmlSerializer(spwd).LoadXml(mp);

                mpL.Add(spwd);
            }

            Model.MicPasswords = mpL;
        }

        /// <summary>
        /// Wraps each mic password's element in an IEDvACSConfig root with no Desc element, in list
        /// order; a null list gives just the empty root, which LoadMicPasswordXML reads back as an
        /// empty list.
        /// </summary>
        public XElement BuildMicPasswordXML()
        {
            var xE = new XElement("IEDvACSConfig");

            if (Model.MicPasswords == null) return xE;

            foreach (var pwd in Model.MicPasswords.Select(p => new MicPasswordXmlSerializer(p)))
            {
                xE.Add(pwd.BuildXml());
            }

            return xE;
        }

    }
}
