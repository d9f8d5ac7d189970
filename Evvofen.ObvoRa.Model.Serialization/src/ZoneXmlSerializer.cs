/*
 * Writes a Zone as a Zone element and restores it from one. Scalar settings and a pair of
 * attributes for each level, holding its value and its boost, go on the root. Fault trigger keys
 * are handed to FaultTriggerKeyXmlSerializer, and the Ambient, EQ and sound mask EQ settings to
 * their own serializers. Those three are written only when BuildXml is asked to include external
 * files, while LoadXml reads them whenever they are present and tells the two EQ kinds apart by a
 * soundmask attribute.
 */
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.ObvoRa.Model.Serialization.Devices;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Model.Serialization
{
    public class ZoneXmlSerializer : ObvoRaXmlSerializer<Zone>
    {
        /// <summary>
        /// includeExternalFiles controls only the Ambient and EQ children, and the parameterless
        /// override passes false.
        /// </summary>
        public XElement BuildXml(bool includeExternalFiles)
        {
            using (var sw = new StringWriter())
            {
                using (var xtw = XmlWriter.Create(sw))
                {
                    xtw.WriteStartElement("Zone");
                    xtw.WriteAttributeString("ID", Model.ID.ToString(CultureInfo.InvariantCulture));
                    // bool.ToString writes True or False, which ReadBool parses back.
                    xtw.WriteAttributeString("IsEnabled", Model.IsEnabled.ToString());

                    if (Model.Number != null)
                    {
                        xtw.WriteAttributeString("Number", Model.Number.ToString());
                    }

                    if (Model.Description != null)
                    {
                        xtw.WriteAttributeString("Description", Model.Description);
                    }

                    // Info for current version of Zone data
                    if (Model.LevelsDictionary?.Any() == true)
                    {
                        // Each entry becomes two attributes: the key itself holds CurrentValue,
                        // and the key with Level replaced by Boost holds CurrentBoost, so
                        // MainLevel gives MainLevel and MainBoost. Only keys ending in Level are
                        // picked up again by LoadXml.
                        foreach (var lvl in Model.LevelsDictionary.ToList())
                        {
                            xtw.WriteAttributeString(lvl.Key, lvl.Value.CurrentValue.ToString(CultureInfo.InvariantCulture));
                            xtw.WriteAttributeString(lvl.Key.Replace("Level", "Boost"), lvl.Value.CurrentBoost.ToString(CultureInfo.InvariantCulture));
                        }
                    }

                    // BGMChannel is always written and is read back with a default of 0, unlike
                    // the optional settings below, which are written only when set.
                    xtw.WriteAttributeString("BGMChannel", Model.BGMChannelIndex.ToString(CultureInfo.InvariantCulture));
                    if (Model.BGMEnable != null)
                    {
                        xtw.WriteAttributeString("BGMEnable", Model.BGMEnable.ToString());
                    }

                    if (Model.EmergencyOffset != null)
                    {
                        xtw.WriteAttributeString("EmergencyOffset", Model.EmergencyOffset.ToString());
                    }
                    if (Model.NightTimeOffset != null)
                    {
                        xtw.WriteAttributeString("NighttimeOffset", Model.NightTimeOffset.ToString());
                    }

                    // Delay added to this zone activation
                    if (Model.DelayMS != null)
                    {
                        xtw.WriteAttributeString("Delay", Model.DelayMS.ToString());
                    }

                    if (Model.ActivationType != null)
                    {
                        xtw.WriteAttributeString("ActivationType", Model.ActivationType.ToString());
                    }

                    // Zone Polarity
                    if (Model.IsReversedPolarity != null)
                    {
                        xtw.WriteAttributeString("IsReversedPolarity", Model.IsReversedPolarity.ToString());
                    }

                    if (Model.FaultTriggerKeys != null)
                    {
                        // Each key is serialized by its own serializer and spliced in as raw text.
                        // LoadXml reads the keys back from trigger children.
                        foreach (var serial in Model.FaultTriggerKeys.Select(k => new FaultTriggerKeyXmlSerializer(k)))
                        {
                            xtw.WriteRaw(serial.BuildXml().ToString());
                        }
                    }

                    if (includeExternalFiles)
                    {
                        if (Model.Ambient != null)
                        {
                            var s = new AmbientXmlSerializer(Model.Ambient);
                            xtw.WriteRaw(s.BuildXml().ToString());
                        }

                        if (Model.Eq != null)
                        {
                            // Serialize, and write out as XML...
                            var serialEq = new EQXmlSerializer(Model.Eq);
                            xtw.WriteRaw(serialEq.BuildXml().ToString());
                        }

                        if (Model.SoundMaskEq != null)
                        {
                            var serialSoundMaskEq = new SoundMaskEQXmlSerializer(Model.SoundMaskEq);
                            xtw.WriteRaw(serialSoundMaskEq.BuildXml().ToString());
                        }
                    }

                    xtw.WriteEndElement();
                    xtw.Close();
                    sw.Close();

                    // The writer is closed first so its buffered output reaches the StringWriter
                    // before the text is parsed.
                    return XElement.Parse(sw.ToString());
                }
            }
        }

        public override XElement BuildXml()
        {
            return BuildXml(false);
        }

        public override void LoadXml(XElement el)
        {
            // A missing or unparseable ID becomes 0 rather than keeping the previous value.
            Model.ID = el.ReadInt("ID") ?? 0;
            Model.Number = el.ReadInt("Number");

            // Every root attribute whose name ends in Level becomes a dictionary entry, and a
            // value that is not an integer becomes 0. The dictionary is replaced only when at
            // least one such attribute exists.
            var levelAttributes = el.Attributes().Where(a => a.Name.ToString().EndsWith("Level")).ToList();
            if (levelAttributes.Count > 0)
            {
                Model.LevelsDictionary = levelAttributes.ToDictionary(level => level.Name.ToString(),
                    level => new Level() { CurrentValue = (int.TryParse(level.Value, out var o) ? o : 0)});
            }

            var boostAttributes = el.Attributes().Where(a => a.Name.ToString().EndsWith("Boost")).ToList();
            if (boostAttributes.Count > 0)
            {
                foreach (var bst in boostAttributes)
                {
                    // Each boost is tied back to its level by name, so MainBoost sets CurrentBoost
                    // on MainLevel, and a boost with no matching Level attribute is ignored.
                    var levelName = bst.Name.LocalName.Replace("Boost", "Level");
                    // If this dictionary is already present see if this attribute is there...
                    if (Model.LevelsDictionary.ContainsKey(levelName))
                    {
                        Model.LevelsDictionary[levelName].CurrentBoost = int.TryParse(bst.Value, out var boost) ? boost : 0;
                    }
                }
            }

            // Yes I know the Description is part of the Zone isn't actually hard wired connected to a device, but it's a logical placement for it.
            Model.Description = (string)el.Attribute("Description");

            // Background Music
            Model.BGMEnable = el.ReadBool("BGMEnable");
            Model.BGMChannelIndex = el.ReadInt("BGMChannel") ?? 0;

            Model.EmergencyOffset = el.ReadInt("EmergencyOffset");

            Model.NightTimeOffset = el.ReadInt("NighttimeOffset");

            Model.DelayMS = el.ReadInt("Delay");

            // IsEnabled defaults to false when the attribute is missing or is not True or False.
            Model.IsEnabled = el.ReadBool("IsEnabled") ?? false;

            var rt = el.Attribute("ActivationType");
            if (rt != null)
            {
                // Enum.Parse ignores case here and throws when the text is neither a RelayTypes
                // member name nor a number, and that exception propagates out of LoadXml.
                Model.ActivationType = (Types.RelayTypes)System.Enum.Parse(typeof(Types.RelayTypes), (string)el.Attribute("ActivationType"), true);
            }

            Model.IsReversedPolarity = el.ReadBool("IsReversedPolarity");

            // Fault trigger keys are replaced only when at least one trigger child exists.
            var triggers = el.Elements("trigger").ToList();
            if(triggers.Count > 0)
            {
                var retval = new List<FaultTriggerKey>();
                foreach(var xTrigger in triggers)
                {
                    var ft = new FaultTriggerKey();
                    var fts = new FaultTriggerKeyXmlSerializer(ft);
                    fts.LoadXml(xTrigger);
                    retval.Add(ft);
                }

                Model.FaultTriggerKeys = retval;
            }

            // The Library Settings are now in sperate classes
            var ambi = el.Element("Ambient");
            // Only the first Ambient child is read, and a missing one leaves the model's Ambient
            // unchanged.
            if(ambi != null)
            { 
                var amb  = new Evvofen.ObvoRa.Model.Devices.Ambient();
                var s = new AmbientXmlSerializer(amb);
                s.LoadXml(ambi);

                Model.Ambient = amb;
            }

            var eqLst = el.Elements("EQ");
            // When there are several EQ elements of one kind, the last one read replaces the
            // earlier ones.
            foreach (var xe in eqLst)
            {
                // The explicit bool? conversion follows XML boolean rules, so soundmask values
                // true and 1 both select SoundMaskEQ, while a missing attribute gives null and
                // selects the plain EQ.
                var isSoundMask = (bool?)xe.Attribute("soundmask");
                if (isSoundMask == true)
                {
                    var ez = new SoundMaskEQ();
                    var s = new SoundMaskEQXmlSerializer(ez);
                    s.LoadXml(xe);
                    Model.SoundMaskEq = ez;
                    continue;
                }
                else
                {
                    var eqqz = new EQ();
                    var s2 = new EQXmlSerializer(eqqz);
                    s2.LoadXml(xe);
                    Model.Eq = eqqz;
                }

            }
        }

        public ZoneXmlSerializer(Zone model) : base(model)
        {
        }
    }



}
