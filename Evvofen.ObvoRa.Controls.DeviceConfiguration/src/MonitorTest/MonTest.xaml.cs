/*
 * Monitor test editor bound to an IMonitorTestOwner. It re-raises the set and test requests of its
 * run editors, and clicks on the external points button, as its own events. Relayed events keep
 * the original arguments, so the run travels unchanged but the sender becomes this editor. A
 * collection filter hides sub-entries whose zone is disabled.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration.MonitorTest
{
    public partial class MonTestEditor : UserControl
    {
        public static readonly DependencyProperty MonTestDeviceProperty = DependencyProperty.Register(
            "MonTestDevice", typeof(IMonitorTestOwner), typeof(MonTestEditor),
            new PropertyMetadata(new PropertyChangedCallback((s, e) =>
            {

            })));

        public IMonitorTestOwner MonTestDevice
        {
            get { return (IMonitorTestOwner)this.GetValue(MonTestDeviceProperty); }
            set
            {
                SetValue(MonTestDeviceProperty, value);
            }
        }

        public MonTestEditor()
        {
            this.InitializeComponent();
        }

        public event MonitorTestSetTestInitiated TestStart;
        public event MonitorTestSetTestInitiated SetStart;

        private void MonTestRunEditor_SetInitiated(object sender, MonitorTestSetTestInitiatedEventArgs e)
        {
            // Forwarding the same args instance means SetStart listeners read the run the child
            // editor captured when its button was clicked.
            SetStart?.Invoke(this, e);
        }

        private void MonTestRunEditor_TestInitiated(object sender, MonitorTestSetTestInitiatedEventArgs e)
        {
            TestStart?.Invoke(this, e);
        }
        
        public event EventHandler<EventArgs> ExternalPointsClicked;
        private void ExternalPoints_Click(object sender, RoutedEventArgs e)
        {
            ExternalPointsClicked?.Invoke(this, new EventArgs());
        }

        private void GroupedSubEntries_OnFilter(object sender, FilterEventArgs e)
        {
            var s = e.Item as IMonitorTestSubEntry;
            // An item that is not an IMonitorTestSubEntry, has no zone, or has a disabled zone
            // compares unequal to true and is rejected.
            e.Accepted = s?.Zone?.IsEnabled == true;
        }
    }
}
