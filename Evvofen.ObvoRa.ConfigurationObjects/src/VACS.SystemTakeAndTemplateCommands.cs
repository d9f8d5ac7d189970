/*
 * Command handlers and lookup helpers for the VACS configuration model. They add and remove
 * controllers, takes, chimes, telephone prompts and telephone templates, and every removal waits
 * for a RadWindow confirmation. Each add command selects the item it has just created. The helpers
 * seed the built-in telephone prompts and parse an entry-code CSV into the shared static
 * EntryCodeRanges list. They also compare XML from child windows on a background task and answer
 * questions about entry codes, bundle numbers, IP addresses and zones from ActionList, DeviceList
 * and Controllers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Collections.Specialized;
using GalaSoft.MvvmLight.Command;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision;
using Evvofen.ObvoRa.ConfigurationObjects.SystemSupervision.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Templates.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules;
using Evvofen.ObvoRa.ConfigurationObjects.ToneSchedules.Interfaces;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Telerik.Windows.Controls;
namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public partial class VACS :EvvofenViewModelBase, IVacs, IModelParser<Model.Vacs>
    {
        #region Controllers

        /// <summary>
        /// Opens the new-system dialog with a fresh RemoteVacsController bound to this model. A
        /// null result means the dialog produced no system, and nothing is added.
        /// </summary>
        private async void AddSystem_Execute()
        {
            var sys = await VacsSystemWindow.ShowNewAsync(new RemoteVacsController(this));

            if (sys != null)
            {
                Controllers.Add(sys);
                CurrentlySelectedSystem = sys;
            }
        }

        /// <summary>
        /// The local controller can never be deleted. Only controllers of other types are
        /// removable.
        /// </summary>
        private bool DeleteSystem_CanExecute() => CurrentlySelectedSystem != null && !(CurrentlySelectedSystem is LocalVacsController);

        private async void DeleteSystem_Execute()
        {
            const string deleteItemMessage = "Are you sure you want to delete this system?";
            const string systemDependenciesError = "This system cannot be deleted because other items depend on it";

            // Guards against a selection that is no longer in Controllers.
            if (Controllers.Contains(CurrentlySelectedSystem))
            {
                // A controller that uses the selected one as its lifeline counts as a dependency.
                var depList = Controllers.Where(c => c != CurrentlySelectedSystem && ((c as IRemoteVacsController)?.LifelineID ?? (c as ILocalVacsController)?.LifelineID) == CurrentlySelectedSystem.ID).Aggregate("",(s, c) => s + Environment.NewLine + c.Description);

                // The Aggregate starts from an empty string and prefixes each dependent's
                // description with a newline. Dependents "A" and "B" give "\nA\nB", while no
                // dependents leave the string empty, which selects the delete path.
                if (string.IsNullOrWhiteSpace(depList))
                {
                    if (await RadWindow.ConfirmAsync(deleteItemMessage))
                    {
                        Controllers.Remove(CurrentlySelectedSystem);
                    }
                }
                else
                {
                    // Because depList already starts with a newline, the alert shows the error
                    // text, then a blank line, then one dependent description per line.
                    RadWindow.Alert(systemDependenciesError + Environment.NewLine 
                        + depList);
                }
            }
        }
     
        #endregion
    
        #region Takes and Chimes

        
        /// <summary>
        /// Runs after the collection has already changed and checks _takes whatever the sender is.
        /// IDs 1, 2, 2 give 2 distinct values against a count of 3, so it throws. The duplicate is
        /// already in the list when the exception is raised.
        /// </summary>
        private void takes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Cannot have duplicate take numbers.

            if (_takes.Select(t => t.ID).Distinct().Count() != _takes.Count)
            {
                throw new InvalidOperationException("Cannot add duplicate Take IDs");
            }
        }

        private void AddTake_Execute()
        {
            // Selecting the new take right after adding it points the editor at it.
            var take = new VACSTake(this, TakeTypes.TAKE ) { Description = "New Recorded Message" };
            _takes.Add(take);
            CurrentlySelectedTake = take;
        }

        private bool RemoveTake_CanExecute() => CurrentlySelectedTake != null;

        private async void RemoveTake_Execute()
        {
            // The take is removed only if the user confirms.
            if (await RadWindow.ConfirmAsync("Are you sure you want to delete this take?"))
            {    
                _takes.Remove(CurrentlySelectedTake);
            }
        }

        private void AddChime_Execute()
        {
            // Chimes use the same VACSTake type as takes but with TakeTypes.CHIME, and they go
            // into Chimes rather than _takes.
            var take = new VACSTake(this, TakeTypes.CHIME) { Description = "New Chime" };
            Chimes.Add(take);
            CurrentlySelectedChime = take;
        }

        private bool RemoveChime_CanExecute() => CurrentlySelectedChime != null;

        private async void RemoveChime_Execute()
        {
            if (await RadWindow.ConfirmAsync("Are you sure you want to delete this chime?"))
            {
                Chimes.Remove(CurrentlySelectedChime);
            }
        }
        #endregion

        #region Telephone Prompts
        private void AddTelephonePrompt_Execute()
        {
            var take = new VACSTake(this, TakeTypes.PROMPT) { Description = "New Prompt" };
            _telephonePrompts.Add(take);
            CurrentlySelectedTelephonePrompt = take;
        }

        /// <summary>
        /// Prompts with ID 900 or higher cannot be removed. The built-in prompts from
        /// FillTelephonePrompts use IDs 9100 to 9404, so they stay locked while prompts below 900
        /// are removable.
        /// </summary>
        private bool RemoveTelephonePrompt_CanExecute() => CurrentlySelectedTelephonePrompt != null && CurrentlySelectedTelephonePrompt.ID < 900;

        private async void RemoveTelephonePrompt_Execute()
        {
            if (await RadWindow.ConfirmAsync("Are you sure you want to delete this telephone prompt?"))
            {
                _telephonePrompts.Remove(CurrentlySelectedTelephonePrompt);
            }
        }
        
        /// <summary>
        /// Builds the table of built-in prompts, grouped by hundreds: 91xx greetings, 92xx menus,
        /// 93xx inputs and 94xx errors. Only entries that IsTelephonePromptMissing accepts are
        /// added, each as a PROMPT take with the table's fixed ID and description.
        /// </summary>
        private void FillTelephonePrompts()
        {
            // Greeting Prompts

            var baseTelephonePrompts = new[]
                                           {
                                               new Tuple<int,string>(9100, "Welcome"),
                                               new Tuple<int,string>(9101, "Goodbye"),
                                               new Tuple<int,string>(9102, "Ding"),
                                               new Tuple<int,string>(9103, "Event Initiated"),
                                               new Tuple<int,string>(9104, "Silence"),
                                               new Tuple<int,string>(9105, "Intercom Request"),

                                               // Menu Prompts
                                               new Tuple<int,string>(9200, "For Live Paging Press 2"),
                                               new Tuple<int,string>(9201, "For Intercom Press 1"),
                                               new Tuple<int,string>(9202, "For Message Event Press 9"),
                                               new Tuple<int,string>(9203, "For Zone Paging Press 1"),
                                               new Tuple<int,string>(9204, "For Zone Group Paging Press 2"),
                                               new Tuple<int,string>(9205, "To Monitor Room Press 4"),
                                               new Tuple<int,string>(9206, "To Emergency Monitor Room Press 7"),
                                               new Tuple<int,string>(9207, "To Initiate Event Press 3"),
                                               new Tuple<int,string>(9208, "For Live Paging Press 2 (Second Attempt)"),

                                               // Input Prompts
                                               new Tuple<int,string>(9300, "Enter Access Code"),
                                               new Tuple<int,string>(9301, "Enter Zone Number"),
                                               new Tuple<int,string>(9302, "Enter Room Number"),
                                               new Tuple<int,string>(9303, "Enter Event Code"),
                                               new Tuple<int,string>(9304, "Enter Entry Code"),
                                               new Tuple<int,string>(9305, "Enter Action ID"),
                                               new Tuple<int,string>(9306, "Enter Zone Group"),
                                               new Tuple<int,string>(9307, "Enter Zone Map"),
                                               new Tuple<int,string>(9308, "Enter Password"),

                                               // Error Prompts
                                               new Tuple<int,string>(9400, "Invalid Entry"),
                                               new Tuple<int,string>(9401, "Incorrect Password"),
                                               new Tuple<int,string>(9402, "Waiting On Host"),
                                               new Tuple<int,string>(9403, "Cannot Start Announcement"),
                                               new Tuple<int,string>(9404, "Error Occurred")
                                           };

            // Only built-in prompts that pass IsTelephonePromptMissing are added. Each one becomes a
            // new PROMPT take with the fixed ID and description from the table.
            foreach (var prompt in baseTelephonePrompts.Where(IsTelephonePromptMissing).Select(p => new VACSTake(this, TakeTypes.PROMPT) {ID = p.Item1, Description = p.Item2}))
            {
                // Adding goes through _telephonePrompts, the same collection the add and remove
                // prompt commands use.
                _telephonePrompts.Add(prompt);
            }
        }

        #endregion

        #region TelephoneTemplates

        /// <summary>
        /// Any pending edit on the previous template is cancelled before the new one is created and
        /// selected.
        /// </summary>
        private void AddTelephoneTemplate_Execute()
        {
            (CurrentlySelectedTelephoneTemplate as IEditableObject)?.CancelEdit(); // Make sure editing index values don't roll into new items

            var template = new TelephoneTemplate(this) {Description = "New Telephone Template"};
            _telephoneTemplates.Add(template);
            CurrentlySelectedTelephoneTemplate = template;

            // Add a Node
            var node = new TelephoneTemplateNode(this, template) {Description = "Undefined Template Node"};

            // Finds the first default device whose subtype is VACS_INPUT_OPTIONS. If one exists, a
            // new action built from it is registered in ActionList and linked to the node by ID.
            // If none exists, the node is added without an action being set here.
            var defaultInputOptionsAction = DefaultDeviceList.OfType<Device>().FirstOrDefault(d => d.DeviceSubType == (int) DeviceSubTypes.VACS_INPUT_OPTIONS);
            if (defaultInputOptionsAction != null)
            {
                var newAction = new VACSAction(defaultInputOptionsAction);
                ActionList.Add(newAction);
                node.ActionID = newAction.ID;
            }
            
            // The new template starts with this single node, and that node is selected.
            template.TemplateNodes.Add(node);
            template.CurrentlySelectedTemplateNode = node;
        }

        /// <summary>
        /// Templates whose IDs are in DefaultTelephoneTemplateIds cannot be removed.
        /// </summary>
        private bool RemoveTelephoneTemplate_CanExecute() => CurrentlySelectedTelephoneTemplate != null &&
                                                             !TelephoneTemplate.DefaultTelephoneTemplateIds.Contains(
                                                                 CurrentlySelectedTelephoneTemplate.ID);

        private async void RemoveTelephoneTemplate_Execute()
        {
            if (await RadWindow.ConfirmAsync("Are you sure you want to delete this telephone template?"))
            {
                _telephoneTemplates.Remove(CurrentlySelectedTelephoneTemplate);
            }
        }

        #endregion        

        /// <summary>
        /// Replaces the shared static EntryCodeRanges with the ranges parsed from a comma list, and
        /// null is treated as empty. For example, "5,10-20" yields (5,5) and (10,20). Blank entries
        /// are skipped, entries with two or more hyphens are ignored, and a non-numeric or empty
        /// part makes int.Parse throw after earlier entries were already added.
        /// </summary>
        public static void BuildEntryCodeRanges(string rangeCsv)
        {
            EntryCodeRanges.Clear();

            if (rangeCsv == null) rangeCsv = string.Empty;

            string[] entries = rangeCsv.Split(',');

            foreach (var entry in entries.Select(s => s.Split('-')))
            {
                switch (entry.Length)
                {
                    case 1: // Single range values
                        if (!string.IsNullOrWhiteSpace(entry[0]))
                        {
                            EntryCodeRanges.Add(new EntryCodeRangeEntry(int.Parse(entry[0]),int.Parse(entry[0])));
                        }

                        break;

                    case 2: // Two values to create a ranage
                        EntryCodeRanges.Add(new EntryCodeRangeEntry(int.Parse(entry[0]), int.Parse(entry[1])));
                        break;

                }
            }
        }


        /// <summary>
        /// Returns the list of actions whose input type is <paramref name="devType"/>.
        /// </summary>
        /// <param name="devType"></param>
        /// <returns>Actions</returns>
        public IEnumerable<VACSAction> GetActionList(DeviceTypes devType)
        {
            // The query is lazy, so it reflects ActionList as it stands when the result is
            // enumerated.
            return ActionList.Where(a => a.InputType == devType);
        }

        /// <summary>
        /// Aysnchronoulsly checks <paramref name="newXml"/> from child windows against <paramref name="nodeTypes"/> Xml elements that require revaluation
        /// </summary>
        /// <param name="newXml"></param>
        /// <param name="nodeTypes"></param>
        /// <returns></returns>
        public Task<Tuple<XElement, XElement>> XmlChanged(IEnumerable<string> nodeTypes, XElement newXml)
        {
            // GetChangedXml runs on a background task, and a null from it gives a null result.
            // Both Results elements are removed before the string forms are compared, so the
            // caller's newXml loses its Results element too. The pair is returned only when the
            // remaining XML differs; otherwise the result is null.
            return Task.Factory.StartNew(() =>
                {
                    var oldXml = GetChangedXml(nodeTypes, newXml);
                    if (oldXml != null)
                    {
                        var newResults = newXml.Element("Results");
                        var oldResults = oldXml.Element("Results");
                        if (newResults != null) newResults.Remove();
                        if (oldResults != null) oldResults.Remove();
                        return oldXml.ToString() != newXml.ToString()
                                   ? new Tuple<XElement, XElement>(oldXml, newXml)
                                   : null;
                    }
                    return null;
                });
        }



        #region Supporting Methods
        public bool EntryCodeExists(int code)
        {
            // Because && binds tighter than ||, an action matches when both bounds are set and
            // code lies within them, or when EntryCode equals code exactly. With EntryCode 10 and
            // EndEntryCode 20, code 15 matches. With EntryCode 10 and no end, only code 10
            // matches.
            return ActionList.Any(a =>(a.EntryCode != null && a.EndEntryCode != null) && (a.EntryCode <= code && a.EndEntryCode >= code)
                    || a.EntryCode == code);
        }

        /// <summary>
        /// Actually gets the next available number which may/may not be unique
        /// Returns 0 if none available
        /// </summary>
        public int NextVacsBundleNumber(Device dev)
        {
            if (dev != null)
            {
                // Scans the 32 numbers from 965 to 996 in order and returns the first one with no
                // bundle for this device's SystemNumber. A null device, or all 32 numbers taken,
                // returns 0.
                for (var i = 965; i <= 996; i++)
                {
                    if (!BundleExists(i, dev.SystemNumber))
                        return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns true if there is a device associated with the same IP address or vacs system as <paramref name="IP"/>
        /// </summary>
        /// <param name="IP"></param>
        public bool IpExists(string IP)
        {
            return DeviceList.SelectMany(dev => dev.IPAddresses).Any(ip => ip == IP) ||
                   Controllers.SelectMany(c => c.AllIpAddresses).Any(ip => ip == IP);
        }

        private string IncrementIp(string ip)
        {
            var split = ip.Split('.');
            var a = byte.Parse(split[3]);

            if (a < 253) return split[0] + "." + split[1] + "." + split[2] + "." + (a + 1);

            a = byte.Parse(split[2]);

            if (a < 253) return split[0] + "." + split[1] + "." + (a + 1) + ".1";
            a = byte.Parse(split[1]);

            if (a < 253) return split[0] + "." + (a + 1) + ".1.1";
            return string.Empty;
        }

        public bool HasZone(int z)
        {
            // Only devices that implement IZoneOwner are searched. A zone number held by any other
            // kind of device is not found.
            return DeviceList.OfType<IZoneOwner>().Any(dev => dev.Zones.Any(zone => zone.ZoneNumber == z));
        }

        #endregion

    }
}
