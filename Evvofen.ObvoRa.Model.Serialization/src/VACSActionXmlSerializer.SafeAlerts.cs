/*
 * Maps a VacsAction to and from an action XML element. LoadXml fills the model from the element's
 * attributes and named values. It skips entries that are missing and turns comma lists and
 * "Prompt_" tokens into ID lists, destination types and prompt flags. BuildXml writes the model
 * through an XmlWriter into a string, then parses that text into a new XElement. DestinationType
 * is shared state during a load: ZoneGroupID sets it first, ZoneID overrides it, and an explicit
 * DestinationType value overrides both. BuildXml hands DestinationType to the writer on every
 * call, and writes prompted destinations with the fixed prompt numbers from the class constants.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Types.Extensions;

namespace Evvofen.ObvoRa.Model.Serialization
{
  /// <summary>
  /// Works on the Model supplied at construction. LoadXml only sets the fields it finds, so values
  /// that are absent or skipped keep whatever the model already held.
  /// </summary>
  public class VACSActionXmlSerializer : ObvoRaXmlSerializer<VacsAction>
  {
    /// <summary>
    /// These are the prompt numbers BuildXml places after "Prompt_" for zone, zone group and event
    /// destinations. LoadXml does not keep those numbers for zones, zone groups or events; it only
    /// notes that a prompt was used.
    /// </summary>
    const int LookupPromptZone = 2;
    const int LookupPromptZoneGroup = 2;
    const int LookupPromptAccessCode = 2;
    const int LookupPromptEvent = 1;

    public override void LoadXml(XElement el)
    {
      // The id attribute is cast directly, so if it is missing or not numeric the load fails here
      // before any other field is set.
      Model.ID = (int) el.Attribute("id");
      // The legacy "inputID" attribute is read only when "DeviceID" is absent.
      Model.DeviceID = (int?) el.Attribute("DeviceID") ?? (int?) el.Attribute("inputID");
      var type = (string)el.Attribute("InputType");
      DeviceTypes deviceType;
      if (!string.IsNullOrWhiteSpace(type))
      {
        // The match ignores case. An unknown name leaves InputType unchanged rather than throwing.
        if (Enum.TryParse(type, true, out deviceType))
        {
          Model.InputType = deviceType;
        }
      }
      Model.EntryCode = (int?) el.Attribute("EC");
      Model.EndEntryCode = (int?) el.Attribute("EndEC");
      Model.QueryCode = (int?) el.Attribute("QC");
      Model.Description = (string) el.ReadValueString("Description");
      Model.ActivatedEntryCode = (int?)el.ReadValueString("ActivatedEntryCode");
      Model.FaultType = (int?)el.ReadValueString("FaultType");
      Model.FaultNumber = (int?)el.ReadValueString("FaultNumber");
      Model.AlertCategoryID = (int?)el.ReadValueString("AlertCategoryID");
      Model.ActionGroupID = (int?)el.ReadValueString("CombineActionGroupID");
      Model.AnncClassID = (int?)el.ReadValueString("AnncID");
      Model.AVFlag = (AudioVisual?)(int?)el.ReadValueString("AVflag");
      
      //one of these two should be the list of CSVs for Take list
      var takeList = el.ReadValueString("TakeList") ?? el.ReadValueString("SignTake");
      // The take list may arrive under either name, and TakeList wins when both exist. Entries are
      // parsed as ints, so "3,5" gives [3,5].
      string takeListStr = takeList?.Value;
      if (!string.IsNullOrWhiteSpace(takeListStr))
      {
        try {
          // If any entry fails to parse, for example "3,,5" or "3, x", the catch discards the
          // whole list and TakeIDs keeps its earlier value.
          var takeIDs = takeListStr.Split(',').Select(int.Parse).ToList();
          Model.TakeIDs = takeIDs;
        }
        catch
        {

        }
      }

      //<Type>
      try {
        // When the Type value is missing (its .Value then throws) or names no ActionTypes member,
        // the catch falls back to Event.
        Model.Type = (ActionTypes)Enum.Parse(typeof(ActionTypes), el.ReadValueString("Type").Value, true);
      }
      catch
      {
        Model.Type = ActionTypes.Event;
      }
      
      //<SignText>
      Model.SignText = (string) el.ReadValueString("SignText");
      
      //<TTSText>
      Model.TTSText = (string) el.ReadValueString("TTSText");
      
      //<SMSText>
      Model.EmailBody = (string) el.ReadValueString("SMSText");

      //<AlternateMicNumber>
      Model.AlternateMicNumber = (int?)el.ReadValueString("AlternateMicNumber");
      
      // This runs only when a TTSGender child element exists. An unrecognised name is not caught
      // and throws out of LoadXml.
      if (el.Element("TTSGender") != null) Model.TTSGender = (Genders)Enum.Parse(typeof(Genders), (string) el.ReadValueString("TTSGender"), true);
      Model.TTSLanguageCode = (string) el.ReadValueString("TTSLangCode");
      Model.StartDelay = (int?)el.ReadValueString("StartDelay");
      // The value is read as unsigned and then narrowed to a byte. Unless overflow checking is on,
      // values above 255 wrap, so 300 becomes 44.
      Model.PlayCount = (byte?)(uint?)el.ReadValueString("PlayCount");
      try
      {
        // A non-numeric RepeatInterval is ignored, and the previous value is kept.
        Model.RepeatInterval = (int?) el.ReadValueString("RepeatInterval");
      }
      catch
      {
        
      }
      Model.ChimeID = (int?) el.ReadValueString("Chime");
      Model.ToneID = (int?) el.ReadValueString("Tone");
      Model.DialoutToneID = (int?) el.ReadValueString("DialoutTone");
      Model.BlankingZoneGroupID = (int?)el.ReadValueString("BlankingZGID");
      
      //<ToneInterval>
      Model.ToneInterval = (int?) el.ReadValueString("ToneInterval");
      
      //<DefaultZoneGroupID>
      Model.DefaultZoneGroupID = (int?) el.ReadValueString("DefaultZoneGroupID");

      Model.SafeAlertImageUri = (string) el.ReadValueString("SafeAlertImageUri");
      
      Model.StopEntryCode = (int?)el.ReadValueString("StopEntryCode");

      Model.StopMicNumber = (int?)el.ReadValueString("StopMicNumber");

      Model.LogicID = (int?)el.ReadValueString("LogicID");

      Model.StopActionID = (int?)el.ReadValueString("StopActionID");

      Model.IP = (string) el.ReadValueString("IP");

      // Each comma entry has "Prompt_" removed and is parsed as a ushort. Entries that don't parse
      // are skipped. "4,7" gives ZoneGroupIDs [4,7] with AudibleZoneGroup. A "Prompt_2" entry sets
      // PromptZoneGroup and adds nothing, so DestinationType ends as the kind of the last
      // parseable entry.
      var zoneGroupID = (string) el.ReadValueString("ZoneGroupID");
      if (!string.IsNullOrWhiteSpace(zoneGroupID))
      {
        var zoneGroupIDs = new List<int>();
        var zoneGroupIDsSplit = zoneGroupID.Split(',');
        foreach (var zoneGroup in zoneGroupIDsSplit)
        {
          ushort output;
          if (ushort.TryParse(zoneGroup.Replace(@"Prompt_", ""), out output))
          {
            if (zoneGroup.Contains("Prompt"))
            {
              Model.DestinationType = ActionDestinationTypes.PromptZoneGroup;
            }
            else
            {
              Model.DestinationType = ActionDestinationTypes.AudibleZoneGroup;
              zoneGroupIDs.Add(output);
            }
          }
          // The same list instance is reassigned on each pass, so after the loop ZoneGroupIDs
          // holds every audible entry.
          Model.ZoneGroupIDs = zoneGroupIDs;
        }
      }

      // "Prompt_1" sets PromptForEvent and leaves EventID as it was. "7" sets EventID to 7. Text
      // that isn't numeric after stripping changes neither.
      var eventID = (string) el.ReadValueString("EventID");
      if (!string.IsNullOrWhiteSpace(eventID))
      {
        int output;
        if (int.TryParse(eventID.Replace(@"Prompt_", ""), out output))
        {
          if (eventID.Contains("Prompt"))
          {
            Model.PromptForEvent = true;
          }
          else
          {
            Model.EventID = output;
          }
        }
      }

      // "Prompt_3" sets LoginPromptID to 3, while "12" sets Login to 12. BuildXml reverses this,
      // with LoginPromptID taking precedence.
      var login = (string) el.ReadValueString("Login");
      if (!string.IsNullOrWhiteSpace(login))
      {
        int output;
        if (int.TryParse(login.Replace(@"Prompt_", ""), out output))
        {
          if (login.Contains("Prompt"))
          {
            Model.LoginPromptID = output;
          }
          else
          {
            Model.Login = output;
          }
        }
      }


      var emailID = (string) el.ReadValueString("SMSID");
      if (!string.IsNullOrWhiteSpace(emailID))
      {
        // Unlike TakeList, this parse has no catch, so one bad entry in SMSID throws out of
        // LoadXml.
        Model.EmailListIDs = emailID.Split(',').Select(int.Parse).ToList();
      }

      var safeTeamID = (string)el.ReadValueString("SafeTeamID");
      if (!string.IsNullOrWhiteSpace(safeTeamID))
      {
        // Each entry must be a valid GUID, or Guid.Parse throws out of LoadXml.
        Model.SafeTeamIds = safeTeamID.Split(',').Select(Guid.Parse).ToList();
      }

      Model.SafeAlertText = (string)el.ReadValueString("SafeAlertText");
      Model.SafeAlertImageId = (int?)el.ReadValueString("SafeAlertImageId");

      var sparkEntityID = (string)el.ReadValueString("SparkEntityID");
      if (!string.IsNullOrWhiteSpace(sparkEntityID))
      {
        // Entries are kept as raw strings, without trimming or parsing.
        Model.SparkEntityIDs = sparkEntityID.Split(',').ToList();
      }
      
      // This runs after ZoneGroupID, so a parseable zone entry overrides the DestinationType
      // inferred from zone groups. "3,5" gives ZoneNumbers [3,5] with AudibleZone.
      var zoneID = (string) el.ReadValueString("ZoneID");
      if (!string.IsNullOrWhiteSpace(zoneID))
      {
        var zonesIDs = new List<int>();
        var splitZones = zoneID.Split(',');
        foreach (var zone in splitZones)
        {
          int output;
          if (int.TryParse(zone.Replace(@"Prompt_", ""), out output))
          {
            if (zoneID.Contains("Prompt"))
            {
              Model.DestinationType = ActionDestinationTypes.PromptZone;
            }
            else
            {
              Model.DestinationType = ActionDestinationTypes.AudibleZone;
              zonesIDs.Add(output);
            }
          }

        }
        // ZoneNumbers is replaced even when no entry was added, leaving an empty list.
        Model.ZoneNumbers = zonesIDs;
      }
      
      var destinationType = (string) el.ReadValueString("DestinationType");
      if (!string.IsNullOrWhiteSpace(destinationType))
      {
        // An explicit DestinationType has the last word over both inferred types. Names are
        // matched ignoring case, and an unknown name throws.
        Model.DestinationType = (ActionDestinationTypes)Enum.Parse(typeof(ActionDestinationTypes), destinationType, true);
      }
    }

    public override XElement BuildXml()
    {
      var sw = new StringWriter();
      // XmlWriter needs every attribute written before any child content. That is why all
      // attribute fields come first, and AnncID onward is written as child values.
      var xw = XmlWriter.Create(sw);
      xw.WriteStartElement("action");
      xw.WriteAttributeString("id", Model.ID.ToString());
      if (Model.DeviceID != null)
      {
        xw.WriteAttributeString("DeviceID", Model.DeviceID.ToString());
      }
      if (Model.InputType != null)
      {
        xw.WriteAttributeString("InputType", Model.InputType.ToString());
      }
      if (Model.EntryCode != null)
      {
        xw.WriteAttributeString("EC", Model.EntryCode.ToString());
      }
      if (Model.EndEntryCode != null)
      {
        xw.WriteAttributeString("EndEC", Model.EndEntryCode.ToString());
      }
      if (Model.QueryCode != null)
      {
        xw.WriteAttributeString("QC", Model.QueryCode.ToString());
      }
      if (Model.AnncClassID != null)
      {
        xw.WriteInstanceValueString("AnncID", null, Model.AnncClassID.ToString());
      }
      // A nullable int with no value gives an empty string from ToString, so null numeric fields
      // passed this way are handed over as "".
      xw.WriteInstanceValueString("ActivatedEntryCode", null, Model.ActivatedEntryCode.ToString());
      xw.WriteInstanceValueString("Description", null, Model.Description);

      if (Model.TakeIDs != null)
      {
        // Zero IDs are dropped. The list is always written under TakeList, never under SignTake.
        xw.WriteInstanceValueString("TakeList", null, string.Join(",", Model.TakeIDs.Where(t => t != 0)));
      }
      
      // Because this value is passed on every build, a reload takes its DestinationType from here
      // rather than from the ZoneID or ZoneGroupID inference.
      xw.WriteInstanceValueString("DestinationType",null, Model.DestinationType.ToString());
      
      xw.WriteInstanceValueString("CombineActionGroupID", null, Model.ActionGroupID.ToString());
      xw.WriteInstanceValueString("Type", null, Model.Type.ToString());
      xw.WriteInstanceValueString("SignText", null, Model.SignText);
      xw.WriteInstanceValueString("TTSText", null, Model.TTSText);
      xw.WriteInstanceValueString("SMSText", null, Model.EmailBody);
      xw.WriteInstanceValueString("FaultType", null, Model.FaultType.ToString());
      xw.WriteInstanceValueString("FaultNumber", null, Model.FaultNumber.ToString());
      xw.WriteInstanceValueString("AlternateMicNumber", null, Model.AlternateMicNumber.ToString());
      xw.WriteInstanceValueString("StartDelay", null, Model.StartDelay.ToString());
      xw.WriteInstanceValueString("AlertCategoryID", null, Model.AlertCategoryID.ToString());
      xw.WriteInstanceValueString("TTSGender", null, Model.TTSGender.ToString());
      xw.WriteInstanceValueString("TTSLangCode", null, Model.TTSLanguageCode);

      if (Model.EmailListIDs != null && Model.EmailListIDs.Any())
      {
        xw.WriteInstanceValueString("SMSID", null, string.Join(",", Model.EmailListIDs));
      }
      if (Model.SafeTeamIds != null && Model.SafeTeamIds.Any())
      {
        // Empty GUIDs and duplicates are removed before joining. An all-empty list still produces
        // a SafeTeamID value, which is the empty string.
        xw.WriteInstanceValueString("SafeTeamID", null, string.Join(",",
          Model.SafeTeamIds.Where(e => e != default(Guid)).Distinct()));
      }
      xw.WriteInstanceValueString("SafeAlertText", null, Model.SafeAlertText);
      xw.WriteInstanceValueString("SafeAlertImageId", null, Model.SafeAlertImageId.ToString());
      xw.WriteInstanceValueString("SafeAlertImageUri", null, Model.SafeAlertImageUri);

      if (Model.SparkEntityIDs != null && Model.SparkEntityIDs.Any())
      {
        // Null entries and exact-duplicate strings are removed before joining.
        xw.WriteInstanceValueString("SparkEntityID", null, string.Join(",",
          Model.SparkEntityIDs.Where(e => e != null).Distinct()));
      }

      xw.WriteInstanceValueString("PlayCount", null, Model.PlayCount.ToString());
      xw.WriteInstanceValueString("RepeatInterval", null, Model.RepeatInterval.ToString());
      if (Model.ChimeID != null)
      {
        xw.WriteInstanceValueString("Chime", null, Model.ChimeID.ToString());
      }
      xw.WriteInstanceValueString("Tone", null, Model.ToneID.ToString());
      xw.WriteInstanceValueString("DialoutTone", null, Model.DialoutToneID.ToString());
      if (Model.BlankingZoneGroupID != null)
      {
        xw.WriteInstanceValueString("BlankingZGID", null, Model.BlankingZoneGroupID.ToString());
      }
      xw.WriteInstanceValueString("ToneInterval", null, Model.ToneInterval.ToString());
      if (Model.DefaultZoneGroupID != null)
      {
        xw.WriteInstanceValueString("DefaultZoneGroupID", null, Model.DefaultZoneGroupID.ToString());
      }
      if (Model.AVFlag.HasValue)
      {
        xw.WriteInstanceValueString("AVflag", null, ((int)Model.AVFlag).ToString());
      }
      
      if (Model.StopMicNumber != null)
      {
        xw.WriteInstanceValueString("StopMicNumber", null, Model.StopMicNumber.ToString());
      }
      if (Model.StopActionID != null)
      {
        xw.WriteInstanceValueString("StopActionID", null, Model.StopActionID.ToString());
      }
      xw.WriteInstanceValueString("StopEntryCode", null, Model.StopEntryCode.ToString());
      xw.WriteInstanceValueString("IP", null, Model.IP);
      // When LoginPromptID is 3 this writes "Prompt_3", which LoadXml maps back to LoginPromptID.
      xw.WriteInstanceValueString("Login", null, Model.LoginPromptID != null ? $"Prompt_{Model.LoginPromptID}" : Model.Login.ToString());
      xw.WriteInstanceValueString("LogicID", null, Model.LogicID.ToString());
      // At most one destination branch runs, chosen by DestinationType. Audible branches write
      // nothing when their list is null or empty, and prompt branches write the constant prompt
      // number, not any stored one.
      if (Model.DestinationType == ActionDestinationTypes.PromptZoneGroup)
      {
        xw.WriteInstanceValueString("ZoneGroupID", null, $"Prompt_{LookupPromptZoneGroup}");
      }
      else if (Model.DestinationType == ActionDestinationTypes.AudibleZoneGroup && Model.ZoneGroupIDs != null && Model.ZoneGroupIDs.Any())
      { 
        xw.WriteInstanceValueString("ZoneGroupID", null, string.Join(",",
          Model.ZoneGroupIDs.Where(z => z != 0).Distinct()));
      }
      else if (Model.DestinationType == ActionDestinationTypes.PromptZone)
      {
        xw.WriteInstanceValueString("ZoneID", null, $"Prompt_{LookupPromptZone}");
      }
      else if (Model.DestinationType == ActionDestinationTypes.AudibleZone && Model.ZoneNumbers != null && Model.ZoneNumbers.Any())
      {
        xw.WriteInstanceValueString("ZoneID", null, string.Join(",", Model.ZoneNumbers.Distinct()));
      }
      else if (Model.DestinationType == ActionDestinationTypes.ZoneSelector)
      {
        // A zone selector is written as a prompted zone plus a LookupTable child with value "1"
        // and the zone prompt number. LoadXml never reads LookupTable and infers PromptZone from
        // ZoneID, so a round trip depends on the DestinationType value written earlier.
        xw.WriteInstanceValueString("ZoneID", null, $"Prompt_{LookupPromptZone}");
        xw.WriteStartElement("LookupTable");
        xw.WriteAttributeString("value", "1");
        xw.WriteAttributeString("promptnum", LookupPromptZone.ToString());
        xw.WriteEndElement();
      }

      // PromptForEvent takes precedence, so EventID is not written while it is set.
      if (Model.PromptForEvent)
      {
        xw.WriteInstanceValueString("EventID", null, $"Prompt_{LookupPromptEvent}");
      }
      else if (Model.EventID != null)
      {
        xw.WriteInstanceValueString("EventID", null, Model.EventID.ToString());
      }
      xw.WriteEndElement();
      // Closing flushes the XmlWriter, so the StringWriter holds the complete element before it is
      // parsed. Parsing returns an XElement detached from the writer.
      xw.Close();
      sw.Close();
      return XElement.Parse(sw.ToString());
    }

    /// <summary>
    /// The model given here is passed to the base serializer.
    /// </summary>
    public VACSActionXmlSerializer(VacsAction model) : base(model) { }
  }
}
