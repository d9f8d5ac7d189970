/*
 * Editor for one MonitorTestRun with Set and Test buttons; each click raises SetInitiated or
 * TestInitiated carrying the run currently held in EditMonitorTestRun. The delegate and argument
 * type declared alongside are also what MonTestEditor uses to relay these requests.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration.MonitorTest
{
    public partial class MonTestRunEditor : UserControl
    {
        /// <summary>
        /// The change callback is empty, so assigning a run does nothing beyond storing the value.
        /// </summary>
        public static readonly DependencyProperty EditMonitorTestRunProperty = DependencyProperty.Register(
            "EditMonitorTestRun", typeof(MonitorTestRun), typeof(MonTestRunEditor),
            new PropertyMetadata(new PropertyChangedCallback((s, e) =>
            {
            })));

        public MonitorTestRun EditMonitorTestRun
        {
            get { return (MonitorTestRun)GetValue(EditMonitorTestRunProperty); }
            set
            {
                SetValue(EditMonitorTestRunProperty, value);
            }
        }

        public static readonly DependencyProperty ShowLabelProperty = DependencyProperty.Register(
            "ShowLabel", typeof(bool), typeof(MonTestRunEditor), new PropertyMetadata(true));

        public bool ShowLabel
        {
            get { return (bool)GetValue(ShowLabelProperty); }
            set
            {
                SetValue(ShowLabelProperty, value);
            }
        }

        public event MonitorTestSetTestInitiated SetInitiated;
        public event MonitorTestSetTestInitiated TestInitiated;
        
        public MonTestRunEditor()
        {
            this.InitializeComponent();
        }
        
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // The run is read at click time; if nothing has been assigned, listeners get args
            // whose Run is null.
            SetInitiated?.Invoke(this, new MonitorTestSetTestInitiatedEventArgs(EditMonitorTestRun));
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            TestInitiated?.Invoke(this, new MonitorTestSetTestInitiatedEventArgs(EditMonitorTestRun));
        }

    }

    public delegate void MonitorTestSetTestInitiated(object sender, MonitorTestSetTestInitiatedEventArgs e);

    /// <summary>
    /// Does not derive from EventArgs. It only carries the run, which is fixed at construction
    /// because Run has no setter.
    /// </summary>
    public class MonitorTestSetTestInitiatedEventArgs
    {
        public MonitorTestSetTestInitiatedEventArgs(MonitorTestRun run)
        {
            Run = run;
        }

        public MonitorTestRun Run { get; }
    }
}
