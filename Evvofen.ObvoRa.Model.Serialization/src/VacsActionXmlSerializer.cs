/*
 * Converts a VacsAction to and from an XML action element. LoadXml fills the Model from the
 * element's attributes and named values, and BuildXml writes the Model back out in the same
 * shapes. Zone groups, zones, events and logins can hold either plain numbers or a "Prompt_"
 * marker, and these decide the action's destination type or prompt fields. Both methods read and
 * write the Model that was given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Xml;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Model.Serialization
{
	public class VacsActionXmlSerializer : ObvoRaXmlSerializer<VacsAction>
	{
		public override void LoadXml(XElement el)
		{
			// A missing id becomes 0. The other integer reads stay nullable, so absent values
			// leave the model property null.
			Model.ID = el.ReadInt("id") ?? 0;
			// When DeviceID gives null, the inputID attribute is used instead.
			Model.DeviceID = el.ReadInt("DeviceID") ?? el.ReadInt("inputID");

			// The enum match ignores case. A blank or unknown InputType leaves the model's current
			// value untouched rather than clearing it.
			if (el.Attribute("InputType") is XAttribute atrbInpType && !string.IsNullOrWhiteSpace(atrbInpType.Value) && Enum.TryParse(atrbInpType.Value, true, out DeviceTypes devType))
				Model.InputType = devType;

			Model.EntryCode = el.ReadInt("EC");
			Model.EndEntryCode = el.ReadInt("EndEC");
			Model.QueryCode = el.ReadInt("QC");
			Model.Description = el.ReadValueString("Description", "value")?.Value;
			Model.ActivatedEntryCode = el.ReadInt("ActivatedEntryCode", "value");
			Model.FaultType = el.ReadInt("FaultType", "value");
			Model.FaultNumber = el.ReadInt("FaultNumber", "value");
			Model.AlertCategoryID = el.ReadInt("AlertCategoryID", "value");
			Model.ActionGroupID = el.ReadInt("CombineActionGroupID", "value");
			Model.AnncClassID = el.ReadInt("AnncID", "value");
			Model.AudioDelaySeconds = el.ReadDouble("AudioDelaySeconds", "value");
			// Any integer is cast straight to the enum, so the read does not check it against the
			// named AudioVisual members.
			Model.AVFlag = (AudioVisual?)el.ReadInt("AVflag", "value");

			// TakeList is preferred, and SignTake is read only when TakeList gives null.
			if ((el.ReadValueString("TakeList", "value") ?? el.ReadValueString("SignTake", "value"))?.Value is string strTakes && !string.IsNullOrWhiteSpace(strTakes))
			{
				// The list is kept only if every entry parses. For "3,x", int.Parse throws, the
				// catch swallows it, and TakeIDs keeps its previous value.
				try
				{
					var takeIds = strTakes.Split(',').Select(int.Parse).ToList();
					Model.TakeIDs = takeIds;
				}
				catch
				{
					// no-op
				}
			}

			// If Type is absent, ReadValueString returns null and .Value throws. That exception,
			// or one from an unrecognised name, is caught, and the type becomes Sign.
			try { Model.Type = (ActionTypes)Enum.Parse(typeof(ActionTypes), el.ReadValueString("Type", "value").Value, true); } catch { Model.Type = ActionTypes.Sign; }
			Model.SignText = el.ReadValueString("SignText", "value")?.Value;
			Model.TTSText = el.ReadValueString("TTSText", "value")?.Value;
			Model.EmailBody = el.ReadValueString("SMSText", "value")?.Value;
			Model.AlternateMicNumber = el.ReadInt("AlternateMicNumber", "value");
			var strLockMics = el.ReadValueString("LockMicNumbers", "value")?.Value;

			if (!string.IsNullOrWhiteSpace(strLockMics))
			{
				// This is all-or-nothing like the take list: one bad entry leaves LockMicNumbers
				// unchanged.
				try { Model.LockMicNumbers = strLockMics.Split(',').Select(int.Parse).ToList(); }
				catch { /* no-op */ }
			}

			// Enum.Parse runs only when the element exists. An unrecognised gender name there
			// throws out of LoadXml.
			if (el.Element("TTSGender") != null)
				Model.TTSGender = (Genders)Enum.Parse(typeof(Genders), el.ReadValueString("TTSGender", "value")?.Value, true);

			Model.TTSLanguageCode = el.ReadValueString("TTSLangCode", "value")?.Value;
			Model.StartDelay = el.ReadInt("StartDelay", "value");
			// The uint is cast to byte, so a value above 255 keeps only its low byte when overflow
			// checking is off, and 300 becomes 44.
			Model.PlayCount = (byte?)el.ReadUint("PlayCount", "value");
			Model.RepeatInterval = el.ReadInt("RepeatInterval", "value");
			Model.GlobalActionID = el.ReadInt("GlobalActionID", "value");
			Model.ChimeID = el.ReadInt("Chime", "value");
			Model.ToneID = el.ReadInt("Tone", "value");
			Model.DialoutToneID = el.ReadInt("DialoutTone", "value");
			Model.BlankingZoneGroupID = el.ReadInt("BlankingZGID", "value");
			Model.ToneInterval = el.ReadInt("ToneInterval", "value");
			Model.DefaultZoneGroupID = el.ReadInt("DefaultZoneGroupID", "value");
			Model.StopEntryCode = el.ReadInt("StopEntryCode", "value");
			Model.StopMicNumber = el.ReadInt("StopMicNumber", "value");
			Model.LogicID = el.ReadInt("LogicID", "value");
			Model.UseTakeText = el.ReadBool("UseTakeText", "value");
			Model.VisualDurationOverrideSeconds = el.ReadInt("VisualDurationOverrideSeconds", "value");
			Model.StopActionID = el.ReadInt("StopActionID", "value");
			Model.IP = el.ReadValueString("IP", "value")?.Value;
			// Zone Group can be from a lookup table

			var zoneGrpClass = el.ReadValueString("ZoneGroupID", "value")?.Value;

			// Each comma-separated entry has "Prompt_" removed and is then parsed as ushort.
			// Entries that do not parse are ignored. For "Prompt_2", the type becomes
			// PromptForZoneGroup and no id is added. For "5,7", the type becomes ZoneGroup and the
			// ids are 5 and 7.
			if (!string.IsNullOrWhiteSpace(zoneGrpClass))
			{
				var idList = new List<int>();

				foreach (var iddd in zoneGrpClass.Split(','))
				{
					if (ushort.TryParse(iddd.Replace("Prompt_", ""), out ushort id))
					{
						if (iddd.Contains("Prompt"))
							Model.DestinationType = ActionDestinationTypes.PromptForZoneGroup;
						else
						{
							Model.DestinationType = ActionDestinationTypes.ZoneGroup;
							idList.Add(id);
						}
					}

					Model.ZoneGroupIDs = idList;
				}
			}

			// Event can be from a lookup table, we use PromptForEvent for it

			var eventClass = el.ReadValueString("EventID", "value")?.Value;

			// "Prompt_1" sets PromptForEvent and discards the number, while "12" sets EventID to
			// 12. Text that does not parse changes neither.
			if (!string.IsNullOrWhiteSpace(eventClass))
				if (int.TryParse(eventClass.Replace("Prompt_", ""), out int evtID))
				{
					if (eventClass.Contains("Prompt"))
						Model.PromptForEvent = true;
					else
						Model.EventID = evtID;
				}

			var atrbLogin = el.ReadValueString("Login", "value")?.Value;

			// "Prompt_3" goes to LoginPromptID, and a plain number goes to Login. BuildXml writes
			// these back in the same two forms.
			if (!string.IsNullOrWhiteSpace(atrbLogin))
			{
				if (int.TryParse(atrbLogin.Replace("Prompt_", ""), out int loginVal))
				{
					if (atrbLogin.Contains("Prompt"))
						Model.LoginPromptID = loginVal;
					else
						Model.Login = loginVal;
				}
			}

			var smsIdStr = el.ReadValueString("SMSID", "value")?.Value;

			if (!string.IsNullOrWhiteSpace(smsIdStr))
            {
				// Here int.Parse has no catch, so a non-numeric entry throws FormatException out
				// of LoadXml.
				Model.EmailListIDs = smsIdStr.Split(',').Select(int.Parse).ToList();
			}


			// Zone can be from a lookup table

			var zoneNumberClass = el.ReadValueString("ZoneID", "value")?.Value;

			// The Prompt test here looks at the whole ZoneID string rather than at each entry. So
			// with any prompt marker present, every parsable entry sets PromptForZone and none are
			// added to ZoneNumbers.
			if (!string.IsNullOrWhiteSpace(zoneNumberClass))
			{
				var zList = new List<int>();

				foreach (var iddd in zoneNumberClass.Split(','))
				{
					if (int.TryParse(iddd.Replace("Prompt_", ""), out int id))
					{
						if (zoneNumberClass.Contains("Prompt"))
							Model.DestinationType = ActionDestinationTypes.PromptForZone;
						else
						{
							Model.DestinationType =  ActionDestinationTypes.Zone;
							zList.Add(id);
						}
					}
				}

				Model.ZoneNumbers = zList;
			}

			// This runs last, so an explicit DestinationType replaces whatever the ZoneGroupID and
			// ZoneID parsing chose. BuildXml always writes it, so a round trip keeps it.
			var strDestType = el.ReadValueString("DestinationType", "value")?.Value;

			if (!string.IsNullOrWhiteSpace(strDestType))
			{
				Model.DestinationType = (ActionDestinationTypes)Enum.Parse(typeof(ActionDestinationTypes), strDestType, true);
			}
		}

		/// <summary>
		/// The element is built with an XmlWriter into a StringWriter and then parsed back into an
		/// XElement. The writer must be closed before the string is read so that buffered output is
		/// flushed.
		/// </summary>
		public override XElement BuildXml()
		{
			var sw = new StringWriter();
			var xw = XmlWriter.Create(sw);
			xw.WriteStartElement("action");

			// The identity attributes are written only when they have values. id is always
			// written, which matches the 0 default on load.
			xw.WriteAttributeString("id", Model.ID.ToString());

			if (Model.DeviceID.HasValue)
				xw.WriteAttributeString("DeviceID", Model.DeviceID.ToString());

			if (Model.InputType.HasValue)
				xw.WriteAttributeString("InputType", Model.InputType.ToString());

			if (Model.EntryCode.HasValue)
				xw.WriteAttributeString("EC", Model.EntryCode.ToString());

			if (Model.EndEntryCode.HasValue)
				xw.WriteAttributeString("EndEC", Model.EndEntryCode.ToString());

			if (Model.QueryCode.HasValue)
				xw.WriteAttributeString("QC", Model.QueryCode.ToString());

			if (Model.AnncClassID.HasValue)
				xw.WriteInstanceValueString("AnncID", null, Model.AnncClassID.ToString());

			xw.WriteInstanceValueString("ActivatedEntryCode", null, Model.ActivatedEntryCode.ToString());
			xw.WriteInstanceValueString("AudioDelaySeconds", null, Model.AudioDelaySeconds.ToString());
			xw.WriteInstanceValueString("Description", null, Model.Description);
            if (Model.TakeIDs != null)
            {
                // Zero ids are dropped from the list, so a TakeIDs of 0,4 is written as "4".
                xw.WriteInstanceValueString("TakeList", null, string.Join(",", Model.TakeIDs.Where(t => t != 0)));
            }
            xw.WriteInstanceValueString("DestinationType", null, Model.DestinationType.ToString());
			xw.WriteInstanceValueString("CombineActionGroupID", null, Model.ActionGroupID.ToString());
			xw.WriteInstanceValueString("Type", null, Model.Type.ToString());
			xw.WriteInstanceValueString("SignText", null, Model.SignText);
			xw.WriteInstanceValueString("UseTakeText", null, Model.UseTakeText.ToString());
			xw.WriteInstanceValueString("TTSText", null, Model.TTSText);
			xw.WriteInstanceValueString("SMSText", null, Model.EmailBody);

			xw.WriteInstanceValueString("FaultType", null, Model.FaultType.ToString());
			xw.WriteInstanceValueString("FaultNumber", null, Model.FaultNumber.ToString());
			xw.WriteInstanceValueString("AlternateMicNumber", null, Model.AlternateMicNumber.ToString());

			if (Model.LockMicNumbers?.Any() == true)
				xw.WriteInstanceValueString("LockMicNumbers", null, string.Join(",", Model.LockMicNumbers));

			xw.WriteInstanceValueString("StartDelay", null, Model.StartDelay.ToString());
			xw.WriteInstanceValueString("AlertCategoryID", null, Model.AlertCategoryID.ToString());
			xw.WriteInstanceValueString("TTSGender", null, Model.TTSGender.ToString());
			xw.WriteInstanceValueString("TTSLangCode", null, Model.TTSLanguageCode);
			xw.WriteInstanceValueString("VisualDurationOverrideSeconds", null, Model.VisualDurationOverrideSeconds.ToString());

			if (Model.EmailListIDs?.Any() == true)
				xw.WriteInstanceValueString("SMSID", null, string.Join(",", Model.EmailListIDs));

			xw.WriteInstanceValueString("PlayCount", null, Model.PlayCount.ToString());
			xw.WriteInstanceValueString("RepeatInterval", null, Model.RepeatInterval.ToString());
			xw.WriteInstanceValueString("GlobalActionID", null, Model.GlobalActionID?.ToString());

            if (Model.ChimeID.HasValue)
				xw.WriteInstanceValueString("Chime", null, Model.ChimeID.ToString());

			xw.WriteInstanceValueString("Tone", null, Model.ToneID.ToString());
			xw.WriteInstanceValueString("DialoutTone", null, Model.DialoutToneID.ToString());

			if (Model.BlankingZoneGroupID.HasValue)
				xw.WriteInstanceValueString("BlankingZGID", null, Model.BlankingZoneGroupID.ToString());

			xw.WriteInstanceValueString("ToneInterval", null, Model.ToneInterval.ToString());

			if (Model.DefaultZoneGroupID.HasValue)
				xw.WriteInstanceValueString("DefaultZoneGroupID", null, Model.DefaultZoneGroupID.ToString());

			if (Model.AVFlag != null)
				xw.WriteInstanceValueString("AVflag", null, ((int)Model.AVFlag.Value).ToString());

			if (Model.StopMicNumber.HasValue)
				xw.WriteInstanceValueString("StopMicNumber", null, Model.StopMicNumber.ToString());

			if (Model.StopActionID.HasValue)
				xw.WriteInstanceValueString("StopActionID", null, Model.StopActionID.ToString());

			xw.WriteInstanceValueString("StopEntryCode", null, Model.StopEntryCode.ToString());
			xw.WriteInstanceValueString("IP", null, Model.IP);
			// LoginPromptID wins over Login when both are set, and it is written as "Prompt_n" so
			// that LoadXml sends it back to LoginPromptID.
			xw.WriteInstanceValueString("Login", null, Model.LoginPromptID != null ? $"Prompt_{Model.LoginPromptID}" : Model.Login.ToString());
			xw.WriteInstanceValueString("LogicID", null, Model.LogicID.ToString());

			// Only the branch for the current DestinationType writes a destination. ZoneGroup
			// drops zeros and duplicates, while Zone drops duplicates only. A ZoneGroup or Zone
			// with an empty or null id list writes no destination element.
			if (Model.DestinationType is ActionDestinationTypes.PromptForZoneGroup)
				xw.WriteInstanceValueString("ZoneGroupID", null, $"Prompt_{const_prompt_objtype_zg}");
			else if (Model.DestinationType is ActionDestinationTypes.ZoneGroup && (Model.ZoneGroupIDs?.Any() == true))
				xw.WriteInstanceValueString("ZoneGroupID", null, string.Join(",", Model.ZoneGroupIDs.Where(z => z != 0).Distinct()));
			else if (Model.DestinationType is ActionDestinationTypes.PromptForZone)
				xw.WriteInstanceValueString("ZoneID", null, $"Prompt_{const_prompt_objtype_z}");
			else if (Model.DestinationType is ActionDestinationTypes.Zone && (Model.ZoneNumbers?.Any() == true))
				xw.WriteInstanceValueString("ZoneID", null, string.Join(",", Model.ZoneNumbers.Distinct()));
			else if (Model.DestinationType is ActionDestinationTypes.UserDevice)
			{
				// UserDevice is written as a zone prompt plus a LookupTable child element carrying
				// the same prompt number. On reload, the prompt ZoneID gives PromptForZone until
				// the DestinationType value read afterwards restores UserDevice.
				xw.WriteInstanceValueString("ZoneID", null, $"Prompt_{const_prompt_objtype_z}");

				xw.WriteStartElement("LookupTable");
				xw.WriteAttributeString("value", "1");
				xw.WriteAttributeString("promptnum", const_prompt_objtype_z.ToString());
				xw.WriteEndElement();
			}

			// PromptForEvent takes precedence over EventID, so an EventID set alongside it is not
			// written.
			if (Model.PromptForEvent)
				xw.WriteInstanceValueString("EventID", null, $"Prompt_{const_prompt_event_name}");
			else if (Model.EventID != null)
				xw.WriteInstanceValueString("EventID", null, Model.EventID.ToString());

			xw.WriteEndElement();
			xw.Close();

			sw.Close();

			return XElement.Parse(sw.ToString());
		}

		/// <summary>
		/// Hands the model to the base class. Both LoadXml and BuildXml then work on it through
		/// Model.
		/// </summary>
		public VacsActionXmlSerializer(VacsAction model) : base(model) { }

		/// <summary>
		/// These numbers are written after "Prompt_" in the prompt markers. LoadXml strips the
		/// number and keeps only the fact that a prompt was requested.
		/// </summary>
		private const int const_prompt_objtype_zg = 2;
        private const int const_prompt_objtype_z = 2;
		private const int const_prompt_objtype_accesscode = 2;
		private const int const_prompt_event_name = 1;
	}
}
