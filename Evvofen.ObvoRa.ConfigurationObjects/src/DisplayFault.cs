/*
 * Represents one fault for display, with a suppression flag and first and last occurrence times.
 * FaultDevice finds the device involved by looking up the parent system's device list. The rule it
 * uses depends on DeviceID and FaultType. DeviceString turns that result into text and falls back
 * to the local system when DeviceID is 0. Only Suppressed, FirstOccurrence and LastOccurrence
 * raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class DisplayFault : INotifyPropertyChanged
    {
        private bool _suppressed;
        private DateTime _firstOccurrence;
        private DateTime _lastOccurrence;

        public VACS ParentSystem { get; }
        public uint FaultID { get; }
        public string Description { get; set; }
        public ushort FaultType { get; }
        public ushort FaultNumber { get; }
        public short? Optional { get; set; }

        public bool Suppressed
        {
            get { return _suppressed; }
            set
            {
                // Notifies only when the value actually changes.
                if (_suppressed != value)
                {
                    _suppressed = value;
                    OnPropertyChanged(nameof(Suppressed));
                }
            }
        }

        public IDevice FaultDevice
        {
            get
            {
                // Without a parent system there is no list to search, so the result is null.
                if (ParentSystem != null)
                    if (DeviceID == 0 && FaultType == 2)
                    {
                        // With no device ID and fault type 2, the fault number is matched by
                        // HasMicNumber.
                        return ParentSystem?.DeviceList.FirstOrDefault(d => d.HasMicNumber(FaultNumber));
                    }
                    else if (DeviceID == 0 && FaultType == 35)
                    {
                        // With no device ID and fault type 35, the fault number is taken as the
                        // device ID.
                        return ParentSystem?.DeviceList.FirstOrDefault(d => d.ID == FaultNumber);
                    }
                    else
                    {
                        return ParentSystem?.DeviceList.FirstOrDefault(d => d.ID == DeviceID);
                    }
                return null;
            }
            set
            {
                // Only the ID is stored, and null maps to 0, so the getter resolves the device
                // again from the list on every read.
                if (value == null) DeviceID = 0;
                else DeviceID = (uint)value.ID;
            }
        }
        /// <summary>
        /// Zero means no specific device. Changes to it raise no notification.
        /// </summary>
        public uint DeviceID { get; set; }

        /// <summary>
        /// Uses the device's text if one was found. Otherwise DeviceID 0 gives the local system's
        /// text, or "Local System" if that is null. An unmatched DeviceID such as 7 gives an empty
        /// string.
        /// </summary>
        public string DeviceString
            =>  FaultDevice?.DisplayString ?? (DeviceID == 0 ? ParentSystem?.LocalSystem?.DisplayString ?? "Local System" : string.Empty);

        public DateTime FirstOccurrence
        {
            get { return _firstOccurrence; }
            set
            {
                _firstOccurrence = value;
                // Raises a notification on every assignment, even when the value does not change.
                OnPropertyChanged(nameof(FirstOccurrence));
            }
        }

        public DisplayFault(VACS parentSystem, uint faultID, ushort faultType, ushort faultNumber)
        {
            ParentSystem = parentSystem;
            FaultID = faultID;
            FaultType = faultType;
            FaultNumber = faultNumber;
        }

        public DateTime LastOccurrence
        {
            get { return _lastOccurrence; }
            set
            {
                _lastOccurrence = value;
                OnPropertyChanged(nameof(LastOccurrence));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
