/*
 * Schedule editor for a MonitorTestRun that copies the run's interval, start time and end time
 * into text boxes whenever the run reports a property change. Assigning EditRun, either directly
 * or through the constructor that takes a run, subscribes this control to the new run's
 * PropertyChanged. The handler then queues the refresh on the dispatcher.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Evvofen.ObvoRa.Controls.DeviceConfiguration.MonitorTest
{
    public partial class MonTestScheduleEditor : UserControl
    {
        private void MonTestScheduleEditor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Queued through BeginInvoke so the text boxes are touched on the control's own thread
            // even if the run raises PropertyChanged elsewhere. The queued action reads EditRun
            // when it runs, not the sender of the event.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.EdtInterval.Text = this.EditRun.Interval.ToString();
                this.EdtStartTime.Text = this.EditRun.StartTime.ToString();
                this.EdtStopTime.Text = this.EditRun.EndTime.ToString();
                // Days of week are hidden for DNA amplifiers and shown again for other runs.
                if (this.EditRun.Parent.Owner.IsDnaAmp)
                {
                    StkDaysOfWeek.Visibility = Visibility.Collapsed;
                }
                else
                {
                    StkDaysOfWeek.Visibility = Visibility.Visible;
                }
            }));
        }

        public MonTestScheduleEditor()
        {
            this.InitializeComponent();
        }

        public MonTestScheduleEditor(MonitorTestRun editRun) : this()
        {
            EditRun = editRun;
        }

        public static readonly DependencyProperty EditRunProperty = DependencyProperty.Register(
            "EditRun", typeof(MonitorTestRun), typeof(MonTestScheduleEditor),
            new PropertyMetadata(new PropertyChangedCallback((s, e) =>
            {
                var run = e.NewValue as MonitorTestRun;
                // A null new value subscribes nothing, so clearing EditRun leaves no new handler
                // attached.
                if (run == null) return;
                run.PropertyChanged += ((MonTestScheduleEditor)s).MonTestScheduleEditor_PropertyChanged;
            })));

        public MonitorTestRun EditRun
        {
            get { return (MonitorTestRun)GetValue(EditRunProperty); }
            set
            {
                SetValue(EditRunProperty, value);
            }
        }
    }
}
