/*
 * Editor for a list of external monitor points that lets the user pick a test zone for each point.
 * Each combo box carries its point in Tag, and a selection change writes the chosen IAudioZone
 * into that point's TestZone.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.GUI.Controls;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration.MonitorTest
{
    public partial class ExternalTestPointsEditor : UserControl
    {
        public static readonly DependencyProperty ExternalMonitorPointsProperty = DependencyProperty.Register(
            "ExternalMonitorPoints", typeof(IList), typeof(ExternalTestPointsEditor), new PropertyMetadata(null));

        public IList ExternalMonitorPoints
        {
            get { return (IList)GetValue(ExternalMonitorPointsProperty); }
            set
            {
                SetValue(ExternalMonitorPointsProperty, value);
            }
        }

        public ExternalTestPointsEditor()
        {
            this.InitializeComponent();
        }
        
        private void NullableComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var c = sender as NullableComboBox;
            var pt = c?.Tag as ITitanMonitorPoint;
            if (pt == null) return;
            // A newly added item wins; a change that only removes an item means the selection was
            // cleared, so TestZone is reset to null. An added item that is not an IAudioZone also
            // stores null.
            if (e.AddedItems.Count > 0)
            {
                pt.TestZone = e.AddedItems[0] as IAudioZone;
            }
            else if (e.RemovedItems.Count > 0)
            {
                pt.TestZone = null;
            }
        }
    }
}
