/*
 * Turns a tone schedule model into owned day-schedule and template objects, and holds a shared
 * table of entry code ranges plus a flag for group bundle calculation. The private helpers are
 * predicates and factories sized for LINQ filters: they check devices, alert image categories, TTS
 * voices and telephone prompts against the instance's collections, and build default devices,
 * controllers and telephone prompts bound to this instance.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.ToneSchedules;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using Controller = Evvofen.ObvoRa.ConfigurationObjects.Controllers.Controller;


namespace Evvofen.ObvoRa.ConfigurationObjects; 

public partial class VACS : EvvofenViewModelBase, IVacs, IToneTemplateOwner, IActionOwner, IModelParser<Model.Vacs> {

    /// <summary>
    /// Rebuilds both tone collections from the model; a null list in the model leaves the matching
    /// property as it was.
    /// </summary>
    public void ParseToneScheduleModel(Model.Vacs model) {
        // Each item gets this instance as owner before parsing, and the new list replaces the old
        // one wholesale, so an empty model list clears the property.
        if (model.ToneScheduleDays != null) ToneScheduleDays = model.ToneScheduleDays.Select(d => {
            var day = new ToneSchedules.DaySchedule(this);
            day.ParseModel(d);
            return (IDaySchedule)day;
        }).ToList();

        if (model.ToneTemplates != null) ToneScheduleTemplates = model.ToneTemplates.Select(t => {
            var template = new ToneSchedules.ToneTemplate(this);
            template.ParseModel(t);
            return (IToneTemplate)template;
        }).ToList();
    }

    /// <summary>
    /// Static and mutable, so every instance shares one table; the pairs ascend without overlap and
    /// leave gaps, such as between 1000 and 1801.
    /// </summary>
    public static List<EntryCodeRangeEntry> EntryCodeRanges = [
        new(10, 1000),
        new(1801, 10999),
        new(12000, 32767),
        new(32801, 65535)
    ];

    public static bool Use16GroupBundleCalc { get; set; } = true;

    private Device CreateDefaultDevice(DeviceTypes d) => new(this) { IsDefault = true, Type = d };

    private bool IsNotTitanFrame(IDevice dev) => !_titanFrames.Contains(dev);
    private bool IsNotInDeviceList(IDevice dev) => !DeviceList.Contains(dev);

    private bool IsNotInAllAlertImageCategories(IAlertImageCategory cat) => !_allAlertImageCategories.Contains(cat);

    /// <summary>
    /// An ID of 0 is never treated as new, even when absent from the collection.
    /// </summary>
    private bool IsNewAlertImageCategory(IAlertImageCategory cat) => !AlertImageCategories.Contains(cat) && cat.ID != 0;

    /// <summary>
    /// A voice with no Language compares its gender against a pair whose code is null.
    /// </summary>
    private bool HasNoGenderLanguagePair(ITtsVoice v) => !_genderLanguagePairs
        .Any(p => p.Item1 == v.Gender && p.Item2 == v.Language?.LangCode);

    /// <summary>
    /// Item3 of the tuple plays no part in the match.
    /// </summary>
    private bool HasNoMatchingTtsVoice(Tuple<Genders, string, string> tup) =>
        !LocalSystem.TtsVoices.Any(v => v.Gender == tup.Item1 && v.LanguageCode == tup.Item2);

    private IController CreateController(VacsController c) => Controller.FromModel(this, c);

    /// <summary>
    /// All is true on an empty collection, so every entry counts as missing until prompts exist.
    /// </summary>
    private bool IsTelephonePromptMissing(Tuple<int, string> entry) =>
        _telephonePrompts.All(del => del.ID != entry.Item1);

    private VACSTake CreateTelephonePrompt(Tuple<int, string> entry) =>
        new(this, TakeTypes.Telephone) { ID = entry.Item1, Description = entry.Item2 };

    /// <summary>
    /// Being a struct, a list element is returned as a copy, so an entry must be replaced whole
    /// rather than edited in place.
    /// </summary>
    public struct EntryCodeRangeEntry {
        public int EntryCodeStart;
        public int EntryCodeEnd;

        public EntryCodeRangeEntry(int start, int end) {
            EntryCodeStart = start;
            EntryCodeEnd = end;
        }
    }
}
