/*
 * Zone panel for the device configuration views. Binding an IAudioZone sets the data context,
 * shows the input and output level tabs only when levels exist, and restores the last chosen
 * monitor microphone. Choosing a monitor point by radio button picks meter bounds and colour
 * cutoffs for the zone owner's device family and raises MonitorPointChanged; choosing a microphone
 * raises MonitorMicChanged. The last microphone is kept in a static field, so every ZoneControl
 * shares it. A collection filter limits background-music feeds to sources other than the zone's
 * own device and its BGM device.
 */
using GalaSoft.MvvmLight;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Controls;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using System.Linq;
using System;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    public partial class ZoneControl : UserControl
    {
        /// <summary>
        /// Static, so one selection is shared across all instances. It stays null until a
        /// microphone is chosen, and becomes null again when the selection is cleared or is not a
        /// Device.
        /// </summary>
        private static Device _lastMonitorMicSelected = null;
        public ZoneControl()
        {
            InitializeComponent();
            // Starts the meter value at -60, matching the default MonitorMeterLowerBound.
            this.MonitorLevel = -60;
        }

        public static readonly DependencyProperty EditZoneProperty = DependencyProperty.Register(
            "EditZone", typeof(IAudioZone), typeof(ZoneControl),
            new PropertyMetadata(new PropertyChangedCallback((s, e) =>
            {
                var d = e.NewValue as IAudioZone;
                var ctrl = s as ZoneControl;
                if (ctrl == null) return;
                ctrl.DataContext = d;
                
                // Input levels belong to the zone's owning device and output levels to the zone
                // itself. Each tab is collapsed when there is no zone or its list is empty, and
                // the tab control is collapsed when both tabs are.
                ctrl.tbInputLevels.Visibility = (d == null || (!d.Owner.Levels.Any())) ? Visibility.Collapsed : Visibility.Visible;
                ctrl.tbOutputLevels.Visibility = (d == null || (!d.Levels.Any())) ? Visibility.Collapsed : Visibility.Visible;

                ctrl.tcMain.Visibility = (ctrl.tbInputLevels.Visibility == Visibility.Visible || ctrl.tbOutputLevels.Visibility == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
                
                // Queued on the dispatcher so it runs after this property change callback has
                // finished, re-applying the shared selection to this control's combo box.
                ctrl.cmbMicStations.Dispatcher.BeginInvoke((System.Action) (()=>
                {
                    ctrl.cmbMicStations.SelectedItem = _lastMonitorMicSelected;
                }));
            })));

        public IAudioZone EditZone
        {
            get { return (IAudioZone)GetValue(EditZoneProperty); }
            set
            {
                SetValue(EditZoneProperty, value);
            }
        }

        public event MonitorMicChangedHandler MonitorMicChanged;

        public event MonitorPointChangedHandler MonitorPointChanged;
        
        private void cmbMicStationsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // If the sender is not a ComboBox the stored device is left as it is, and the event
            // still fires with that previous value.
            var c = sender as ComboBox;
            if (c != null) _lastMonitorMicSelected = c.SelectedItem as Device;
            MonitorMicChanged?.Invoke(this, new MonitorMicChangedEventArgs(_lastMonitorMicSelected));
        }
        /// <summary>
        /// Current meter reading; the change callback is empty, so setting it only stores the
        /// value.
        /// </summary>
        public static readonly DependencyProperty MonitorLevelProperty = DependencyProperty.Register(
            "MonitorLevel", typeof(double), typeof(ZoneControl),
            new PropertyMetadata(new PropertyChangedCallback((s, e) =>
            {

            })));

        public double MonitorLevel
        {
            get { return (double)GetValue(MonitorLevelProperty); }
            set
            {
                SetValue(MonitorLevelProperty, value);
            }
        }

        public static readonly DependencyProperty EnableOverallProperty = DependencyProperty.Register(
            "EnableOverall", typeof(bool), typeof(ZoneControl),
            new PropertyMetadata(new PropertyChangedCallback((s, e) =>
            {

            })));

        public bool EnableOverall
        {
            get { return (bool)GetValue(EnableOverallProperty); }
            set
            {
                SetValue(EnableOverallProperty, value);
            }
        }

        /// <summary>
        /// The default meter scale runs from -60 to 0, with the green cutoff at -10 and the yellow
        /// at -20; rdoPointChecked replaces these for each monitor point.
        /// </summary>
        public static readonly DependencyProperty MonitorMeterLowerBoundProperty = DependencyProperty.Register(
            "MonitorMeterLowerBound", typeof(int), typeof(ZoneControl), new PropertyMetadata(-60));

        public int MonitorMeterLowerBound
        {
            get { return (int)GetValue(MonitorMeterLowerBoundProperty); }
            set
            {
                SetValue(MonitorMeterLowerBoundProperty, value);
            }
        }

        public static readonly DependencyProperty MonitorMeterUpperBoundProperty = DependencyProperty.Register(
            "MonitorMeterUpperBound", typeof(int), typeof(ZoneControl), new PropertyMetadata(0));

        public int MonitorMeterUpperBound
        {
            get { return (int)GetValue(MonitorMeterUpperBoundProperty); }
            set
            {
                SetValue(MonitorMeterUpperBoundProperty, value);
            }
        }

        public static readonly DependencyProperty MonitorMeterGreenCutoffProperty = DependencyProperty.Register(
            "MonitorMeterGreenCutoff", typeof(int), typeof(ZoneControl), new PropertyMetadata(-10));

        public int MonitorMeterGreenCutoff
        {
            get { return (int)GetValue(MonitorMeterGreenCutoffProperty); }
            set
            {
                SetValue(MonitorMeterGreenCutoffProperty, value);
            }
        }

        public static readonly DependencyProperty MonitorMeterYellowCutoffProperty = DependencyProperty.Register(
            "MonitorMeterYellowCutoff", typeof(int), typeof(ZoneControl), new PropertyMetadata(-20));

        public int MonitorMeterYellowCutoff
        {
            get { return (int)GetValue(MonitorMeterYellowCutoffProperty); }
            set { SetValue(MonitorMeterYellowCutoffProperty, value); }
        }

        private string _selectedPoint;
        private void rdoPointChecked(object sender, RoutedEventArgs e)
        {
            var c = sender as RadioButton;
            var strTag = c?.Tag as string;
            if (strTag == null) return;

            // Spaces are stripped from the tag, so tags of "Amp In" and "AmpIn" select the same
            // case below.
            var seStatic = strTag.Replace(" ", string.Empty);

            _selectedPoint = seStatic;
            // Titan family owners get a meter scale per point; for example "AmpOut" sets -40 to 40
            // with green at 20 and yellow at 30. A point not listed in the switch keeps whatever
            // bounds were set before.
            if (EditZone.Owner.IsTitanPowerAmpUnit || EditZone.Owner.IsTitanDsp || EditZone.Owner.Type == DeviceTypes.TitanMMS
                || EditZone.Owner.Type == DeviceTypes.TiNMPA)
            {
                switch (seStatic)
                {
                    case "AmplifierInput":
                    case "AmpIn":
                    case "ChannelOut":
                        MonitorMeterLowerBound = -60;
                        MonitorMeterUpperBound = 20;
                        MonitorMeterGreenCutoff = 0;
                        MonitorMeterYellowCutoff = 10;
                        break;
                    case "AmpOut":
                        MonitorMeterLowerBound = -40;
                        MonitorMeterUpperBound = 40;
                        MonitorMeterGreenCutoff = 20;
                        MonitorMeterYellowCutoff = 30;
                        break;
                    case "SpeakerCurrent":
                        MonitorMeterLowerBound = -5;
                        MonitorMeterUpperBound = 75;
                        MonitorMeterGreenCutoff = 30;
                        MonitorMeterYellowCutoff = 40;
                        break;
                }
            }
            else if (EditZone.Owner.IsDnaAmp || EditZone.Owner.IsOutboxDerivative)
            {
                switch (seStatic)
                {
                    case "AmpIn":
                        MonitorMeterLowerBound = -60;
                        MonitorMeterUpperBound = 5;
                        MonitorMeterGreenCutoff = -10;
                        MonitorMeterYellowCutoff = 0;
                        break;
                    case "SpeakerCurrent":
                        MonitorMeterLowerBound = -60;
                        MonitorMeterUpperBound = 10;
                        MonitorMeterGreenCutoff = -10;
                        MonitorMeterYellowCutoff = 0;
                        break;
                }
            }

            // The event is raised after the bounds are updated, so handlers see the new scale. It
            // carries the zone and the point name without spaces.
            if (MonitorPointChanged != null)
            {
                if (_selectedPoint != null)
                {
                    MonitorPointChanged(this, new MonitorPointChangedEventArgs(EditZone, _selectedPoint));
                }
            }
        }

        private void PotentialBgmFeeds_OnFilter(object sender, FilterEventArgs e)
        {
            // With no zone or owner the method returns without setting Accepted, which leaves the
            // item in the view.
            if (EditZone?.Owner == null) return;

            var device = e.Item as IAudioSource;
            // An item is kept when it is an IAudioSource flagged RequiresBgmFeed and either its
            // source device is neither the zone's owner nor that owner's BGM device, or its
            // DeviceIndex is above 0. For example, a flagged source on the owner itself is kept
            // with DeviceIndex 1 and dropped with DeviceIndex 0.
            e.Accepted = device != null && device.FeedType.HasFlag(AudioFeedType.RequiresBgmFeed) && ((device.SourceDevice != EditZone.Owner && device.SourceDevice != EditZone.Owner.BGMDevice) || device.DeviceIndex > 0);
        }
    }

    public delegate void MonitorPointChangedHandler(object sender, MonitorPointChangedEventArgs e);

    public delegate void MonitorMicChangedHandler(object sender, MonitorMicChangedEventArgs e);

    /// <summary>
    /// Carries the zone and point name raised by rdoPointChecked; both are fixed at construction.
    /// </summary>
    public class MonitorPointChangedEventArgs
    {
        public MonitorPointChangedEventArgs(IZone monitorZone, string selectedPoint)
        {
            MonitorZone = monitorZone;
            SelectedPoint = selectedPoint;
        }
        public IZone MonitorZone { get; }
        public string SelectedPoint { get; }
    }

    /// <summary>
    /// Carries the microphone device, which is null when no Device is selected.
    /// </summary>
    public class MonitorMicChangedEventArgs
    {

        public MonitorMicChangedEventArgs(Device monitorMic)
        {
            MonitorMic = monitorMic;
        }
        public Device MonitorMic { get; }
    }
}
