/*
 * Gathers a whole configuration into one serializable root: lists of templates, devices, actions,
 * events, zones, media takes, schedules, groups and passwords, plus the trunk settings, default
 * voice values, an optional identifier and a fault description object. Each member is omitted from
 * output while it holds its default. Null lists vanish while empty lists are written, and after a
 * read any absent list is null rather than empty. Nothing in the class fills, links or validates
 * these collections.
 */
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.Model.MicTemplates;
using Evvofen.ObvoRa.Model.Devices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model
{
    [DataContract(Namespace = "", Name = "Vacs")]
    public class Vacs
    {
        /// <summary>
        /// Lists start out null, so code that adds to them must create them first.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<TouchMicTemplate> TouchMicTemplates { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Mic528Template> Mic528Templates { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<ScheduledAction> ScheduledActions { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Device> Devices { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<VacsAction> Actions { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<EmailList> EmailLists { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Event> Events { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<GlobalAction> GlobalActions { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<ZoneGroup> ZoneGroups { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<AnnouncementClass> AnnouncementClasses { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<VacsController> Controllers { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<AlertImage> AlertImages { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<AlertImageCategory> AlertImageCategories { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<TelephoneTemplate> TelephoneTemplates { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<DayNightEntry> DayNightSchedule { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<LanguageEntry> Languages { get; set; }
        /// <summary>
        /// A single Trunk whose own members are written even at default, so this class's emit rule
        /// only decides whether the Trunk appears at all.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Trunk SipConfiguration { get; set; }
        /// <summary>
        /// TelephonePrompts, Chimes and Takes share the VacsTake type and are told apart only by
        /// which list holds each item.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<VacsTake> TelephonePrompts { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<VacsTake> Chimes { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<VacsTake> Takes { get; set; }
        [DataMember(EmitDefaultValue = false)]
        [JsonConverter(typeof(StringEnumConverter))]
        [EnumDataType(typeof(Genders))]
        public Genders DefaultTTSGender { get; set; }
        /// <summary>
        /// The default numbers are plain ints, so a zero is omitted on write and read back as zero;
        /// the value survives the round trip, but the output cannot show that it was set.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int DefaultTTSBitRate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int DefaultTTSSampleRate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int DefaultTTSVolume { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int DefaultTTSSpeed { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<DaySchedule> ToneScheduleDays { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<ToneTemplate> ToneTemplates { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<UserGroup> UserGroups { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<MicPassword> MicPasswords { get; set; }
        /// <summary>
        /// Guid.Empty is written because the default of Guid? is null; only null is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid? UId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public FaultDescriptionManager FaultDescriptionManager { get; set; }

    }
}
