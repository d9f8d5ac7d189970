/*
 * Converts a Device to and from one XML element. LoadXml copies tag values onto the Model property
 * inherited from ObvoRaXmlSerializer, and BuildXml writes that Model back out. Most scalar values
 * travel as one tag each. They are read through ReadInt, ReadBool and ReadValueString and written
 * through WriteInstanceValueString. Lists of child objects are handed to one nested serializer per
 * item, such as the zone, amp slot, Dante module and voice serializers. Several formats are
 * coupled in both directions: broadcast group variants, IP instances mapped by number onto Network
 * and SubUnits, timeouts in seconds and milliseconds, and language culture tags. BuildXml
 * assembles text through an XmlWriter and parses it into an element only after the writer is
 * closed.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Types;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization.Devices
{
    /// <summary>
    /// Maps a Device to and from its "device" XML element. LoadXml fills the existing Model and
    /// leaves a property untouched when its tag is absent. BuildXml writes the tag names and value
    /// formats that LoadXml reads back.
    /// </summary>
    public class DeviceXmlSerializer : ObvoRaXmlSerializer<Model.Devices.Device>
    {
        /// <summary>
        /// The order of the steps matters. Type must be set before the transport refinement and
        /// before the IP and Dante blocks, which branch on it. The Network block must run before
        /// IsDynamicIP is applied.
        /// </summary>
        public override void LoadXml(XElement el)
        {
            // The id attribute is only used when the model has no ID yet (0), so an ID assigned
            // before loading always wins over the file.
            if (Model.ID == 0 && el.Attribute("id") is XAttribute kAtt && int.TryParse(kAtt.Value, out int device_id))
                Model.ID = device_id;

            // Disabled changes only when the attribute exists and parses. bool.TryParse accepts
            // "true" or "false" in any case, with surrounding white space, and rejects text such
            // as "1" or "yes", which leaves the current value.
            if (el.Attribute("disabled") is XAttribute dAtt && bool.TryParse(dAtt.Value, out bool disabled))
                Model.Disabled = disabled;

            // ReadValueString returns an XAttribute. The explicit string cast on XAttribute yields
            // null for a null attribute, so a missing tag reaches the null check below as null
            // instead of throwing.
            string type = (string)el.ReadValueString(Device.D_e_Type);
            // With ignoreCase set to true, Enum.TryParse accepts any casing of a member name and
            // also numeric text, so a number with no named member still becomes the Type.
            // Unparseable text keeps the previous Type.
            if (type != null && Enum.TryParse(type, true, out DeviceTypes dType))
            {
                Model.Type = dType;
            }

            // ALXType follows the same parse-or-keep rule as Type.
            string alxType = (string)el.ReadValueString(Device.D_e_ALXType);
            if (alxType != null && Enum.TryParse(alxType, true, out ALXType alx))
            {
                Model.ALXType = alx;
            }

            // Example: instances 1="5", 2="x" and 3="7" give the list [5]. The text "x" fails
            // int.TryParse and ends the loop before instance 3 is tried.
            List<int> mics = new List<int>();
            int counter = 1;
            string s = (string)el.ReadInstanceValueString(Device.D_e_MicNumber, counter);
            // Mic numbers are read by instance 1, 2, 3… until one is missing or not an integer.
            // Everything after that point is ignored.
            while (s != null && int.TryParse(s, out int val))
            {
                mics.Add(val);
                counter++;
                s = (string)el.ReadInstanceValueString(Device.D_e_MicNumber, counter);
            }
            // MicNumbers is only replaced when at least one number was read, so an element without
            // mic numbers keeps the existing list.
            if (mics.Count > 0)
                Model.MicNumbers = mics;

            // From here on, many properties are assigned directly from the nullable result of
            // ReadBool, ReadInt or an XAttribute cast, with no TryParse guard. Whatever the reader
            // returns for a missing tag therefore replaces the value the Model held.
            Model.IsOutputDevice = el.ReadBool(Device.D_e_IsOutputDevice, Device.D_a_value);
            Model.BackupAmpInstalled = el.ReadBool(Device.D_e_BackupAmpInstalled, Device.D_a_value);
            Model.IsHorizontal = el.ReadBool(Device.D_e_IsHorizontal, Device.D_a_value);
            Model.LockEnabled = el.ReadBool(Device.D_e_LockEnabled, Device.D_a_value);
            Model.TestMicCapsule = el.ReadBool(Device.D_e_TestMicCapsule, Device.D_a_value);

            Model.HasExpansion = el.ReadBool(Device.D_e_HasExpansion, Device.D_a_value);
            // A missing tag gives a null string, and Enum.TryParse returns false for null.
            // ExternalPointsConfiguration is therefore replaced only when the tag holds a
            // recognised name or a number.
            if (Enum.TryParse((string)el.ReadValueString(Device.D_e_ExternalPointsConfiguration), true, out ExternalPointsConfiguration extpoints))
                Model.ExternalPointsConfiguration = extpoints;
            Model.BackupDnaDeviceID = el.ReadInt(Device.D_e_BackupDnaDeviceID, Device.D_a_value);
            // The IP address and Dante name strings come from string casts, which give null for a
            // missing tag. BuildXml writes the BAS and backup DNA addresses only when they are
            // non-null.
            Model.BackupDnaIPAddress = (string)el.ReadValueString(Device.D_e_BackupDnaIpAddress);
            Model.BasDeviceID = el.ReadInt(Device.D_e_BasDeviceID, Device.D_a_value);
            Model.BasIPAddress = (string)el.ReadValueString(Device.D_e_BasIpAddress);
            Model.RemoteDanteName = (string)el.ReadValueString(Device.D_e_RemoteDanteName);
            Model.RemoteDanteIP = (string)el.ReadValueString(Device.D_e_RemoteDanteIP);
            Model.BackupRemoteDanteName = (string)el.ReadValueString(Device.D_e_BackupRemoteDanteName);
            Model.BackupRemoteDanteIP = (string)el.ReadValueString(Device.D_e_BackupRemoteDanteIP);
            // The explicit uint? conversion on XAttribute gives null for a missing attribute. It
            // throws for text that is not a valid unsigned integer, which aborts the whole LoadXml
            // call. WCFPort further down is read the same way.
            Model.ControllerWCFPort = (uint?)el.ReadValueString(Device.D_e_ControllerWCFPort);
            Model.LoginTimeout = el.ReadInt(Device.D_e_LoginTimeout, Device.D_a_value);
            // UserGroupID is read from the D_e_CompanyID tag, and BuildXml writes it back under
            // that same tag.
            Model.UserGroupID = el.ReadInt(Device.D_e_CompanyID, Device.D_a_value);
            Model.Location = (string)el.ReadValueString(Device.D_e_Location);
            Model.DeviceName = (string)el.ReadValueString(Device.D_e_DeviceName);
            // In an unchecked context, the int? to ushort? conversion wraps instead of failing for
            // handles above 65535. For example, 70000 becomes 4464, which is 70000 minus 65536.
            // Null stays null.
            Model.DeviceHandle = (ushort?)el.ReadInt(Device.D_e_DeviceHandle, Device.D_a_value);
            Model.IntercomRequestAcknowledgementToneID = el.ReadInt(Device.D_e_IntercomRequestAcknowledgementToneID, Device.D_a_value);
            Model.BGMBundle = el.ReadInt(Device.D_e_BGMBundle, Device.D_a_value);
            Model.MulticastGroup = (string)el.ReadValueString(Device.D_e_MulticastGroup);


            // This runs after Type is read because it narrows a plain Broadcast_Group into its
            // CobraNet or RTP variant. Other types are left as they are. BuildXml reverses this by
            // writing "BroadcastGroup" plus the transport tag.
            string transportType = (string)el.ReadValueString(Device.D_e_AudioTransport);
            // The IsNullOrEmpty test also skips a tag whose value is empty. A transport that
            // parses but is neither CNet nor RTP matches no case in the switch, so Type is left
            // unchanged.
            if (!string.IsNullOrEmpty(transportType) && Enum.TryParse(transportType, true, out AudioTransportType tType))
            {
                switch (tType)
                {
                    case AudioTransportType.CNet:
                        // Example: Type "BroadcastGroup" with transport "cnet" gives
                        // CobraNetGroup, because the transport parse ignores case. Type
                        // "Ceiling_Mics" with the same transport stays Ceiling_Mics.
                        Model.Type = Model.Type == DeviceTypes.BroadcastGroup ? DeviceTypes.CobraNetGroup : Model.Type;
                        break;
                    case AudioTransportType.RTP:
                        Model.Type = Model.Type == DeviceTypes.BroadcastGroup ? DeviceTypes.IPEndpointGroup : Model.Type;
                        break;
                }
            }

            // Only these six culture tags are recognised. Any other value, or no tag, leaves
            // Language unchanged. The mapping must stay in step with the switch in BuildXml.
            string language = (string)el.ReadValueString(Device.D_e_Language);
            // A switch on a string compares ordinally and with case, so "en-us" or "EN-US" is not
            // recognised. A null language also falls through to the default case.
            switch (language)
            {
                case "en-US": Model.Language = MicLanguages.English; break;
                case "fr-FR": Model.Language = MicLanguages.French; break;
                case "es-ES": Model.Language = MicLanguages.Spanish; break;
                case "de-DE": Model.Language = MicLanguages.German; break;
                case "zh-CN": Model.Language = MicLanguages.Chinese; break;
                case "ko-KR": Model.Language = MicLanguages.Korean; break;
                default: break;
            }

            Model.Start = el.ReadInt(Device.D_e_Start, Device.D_a_value);
            Model.Total = el.ReadInt(Device.D_e_Total, Device.D_a_value);

            Model.ControllerIP = (string)el.ReadValueString(Device.D_e_ControllerIP);
            Model.Description = (string)el.ReadValueString(Device.D_e_Desc);
            Model.RecordZone = el.ReadInt(Device.D_e_RecordZone, Device.D_a_value);
            Model.PDRPBus = el.ReadInt(Device.D_e_PDRPBus, Device.D_a_value);
            Model.PullUpResistor = el.ReadBool(Device.D_e_Pullup, Device.D_a_value);
            Model.ExternalSource = (string)el.ReadValueString(Device.D_e_ExternalSource);
            Model.ExternalSourceBus = (string)el.ReadValueString(Device.D_e_ExternalSourceBus);

            Model.WCFPort = (uint?)el.ReadValueString(Device.D_e_WCFPort);
            Model.OwnerDeviceID = el.ReadInt(Device.D_e_OwnerDeviceID, Device.D_a_value);
            Model.IntercomRequestPromptID = el.ReadInt(Device.D_e_IntercomRequestPromptID, Device.D_a_value);
            Model.Is1200 = el.ReadBool(Device.D_e_Is1200, Device.D_a_value);
            Model.SupervisionDetails = (string)el.ReadValueString(Device.D_e_SupervisionDetails);
            Model.SupervisionMethod = (string)el.ReadValueString(Device.D_e_SupervisionMethod);


            // Every child of the soundmask container is loaded as a SoundMaskEQ, whatever its
            // element name. A container that is present but empty sets an empty list. A missing
            // container keeps the existing channels.
            XElement soundmaskChannelsContainer = el.Element(Device.D_se_soundmask_channels);
            if (soundmaskChannelsContainer != null)
            {
                List<SoundMaskEQ> soundMaskChannels = new List<SoundMaskEQ>();
                foreach (XElement channelEl in soundmaskChannelsContainer.Elements())
                {
                    SoundMaskEQ eq = new SoundMaskEQ();
                    // Each channel gets its own serializer wrapping a fresh SoundMaskEQ. The
                    // nested LoadXml fills that object, and the list only collects the results.
                    // Logic inputs, SIP extensions, Dante modules, screens, zones and the other
                    // child lists below use the same pattern.
                    SoundMaskEQXmlSerializer xmlSerializer = new SoundMaskEQXmlSerializer(eq);
                    xmlSerializer.LoadXml(channelEl);
                    soundMaskChannels.Add(eq);
                }

                Model.ExternalSoundMaskChannels = soundMaskChannels;
            }

            // containsIp records whether any network data was seen. If none was, Network is set
            // back to null below, so a device with no addresses round-trips without an empty
            // network object.
            bool containsIp = false;
            // An existing Network is reused and overwritten field by field. A fresh object is
            // created only when none exists. The four fields read next are assigned even when
            // their tags are missing, and the string cast then sets the field to null.
            Model.Network = Model.Network ?? new NetworkInformation();
            counter = 1;
            // The network name is read with the extra "name" argument from IP instance 1 only.
            // Later instances contribute only their values.
            Model.Network.Name = (string)el.ReadInstanceValueString(Device.D_e_IP, 1, "name");
            Model.Network.SubnetMask = (string)el.ReadValueString(Device.D_e_Netmask);
            Model.Network.MacAddress = (string)el.ReadValueString(Device.D_e_MACAddress);
            Model.Network.Gateway = (string)el.ReadValueString(Device.D_e_Gateway);
            // IP instances are numbered from 1. The loop stops at the first missing instance
            // number, so a gap (1, 2, 4) drops every instance after the gap.
            XAttribute att = el.ReadInstanceValueString(Device.D_e_IP, counter);
            while (att != null)
            {
                containsIp = true;
                // For ceiling mics, SubUnits is padded to exactly four entries, with slots 1 and 3
                // marked "dante". Instance 1 is the primary address, and instance n above 1 goes
                // to SubUnits[n-2]. Instances above 5 are ignored.
                if (Model.Type == DeviceTypes.Ceiling_Mics)
                {
                    // Example for a ceiling mic with IP instances 1 to 3: instance 1 sets the
                    // primary address and pads SubUnits to four entries. Instance 2 sets
                    // SubUnits[0], and instance 3 sets SubUnits[1], the first dante slot.
                    // SubUnits[2] and SubUnits[3] get no address.
                    if (counter == 1)
                    {
                        Model.Network.IpAddress = att.Value;
                    }
                    if (Model.SubUnits == null)
                    {
                        Model.SubUnits = new List<SubUnit>();
                    }
                    // Padding creates sub-units that have a Network but no type. Existing entries
                    // are kept, so a list that already held four or more items is not extended,
                    // but its entries at index 1 and 3 are still retyped "dante".
                    while (Model.SubUnits.Count < 4)
                    {
                        Model.SubUnits.Add(new SubUnit()
                        {
                            Network = new NetworkInformation()
                        });
                    }

                    Model.SubUnits[1].SubUnitType = "dante";
                    // After the padding loop the count is at least 4, so this condition always
                    // holds.
                    if (Model.SubUnits.Count >= 4)
                    {
                        Model.SubUnits[3].SubUnitType = "dante";
                    }

                    if(counter <= 5 && counter >= 2)
                    {
                        Model.SubUnits[counter - 2].Network.IpAddress = att.Value;
                    }
                }
                else if (counter == 1)
                {
                    // For types other than ceiling mics, instance 1 sets only the primary address
                    // and never touches SubUnits.
                    Model.Network.IpAddress = att.Value;
                }
                else
                {
                    if (Model.SubUnits == null)
                    {
                        Model.SubUnits = new List<SubUnit>();
                    }
                    // Padding only adds missing entries, typed "cobranet". Sub-units already
                    // present keep their type and only receive the address.
                    while (Model.SubUnits.Count < counter - 1)
                    {
                        Model.SubUnits.Add(new SubUnit()
                        {
                            Network = new NetworkInformation()
                            , SubUnitType = "cobranet"
                        });
                    }
                    // Example for another device type with no sub-units and IP instances 1 to 3:
                    // instance 2 pads one cobranet sub-unit and fills SubUnits[0]. Instance 3 pads
                    // a second one and fills SubUnits[1]. Instances are visited in order, so each
                    // instance pads at most one entry.
                    Model.SubUnits[counter - 2].Network.IpAddress = att.Value;
                }
                counter++;
                att = el.ReadInstanceValueString(Device.D_e_IP, counter);
            }

            // A mask, MAC, gateway or name alone is enough to keep the Network object, even when
            // no IP instance exists.
            if (Model.Network.SubnetMask != null || Model.Network.MacAddress != null || Model.Network.Gateway != null || Model.Network.Name != null)
                containsIp = true;

            // Network is cleared here, before later steps read it. The IsDynamicIP step and the
            // netmask, gateway, MAC and dynamic-IP writes in BuildXml all depend on whether
            // Model.Network is null.
            if (!containsIp)
                Model.Network = null;

            // LocalSipIpAddress is replaced only when its tag exists, unlike the string casts
            // above, which write null. BusManagerIP follows the same rule further down.
            att = el.ReadValueString(Device.D_e_LocalSipIp);
            if (att != null)
                Model.LocalSipIpAddress = att.Value;
            Model.CommandPort = el.ReadInt(Device.D_e_CommandPort, Device.D_a_value);
            Model.ReportPort = el.ReadInt(Device.D_e_ReportPort, Device.D_a_value);
            Model.DefaultPlaylistID = el.ReadInt(Device.D_e_DefaultPlaylistID, Device.D_a_value);
            // A Playlists element, even an empty one, replaces Model.Playlists with the parsed
            // list. Without the element, the current list stays. Child elements are matched by the
            // literal name "Playlist".
            XElement playlists = el.Element(Device.D_se_Playlists);
            if (playlists != null)
            {
                List<LookHearPlaylist> vals = new List<LookHearPlaylist>();
                // Playlists without a parseable Id are skipped. Missing Description, HasText or
                // HasDirection default to an empty string and false.
                foreach (XElement playlist in playlists.Elements("Playlist"))
                {
                    // Example: Id="12" with no other data gives playlist 12 with an empty
                    // description and both flags false. Id="abc" fails int.TryParse and is
                    // skipped.
                    string idVal = playlist.Attribute("Id")?.Value;
                    if (idVal != null && int.TryParse(idVal, out int playlistId))
                    {
                        string description = (string)playlist.Attribute("Description");
                        bool? hasText = playlist.ReadBool("HasText");
                        bool? hasDirection = playlist.ReadBool("HasDirection");
                        vals.Add(new LookHearPlaylist
                        {
                            Id = playlistId,
                            Description = description ?? string.Empty,
                            HasDirection = hasDirection ?? false,
                            HasText = hasText ?? false
                        });
                    }
                }
                Model.Playlists = vals;
            }
            Model.DefaultSignText = (string)el.ReadValueString(Device.D_e_DefaultSignText);
            Model.DefaultDirection = (string)el.ReadValueString(Device.D_e_DefaultDirection);

            // The four emergency paging values come from attributes of one element, read one by
            // one with ReadBool and ReadInt. They are assigned unconditionally, so each takes
            // whatever the reader returns when its attribute is absent.
            bool? enabled = el.ReadBool(Device.D_se_EmergencyPaging, Device.D_a_Enabled);
            int? pagingBundle = el.ReadInt(Device.D_se_EmergencyPaging, Device.D_a_Bundle);
            int? buttonNum = el.ReadInt(Device.D_se_EmergencyPaging, Device.D_a_ButtonNum);
            int? buttonEC = el.ReadInt(Device.D_se_EmergencyPaging, Device.D_a_ButtonEC);
            Model.EmergencyPagingEnabled = enabled;
            Model.EmergencyPagingBundle = pagingBundle;
            Model.EmergencyPagingButtonNumber = buttonNum;
            Model.EmergencyPagingEntryCode = buttonEC;
            Model.PollRate = el.ReadInt(Device.D_e_PollRate, Device.D_a_value);
            Model.TTSEnabled = el.ReadBool(Device.D_e_TTSEnabled, Device.D_a_value);

            Model.NumChannels = el.ReadInt(Device.D_e_NumChannels, Device.D_a_value);
            Model.FrameNumber = el.ReadInt(Device.D_e_FrameNumber, Device.D_a_value);
            Model.SubUnit = el.ReadInt(Device.D_e_SubUnit, Device.D_a_value);
            Model.LocalReceivePort = el.ReadInt(Device.D_e_LocalReceivePort, Device.D_a_value);
            Model.RemoteReceivePort = el.ReadInt(Device.D_e_RemoteReceivePort, Device.D_a_value);
            Model.TimeSlice = el.ReadInt(Device.D_e_TimeSlice, Device.D_a_value);
            Model.RTPMode = el.ReadBool(Device.D_e_RTPMode, Device.D_a_value);

            Model.InputTransmitter = el.ReadInt(Device.D_e_InputTransmitter, Device.D_a_value);
            Model.NodeID = el.ReadInt(Device.D_e_NodeID, Device.D_a_value);
            Model.NodeIDOffset = el.ReadInt(Device.D_e_NodeIDOffset, Device.D_a_value);

            Model.PushTakes = el.ReadBool(Device.D_e_PushTakes, Device.D_a_value);
            Model.AccessCode = el.ReadInt(Device.D_e_AccessCode, Device.D_a_value);

            // The file stores milliseconds and the model stores seconds, for example 2500 becomes
            // 2.5f.
            var dialoutRingingTimeout = el.ReadInt(Device.D_e_DialoutRingingTimeoutMS, Device.D_a_value);
            // When ReadInt gives null, the seconds property keeps its value, unlike the plain
            // assignments around it. Dividing by 1000.0 keeps the fraction, where integer division
            // would turn 2500 into 2.
            if (dialoutRingingTimeout != null)
            {
                Model.DialoutRingingTimeoutSeconds = (float)(dialoutRingingTimeout.Value / 1000.0);
            }
            var inactivityTimeout = el.ReadInt(Device.D_e_DialoutUserInactivityTimeoutMS, Device.D_a_value);
            if (inactivityTimeout != null)
            {
                Model.DialoutUserInactivityTimeoutSeconds = (float)(inactivityTimeout.Value / 1000.0);
            }
            // The phone echo, noise floor and menu repeat values are stored in the file's units
            // without conversion, unlike the two dialout timeouts above.
            Model.PhoneEchoCancellationTimeMS = el.ReadInt(Device.D_e_PhoneEchoCancellationTimeMS, Device.D_a_value);
            Model.PhoneNoiseFloorLevel = el.ReadInt(Device.D_e_PhoneNoiseFloorLevel, Device.D_a_value);
            Model.PhoneMenuRepeatCount = el.ReadInt(Device.D_e_PhoneMenuRepeatCount, Device.D_a_value);

            // Applied only when Network survived the block above, so a dynamic-IP flag on a device
            // without network data is dropped.
            var isDynamicIP = el.ReadBool(Device.D_e_IsDynamicIP, Device.D_a_value);
            if (isDynamicIP.HasValue && Model.Network != null)
            {
                Model.Network.IsDynamicIp = isDynamicIP.Value;
            }
            // A codec element with a recognised name also supplies the sample rate. Otherwise the
            // standalone SampleRate tag is used. BuildXml writes the same two forms.
            XElement codec = el.Element(Device.D_se_Codec);
            // The two null-conditional steps make codecName null when either the codec element or
            // its name attribute is missing. The sample rate is then read from the standalone
            // SampleRate tag.
            string codecName = codec?.Attribute(Device.D_a_Name)?.Value;
            if (codecName != null && Enum.TryParse(codecName, true, out RtpCodec rtpCodec))
            {
                Model.Codec = rtpCodec;
                // With a recognised codec, a standalone SampleRate tag is ignored even if present,
                // and the rate comes from ReadInt on the codec element. An unrecognised codec name
                // leaves Model.Codec as it was.
                Model.SampleRate = codec.ReadInt(Device.D_a_SampleRate);
            }
            else
                Model.SampleRate = el.ReadInt(Device.D_e_SampleRate, Device.D_a_value);
            Model.BitDepth = el.ReadInt(Device.D_e_BitDepth, Device.D_a_value);
            // Only children named D_se_logic_input are loaded. A container that is present always
            // replaces LogicInputs, even with an empty list.
            XElement logicInputs = el.Element(Device.D_se_logic_inputs);
            if (logicInputs != null)
            {
                List<LogicInput> inputs = new List<LogicInput>();
                foreach (XElement inputEl in logicInputs.Elements(Device.D_se_logic_input))
                {
                    LogicInput input = new LogicInput();
                    LogicInputXmlSerializer xmlSerializer = new LogicInputXmlSerializer(input);
                    xmlSerializer.LoadXml(inputEl);
                    inputs.Add(input);
                }
                Model.LogicInputs = inputs;
            }

            Dictionary<int, int> alertCategoryToPlaylist = new Dictionary<int, int>();
            Dictionary<int, string> alertCategoryToDirection = new Dictionary<int, string>();
            // Entries without a parseable category ID are skipped. A repeated category ID makes
            // Dictionary.Add throw, so each category must appear at most once per device.
            foreach (XElement alertEntry in el.Elements(Device.D_se_AlertImageEntry))
            {
                if (alertEntry.Attribute(Device.D_a_CategoryID) != null && int.TryParse(alertEntry.Attribute(Device.D_a_CategoryID).Value, out int categoryId))
                {
                    XAttribute playlistAtt = alertEntry.Attribute(Device.D_a_PlaylistID);
                    if (playlistAtt != null && int.TryParse(playlistAtt.Value, out int playlistId))
                    {
                        // Example: entries (CategoryID 2, PlaylistID 5, Direction "L") and
                        // (CategoryID 4, Direction "R") give the playlist map {2: 5} and the
                        // direction map {2: "L", 4: "R"}.
                        alertCategoryToPlaylist.Add(categoryId, playlistId);
                    }
                    XAttribute dirAtt = alertEntry.Attribute(Device.D_a_Direction);
                    if (dirAtt != null)
                    {
                        alertCategoryToDirection.Add(categoryId, dirAtt.Value);
                    }
                }
            }
            // Each map replaces its Model property only when it gained at least one entry. A
            // device with no alert entries therefore keeps both current maps.
            if (alertCategoryToDirection.Any())
            {
                Model.AlertImageToDirection = alertCategoryToDirection;
            }
            if (alertCategoryToPlaylist.Any())
            {
                Model.AlertImageToPlaylistID = alertCategoryToPlaylist;
            }

            // Only children named D_se_sip_extension are loaded. A container that is present
            // always replaces SipExtensions, even with no children.
            XElement sipExtensionsCollection = el.Element(Device.D_se_sip_extensions);
            if (sipExtensionsCollection != null)
            {
                List<SipExtension> exts = new List<SipExtension>();
                foreach (XElement sipExtEl in sipExtensionsCollection.Elements(Device.D_se_sip_extension))
                {
                    SipExtension ext = new SipExtension();
                    SipExtensionXmlSerializer xmlSerializer = new SipExtensionXmlSerializer(ext);
                    xmlSerializer.LoadXml(sipExtEl);
                    exts.Add(ext);
                }
                Model.SipExtensions = exts;
            }

            // For ceiling mics, Dante modules do not replace SubUnits. Their names are copied into
            // the slots 1 and 3 padded by the IP block, and those slots only exist if at least one
            // IP instance was read. A backup module name overwrites the name that slot 3 got from
            // the second primary module.
            if (Model.Type == DeviceTypes.Ceiling_Mics)
            {
                // For ceiling mics the primary modules are parsed into a local list only so that
                // their names can be copied. The list itself is not stored, so any other fields
                // the module serializer filled are dropped.
                XElement danteModules = el.Element(Device.D_se_DanteModules);
                if (danteModules != null)
                {
                    List<SubUnit> subunits = new List<SubUnit>();
                    foreach (XElement moduleEl in danteModules.Elements(Device.D_se_DanteModule))
                    {
                        SubUnit sUnit = new SubUnit();
                        DanteModuleXmlSerializer xmlSerializer = new DanteModuleXmlSerializer(sUnit);
                        xmlSerializer.LoadXml(moduleEl);
                        subunits.Add(sUnit);
                    }
                    // Example: two Dante modules named A and B, with four padded slots, set
                    // SubUnits[1].Network.Name to A and SubUnits[3].Network.Name to B. With one
                    // module, only slot 1 is named.
                    if (Model.SubUnits?.Count > 1 && subunits.Count > 0)
                    {
                        Model.SubUnits[1].Network.Name = subunits[0].Network.Name;
                    }

                    if (Model.SubUnits?.Count > 3 && subunits.Count > 1)
                    {
                        Model.SubUnits[3].Network.Name = subunits[1].Network.Name;
                    }
                }

                XElement backupDanteModules = el.Element(Device.D_se_BackupDanteModules);
                if (backupDanteModules != null)
                {
                    List<SubUnit> backupSubunits = new List<SubUnit>();
                    foreach (XElement moduleEl in backupDanteModules.Elements(Device.D_se_DanteModule))
                    {
                        SubUnit sUnit = new SubUnit();
                        DanteModuleXmlSerializer xmlSerializer = new DanteModuleXmlSerializer(sUnit);
                        xmlSerializer.LoadXml(moduleEl);
                        backupSubunits.Add(sUnit);
                    }

                    if (Model.SubUnits?.Count > 3 && backupSubunits.Count > 0)
                    {
                        Model.SubUnits[3].Network.Name = backupSubunits[0].Network.Name;
                    }
                    // Unlike the primary modules, the backup module list is stored whole as
                    // BackupSubUnits.
                    Model.BackupSubUnits = backupSubunits;
                }
            }
            else
            {
                // For other types, Dante modules replace SubUnits completely, including any
                // cobranet sub-units created from IP instances above.
                XElement danteModules = el.Element(Device.D_se_DanteModules);
                if (danteModules != null)
                {
                    List<SubUnit> subunits = new List<SubUnit>();
                    foreach (XElement moduleEl in danteModules.Elements(Device.D_se_DanteModule))
                    {
                        SubUnit sUnit = new SubUnit();
                        DanteModuleXmlSerializer xmlSerializer = new DanteModuleXmlSerializer(sUnit);
                        xmlSerializer.LoadXml(moduleEl);
                        subunits.Add(sUnit);
                    }
                    Model.SubUnits = subunits;
                }

                XElement backupDanteModules = el.Element(Device.D_se_BackupDanteModules);
                if (backupDanteModules != null)
                {
                    List<SubUnit> backupSubunits = new List<SubUnit>();
                    foreach (XElement moduleEl in backupDanteModules.Elements(Device.D_se_DanteModule))
                    {
                        SubUnit sUnit = new SubUnit();
                        DanteModuleXmlSerializer xmlSerializer = new DanteModuleXmlSerializer(sUnit);
                        xmlSerializer.LoadXml(moduleEl);
                        backupSubunits.Add(sUnit);
                    }

                    // As in the ceiling branch, the first backup module's name is copied onto
                    // SubUnits[3] when at least four sub-units exist. Here those are the Dante
                    // modules just loaded, if a DanteModules element was present.
                    if (Model.SubUnits?.Count > 3 && backupSubunits.Count > 0)
                    {
                        Model.SubUnits[3].Network.Name = backupSubunits[0].Network.Name;
                    }
                    Model.BackupSubUnits = backupSubunits;
                }
            }
            
            XElement visScreensItems = el.Element(Device.D_se_VisScreens);

            // A VisScreens container that is present replaces the list, even with no children. A
            // missing container keeps the current screens.
            if (visScreensItems != null)
            {
                IEnumerable<XElement> visScreenItems = visScreensItems.Elements(Device.D_se_VisScreen);
                List<VisScreen> screens = new List<VisScreen>();
                foreach (XElement visScreenEl in visScreenItems)
                {
                    VisScreen visScreen = new VisScreen();
                    VisScreenXmlSerializer xmlSerializer = new VisScreenXmlSerializer(visScreen);
                    xmlSerializer.LoadXml(visScreenEl);
                    screens.Add(visScreen);
                }
                Model.VisScreens = screens;
            }

            // SystemNumber is assigned again from GroupNumber further down, so that later value
            // (default 1) is the one kept. BuildXml writes it only as GroupNumber.
            Model.SystemNumber = el.ReadInt(Device.D_e_SystemNumber, Device.D_a_value) ?? 1;
            Model.DefaultChannelLevel = el.ReadInt(Device.D_e_DefaultChannelLevel, Device.D_a_value);
            Model.BGMDeviceID = el.ReadInt(Device.D_e_BGMDeviceID, Device.D_a_value);
            Model.IsBGMSource = el.ReadBool(Device.D_e_IsBGMSource, Device.D_a_value);
            Model.FirstBGMInput = el.ReadInt(Device.D_e_FirstBGMInput, Device.D_a_value);
            Model.MonitorEnabled = el.ReadBool(Device.D_e_MonitorEnabled, Device.D_a_value);
            Model.NonEvvofenDdc = el.ReadBool(Device.D_e_NonEvvofenDdc, Device.D_a_value);
            Model.EnhancedVisualPagingEndpoint = (string)el.ReadValueString(Device.D_e_EnhancedVisualPagingEndpoint);

            // The cast to IPAUChannelNumber? accepts any integer, including values with no named
            // member, and keeps null as null.
            Model.InputOutputChannel = (IPAUChannelNumber?)el.ReadInt(Device.D_e_Channel, Device.D_a_value);
            Model.Bus = el.ReadInt(Device.D_e_Bus, Device.D_a_value);

            att = el.ReadValueString(Device.D_e_BusManagerIP);
            if (att != null)
                Model.BusManagerIP = att.Value;

            Model.MasterDeviceID = el.ReadInt(Device.D_e_MasterDeviceID, Device.D_a_value);
            Model.ExternalSourceID = el.ReadInt(Device.D_e_ExternalSourceID, Device.D_a_value);

            // The four local zone group IDs are instances 1 to 4 of one tag. Each is read on its
            // own, so a missing instance does not stop the others, unlike the mic number and IP
            // loops.
            Model.MicLocal1ID = el.ReadInstanceValueInt(Device.D_e_MicLocalZoneGroup, 1);
            Model.MicLocal2ID = el.ReadInstanceValueInt(Device.D_e_MicLocalZoneGroup, 2);
            Model.MicLocal3ID = el.ReadInstanceValueInt(Device.D_e_MicLocalZoneGroup, 3);
            Model.MicLocal4ID = el.ReadInstanceValueInt(Device.D_e_MicLocalZoneGroup, 4);

            Model.SystemNumber = el.ReadInt(Device.D_e_GroupNumber, Device.D_a_value) ?? 1;
            Model.SoundCardIP = (string)el.ReadValueString(Device.D_e_SoundCardIP);
            Model.ButtonTemplateID = el.ReadInt(Device.D_e_TemplateID, Device.D_a_value);
            Model.Version = (string)el.ReadValueString(Device.D_e_Version);


            // Descendants searches the whole subtree, not just direct children. If several
            // settings mention Intercom or Monitor, the last one wins. Contains matches the
            // combined "Intercom,Monitor" value that BuildXml writes.
            foreach (XElement announcementEl in el.Descendants(Device.D_se_AnnouncementRequestSetting))
            {
                string announcementType = (string)announcementEl.ReadValueString(Device.D_e_Type);
                if (string.IsNullOrWhiteSpace(announcementType))
                    continue;

                // Settings with a blank type are skipped before this substring test. Contains is
                // case-sensitive, so a type of "intercom" does not match.
                if(announcementType.Contains("Intercom") || announcementType.Contains("Monitor"))
                {
                    // The int? casts on XAttribute give null for a missing tag and throw for
                    // non-integer text. A matching setting without a Tone tag therefore clears
                    // IntercomToneID.
                    Model.IntercomChimeID = (int?)announcementEl.ReadValueString(Device.D_e_Chime);
                    Model.IntercomToneID = (int?)announcementEl.ReadValueString(Device.D_e_Tone);
                    Model.IntercomAnnouncementClassID = (int?)announcementEl.ReadValueString(Device.D_e_AnncID);
                }
            }

            List<IntercomButtonAction> buttonActions = new List<IntercomButtonAction>();
            // Button actions are also gathered from any depth under the device.
            foreach (XElement buttonActionEl in el.Descendants(Device.D_se_ButtonAction))
            {
                IntercomButtonAction ba = new IntercomButtonAction();
                IntercomButtonActionXmlSerializer xmlSerializer = new IntercomButtonActionXmlSerializer(ba);
                xmlSerializer.LoadXml(buttonActionEl);
                buttonActions.Add(ba);
            }
            // ButtonActions is replaced only when at least one action was found, so a device
            // without actions keeps its current list.
            if (buttonActions.Count > 0)
            {
                Model.ButtonActions = buttonActions;
            }

            // A MicModel tag takes precedence over the generic Model tag when it is not blank.
            string micModel = (string)el.ReadValueString(Device.D_e_MicModel);
            // Example: a MicModel value of "   " counts as blank, so the generic Model tag is
            // used. If that tag is also missing, Model.Model becomes null.
            if (!string.IsNullOrWhiteSpace(micModel))
            {
                Model.Model = micModel;
            }
            else
            {
                Model.Model = (string)el.ReadValueString(Device.D_e_Model);
            }

            // Each sidekick slot is parsed separately, and a missing or unrecognised value leaves
            // that slot unchanged. BuildXml always writes all three slots.
            if (Enum.TryParse((string)el.ReadInstanceValueString(Device.D_e_SidekickType, 1), true, out SidekickType sidekickType1))
                Model.SidekickType1 = sidekickType1;
            if (Enum.TryParse((string)el.ReadInstanceValueString(Device.D_e_SidekickType, 2), true, out SidekickType sidekickType2))
                Model.SidekickType2 = sidekickType2;
            if (Enum.TryParse((string)el.ReadInstanceValueString(Device.D_e_SidekickType, 3), true, out SidekickType sidekickType3))
                Model.SidekickType3 = sidekickType3;

            string alxTypeString = (string)el.ReadValueString(Device.D_e_ALXType);
            if (Enum.TryParse(alxTypeString, true, out ALXType alxTypeValue))
            {
                Model.ALXType = alxTypeValue;
            }

            // Example: attributes VolumeLevel="-6.5", GainLevel="1,000" and Name="x" give two
            // entries, -6.5 and 1000. AllowThousands accepts the comma, and Name does not end in
            // "Level". A missing Levels element keeps the current dictionary.
            var levels = el.Element(Level.D_se_Levels);
            if (levels != null)
            {
                // Only attributes whose names end in "Level" are kept, keyed by attribute name. A
                // value that does not parse becomes -20. Attribute names are unique within an
                // element, so ToDictionary cannot hit a duplicate key.
                Model.LevelsDictionary = levels.Attributes().Where(a => a.Name.ToString().EndsWith("Level")).ToDictionary(level => level.Name.ToString(),
                    level =>
                    {
                        return new Level
                        {
                            CurrentValue = double.TryParse(level?.Value.ToString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var cv) ? cv : -20d
                        };
                    });
            }
            // Only direct child zone elements are loaded, in document order. When there are none,
            // Zones is left as it was.
            var zones = el.Elements(Device.D_se_Zone).ToList();
            if (zones.Count > 0)
            {
                List<Zone> zoneVals = new List<Zone>();
                foreach (XElement zoneEl in zones)
                {
                    Zone zone = new Zone();
                    ZoneXmlSerializer xmlSerializer = new ZoneXmlSerializer(zone);
                    xmlSerializer.LoadXml(zoneEl);
                    zoneVals.Add(zone);
                }
                Model.Zones = zoneVals;
            }

            // Elements without a value attribute are skipped. Several co-controller elements that
            // all lack a value therefore still replace the list with an empty one.
            var coControllerIPs = el.Elements(Device.D_se_CoControllerIP).ToList();
            if (coControllerIPs.Count > 0)
            {
                var list = coControllerIPs.Select(controllerEl => controllerEl.Attribute(Device.D_a_value)).Where(valAtt => valAtt != null).Select(valAtt => valAtt.Value).ToList();
                Model.CoControllerIPs = list;
            }

            List<External8000Zone> external8000Zones = new List<External8000Zone>();
            // Zones are ordered by ID, and a missing or unparseable ID sorts as 0. OrderBy is
            // stable, so ties keep document order. Amp slots and sensor groups below follow the
            // same rule.
            var external8000ZoneEls = el.Elements(Device.D_se_Ext8000Zone).OrderBy(e =>
            {
                var attribute = e.Attribute(External8000Zone.D_a_ID);
                if (attribute != null && int.TryParse(attribute.Value, out int result))
                    return result;

                return 0;
            });
            // Example: zones with IDs 3, none and 1 load in the order none, 1, 3, because the
            // missing ID sorts as 0.
            foreach (XElement zoneEl in external8000ZoneEls)
            {
                External8000Zone zone = new External8000Zone();
                External8000ZoneXmlSerializer xmlSerializer = new External8000ZoneXmlSerializer(zone);
                xmlSerializer.LoadXml(zoneEl);
                external8000Zones.Add(zone);
            }

            // An empty result keeps the current External8000Zones. Amp slots, sensor groups,
            // transmitters and receivers below follow the same rule.
            if (external8000Zones.Count > 0)
            {
                Model.External8000Zones = external8000Zones;
            }

            // The ?? "" step keeps a missing ID attribute from reaching int.TryParse as null. Such
            // a slot takes the 0 branch and sorts first.
            var ampSlots = el.Elements(Device.D_se_AmpSlot).OrderBy(a => int.TryParse(a.Attribute(AmpSlot.D_a_ID)?.Value ?? "", out int v) ? v : 0).ToList();
            List<AmpSlot> outAmpSlots = new List<AmpSlot>();
            for (int i = 0; i < ampSlots.Count; i++)
            {
                XElement ampEl = ampSlots.ElementAt(i);
                AmpSlot ampSlot = new AmpSlot();
                AmpSlotXmlSerializer xmlSerializer = new AmpSlotXmlSerializer(ampSlot);
                xmlSerializer.LoadXml(ampEl);
                outAmpSlots.Add(ampSlot);
            }

            if (outAmpSlots.Count > 0)
            {
                Model.AmpSlots = outAmpSlots;
            }

            // Sensor groups use the literal names "SensorGroup" and "ID" and are ordered the same
            // way as amp slots.
            var dmsEls = el.Elements("SensorGroup").OrderBy(d => int.TryParse(d.Attribute("ID")?.Value ?? "", out int dmid) ? dmid : 0).ToList();
            List<NoiseSensorGroup> outNoiseSensorGroups = new List<NoiseSensorGroup>();
            foreach (XElement dmsEl in dmsEls)
            {
                NoiseSensorGroup dmsAmp = new NoiseSensorGroup();
                NoiseSensorGroupXmlSerializer xmlSerializer = new NoiseSensorGroupXmlSerializer(dmsAmp);
                xmlSerializer.LoadXml(dmsEl);
                outNoiseSensorGroups.Add(dmsAmp);
            }

            if (outNoiseSensorGroups.Count > 0)
            {
                Model.NoiseSensorGroups = outNoiseSensorGroups;
            }

            // Feeds are loaded in document order and sorted afterwards. Each nested LoadXml must
            // therefore have set DeviceIndex before the sort reads it.
            var audioFeedEls = el.Elements(AudioFeed.D_se_ChannelDescription).ToList();
            if (audioFeedEls.Any())
            {
                List<AudioFeed> audioFeeds = new List<AudioFeed>();
                foreach (XElement audioFeedEl in audioFeedEls)
                {
                    AudioFeed audioFeed = new AudioFeed();
                    AudioFeedXmlSerializer xmlSerializer = new AudioFeedXmlSerializer(audioFeed);
                    xmlSerializer.LoadXml(audioFeedEl);
                    audioFeeds.Add(audioFeed);
                }
                // Feeds are kept sorted by DeviceIndex, whatever order they have in the file.
                Model.AudioFeeds = audioFeeds.OrderBy(f => f.DeviceIndex).ToList();
            }

            // Transmitters and receivers are direct children collected in document order. BuildXml
            // writes them back in list order.
            var cnTransmitterEls = el.Elements(Transmitter.D_se_Transmitter).ToList();
            List<Transmitter> transmitters = new List<Transmitter>();
            foreach (XElement transmitterEl in cnTransmitterEls)
            {
                Transmitter trans = new Transmitter();
                CobranetTransmitterXmlSerializer xmlSerializer = new CobranetTransmitterXmlSerializer(trans);
                xmlSerializer.LoadXml(transmitterEl);
                transmitters.Add(trans);
            }
            if (transmitters.Count > 0)
            {
                Model.Transmitters = transmitters;
            }

            var cnReceiverEls = el.Elements(Receiver.D_se_Receiver).ToList();
            List<Receiver> receivers = new List<Receiver>();
            foreach (XElement receiverEl in cnReceiverEls)
            {
                Receiver rec = new Receiver();
                CobranetReceiverXmlSerializer xmlSerializer = new CobranetReceiverXmlSerializer(rec);
                xmlSerializer.LoadXml(receiverEl);
                receivers.Add(rec);
            }
            if (receivers.Count > 0)
            {
                Model.Receivers = receivers;
            }

            // Voices sit two levels down, under the TTS element and its installed-voices child. A
            // missing level at either step makes installedVoices null and keeps the current list.
            // Every child of the installed-voices element is loaded as a voice, whatever its name.
            var installedVoices = el.Element(TtsVoice.D_se_tts)?.Element(TtsVoice.D_se_installed_voices);
            if (installedVoices != null)
            {
                var voices = new List<TtsVoice>();
                foreach (var voiceEl in installedVoices.Elements())
                {
                    var voice = new TtsVoice();
                    var xmlSerializer = new TtsVoiceXmlSerializer(voice);
                    xmlSerializer.LoadXml(voiceEl);
                    voices.Add(voice);
                }
                Model.Voices = voices;
            }
        }
        /// <summary>
        /// The parameterless override builds the device without external files for its zones.
        /// </summary>
        public override XElement BuildXml()
        {
            return BuildXml(false);
        }
        /// <summary>
        /// Builds the element as text through an XmlWriter and parses it at the end. Child
        /// serializers insert their output with WriteRaw, so each must produce one well-formed
        /// element. includeExternalFiles is only passed on to zones.
        /// </summary>
        public XElement BuildXml(bool includeExternalFiles)
        {
            // sw only collects text. Nothing is parsed into an element until the writer has been
            // closed at the end.
            StringWriter sw = new StringWriter();
            XmlWriter xtw = XmlWriter.Create(sw);

            xtw.WriteStartElement("device");
            // Writing the ID with the invariant culture gives plain digits with an ASCII minus
            // sign under any current culture.
            xtw.WriteAttributeString("id", Model.ID.ToString(CultureInfo.InvariantCulture));
            // bool.ToString writes "True" or "False", which bool.TryParse reads back without
            // regard to case.
            xtw.WriteAttributeString("disabled", Model.Disabled.ToString());

            // Broadcast group variants are written as "BroadcastGroup" plus an AudioTransport tag,
            // which LoadXml turns back into the variant.
            if (Model.Type == DeviceTypes.CobraNetGroup)
            {
                xtw.WriteInstanceValueString(Device.D_e_Type, null, "BroadcastGroup");
                xtw.WriteInstanceValueString(Device.D_e_AudioTransport, null, AudioTransportType.CNet.ToString());
            }
            else if (Model.Type == DeviceTypes.IPEndpointGroup)
            {
                xtw.WriteInstanceValueString(Device.D_e_Type, null, "BroadcastGroup");
                xtw.WriteInstanceValueString(Device.D_e_AudioTransport, null, AudioTransportType.RTP.ToString());
            }
            else
                xtw.WriteInstanceValueString(Device.D_e_Type, null, Model.Type.ToString());
            xtw.WriteInstanceValueString(Device.D_e_ALXType, null, Model.ALXType.ToString());
            // SystemNumber is written under the GroupNumber tag, which is the tag LoadXml reads
            // last for that property.
            xtw.WriteInstanceValueString(Device.D_e_GroupNumber, null, Model.SystemNumber.ToString());
            if (Model.MicNumbers != null)
            {
                // Example: MicNumbers [12, 7] are written as instances 1 and 2 with values 12 and
                // 7. LoadXml's counting loop reads them back in the same order.
                for (int i = 0; i < Model.MicNumbers.Count; i++)
                {
                    xtw.WriteInstanceValueString(Device.D_e_MicNumber, i + 1, Model.MicNumbers[i].ToString());
                }
            }
            xtw.WriteInstanceValueString(Device.D_e_DefaultPlaylistID, null, Model.DefaultPlaylistID?.ToString());

            // An empty Playlists list still produces an empty container, which LoadXml reads back
            // as an empty list.
            if (Model.Playlists != null)
            {
                xtw.WriteStartElement(Device.D_se_Playlists);
                foreach (LookHearPlaylist playlist in Model.Playlists)
                {
                    xtw.WriteStartElement(Device.D_se_Playlist);
                    xtw.WriteAttributeString("Id", playlist.Id.ToString());
                    xtw.WriteAttributeString("Description", playlist.Description);
                    xtw.WriteAttributeString("HasText", playlist.HasText.ToString());
                    xtw.WriteAttributeString("HasDirection", playlist.HasDirection.ToString());
                    xtw.WriteEndElement();
                }
                xtw.WriteEndElement();
            }
            xtw.WriteInstanceValueString(Device.D_e_DefaultSignText, null, Model.DefaultSignText);
            xtw.WriteInstanceValueString(Device.D_e_DefaultDirection, null, Model.DefaultDirection);
            xtw.WriteInstanceValueString(Device.D_e_BackupAmpInstalled, null, Model.BackupAmpInstalled.ToString());
            xtw.WriteInstanceValueString(Device.D_e_IsOutputDevice, 1, Model.IsOutputDevice.ToString());
            xtw.WriteInstanceValueString(Device.D_e_LockEnabled, null, Model.LockEnabled.ToString());
            xtw.WriteInstanceValueString(Device.D_e_TestMicCapsule, null, Model.TestMicCapsule.ToString());
            xtw.WriteInstanceValueString(Device.D_e_CompanyID, null, Model.UserGroupID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_Location, null, Model.Location);
            xtw.WriteInstanceValueString(Device.D_e_DeviceName, null, Model.DeviceName);
            // Netmask and gateway come from the primary network only. They are passed as null when
            // there is no Network.
            xtw.WriteInstanceValueString(Device.D_e_Netmask, null, Model.Network?.SubnetMask);
            xtw.WriteInstanceValueString(Device.D_e_Gateway, null, Model.Network?.Gateway);
            xtw.WriteInstanceValueString(Device.D_e_SoundCardIP, null, Model.SoundCardIP);
            xtw.WriteInstanceValueString(Device.D_e_IsHorizontal, null, Model.IsHorizontal?.ToString());

            // Voices are nested under the same two elements that LoadXml walks. An empty list
            // writes nothing, so a later read keeps whatever list the target Model already had.
            if (Model.Voices?.Count > 0)
            {
                xtw.WriteStartElement(TtsVoice.D_se_tts);
                xtw.WriteStartElement(TtsVoice.D_se_installed_voices);
                foreach (var ins in Model.Voices.Select(v => new TtsVoiceXmlSerializer(v)))
                {
                    xtw.WriteRaw(ins.BuildXml().ToString());
                }
                xtw.WriteEndElement();
                xtw.WriteEndElement();
            }

            xtw.WriteInstanceValueString(Device.D_e_OwnerDeviceID, null, Model.OwnerDeviceID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_IntercomRequestPromptID, null, Model.IntercomRequestPromptID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_IntercomRequestAcknowledgementToneID, null, Model.IntercomRequestAcknowledgementToneID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_DeviceHandle, null, Model.DeviceHandle.ToString());
            xtw.WriteInstanceValueString(Device.D_e_Start, null, Model.Start.ToString());
            xtw.WriteInstanceValueString(Device.D_e_Total, null, Model.Total.ToString());
            xtw.WriteInstanceValueString(Device.D_e_LoginTimeout, null, Model.LoginTimeout.ToString());
            xtw.WriteInstanceValueString(Device.D_e_Desc, null, Model.Description);
            xtw.WriteInstanceValueString(Device.D_e_RecordZone, null, Model.RecordZone.ToString());
            xtw.WriteInstanceValueString(Device.D_e_PDRPBus, null, Model.PDRPBus.ToString());
            xtw.WriteInstanceValueString(Device.D_e_Pullup, null, Model.PullUpResistor.ToString());
            xtw.WriteInstanceValueString(Device.D_e_ExternalSource, null, Model.ExternalSource);
            xtw.WriteInstanceValueString(Device.D_e_NonEvvofenDdc, null, Model.NonEvvofenDdc.ToString());
            xtw.WriteInstanceValueString(Device.D_e_EnhancedVisualPagingEndpoint, null, Model.EnhancedVisualPagingEndpoint);
            xtw.WriteInstanceValueString(Device.D_e_Is1200, null, Model.Is1200.ToString());
            xtw.WriteInstanceValueString(Device.D_e_SupervisionMethod, null, Model.SupervisionMethod);
            xtw.WriteInstanceValueString(Device.D_e_SupervisionDetails, null, Model.SupervisionDetails);
            xtw.WriteInstanceValueString(Device.D_e_WCFPort, null, Model.WCFPort.ToString());
            xtw.WriteInstanceValueString(Device.D_e_ControllerWCFPort, null, Model.ControllerWCFPort.ToString());
            xtw.WriteInstanceValueString(Device.D_e_HasExpansion, null, Model.HasExpansion.ToString());
            xtw.WriteInstanceValueString(Device.D_e_ExternalPointsConfiguration, null, Model.ExternalPointsConfiguration.ToString());
            xtw.WriteInstanceValueString(Device.D_e_BackupDnaDeviceID, null, Model.BackupDnaDeviceID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_BasDeviceID, null, Model.BasDeviceID.ToString());

            if (Model.BasIPAddress != null)
            {
                xtw.WriteInstanceValueString(Device.D_e_BasIpAddress, null, Model.BasIPAddress);
            }

            if (Model.BackupDnaIPAddress != null)
            {
                xtw.WriteInstanceValueString(Device.D_e_BackupDnaIpAddress, null, Model.BackupDnaIPAddress);
            }

            if (Model.ControllerIP != null)
                xtw.WriteInstanceValueString(Device.D_e_ControllerIP, null, Model.ControllerIP);


            // The soundmask container is written only when at least one channel exists.
            if (Model.ExternalSoundMaskChannels?.Count > 0)
            {
                xtw.WriteStartElement(Device.D_se_soundmask_channels);
                foreach (var ins in Model.ExternalSoundMaskChannels.Select(channel => new SoundMaskEQXmlSerializer(channel)))
                {
                    xtw.WriteRaw(ins.BuildXml().ToString());
                }
                xtw.WriteEndElement();
            }

            // If every extension fails the filter below, an empty container is still written, and
            // LoadXml reads it back as an empty list.
            if (Model.SipExtensions?.Count > 0)
            {
                xtw.WriteStartElement(Device.D_se_sip_extensions);
                // Only extensions with an Extension and a non-blank SipUser are written. Others
                // are dropped on save.
                foreach (SipExtensionXmlSerializer ext in Model.SipExtensions.Where(ext => ext.Extension != null && !string.IsNullOrWhiteSpace(ext.SipUser)).Select(ext => new SipExtensionXmlSerializer(ext)))
                {
                    xtw.WriteRaw(ext.BuildXml().ToString());
                }
                xtw.WriteEndElement();
            }

            // Builds the union of category IDs from both maps without duplicates, direction keys
            // first. Each category then gets one entry holding whichever of the two values exist.
            List<int> categoryIds = new List<int>();
            if (Model.AlertImageToDirection?.Any() ?? false)
            {
                foreach (var val in Model.AlertImageToDirection.Keys.Where(categoryId => !categoryIds.Contains(categoryId)))
                {
                    categoryIds.Add(val);
                }
            }

            if (Model.AlertImageToPlaylistID?.Any() ?? false)
            {
                foreach (var val in Model.AlertImageToPlaylistID.Keys.Where(categoryId => !categoryIds.Contains(categoryId)))
                {
                    categoryIds.Add(val);
                }
            }

            // Example: directions {3: "L"} and playlists {3: 7, 5: 9} give categoryIds [3, 5].
            // Entry 3 carries both PlaylistID and Direction, and entry 5 carries only PlaylistID.
            foreach (var categoryId in categoryIds)
            {
                xtw.WriteStartElement(Device.D_se_AlertImageEntry);
                xtw.WriteAttributeString(Device.D_a_CategoryID, categoryId.ToString());
                if (Model.AlertImageToPlaylistID?.ContainsKey(categoryId) ?? false)
                    xtw.WriteAttributeString(Device.D_a_PlaylistID, Model.AlertImageToPlaylistID[categoryId].ToString());
                if (Model.AlertImageToDirection?.ContainsKey(categoryId) ?? false)
                    xtw.WriteAttributeString(Device.D_a_Direction, Model.AlertImageToDirection[categoryId]);
                xtw.WriteEndElement();
            }

            // Vis screens are written only when the list has at least one screen.
            if (Model.VisScreens?.Count > 0)
            {
                xtw.WriteStartElement(Device.D_se_VisScreens);
                foreach (VisScreenXmlSerializer ins in Model.VisScreens.Select(screen => new VisScreenXmlSerializer(screen)))
                {
                    xtw.WriteRaw(ins.BuildXml().ToString());
                }
                xtw.WriteEndElement();
            }


            // Only sub-units typed "dante" are written as modules. Cobranet sub-units survive a
            // save only through their IP instances.
            var dantes = Model.SubUnits?.Where(u => u.SubUnitType == "dante").ToList();
            // For a ceiling mic loaded by LoadXml, the padded slots 1 and 3 are the dante ones, so
            // they are written as two modules in list order.
            if (dantes != null && dantes.Any())
            {
                xtw.WriteStartElement(Device.D_se_DanteModules);
                foreach (DanteModuleXmlSerializer module in Model.SubUnits.Where(u => u.SubUnitType == "dante").Select(dm => new DanteModuleXmlSerializer(dm)))
                {
                    xtw.WriteRaw(module.BuildXml().ToString());
                }
                xtw.WriteEndElement();
            }

            var backupDantes = Model.BackupSubUnits?.Where(u => u.SubUnitType == "dante").ToList();
            if (backupDantes != null && backupDantes.Any())
            {
                xtw.WriteStartElement(Device.D_se_BackupDanteModules);
                foreach (DanteModuleXmlSerializer module in Model.BackupSubUnits.Where(u => u.SubUnitType == "dante").Select(dm => new DanteModuleXmlSerializer(dm)))
                {
                    xtw.WriteRaw(module.BuildXml().ToString());
                }
                xtw.WriteEndElement();
            }

            xtw.WriteInstanceValueString(Device.D_e_ExternalSourceBus, null, Model.ExternalSourceBus);

            // Example: a primary Network plus three sub-units with networks give instances 1 to 4,
            // primary first. This matches LoadXml's mapping of instance n above 1 to SubUnits[n-2]
            // when every sub-unit has a Network. Sub-units with a null Network are skipped.
            // Without a primary Network, the first sub-unit takes instance 1.
            List<NetworkInformation> networks = new List<NetworkInformation>();
            if (Model.Network != null)
            {
                networks.Add(Model.Network);
            }
            if (Model.SubUnits != null)
            {
                networks.AddRange(Model.SubUnits.Where(u => u.Network != null).Select(u => u.Network));
            }
            for (int i = 0; i < networks.Count; i++)
            {
                xtw.WriteStartElement(Device.D_e_IP);
                xtw.WriteAttributeString("instance", (i + 1).ToString());
                xtw.WriteAttributeString("value", networks[i].IpAddress ?? "0.0.0.0");
                xtw.WriteAttributeString("name", Model.Network?.Name ?? "primary");
                xtw.WriteEndElement();
            }

            xtw.WriteInstanceValueString(Device.D_e_RemoteDanteName, null, Model.RemoteDanteName);
            xtw.WriteInstanceValueString(Device.D_e_RemoteDanteIP, null, Model.RemoteDanteIP);
            xtw.WriteInstanceValueString(Device.D_e_BackupRemoteDanteName, null, Model.BackupRemoteDanteName);
            xtw.WriteInstanceValueString(Device.D_e_BackupRemoteDanteIP, null, Model.BackupRemoteDanteIP);
            // The local SIP address is written only when set. LoadXml likewise changes it only
            // when the tag exists.
            if (Model.LocalSipIpAddress != null)
                xtw.WriteInstanceValueString(Device.D_e_LocalSipIp, null, Model.LocalSipIpAddress);

            xtw.WriteInstanceValueString(Device.D_e_CommandPort, null, Model.CommandPort.ToString());
            xtw.WriteInstanceValueString(Device.D_e_ReportPort, null, Model.ReportPort.ToString());
            xtw.WriteInstanceValueString(Device.D_e_PollRate, null, Model.PollRate.ToString());
            xtw.WriteInstanceValueString(Device.D_e_PushTakes, null, Model.PushTakes.ToString());
            // The same PushTakes value is written under two tags. LoadXml reads only
            // D_e_PushTakes.
            xtw.WriteInstanceValueString(Device.D_e_PushTake, null, Model.PushTakes.ToString());
            xtw.WriteInstanceValueString(Device.D_e_TTSEnabled, null, Model.TTSEnabled.ToString());
            xtw.WriteInstanceValueString(Device.D_e_SidekickType, 1, Model.SidekickType1.ToString());
            xtw.WriteInstanceValueString(Device.D_e_SidekickType, 2, Model.SidekickType2.ToString());
            xtw.WriteInstanceValueString(Device.D_e_SidekickType, 3, Model.SidekickType3.ToString());
            xtw.WriteInstanceValueString(Device.D_e_ALXType, null, Model.ALXType.ToString());
            xtw.WriteInstanceValueString(Device.D_e_NumChannels, null, Model.NumChannels.ToString());
            xtw.WriteInstanceValueString(Device.D_e_FrameNumber, null, Model.FrameNumber.ToString());
            xtw.WriteInstanceValueString(Device.D_e_SubUnit, null, Model.SubUnit.ToString());
            xtw.WriteInstanceValueString(Device.D_e_DefaultChannelLevel, null, Model.DefaultChannelLevel.ToString());
            xtw.WriteInstanceValueString(Device.D_e_IsBGMSource, null, Model.IsBGMSource.ToString());
            xtw.WriteInstanceValueString(Device.D_e_FirstBGMInput, null, Model.FirstBGMInput.ToString());
            xtw.WriteInstanceValueString(Device.D_e_BGMDeviceID, null, Model.BGMDeviceID.ToString());
            // The MAC address comes from the primary network only and is passed as null when there
            // is no Network.
            xtw.WriteInstanceValueString(Device.D_e_MACAddress, null, Model.Network?.MacAddress);
            xtw.WriteInstanceValueString(Device.D_e_Model, null, Model.Model);
            xtw.WriteInstanceValueString(Device.D_e_MonitorEnabled, null, Model.MonitorEnabled.ToString());
            xtw.WriteInstanceValueString(Device.D_e_LocalReceivePort, null, Model.LocalReceivePort.ToString());
            xtw.WriteInstanceValueString(Device.D_e_RemoteReceivePort, null, Model.RemoteReceivePort.ToString());
            xtw.WriteInstanceValueString(Device.D_e_RTPMode, null, Model.RTPMode.ToString());
            xtw.WriteInstanceValueString(Device.D_e_TimeSlice, null, Model.TimeSlice.ToString());
            // The channel is cast to int? so that it is written as its number, which LoadXml casts
            // back from ReadInt.
            xtw.WriteInstanceValueString(Device.D_e_Channel, null, ((int?)Model.InputOutputChannel)?.ToString() ?? null);
            xtw.WriteInstanceValueString(Device.D_e_Bus, null, Model.Bus.ToString());
            xtw.WriteInstanceValueString(Device.D_e_NodeID, null, Model.NodeID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_NodeIDOffset, null, Model.NodeIDOffset.ToString());
            xtw.WriteInstanceValueString(Device.D_e_AccessCode, null, Model.AccessCode.ToString());

            // Seconds are converted to milliseconds and written with the invariant culture, so 2.5
            // becomes "2500" for LoadXml's ReadInt.
            if (Model.DialoutRingingTimeoutSeconds != null)
                xtw.WriteInstanceValueString(Device.D_e_DialoutRingingTimeoutMS, null, (Model.DialoutRingingTimeoutSeconds.Value * 1000).ToString(CultureInfo.InvariantCulture));

            if (Model.DialoutUserInactivityTimeoutSeconds != null)
                xtw.WriteInstanceValueString(Device.D_e_DialoutUserInactivityTimeoutMS, null, (Model.DialoutUserInactivityTimeoutSeconds * 1000).ToString());

            xtw.WriteInstanceValueString(Device.D_e_PhoneEchoCancellationTimeMS, null, Model.PhoneEchoCancellationTimeMS.ToString());
            xtw.WriteInstanceValueString(Device.D_e_PhoneNoiseFloorLevel, null, Model.PhoneNoiseFloorLevel.ToString());
            xtw.WriteInstanceValueString(Device.D_e_PhoneMenuRepeatCount, null, Model.PhoneMenuRepeatCount.ToString());

            if (Model.MulticastGroup != null)
            {
                xtw.WriteInstanceValueString(Device.D_e_MulticastGroup, null, Model.MulticastGroup);
            }
            // IsDynamicIp is taken from Network and passed as null when there is none. This
            // matches LoadXml, which applies the flag only when Network survives.
            xtw.WriteInstanceValueString(Device.D_e_IsDynamicIP, null, Model.Network?.IsDynamicIp.ToString());
            xtw.WriteInstanceValueString(Device.D_e_BGMBundle, null, Model.BGMBundle.ToString());
            if (Model.BusManagerIP != null && Model.BusManagerIP != "0.0.0.0")
                xtw.WriteInstanceValueString(Device.D_e_BusManagerIP, null, Model.BusManagerIP);
            xtw.WriteInstanceValueString(Device.D_e_MasterDeviceID, null, Model.MasterDeviceID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_ExternalSourceID, null, Model.ExternalSourceID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_InputTransmitter, null, Model.InputTransmitter.ToString());

            // A codec is written only together with a sample rate. Without one, the sample rate
            // falls back to the standalone tag.
            if (Model.Codec != null && Model.SampleRate != null)
            {
                // Example: a Codec with SampleRate 48000 writes one codec element holding the name
                // and rate. SampleRate 48000 without a Codec writes only the standalone tag. A
                // Codec without a SampleRate writes neither.
                xtw.WriteStartElement(Device.D_se_Codec);
                xtw.WriteAttributeString(Device.D_a_Name, Model.Codec.ToString());
                xtw.WriteAttributeString(Device.D_a_SampleRate, Model.SampleRate.ToString());
                xtw.WriteEndElement();
            }
            else if (Model.SampleRate != null)
            {
                xtw.WriteInstanceValueString(Device.D_e_SampleRate, null, Model.SampleRate.ToString());
            }


            xtw.WriteInstanceValueString(Device.D_e_BitDepth, null, Model.BitDepth.ToString());
            xtw.WriteInstanceValueString(Device.D_e_MicLocalZoneGroup, 1, Model.MicLocal1ID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_MicLocalZoneGroup, 2, Model.MicLocal2ID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_MicLocalZoneGroup, 3, Model.MicLocal3ID.ToString());
            xtw.WriteInstanceValueString(Device.D_e_MicLocalZoneGroup, 4, Model.MicLocal4ID.ToString());

            xtw.WriteInstanceValueString(Device.D_e_Version, null, Model.Version);
            // The template ID is written only when set, so a read-back leaves an unset
            // ButtonTemplateID to whatever ReadInt returns.
            if (Model.ButtonTemplateID != null)
                xtw.WriteInstanceValueString(Device.D_e_TemplateID, null, Model.ButtonTemplateID.ToString());

            // Language values outside these six cases write no tag, so LoadXml keeps its current
            // Language for them.
            switch (Model.Language)
            {
                case MicLanguages.Chinese:
                    xtw.WriteInstanceValueString(Device.D_e_Language, null, "zh-CN");
                    break;
                case MicLanguages.English:
                    xtw.WriteInstanceValueString(Device.D_e_Language, null, "en-US");
                    break;
                case MicLanguages.French:
                    xtw.WriteInstanceValueString(Device.D_e_Language, null, "fr-FR");
                    break;
                case MicLanguages.German:
                    xtw.WriteInstanceValueString(Device.D_e_Language, null, "de-DE");
                    break;
                case MicLanguages.Spanish:
                    xtw.WriteInstanceValueString(Device.D_e_Language, null, "es-ES");
                    break;
                case MicLanguages.Korean:
                    xtw.WriteInstanceValueString(Device.D_e_Language, null, "ko-KR");
                    break;
                default:
                    break;
            }

            // The inner check repeats the outer one. The remaining attributes are each written
            // only when set, and all of them are only written when Enabled is set.
            if (Model.EmergencyPagingEnabled != null)
            {
                xtw.WriteStartElement(Device.D_se_EmergencyPaging);
                if (Model.EmergencyPagingEnabled != null)
                {
                    xtw.WriteAttributeString(Device.D_a_Enabled, Model.EmergencyPagingEnabled.ToString());
                }

                if (Model.EmergencyPagingBundle != null)
                {
                    xtw.WriteAttributeString(Device.D_a_Bundle, Model.EmergencyPagingBundle.ToString());
                }

                if (Model.EmergencyPagingButtonNumber != null)
                {
                    xtw.WriteAttributeString(Device.D_a_ButtonNum, Model.EmergencyPagingButtonNumber.ToString());
                }

                if (Model.EmergencyPagingEntryCode != null)
                {
                    xtw.WriteAttributeString(Device.D_a_ButtonEC, Model.EmergencyPagingEntryCode.ToString());
                }

                xtw.WriteEndElement();
            }

            // LogicInputs writes its container even for an empty list, which LoadXml reads back as
            // an empty list.
            if (Model.LogicInputs != null)
            {
                xtw.WriteStartElement(Device.D_se_logic_inputs);
                foreach (LogicInputXmlSerializer input in Model.LogicInputs.Select(i => new LogicInputXmlSerializer(i)))
                {
                    xtw.WriteRaw(input.BuildXml().ToString());
                }
                xtw.WriteEndElement();
            }

            // Transmitters, receivers, co-controller IPs, external zones, amp slots, zones, sensor
            // groups, feeds and button actions have no container here. Their elements are written
            // as direct children of the device element.
            if (Model.Transmitters != null)
            {
                foreach (var transmitter in Model.Transmitters.Select(tx => new CobranetTransmitterXmlSerializer(tx)))
                {
                    xtw.WriteRaw(transmitter.BuildXml().ToString());
                }
            }

            if (Model.Receivers != null)
            {
                foreach (var receiver in Model.Receivers.Select(rx => new CobranetReceiverXmlSerializer(rx)))
                {
                    xtw.WriteRaw(receiver.BuildXml().ToString());
                }
            }

            if (Model.CoControllerIPs != null)
            {
                foreach (string ip in Model.CoControllerIPs)
                {
                    // Each co-controller address gets its own element with a value attribute,
                    // which is the attribute LoadXml collects.
                    xtw.WriteStartElement(Device.D_se_CoControllerIP);
                    xtw.WriteAttributeString(Device.D_a_value, ip);
                    xtw.WriteEndElement();
                }
            }

            if (Model.External8000Zones != null)
            {
                foreach (var zone in Model.External8000Zones.Select(tmpZone => new External8000ZoneXmlSerializer(tmpZone)))
                {
                    xtw.WriteRaw(zone.BuildXml().ToString());
                }
            }

            if (Model.AmpSlots != null)
            {
                foreach (var ampSlot in Model.AmpSlots.Select(a => new AmpSlotXmlSerializer(a)))
                {
                    xtw.WriteRaw(ampSlot.BuildXml().ToString());
                }
            }

            // Entries with a null Level are skipped. Each key becomes an attribute name, so a key
            // that is not a valid XML name makes the writer throw. Values use the invariant
            // culture, as LoadXml's parse does.
            if (Model.LevelsDictionary?.Count > 0)
            {
                xtw.WriteStartElement(Level.D_se_Levels);
                foreach (var item in Model.LevelsDictionary.Where(kvp => kvp.Value != null))
                {
                    xtw.WriteAttributeString(item.Key, item.Value.CurrentValue.ToString(CultureInfo.InvariantCulture));
                }
                xtw.WriteEndElement();
            }

            if (Model.Zones != null)
            {
                foreach (var zone in Model.Zones.Select(z => new ZoneXmlSerializer(z)))
                {
                    xtw.WriteRaw(zone.BuildXml(includeExternalFiles).ToString());
                }
            }

            if (Model.NoiseSensorGroups != null)
            {
                foreach (var dmsAmp in Model.NoiseSensorGroups.Select(nsg => new NoiseSensorGroupXmlSerializer(nsg)))
                {
                    xtw.WriteRaw(dmsAmp.BuildXml().ToString());
                }
            }

            // Feeds are sorted by DeviceIndex here too, so the file order matches the order
            // LoadXml produces.
            if (Model.AudioFeeds != null)
            {
                foreach (var feed in Model.AudioFeeds.OrderBy(d => d.DeviceIndex).Select(feed => new AudioFeedXmlSerializer(feed)))
                {
                    xtw.WriteRaw(feed.BuildXml().ToString());
                }
            }

            // One setting typed "Intercom,Monitor" is written whenever any of the three intercom
            // values is set. LoadXml matches it by substring.
            if (Model.IntercomChimeID != null || Model.IntercomToneID != null || Model.IntercomAnnouncementClassID != null)
            {
                // The setting is wrapped in a settings container. LoadXml still finds it because
                // it searches with Descendants.
                xtw.WriteStartElement(Device.D_se_AnnouncementRequestSettings);
                xtw.WriteStartElement(Device.D_se_AnnouncementRequestSetting);
                xtw.WriteInstanceValueString(Device.D_e_Type, null, "Intercom,Monitor");
                xtw.WriteInstanceValueString(Device.D_e_Chime, null, Model.IntercomChimeID.ToString());
                xtw.WriteInstanceValueString(Device.D_e_Tone, null, Model.IntercomToneID.ToString());
                // Inside this block Chime and Tone are always written, while the announcement
                // class ID is written only when set.
                if (Model.IntercomAnnouncementClassID != null)
                    xtw.WriteInstanceValueString(Device.D_e_AnncID, null, Model.IntercomAnnouncementClassID.ToString());
                xtw.WriteEndElement();
                xtw.WriteEndElement();
            }

            if (Model.ButtonActions != null)
            {
                foreach (var ins in Model.ButtonActions.Select(ba => new IntercomButtonActionXmlSerializer(ba)))
                {
                    xtw.WriteRaw(ins.BuildXml().ToString());
                }
            }


            // Closes the device element opened at the start. Every nested element above was closed
            // inside its own block.
            xtw.WriteEndElement();

            // Closing the writer flushes its buffered output into sw. Reading sw before this point
            // could return incomplete text.
            xtw.Close();
            sw.Close();

            // Parsing the written text gives the caller a detached XElement.
            return XElement.Parse(sw.ToString());
        }

        public DeviceXmlSerializer()
        { }
        /// <summary>
        /// The nested serializers in LoadXml and BuildXml are created the same way, one per child
        /// object, each wrapping the object it fills or writes.
        /// </summary>
        public DeviceXmlSerializer(Device model) : base(model)
        { }
    }
}
