/*
 * Turns parsed CSV rows into devices in a configuration. The constructor checks the header and
 * turns each row into a dictionary keyed by lowercase column name; Import then walks those
 * dictionaries, finding or creating one device per row and copying the filled-in fields onto it.
 * Import relies on the constructor having passed the header check, since otherwise Rows stays null
 * and Import does nothing. Per-row problems are reported through Messages and skip that row.
 */
using System;
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.GUI.Tools;
using System.Linq;
using Evvofen.ObvoRa.Types;
namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Importers
{
    public class CsvImporter
    {
        /// <summary>
        /// These are the expected header names, matched case-sensitively against the header in the
        /// constructor. Row dictionaries store the names lowercased, so lookups call ToLower on
        /// these constants.
        /// </summary>
        private const string ColMac = "MacAddress";
        private const string ColIp = "IpAddress";
        private const string ColDesc = "Description";
        private const string ColLocation = "Location";
        private const string ColGroupName = "GroupName";
        private const string ColNodeId = "NodeId";
        private const string ColAccessCode = "AccessCode";
        private const string ColType = "Type";

        public CsvImporter(IVacs config,
            IList<string> columnNames,
            IEnumerable<IList<string>> rows)
        {
            if (columnNames == null)
                throw new ArgumentNullException("columnNames");
            if (config == null)
                throw new ArgumentNullException("config");
            if (rows == null)
                throw new ArgumentNullException("rows");
            // Only these three headers are mandatory. Any other header, known or not, is carried
            // into the row dictionaries, and unknown ones are simply never read.
            if (!(columnNames.Contains(ColDesc) &&
                    columnNames.Contains(ColIp) &&
                    columnNames.Contains(ColType)))
            {
                Messages.SendError("Invalid CSV definition.  Required column names: [Description, IpAddress, Type].  Other valid column names: [MacAddress, Location, GroupName, NodeId, AccessCode]");
                // Returning here leaves ConfigSystem and Rows null instead of throwing, and Import
                // treats that as nothing to do.
                return;
            }
            ConfigSystem = config;

            Rows = new List<Dictionary<string, string>>();
            foreach (var row in rows)
            {
                var newRow = new Dictionary<string, string>();
                // Cells are paired with headers by position. Extra cells beyond the header are
                // dropped, and a short row just lacks the later keys. Blank cells are left out, so
                // a key being present means the column had real text.
                for (int i = 0; i < row.Count && i < columnNames.Count; i++)
                {
                    var column = columnNames[i].ToLower();
                    var value = row[i];
                    if (string.IsNullOrWhiteSpace(value))
                        continue;
                    // If a header appears twice, the later cell overwrites the earlier one.
                    newRow[column] = value;
                }
                Rows.Add(newRow);
            }
        }

        public IVacs ConfigSystem { get; }
        public List<Dictionary<string, string>> Rows { get; }

        public void Import()
        {
            if (Rows == null)
                return;
            foreach (var row in Rows)
            {
                string val;
                DeviceTypes? type = null;
                if (row.TryGetValue(ColType.ToLower(), out val))
                {
                    // Parsing ignores case, so "camera" and "Camera" both match. A row whose type
                    // fails to parse is reported and skipped.
                    try { type = (DeviceTypes)Enum.Parse(typeof(DeviceTypes), val, true); }
                    catch
                    {
                        Messages.SendError("Error importing device: Invalid device type: " + val);
                        continue;
                    }
                }
                if (!type.HasValue)
                {
                    Messages.SendError("Must provide type");
                    continue;
                }
                Device toAdd = null;
                // An existing device is reused only when both the MAC address and the type match.
                // Otherwise a new device is created with the row's MAC, so rows without a MAC always
                // add a device. The MAC is compared in the form Device.MACAddress stores it.
                if (row.TryGetValue(ColMac.ToLower(), out val))
                    toAdd = ConfigSystem.DeviceList.OfType<Device>().FirstOrDefault(d => d.MACAddress == Device.NormalizeMac(val) && d.Type == type);
                if (toAdd == null)
                {
                    // When the row has no MAC cell, TryGetValue has set val to null, so the new
                    // device gets a null MAC.
                    toAdd = new Device(ConfigSystem, type.Value) { MACAddress = val };
                    ConfigSystem.DeviceList.Add(toAdd);
                }

                // Each field is assigned only when its cell was non-blank, so importing onto an
                // existing device keeps any values the CSV leaves empty.
                if (row.TryGetValue(ColIp.ToLower(), out val))
                    toAdd.IP = val;
                if (row.TryGetValue(ColDesc.ToLower(), out val))
                    toAdd.Description = val;
                if (row.TryGetValue(ColLocation.ToLower(), out val))
                    toAdd.Location = val;

                // The group name picks an owner whose kind depends on the device: IP speakers go
                // under a SpeakerGroup, TC8 and volume control stations under a CE808, and cameras
                // under a CeilingMic. Owners are matched by exact Description and created on first
                // use, so later rows naming the same group share one owner. Other device types
                // ignore this column.
                if (row.TryGetValue(ColGroupName.ToLower(), out val))
                {
                    if (toAdd.IsIpSpeaker)
                    {
                        var group = ConfigSystem.DeviceList.FirstOrDefault(d =>
                            d.Type == DeviceTypes.SpeakerGroup &&
                            d.Description == val);
                        if (group == null)
                        {
                            group = new Device(ConfigSystem, DeviceTypes.SpeakerGroup)
                            {
                                Description = val
                            };
                            ConfigSystem.DeviceList.Add(group);
                        }

                        toAdd.OwnerDevice = group;
                    }
                    else if (toAdd.Type == DeviceTypes.TC8 || toAdd.Type == DeviceTypes.VolumeControlStation)
                    {
                        var group = ConfigSystem.DeviceList.FirstOrDefault(d =>
                            d.Type == DeviceTypes.CE808 &&
                            d.Description == val);
                        if (group == null)
                        {
                            group = new Device(ConfigSystem, DeviceTypes.CE808)
                            {
                                Description = val
                            };
                            ConfigSystem.DeviceList.Add(group);
                        }

                        toAdd.OwnerDevice = group;
                    }
                    else if (toAdd.Type == DeviceTypes.Camera)
                    {
                        var group = ConfigSystem.DeviceList.FirstOrDefault(d =>
                            d.Type == DeviceTypes.CeilingMic &&
                            d.Description == val);
                        if (group == null)
                        {
                            group = new Device(ConfigSystem, DeviceTypes.CeilingMic)
                            {
                                Description = val
                            };
                            ConfigSystem.DeviceList.Add(group);
                        }

                        toAdd.OwnerDevice = group;
                    }
                }

                // int.Parse throws on text that is not an integer, and nothing here catches it, so
                // Import stops at that row with the earlier rows already applied.
                if (row.TryGetValue(ColNodeId.ToLower(), out val))
                    toAdd.NodeID = int.Parse(val);
                if (row.TryGetValue(ColAccessCode.ToLower(), out val))
                    toAdd.AccessCode = int.Parse(val);

                Messages.SendStatus("Imported device (" + toAdd.DisplayString + ")");
            }
        }
    }
}
