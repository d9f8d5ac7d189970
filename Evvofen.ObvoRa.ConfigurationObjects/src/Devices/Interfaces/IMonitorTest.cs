/*
 * Describes a device's monitor test. It exposes the point types, a list of test runs with one
 * currently selected, and optional external monitor points. It also offers check-all and
 * check-none commands through the WPF ICommand interface.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model.Devices;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces
{
    public interface IMonitorTest : IEvvofenViewModelBase, INotifyPropertyChanged, IEditableObject, IDataErrorInfo, IModelParser<global::Evvofen.ObvoRa.Model.Devices.MonitorTest>
    {
        IMonitorTestOwner Owner { get; }

        IEnumerable<string> PointTypes { get; }

        IList<IMonitorTestRun> TestRuns { get; set; }

        bool HasExternalMonitorPoints { get; }

        IList<ITitanMonitorPoint> ExternalMonitorPoints { get; set; }

        /// <summary>
        /// This takes no arguments and returns nothing, so it works only on the object's own state.
        /// </summary>
        void BuildStructure();

        bool HasMultipleRuns { get; }

        IMonitorTestRun CurrentlySelectedTestRun { get; set; }

        ICommand CheckAllCommand { get; }

        ICommand CheckNoneCommand { get; }

    }
}
