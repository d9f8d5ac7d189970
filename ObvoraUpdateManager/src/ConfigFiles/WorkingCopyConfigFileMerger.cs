/*
 * Merges a new XML config file (source) with an existing one (destination) and writes the result
 * to the destination path. If no destination file exists, the source is simply copied. Otherwise
 * the source tree acts as the template: destination setting values and same-named connection
 * strings are carried into it. Entries in the update list can keep the source's value for a key.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObvoraUpdateManager.ConfigFiles
{
    /// <summary>
    /// Merges the settings of configuration files on WorkingCopy level
    /// </summary>
    public class WorkingCopyConfigFileMerger : IConfigFileUpdater
    {
        public void MergeConfigFiles(string source, string destination, IList<ConfigUpdateEntry> configUpdates)
        {
            if (!FileSystem.FileExists(destination))
            {
                FileSystem.CopyFile(source, destination);
            }
            else
            {
                var xDocSource = XElement.Load(source);
                var xDocDestination = XElement.Load(destination);

                // Only the source tree changes in this loop, so enumerating the destination's
                // settings is undisturbed.
                foreach (var destinationSetting in xDocDestination.Descendants("setting"))
                {
                    var settingName = destinationSetting.Attribute("name")?.Value;
                    var configSources = xDocSource.Descendants("setting")
                        .Where(el => el.Attribute("name")?.Value == settingName).ToList();

                    if (!configSources.Any())
                    {
                        // Throws if the destination setting lacks a name, serializeAs or value.
                        // The setting is appended under the first source setting's parent, so a
                        // source with no settings also throws.
                        var newSetting = new XElement("setting",
                            new XAttribute("name", destinationSetting.Attribute("name")?.Value ?? throw new Exception("Empty XAttribute name")),
                            new XAttribute("serializeAs", destinationSetting.Attribute("serializeAs")?.Value ?? throw new Exception("Empty XAttribute serializeAs")),
                            new XElement("value", destinationSetting.Element("value")?.Nodes() ?? throw new Exception("Empty setting Value"))
                        );
                        
                        (xDocSource.Descendants("setting").FirstOrDefault()?.Parent ?? throw new Exception("No settings present")).Add(newSetting);
                    }
                    else
                    {
                        foreach (var configSource in configSources)
                        {
                            var configUpdate = configUpdates.FirstOrDefault(e => e.Key == settingName);
                            var destinationValue = configSource.Element("value");
                            var sourceValue = destinationSetting.Element("value");
                            if (destinationValue != null && sourceValue != null)
                            {
                                // With no matching update entry, or Overwrite not true, the
                                // destination value wins. For example, source Timeout 60 and
                                // destination 30 give 30, but an entry Timeout with Overwrite true
                                // keeps 60.
                                if (configUpdate?.Overwrite != true)
                                {
                                    destinationValue.ReplaceNodes(sourceValue.Nodes());
                                }
                            }
                        }
                    }
                }

                //verbindingsstrings
                var xConSourceElement = xDocSource.Element("connectionStrings");
                // Only connectionStrings directly under the root are merged; if either file lacks
                // one, the source's entries stay as they are.
                var xConDestElement = xDocDestination.Element("connectionStrings");

                if (xConSourceElement != null && xConDestElement != null)
                {
                    // ToList snapshots the entries, since the loop removes from and adds to this
                    // section.
                    foreach (var newConnString in xConSourceElement.Elements("add").ToList())
                    {
                        var matchedCon = xConDestElement.Elements("add").FirstOrDefault(e => e.Attribute("name")?.Value == newConnString.Attribute("name")?.Value);
                        if (matchedCon != null)
                        {
                            // The destination entry replaces the source entry and moves to the
                            // section's end.
                            newConnString.Remove();
                            matchedCon.Remove();
                            xConSourceElement.Add(matchedCon);
                        }
                    }
                }

                // Destination content outside settings and connection strings is not kept.
                xDocSource.Save(destination);
            }
        }
    }
}
