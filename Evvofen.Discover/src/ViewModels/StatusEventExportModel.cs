/*
 * Holds an immutable snapshot of one status event's time, device description and message, used as
 * a CSV export row. IsError is left out.
 */
using System;

namespace Evvofen.Discover.ViewModels
{
    public class StatusEventExportModel
    {
        /// <summary>
        /// The constructor is private, so rows are created only through FromStatusEvent.
        /// </summary>
        private StatusEventExportModel(DateTime timeOccurred, string deviceDescription, string message)
        {
            TimeOccurred = timeOccurred;
            DeviceDescription = deviceDescription;
            Message = message;
        }

        public DateTime TimeOccurred { get; }
        public string DeviceDescription { get; }
        public string Message { get; }

        public static StatusEventExportModel FromStatusEvent(StatusEventViewModel vm)
        {
            // Copies the current values, so later edits to the view model do not change this row.
            return new StatusEventExportModel(vm.TimeOccurred, vm.DeviceDescription, vm.Message);
        }
    }
}
