/*
 * A dialog for choosing a noise sensor device and ticking up to four of its noise sensors for one
 * ambient; on OK it writes the choice back to the ambient and to group ownership on the device.
 * Setting EditAmbient runs MatchControls, which checks the boxes for the ambient's stored sensor
 * IDs, leaves only that group's panel enabled, and calls UpdateGoodGroups to disable groups owned
 * by another device and sensors bound to another zone. The check and uncheck handlers keep only
 * one panel enabled and lock the other boxes once four are checked. Each StackPanel's Tag holds a
 * group number and each CheckBox's Tag a sensor ID, with names built as "stkGroup" plus the group
 * number and "chk" plus the ID.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Evvofen.ObvoRa.ConfigurationObjects;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    public partial class TitanNoiseSensorPicker : ChildWindow
    {
        /// <summary>
        /// The ambient being edited; MatchControls, UpdateGoodGroups and btnOK_Click all read its
        /// Owner and ParentZone.
        /// </summary>
        private IAmbient editAmbient; 
        public TitanNoiseSensorPicker()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigning rebuilds every control through MatchControls, which reads Owner.ParentSystem,
        /// so the assigned ambient needs an Owner.
        /// </summary>
        public IAmbient EditAmbient
        {
            get { return editAmbient; }

            set
            {
                editAmbient = value;

                MatchControls();
            }
        }

        /// <summary>
        /// Only CheckBoxes that sit directly in LayoutRoot's StackPanels are touched, and their
        /// enabled state is left alone.
        /// </summary>
        private void SetAllCheckboxesChecked(bool isChecked)
        {                
            foreach (StackPanel sp in LayoutRoot.Children.OfType<StackPanel>())
            {
                foreach (var control in sp.Children.OfType<FrameworkElement>())
                {
                    if (control is CheckBox)
                        (control as CheckBox).IsChecked = isChecked;
                }
            }
        }

        /// <summary>
        /// Re-enables and unchecks every box and restores each header to "Noise Sensor Group " plus
        /// the panel Tag, undoing the "Owned by" text set by UpdateGoodGroups; box Content is left
        /// as is.
        /// </summary>
        private void Clear()
        {
            foreach (StackPanel sp in LayoutRoot.Children.OfType<StackPanel>())
            {
                foreach (var control in sp.Children.OfType<FrameworkElement>())
                {
                    if (control is CheckBox)
                    {
                        (control as CheckBox).IsEnabled = true;
                        (control as CheckBox).IsChecked = false;
                    }
                    else if (control is TextBlock)
                    {
                        (control as TextBlock).Text = "Noise Sensor Group " + sp.Tag;
                    }
                }
            }
        }

        /// <summary>
        /// Enables boxes only in the panel whose Tag text equals grpID, so grpID 2 enables only
        /// panel "2" and disables the rest. UpdateGoodGroups then runs again so this cannot
        /// re-enable a box blocked by ownership or zone.
        /// </summary>
        private void SetCheckboxGroup(int grpID)
        {
            foreach (StackPanel sp in LayoutRoot.Children.OfType<StackPanel>())
            {
                foreach (var control in sp.Children.OfType<FrameworkElement>())
                {
                    if (control is CheckBox)
                    {
                        (control as CheckBox).IsEnabled = sp.Tag.ToString() == grpID.ToString();
                    }
                }
            }

            UpdateGoodGroups();
        }

        /// <summary>
        /// A panel counts as usable when the selected device has a group with the panel's number
        /// and that group has no owner or is owned by the ambient's owner. Unusable panels get
        /// disabled boxes and an owner label. This method only disables and relabels and never
        /// enables anything.
        /// </summary>
        private void UpdateGoodGroups()
        {
            var noiseDevice = cmbNoiseSensorDevice.SelectedItem as IDevice;
            if (noiseDevice != null)
            {
                foreach (var sp in LayoutRoot.Children.OfType<StackPanel>())
                {
                    bool isUnassigned = true;

                    // Tag must parse as an int, and SingleOrDefault throws if the device has two
                    // groups with the same number.
                    var noiseGroup = noiseDevice.NoiseSensorGroups.SingleOrDefault(d => d.GroupNumber == int.Parse(sp.Tag.ToString()));
                    if (noiseGroup != null)
                    {
                        if (noiseGroup.OwnerDevice != null)
                        {
                            if (noiseGroup.OwnerDevice != EditAmbient.Owner)
                                isUnassigned = false;
                        }
                    }
                    else
                        isUnassigned = false;

                    if (!isUnassigned)
                    {
                        foreach (var control in sp.Children.OfType<FrameworkElement>())
                        {
                            if (control is CheckBox)
                            {
                                (control as CheckBox).IsEnabled = false;
                            }
                            else if (control is TextBlock)
                            {
                                // A panel with no matching group on the device keeps its existing
                                // header; only owned groups get the "Owned by" label.
                                if (noiseGroup != null)
                                    (control as TextBlock).Text = "Owned by: " + noiseGroup.OwnerDevice.DisplayString;
                            }
                        }
                    }
                    else
                    {
                        // In a usable group each box shows its sensor's description. A sensor
                        // bound to a zone other than the ambient's parent zone is disabled and
                        // gets that zone's name appended, e.g. "Mic 3 [Lobby]".
                        foreach (var chk in sp.Children.OfType<CheckBox>())
                        {
                            //has a group number been assigned by zone
                            var noiseSensor = noiseGroup.NoiseSensors.SingleOrDefault(d => d.ID == int.Parse(chk.Tag.ToString()));
                            if (noiseSensor != null)
                            {
                                chk.Content = noiseSensor.Description;
                                if (noiseSensor.SensorZone != null)
                                {
                                    if (noiseSensor.SensorZone.ID != EditAmbient.ParentZone.ID)
                                    {
                                        chk.IsEnabled = false;
                                        chk.Content += " [" + noiseSensor.SensorZone.DisplayString + "]";
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Steps: uncheck all, select the stored device, check the stored sensors, lock to their
        /// group, apply the four-sensor limit, relabel from the device, then UpdateGoodGroups. If
        /// ParentSystem is null, only the unchecking and UpdateGoodGroups run.
        /// </summary>
        private void MatchControls()
        {
            SetAllCheckboxesChecked(false);
            
            var vacs = EditAmbient.Owner.ParentSystem;
            if (vacs != null)
            {
                var noiseDevice = vacs.DeviceList.SingleOrDefault(d => d.ID == EditAmbient.NoiseSensorDeviceID);
                cmbNoiseSensorDevice.SelectedItem = noiseDevice;

                int numAvailable = 0;
                foreach (var id in EditAmbient.NoiseSensorIDs)
                {
                    // Sensor IDs run eight per group starting at 1, so the group is (id - 1) / 8 +
                    // 1: id 8 gives 1, id 9 gives 2 and id 17 gives 3.
                    var ctrl = LayoutRoot.Children.OfType<StackPanel>().SingleOrDefault(stk => stk.Name == "stkGroup" + ((id - 1) / 8 + 1));
                    var chk = ctrl?.Children.OfType<CheckBox>().SingleOrDefault(box => box.Name == "chk" + id);
                    if (chk != null)
                    {
                        chk.IsChecked = true;
                        numAvailable += 1;
                    }

                    // Runs for every stored ID even when its box was not found, so the last ID's
                    // group decides which panel stays enabled.
                    SetCheckboxGroup((id - 1) / 8 + 1);
                    
                }

                // numAvailable counts only boxes actually found and checked; reaching four locks
                // the unchecked boxes, the same limit chkbox_Checked applies.
                if (numAvailable >= 4)
                    TurnOffCheckboxes();

                if (noiseDevice != null)
                {
                    foreach (var grp in noiseDevice.NoiseSensorGroups)
                    {
                        var ctrl = LayoutRoot.Children.OfType<StackPanel>().SingleOrDefault(stk => stk.Name == "stkGroup" + grp.GroupNumber);
                        if (ctrl != null)
                        {
                            foreach (var ns in grp.NoiseSensors)
                            {
                                var chk = ctrl.Children.OfType<CheckBox>().SingleOrDefault(box => box.Name == "chk" + ns.ID);
                                if (chk != null)
                                {
                                    chk.Content = ns.Description;
                                }
                            }
                        }
                    }
                }
            }

            UpdateGoodGroups();
        }

        /// <summary>
        /// Clear resets state first, then the device ID goes onto the ambient straight away, before
        /// OK. Panels are shown by group count, so a device with two groups shows panels 1 and 2
        /// and collapses 3 and 4.
        /// </summary>
        private void cmbNoiseSensorDevice_SelectionChanged(object sender,
            System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Clear();
            var noiseSensorDevice = cmbNoiseSensorDevice.SelectedItem as IDevice;
            if (noiseSensorDevice != null)
            {
                if (EditAmbient != null)
                {
                    EditAmbient.NoiseSensorDeviceID = noiseSensorDevice.ID;
                }

                stkGroup1.Visibility = noiseSensorDevice.NoiseSensorGroups.Count >= 1
                    ? Visibility.Visible
                    : Visibility.Collapsed;
                stkGroup2.Visibility = noiseSensorDevice.NoiseSensorGroups.Count >= 2
                    ? Visibility.Visible
                    : Visibility.Collapsed;
                stkGroup3.Visibility = noiseSensorDevice.NoiseSensorGroups.Count >= 3
                    ? Visibility.Visible
                    : Visibility.Collapsed;
                stkGroup4.Visibility = noiseSensorDevice.NoiseSensorGroups.Count >= 4
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }

            // MatchControls looks the device up by NoiseSensorDeviceID, which was just set, so the
            // new device stays selected while the ambient's stored sensor IDs are re-checked
            // against it.
            MatchControls();
            UpdateGoodGroups();
        }

        /// <summary>
        /// Two passes: release this ambient's old assignments on every device, then write the new
        /// ones from the checked boxes.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            var vacs = EditAmbient?.Owner.ParentSystem;
            if (vacs != null)
            {
                //Clear out of date information
                foreach (var d in vacs.DeviceList)
                {
                    foreach (var grp in d.NoiseSensorGroups)
                    {
                        // In groups owned by the ambient's owner, sensors bound to this ambient's
                        // parent zone are released and sensors bound to other zones are counted. A
                        // group with none left loses its owner; sensors with no zone are not
                        // counted.
                        if (grp.OwnerDevice?.ID == EditAmbient.Owner.ID) //only once in each group, sets to null next time
                        {
                            int itemsInGroup = 0;
                            foreach (var ns in grp.NoiseSensors)
                            {
                                if (ns.SensorZone != null)
                                {
                                    if (ns.SensorZone.ID == EditAmbient.ParentZone.ID)
                                        ns.SensorZone = null;
                                    else
                                        itemsInGroup += 1;
                                }
                            }

                            if (itemsInGroup == 0) //No longer in use
                                grp.OwnerDevice = null;
                        }
                    }
                }

                // Second pass: with a device selected, rebuild the assignments from the boxes;
                // otherwise clear the ambient's selection.
                var noiseSensorDevice = cmbNoiseSensorDevice.SelectedItem as IDevice;
                if (noiseSensorDevice != null)
                {
                    EditAmbient.NoiseSensorDeviceID = noiseSensorDevice.ID;
                    // Rebuilt in panel order from the boxes that are checked now; a null IsChecked
                    // counts as unchecked.
                    EditAmbient.NoiseSensorIDs.Clear();
                    foreach (var sp in LayoutRoot.Children.OfType<StackPanel>())
                    {
                        foreach (var chk in sp.Children.OfType<FrameworkElement>())
                        {
                            if (chk is CheckBox)
                            {
                                if ((chk as CheckBox).IsChecked ?? false)
                                {
                                    //group assignment
                                    var noiseGroup =
                                        noiseSensorDevice.NoiseSensorGroups.SingleOrDefault(
                                            d => d.GroupNumber == int.Parse(sp.Tag.ToString()));
                                    if (noiseGroup != null)
                                    {
                                        // The owner is found again by ID among devices
                                        // implementing IZoneOwner, and that object becomes the
                                        // group owner. The sensor's zone is the owner's zone whose
                                        // ID matches ParentZone, or null if none matches.
                                        var zn = vacs.DeviceList.OfType<IZoneOwner>().SingleOrDefault(d => d.ID == EditAmbient.Owner.ID);
                                        //There can only be one owning object (we hope)
                                        if (zn != null)
                                        {
                                            noiseGroup.OwnerDevice = zn;

                                            var noiseSensor =
                                                noiseGroup.NoiseSensors.SingleOrDefault(
                                                    d => d.ID == int.Parse(chk.Tag.ToString()));
                                            if (noiseSensor != null)
                                            {
                                                noiseSensor.SensorZone =
                                                    zn.Zones.SingleOrDefault(d => d.ID == EditAmbient.ParentZone.ID);

                                            }
                                        }
                                    }

                                    // The sensor ID is added even when no matching group, owner or
                                    // sensor was found on the device.
                                    EditAmbient.NoiseSensorIDs.Add(int.Parse((chk as CheckBox).Tag.ToString()));
                                }
                            }
                        }
                    }

                }
                else
                {
                    // With no device selected the ambient keeps no device and no sensors.
                    EditAmbient.NoiseSensorDeviceID = null;
                    EditAmbient.NoiseSensorIDs.Clear();
                }
            }

            // The dialog closes even when no ParentSystem was found, in which case nothing is
            // written.
            Close();
        }

        /// <summary>
        /// Checking a box limits enabling to its own panel. When the total across all panels
        /// reaches exactly four, the remaining unchecked boxes are locked.
        /// </summary>
        private void chkbox_Checked(object sender, RoutedEventArgs e)
        {
            var chkBox = sender as CheckBox;
            if (chkBox != null)
            {
                var sp = chkBox.Parent as StackPanel;
                if (sp != null)
                    SetCheckboxGroup(int.Parse(sp.Tag.ToString()));
            }

            var numChecked = LayoutRoot.Children.OfType<StackPanel>().Sum(sp => sp.Children.OfType<CheckBox>().Count(c => c.IsChecked ?? false));
            if (numChecked == 4)
            {
                TurnOffCheckboxes();
            }
        }

        /// <summary>
        /// Disables only boxes whose IsChecked is false, so checked ones stay enabled and can still
        /// be unchecked, while indeterminate ones are left as they are.
        /// </summary>
        private void TurnOffCheckboxes()
        {
            foreach (var chk in LayoutRoot.Children.OfType<StackPanel>().SelectMany(sp => sp.Children.OfType<CheckBox>().Where(chk => chk.IsChecked == false)))
            {
                chk.IsEnabled = false;
            }
        }

        /// <summary>
        /// When the last checked box is cleared, every box is re-enabled and UpdateGoodGroups
        /// disables the blocked ones again. Otherwise the sender's panel becomes the only enabled
        /// one, which also frees that panel's unchecked boxes after the four-sensor lock.
        /// </summary>
        private void chkbox_Unchecked(object sender, RoutedEventArgs e)
        {
            //if all unchecked then allow look for groups that are empty and unlock them
            bool isCheckedFound = false;
            foreach (var sp in LayoutRoot.Children.OfType<StackPanel>())
            {
                if (sp.Children.OfType<CheckBox>().Any(chk => chk.IsChecked ?? false))
                {
                    isCheckedFound = true;
                }
            }

            if (!isCheckedFound)
            {
                foreach (var chk in LayoutRoot.Children.OfType<StackPanel>().SelectMany(sp => sp.Children.OfType<CheckBox>()))
                {
                    chk.IsEnabled = true;
                }
            }
            else
            {
                var chkBox = sender as CheckBox;
                var sp = chkBox?.Parent as StackPanel;
                if (sp != null)
                    SetCheckboxGroup(int.Parse(sp.Tag.ToString()));
            }

            UpdateGoodGroups();
        }
    }
}
