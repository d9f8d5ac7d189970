/*
 * A WPF user control shows and edits one IAmbient object and reaches that object's zone, device
 * and system through its parent links. Assigning EditAmbient runs MatchControls, which sets slider
 * and button visibility, the meter scale, the mode radio buttons and the list of slave zones from
 * the ambient and its device. The button, radio and combo box handlers write straight into the
 * ambient and then call MatchControls again. The calibrate and test buttons only raise events that
 * carry the calibration take and zone number, and subscribers do the work. The level and status
 * properties hold values, and changing them runs no code here.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.Types;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    public partial class AmbientEditor : UserControl
    {

        /// <summary>
        /// Every change of this value, whether from the setter or from a binding, resyncs the
        /// controls. The `as` check makes the callback do nothing when the sender is not an
        /// AmbientEditor.
        /// </summary>
        public static readonly DependencyProperty EditAmbientProperty = DependencyProperty.Register("EditAmbient", typeof(IAmbient), typeof(AmbientEditor), new PropertyMetadata
        (
            delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
            {
                AmbientEditor ctl = s as AmbientEditor;
                if (ctl != null)
                    ctl.MatchControls();
            }));

        /// <summary>
        /// The callback is empty, so changing this value runs no code-behind logic. The same holds
        /// for the other level properties and for CalibrationStatus.
        /// </summary>
        public static readonly DependencyProperty ProgramLevelProperty = DependencyProperty.Register("ProgramLevel", typeof(int), typeof(AmbientEditor), new PropertyMetadata
        (
            delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
            {
            }));

        public static readonly DependencyProperty OverallLevelProperty = DependencyProperty.Register("OverallLevel", typeof(int), typeof(AmbientEditor), new PropertyMetadata
        (
            delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
            {
            }));

        public static readonly DependencyProperty AmbientOutLevelProperty = DependencyProperty.Register("AmbientOutLevel", typeof(int), typeof(AmbientEditor), new PropertyMetadata
        (
            delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
            {
            }));

        public static readonly DependencyProperty SensorLevelProperty = DependencyProperty.Register("SensorLevel", typeof(int), typeof(AmbientEditor), new PropertyMetadata
        (
            delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
            {
            }));

        public static readonly DependencyProperty CalibrationTakeProperty = DependencyProperty.Register("CalibrationTake", typeof(int), typeof(AmbientEditor), new PropertyMetadata
        (
            delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
            {
            }));

        public static readonly DependencyProperty CalibrationStatusProperty = DependencyProperty.Register("CalibrationStatus", typeof(string), typeof(AmbientEditor), new PropertyMetadata
        (
            delegate (DependencyObject s, DependencyPropertyChangedEventArgs e)
            {
            }));

        /// <summary>
        /// No ambient is set here, so a later read of EditAmbient creates a parentless Ambient, and
        /// MatchControls then finds no device and leaves the controls alone.
        /// </summary>
        public AmbientEditor()
        {
            this.InitializeComponent();
            ProgramLevel = -50;
            SensorLevel = 50;
            AmbientOutLevel = -60;
            OverallLevel = -60;
        }
        /// <summary>
        /// The ambient is set before InitializeComponent, so the callback's MatchControls finds
        /// rdoAutomatic null and returns. The explicit call after InitializeComponent does the real
        /// sync. The last line requires the ambient to have a parent zone with an owner and a
        /// parent system.
        /// </summary>
        public AmbientEditor(IAmbient editAmbient)
        {
            EditAmbient = editAmbient;
            this.InitializeComponent();
            MatchControls();
            CalibrationTake = ParentSystem.LocalSystem.CalibrationTake;
        }

        /// <summary>
        /// This is null when the ambient has no parent zone.
        /// </summary>
        public Evvofen.ObvoRa.ConfigurationObjects.Interfaces.IVacs ParentSystem { get { return EditZone?.Owner.ParentSystem; } }
        public IAmbient EditAmbient
        {
            get
            {
                // When nothing has been assigned, a new Ambient with no parent zone is created and
                // stored. Storing it fires the property callback, so MatchControls runs on the
                // first read.
                IAmbient A = (IAmbient)this.GetValue(EditAmbientProperty);
                if (A == null)
                {
                    A = new Ambient((IAmbientOwner)null);
                    EditAmbient = A;
                }
                return A;
            }
            set { this.SetValue(EditAmbientProperty, value); }
        }
        /// <summary>
        /// EditZone resolves as EditAmbient.ParentZone, and EditDevice resolves as that zone's
        /// Owner.
        /// </summary>
        public IZoneOwner EditDevice { get { return EditZone?.Owner; } }
        public IAmbientOwner EditZone { get { return EditAmbient?.ParentZone; } }
        public int ProgramLevel
        {
            get { return (int)this.GetValue(ProgramLevelProperty); }
            set { this.SetValue(ProgramLevelProperty, value); }
        }
        public int OverallLevel
        {
            get { return (int)this.GetValue(OverallLevelProperty); }
            set { this.SetValue(OverallLevelProperty, value); }
        }
        public int AmbientOutLevel
        {
            get { return (int)this.GetValue(AmbientOutLevelProperty); }
            set { this.SetValue(AmbientOutLevelProperty, value); }
        }
        public int SensorLevel
        {
            get { return (int)this.GetValue(SensorLevelProperty); }
            set { this.SetValue(SensorLevelProperty, value); }
        }
        public int CalibrationTake
        {
            get { return (int)this.GetValue(CalibrationTakeProperty); }
            set { this.SetValue(CalibrationTakeProperty, value); }
        }
        public string CalibrationStatus
        {
            get { return (string)this.GetValue(CalibrationStatusProperty); }
            set { this.SetValue(CalibrationStatusProperty, value); }
        }

        /// <summary>
        /// The calibrate and test buttons raise these events, and both use the same argument type.
        /// </summary>
        public event CalibrateStartEventHandler CalibrateStart;
        public event CalibrateStartEventHandler TestStart;

        /// <summary>
        /// This returns without changes when the ambient has no device, or before
        /// InitializeComponent has created the named controls.
        /// </summary>
        void MatchControls()
        {
            if (EditDevice != null && rdoAutomatic != null)
            {

                // The overall slider is hidden for device types listed in Device.DanteDeviceTypes.
                sldOverall.Visibility = Device.DanteDeviceTypes.Contains((EditDevice?.Type).GetValueOrDefault()) ? Visibility.Collapsed : Visibility.Visible;

                // For these amplifier types the meter shows gain, and only the sensor-capable ones
                // keep sensor assignment. The scale is 0 to 20, with green ending at 10 and yellow
                // ending at 15.
                if (EditDevice.IsDnaAmp || EditDevice.Type == DeviceTypes.TPowerUnit || EditDevice.Type == DeviceTypes.TPowerModule || EditDevice.Type == DeviceTypes.TPowerBiamp 
                    || EditDevice.Type == DeviceTypes.TCenterPoint)
                {
                    btnAssignSensors.Visibility = (EditDevice.IsTitanPowerAmpUnit || EditDevice.Type == DeviceTypes.TPowerUnit || EditDevice.Type == DeviceTypes.TPowerModule) ? Visibility.Visible : Visibility.Collapsed;
                    vuAmbientOut.UpperBound = 20;
                    vuAmbientOut.LowerBound = 0;
                    vuAmbientOut.GreenCutoff = 10;
                    vuAmbientOut.YellowCutoff = 15;
                    vuAmbientOut.Caption1 = "Gain";
                }
                else
                    btnAssignSensors.Visibility = Visibility.Visible;

                // The candidates are other zones on the same device whose ambient is in Automatic
                // mode. For example, with zones 1, 2 and 3 where only zone 2 is Automatic, editing
                // zone 1 lists only zone 2. Zone 1 is never listed for itself.
                cmbSlaves.ItemsSource = EditDevice.Zones.OfType<IAmbientOwner>().Where(z => z.ID != EditAmbient.ParentZone.ID && z.Ambient?.Mode == AmbientMode.Automatic);
                // The selection is queued on the dispatcher, so it runs after this call. It
                // matches by zone ID only, and SingleOrDefault throws if two zones share that ID.
                Dispatcher.BeginInvoke(() =>
                {
                    cmbSlaves.SelectedItem = EditDevice.Zones.OfType<IAmbientOwner>().SingleOrDefault(z => z.ID == EditAmbient.SlaveZoneID);
                });

                // Setting IsChecked to true on an unchecked button raises its Checked handler.
                // That handler writes the same mode back and calls MatchControls again. For Fixed
                // and Slaved it also clears the noise sensors.
                rdoAutomatic.IsChecked = EditAmbient.Mode == AmbientMode.Automatic;
                rdoFixed.IsChecked = EditAmbient.Mode == AmbientMode.Fixed;
                rdoSlave.IsChecked = EditAmbient.Mode == AmbientMode.Slaved;

                // The slave list can be used only in Slaved mode.
                cmbSlaves.IsEnabled = EditAmbient.Mode == AmbientMode.Slaved;
                if (EditAmbient.Mode == AmbientMode.Slaved)
                {
                    // This pass matches both the zone ID and the device ID. Because the list holds
                    // only Automatic zones, a slave zone in another mode stays unselected.
                    foreach(IAmbientOwner owner in cmbSlaves.Items.OfType<IAmbientOwner>())
                    {
                        if(owner.ID == EditAmbient.SlaveZoneID && owner.Owner.ID == EditAmbient.SlaveDeviceID)
                        {
                            cmbSlaves.SelectedItem = owner;
                        }
                    }
                }

                // Sensors can be assigned only in Automatic mode and only for the sensor-capable
                // types.
                btnAssignSensors.IsEnabled = (EditAmbient.Mode == AmbientMode.Automatic && (EditDevice.IsTitanPowerAmpUnit || EditDevice.Type == DeviceTypes.TPowerUnit || EditDevice.Type == DeviceTypes.TPowerModule));
            }
        }

        /// <summary>
        /// Each preset writes an attack time and a release time in seconds: fast is 1 and 2, medium
        /// is 3 and 4, slow is 7 and 10.
        /// </summary>
        private void btnFilterFast_Click(object sender, RoutedEventArgs e)
        {
            EditAmbient.AttackSeconds = 1;
            EditAmbient.ReleaseSeconds = 2;
            MatchControls();
        }

        private void btnFilterMedium_Click(object sender, RoutedEventArgs e)
        {
            EditAmbient.AttackSeconds = 3;
            EditAmbient.ReleaseSeconds = 4;
            MatchControls();
        }

        private void btnFilterSlow_Click(object sender, RoutedEventArgs e)
        {
            EditAmbient.AttackSeconds = 7;
            EditAmbient.ReleaseSeconds = 10;
            MatchControls();
        }

        /// <summary>
        /// Fixed mode uses no sensors, so each sensor's zone link is cleared and the ID list is
        /// emptied.
        /// </summary>
        private void rdoFixed_Checked(object sender, RoutedEventArgs e)
        {
            EditAmbient.Mode = AmbientMode.Fixed ;
            MatchControls();
            foreach (INoiseSensor S in EditAmbient.NoiseSensors)
                S.SensorZone = null;
            EditAmbient.NoiseSensorIDs.Clear();
        }

        /// <summary>
        /// Automatic mode keeps any sensors that are already assigned.
        /// </summary>
        private void rdoAutomatic_Checked(object sender, RoutedEventArgs e)
        {
            EditAmbient.Mode = AmbientMode.Automatic;
            MatchControls();
        }

        /// <summary>
        /// Slaved mode drops all sensor links, in the same way as Fixed mode.
        /// </summary>
        private void rdoSlave_Checked(object sender, RoutedEventArgs e)
        {
            EditAmbient.Mode = AmbientMode.Slaved;
            MatchControls();
            foreach (INoiseSensor S in EditAmbient.NoiseSensors)
                S.SensorZone = null;
            EditAmbient.NoiseSensorIDs.Clear();
        }

        /// <summary>
        /// The picker opens without blocking and edits the same ambient object directly.
        /// </summary>
        private void btnAssignSensors_Click(object sender, RoutedEventArgs e)
        {
            TitanNoiseSensorPicker P = new TitanNoiseSensorPicker() { EditAmbient = EditAmbient };
            P.Show();
        }

        /// <summary>
        /// A null selection or an item that is not an IAmbientOwner is ignored, so the stored slave
        /// IDs keep their previous values.
        /// </summary>
        private void cmbSlaves_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbSlaves.SelectedItem is IAmbientOwner owner)
            {
                EditAmbient.SlaveZoneID = owner.ID;
                EditAmbient.SlaveDeviceID = owner.Owner.ID;
            }
        }

        /// <summary>
        /// The take and zone number are cast to uint, so a take of -1 becomes 4294967295. EditZone
        /// must not be null here.
        /// </summary>
        private void btnCalibrate_Click(object sender, RoutedEventArgs e)
        {
            CalibrateStart?.Invoke(this, new CalibrateStartEventArgs((uint)CalibrationTake, (uint)EditZone.ZoneNumber));
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            TestStart?.Invoke(this, new CalibrateStartEventArgs((uint)CalibrationTake, (uint)EditZone.ZoneNumber));
        }
    }

    public delegate void CalibrateStartEventHandler(object sender, CalibrateStartEventArgs e);

    /// <summary>
    /// The values are fixed at construction and are read-only.
    /// </summary>
    public class CalibrateStartEventArgs
    {
        public CalibrateStartEventArgs(uint calibrationTake, uint zoneNumber)
        {
            CalibrationTake = calibrationTake;
            ZoneNumber = zoneNumber;
        }
        public uint CalibrationTake { get; }
        public uint ZoneNumber { get; }
    }
}
