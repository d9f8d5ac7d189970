/*
 * A view model for one zone's row in a monitor test run. It holds a set level and a measured test
 * level, both rounded to three decimals, and derives their difference and a fault flag whose rules
 * depend on the owning device's kind. It links the row to an external monitor point by id. One
 * static reference, shared by all instances, marks the most recently selected row. On a DAX
 * device, changing the enabled flag spreads the change to every row for the same zone across the
 * parent's runs.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight.Command;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public class MonitorTestSubEntry : Evvofen.GUI.Tools.EvvofenViewModelBase, IMonitorTestSubEntry
    {
        /// <summary>
        /// Shared by all instances, so at most one entry reports itself as last selected at a time.
        /// </summary>
        static IMonitorTestSubEntry _lastSelectedEntry;
        private bool _isEnabled = true;
        private int? _pointId;
        private double? _setValue;
        private double? _testValue;
        protected override System.Collections.Generic.IEnumerable<Evvofen.GUI.Interfaces.IEvvofenViewModelBase> OwnedObjects
        {
            get 
            {
                yield break;
            }
        }
        /// <summary>
        /// Entries on a DAX device start disabled.
        /// </summary>
        public MonitorTestSubEntry(IMonitorTestRun run, int zoneId, string name)
        {
            Run = run;
            ZoneId = zoneId;
            PointName = name;
            SetValue = null;
            TestValue = null;
            if (run.Parent.Owner.Type == DeviceTypes.DAX) _isEnabled = false;
        }

        public string ZoneDescription
        {
            get { return Zone?.DisplayString; }
        }
        public int SequenceId
        {
            get { return Run?.Sequence ?? 0; }
        }
        public IAudioZone Zone
        {
            get { 
                // Null when the run, parent or owner is null, or when no audio zone has this
                // ZoneId.
                return Run?.Parent?.Owner?.Zones.OfType<IAudioZone>().FirstOrDefault(z=>z.ID==ZoneId);
            }
        }
        public override string DisplayString
        {
            get { return Run.DisplayString + " - " + ZoneDescription; }
        }
        public bool IsLastSelectedEntry
        {
            get
            {
                return this == _lastSelectedEntry;
            }
            set
            {
                // Setting true first clears the previous holder, which raises that entry's own
                // notification, then points the shared reference here. Setting false clears the
                // reference only if this entry holds it. The notification is raised even when
                // nothing changed.
                if (value)
                {
                    if (_lastSelectedEntry != null)
                    {
                        if (!IsLastSelectedEntry)
                        {
                            _lastSelectedEntry.IsLastSelectedEntry = false;
                        }
                    }
                    _lastSelectedEntry = this;
                }
                else
                {
                    if (IsLastSelectedEntry)
                    {
                        _lastSelectedEntry = null;
                    }
                }
                RaisePropertyChanged(() => IsLastSelectedEntry);
            }
        }
        public bool IsEnabled
        {
            get
            {
                // The row is enabled only when its local flag and the zone both allow it. A zone
                // that cannot be found counts as enabled.
                return (Zone?.IsEnabled ?? true)&&_isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    if (Zone?.Owner?.Type == DeviceTypes.DAX)
                    {
                        // The new value is pushed to every entry with the same ZoneId in all of
                        // the parent's runs. ToList takes a snapshot before any setter runs. If
                        // this entry is in that list, its own call stops at the inequality check,
                        // because _isEnabled already holds the value.
                        foreach (IMonitorTestSubEntry e in Run.Parent.TestRuns.SelectMany(r => r.SubEntries.Where(e => e.ZoneId == ZoneId)).ToList())
                            e.IsEnabled = value;
                        // The source device's audio feeds are told to re-read IsEnabled, FeedType
                        // and MicNumber.
                        if (this.Zone.Owner is IAudioSourceDevice source)
                        {
                            foreach (var f in source.AudioFeeds)
                            {
                                f.RaisePropertyChanged("IsEnabled");
                                f.RaisePropertyChanged("FeedType");
                                f.RaisePropertyChanged("MicNumber");
                            }
                        }
                    }
                    RaisePropertyChanged(() => IsEnabled);
                    (Run.Parent.CheckNoneCommand as RelayCommand)?.RaiseCanExecuteChanged();
                    (Run.Parent.CheckAllCommand as RelayCommand)?.RaiseCanExecuteChanged();
                }
            }
        }
        public IMonitorTestRun Run { get; }
        public int ZoneId { get; }
        public string PointName { get; }

        /// <summary>
        /// Point is looked up from this id, so a change notifies both properties.
        /// </summary>
        public int? PointId
        {
            get { return _pointId; }
            set
            {
                if (_pointId != value)
                {
                    _pointId = value;
                    RaisePropertyChanged(() => PointId);
                    RaisePropertyChanged(() => Point);
                }
            }
        }
        public ITitanMonitorPoint Point
        {
            get
            {
                // Null if no external point has this id. The setter below stores only the id.
                return Run?.Parent?.ExternalMonitorPoints?.FirstOrDefault(p => p.Id == this.PointId);
            }
            set
            {
                PointId = value?.Id;
            }
        }
        public double? SetValue
        {
            get
            {
                return _setValue;
            }

            set
            {
                // Once a value is present, null is ignored, so this setter cannot clear it. Stored
                // values are rounded, so -12.34567 becomes -12.346. The equality check compares
                // the unrounded input, so rounding can store the same number again and still raise
                // the notifications.
                if ((_setValue != null) && (value == null))
                    return;
                if (!object.Equals(_setValue, value))
                {
                    if (value != null)
                    {
                        _setValue = Math.Round((double)value, 3);
                    }
                    else
                    {
                        _setValue = null;
                    }
                    RaisePropertyChanged(() => SetValue);
                    RaisePropertyChanged(() => Deviation);
                    RaisePropertyChanged(() => IsFaulted);
                }
            }
        }
        public double? TestValue
        {
            get
            {
                return _testValue;
            }

            set
            {
                // Same null and rounding rules as SetValue.
                if ((_testValue != null) && (value == null))
                    return;
                if (!object.Equals(_testValue, value))
                {
                    if (value != null)
                    {
                        _testValue = Math.Round((double)value, 3); ;
                    }
                    else
                    {
                        _testValue = null;
                    }
                    RaisePropertyChanged(() => TestValue);
                    RaisePropertyChanged(() => Deviation);
                    RaisePropertyChanged(() => IsFaulted);
                }
            }
        }

        /// <summary>
        /// Null means the row is not judged. On DNA amps that happens when either value is missing
        /// or the set value is -60. In the first run, a positive deviation counts as no fault. On
        /// the listed power amp, DSP and IO8 kinds, null comes from a missing value or a set value
        /// below -200. Otherwise a row is faulted when the absolute deviation is at least 3. For
        /// example, set -20 and test -23.5 give -3.5, which is faulted. Missing values on other
        /// device kinds count as deviation 0, so they give false.
        /// </summary>
        public bool? IsFaulted
        {
            get
            {
                if (Run.Parent.Owner.IsDnaAmp)
                {
                    if (SetValue == null || TestValue == null) return null;
                    if (object.Equals(SetValue, -60d)) return null;
                    if (Run.Sequence == 1 && Deviation > 0) return false;
                }
                else if (Run.Parent.Owner.IsTitanPowerAmpUnit || Run.Parent.Owner.Type == DeviceTypes.DSP || Run.Parent.Owner.Type == DeviceTypes.IO8 || Run.Parent.Owner.IsTitanDsp)
                {
                    if (SetValue == null || TestValue == null) return null;
                    if (SetValue < -200) return null;
                }
                return (Math.Abs(Deviation ?? 0) >= MaxDeviation);
            }
        }
        public double MaxDeviation { get { return 3; } }
        public double? Deviation
        {
            // Test minus set, rounded: test -18.2 and set -20 give 1.8.
            get { return SetValue != null && TestValue != null ? (double?)Math.Round((double)TestValue - (double)SetValue, 3) : null; }
        }
        public bool IsLineDriver
        {
            get {
                var owner = Run.Parent.Owner;
                if (owner.IsTitanPowerAmpUnit)
                {
                    // Two zones share one amp slot: zones 1 and 2 map to slot 1, and zone 4 maps
                    // to (4-1)/2+1 = 2.
                    int slotNum = (this.ZoneId - 1) / 2 + 1;
                    var slot = (owner as IAmpSlotOwner)?.AmpSlots?.FirstOrDefault(s => s.SlotNumber == slotNum);
                    if (slot != null)
                    {
                        return slot.IsLineDriver;
                    }
                
                }
                // False for other device kinds, or when no slot matches.
                return false;
            }
        }
        public void MergeFrom(IMonitorTestSubEntry entry)
        {
            // Values already held are kept, and the other entry fills only the gaps. The point id
            // and enabled flag are taken from the other entry every time.
            TestValue = TestValue ?? entry.TestValue;
            SetValue = SetValue ?? entry.SetValue;
            PointId = entry.PointId;
            IsEnabled = entry.IsEnabled;
        }
    }
}
