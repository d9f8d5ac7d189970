/*
 * Holds the EQ settings of one owner: a band list, a bypass flag and an overall gain, with change
 * notification for bound views. The band list is sized lazily from the owner's configured band
 * count whenever it is read, so reading Bands can add or drop bands. ParseModel and ApplyToModel
 * move data in and out of either a Model.EQ or a SoundMaskEQ record, band by band through EQBand.
 * BeginEdit snapshots a clone, CancelEdit restores Bypass and Gain from that snapshot, and EndEdit
 * discards it.
 */
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ
{
    /// <summary>
    /// Band list accesses take _bandLocker so that resizing in the getter and replacement in the
    /// setter do not interleave.
    /// </summary>
    public class EQObject : EvvofenViewModelBase, IEQObject, IModelParser<Model.EQ>, ICloneable<IEQObject>
    {
        /// <summary>
        /// Snapshot taken by the first BeginEdit call; stays null outside an edit.
        /// </summary>
        private EQObject _beforeEdit;
        private readonly object _bandLocker = new object();


        /// <summary>
        /// Owner is required because the band count, first band type, device and display text are
        /// all read through it.
        /// </summary>
        public EQObject(IEQOwner owner)
        {
            if (owner == null) throw new ArgumentNullException("owner");
            Owner = owner;
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Reading Bands here runs the resizing getter, so the owned bands are the ones
                // sized to the current band count.
                if (Bands != null)
                    foreach (var b in _bands)
                        yield return b;
            }
        }


        public IAudioZoneOwner EQDevice
        {
            get { return Owner != null ? Owner.Owner : null; }
        }

        private List<IEQBand> _bands = new List<IEQBand>();

        public virtual IList<IEQBand> Bands
        {
            get
            {
                lock (_bandLocker)
                {
                    try
                    {

                        // A null assigned through the setter is replaced here by an empty list, so
                        // this getter never returns null.
                        if (_bands == null)
                            _bands = new List<IEQBand>();


                        var newType = EQType.BassLifter;
                        // A band count of zero or less leaves the list as it is. Otherwise bands
                        // are appended with 1-based ids; only the very first band of an empty list
                        // takes FirstEQBandType when one is set. Example: count 3 on an empty list
                        // gives band 1 of that type, then bands 2 and 3 with the default type; a
                        // later count of 2 removes band 3 from the end.
                        if (Owner.EQBandCount > 0)
                        {
                            while (_bands.Count < Owner.EQBandCount)
                            {
                                if (!_bands.Any() && Owner.FirstEQBandType != null)
                                {
                                    _bands.Add(new EQBand(this, _bands.Count + 1, (EQType)Owner.FirstEQBandType));
                                }
                                else _bands.Add(new EQBand(this, _bands.Count + 1));
                            }

                            while (_bands.Count < Owner.EQBandCount) _bands.Add(new EQBand(this, _bands.Count + 1, newType));

                            while (_bands.Count > Owner.EQBandCount) _bands.Remove(_bands.Last());
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure while resizing is rethrown with an "Error in bands: " prefix
                        // and the original as inner exception.
                        throw new Exception("Error in bands: " + ex.Message, ex);
                    }

                }
                return _bands;
            }
            set
            {
                if (_bands != value)
                {
                    lock (_bandLocker)
                    {
                        // The setter stores its own copy of the list, so later changes to the
                        // caller's list do not reach this object.
                        _bands = value != null ? new List<IEQBand>(value) : null;
                    }
                    RaisePropertyChanged(() => Bands);
                }
            }
        }


        public override string DisplayString
        {
            get
            {
                // Falls back from owner text to device text to plain "EQ", each with " - EQ"
                // appended when available.
                if (Owner != null) return Owner.DisplayString + " - EQ";
                if (EQDevice != null) return EQDevice.DisplayString + " - EQ";
                return "EQ";

            }
        }

        private bool _bypass;

        public bool Bypass
        {
            get { return _bypass; }
            set
            {
                if (_bypass == value)
                    return;
                _bypass = value;
                RaisePropertyChanged(() => Bypass);
            }
        }

        private double _gain;

        public virtual double Gain
        {
            get { return _gain; }
            set
            {
                // Changes smaller than 0.05 are ignored with no notification; for example 1.00 to
                // 1.03 keeps 1.00, while 1.00 to 1.06 is stored.
                if (Math.Abs(_gain - value) < 0.05)
                    return;
                _gain = value;
                RaisePropertyChanged(() => Gain);
            }
        }


        public IEQOwner Owner { get; private set; }


        public IAudioZone ZoneOwner
        {
            get { return Owner as IAudioZone; }
        }

        public string Tag { get; set; }


        /// <summary>
        /// Copies Bypass and Gain, then merges bands by index only where both lists have that
        /// index. With 5 incoming bands and 3 here, bands 1 to 3 are merged and the other two are
        /// ignored.
        /// </summary>
        public void Merge(IEQObject newEQ)
        {
            Bypass = newEQ.Bypass;
            Gain = newEQ.Gain;
            for (int i = 0; i < newEQ.Bands.Count; i++)
            {
                if (i < Bands.Count)
                {
                    Bands[i].Merge(newEQ.Bands[i]);
                }
            }
        }


        /// <summary>
        /// True unless the owner's device is a Dna amp or of type Cia10d or AmpDP; Owner.Owner must
        /// not be null.
        /// </summary>
        public virtual bool HasGain
        {
            get
            {
                var d = Owner.Owner;
                var isAmp = !d.IsDnaAmp && d.Type != DeviceTypes.Cia10d &&
                            d.Type != DeviceTypes.AmpDP;
                return isAmp;
            }
        }

        public virtual bool CanBypass
        {
            get
            {
                var d = Owner.Owner;
                var isNotAmp = !d.IsDnaAmp && d.Type != DeviceTypes.Cia10d &&
                               d.Type != DeviceTypes.AmpDP;
                return isNotAmp;
            }
        }

        public IEQObject Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone shares Owner; assigning Bands
            // then gives it its own list of cloned bands.
            var clone = MemberwiseClone() as EQObject;
            if (clone != null)
            {
                clone.Bands = Bands.Select(c => c.Clone()).ToList();
            }
            return clone;
        }



        public override void BeginEdit()
        {
            base.BeginEdit();

            // Only the first call snapshots, so nested BeginEdit calls keep the earliest state.
            if (_beforeEdit == null)
            {
                _beforeEdit = Clone() as EQObject;
            }

        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            if (_beforeEdit != null)
            {
                // Only Bypass and Gain come back from the snapshot; band values are not restored
                // here.
                Bypass = _beforeEdit.Bypass;
                Gain = _beforeEdit.Gain;
            }
            _beforeEdit = null;
        }

        public override void EndEdit()
        {

            base.EndEdit();
            _beforeEdit = null;
        }


        #region IModelParser
        public void ParseModel(Model.EQ model)
        {
            if (Bands == null)
                Bands = new List<IEQBand>();
            if (model.Bands != null)
            {
                // Incoming bands replace the list wholesale; when model.Bands is null the current
                // bands are kept.
                var bands = new List<IEQBand>();
                foreach (var band in model.Bands)
                {
                    var eb = new EQBand(this);
                    eb.ParseModel(band);
                    bands.Add(eb);
                }

                Bands = bands;
            }
            Bypass = model.Bypass;
            Gain = model.Gain;
            Tag = model.Tag;

        }

        public void ApplyToModel(Model.EQ model)
        {
            if (Bands != null)
            {

                // A fresh model band list is built each time, so model bands not present here are
                // dropped.
                var bands = new List<Model.EQBand>();
                foreach (var band in Bands)
                {
                    var eb = new Model.EQBand();
                    band.ApplyToModel(eb);
                    bands.Add(eb);
                }

                model.Bands = bands;
            }
            model.Bypass = Bypass;
            // Device handle, id, IP and MAC are written only when the owner has a device;
            // otherwise the model keeps its previous values.
            if (EQDevice != null)
            {
                model.DeviceHandle = EQDevice.DeviceHandle;
                model.DeviceID = EQDevice.ID;
                model.IP = EQDevice.IP;
                model.MacAddress = EQDevice.MACAddress;
            }
            model.Gain = Gain;
            model.Tag = Tag;
            if (Owner != null)
            {
                model.ZoneID = Owner.ID;
            }
        }

        #endregion

        #region Internal methods
        /// <summary>
        /// Mirrors the Model.EQ overload for SoundMaskEQ records, with the same null handling for
        /// bands.
        /// </summary>
        internal void ParseModel(SoundMaskEQ model)
        {
            if (Bands == null)
                Bands = new List<IEQBand>();
            if (model.Bands != null)
            {
                var bands = new List<IEQBand>();
                foreach (var band in model.Bands)
                {
                    var eb = new EQBand(this);
                    eb.ParseModel(band);
                    bands.Add(eb);
                }

                Bands = bands;
            }
            Bypass = model.Bypass;
            Gain = model.Gain;
            Tag = model.Tag;

        }

        /// <summary>
        /// Mirrors the Model.EQ overload, writing the same fields into a SoundMaskEQ record.
        /// </summary>
        internal void ApplyToModel(SoundMaskEQ model)
        {
            if (Bands != null)
            {

                var bands = new List<Model.EQBand>();
                foreach (var band in Bands)
                {
                    var eb = new Model.EQBand();
                    band.ApplyToModel(eb);
                    bands.Add(eb);
                }

                model.Bands = bands;
            }
            model.Bypass = Bypass;
            if (EQDevice != null)
            {
                model.DeviceHandle = EQDevice.DeviceHandle;
                model.DeviceID = EQDevice.ID;
                model.IP = EQDevice.IP;
                model.MacAddress = EQDevice.MACAddress;
            }
            model.Gain = Gain;
            model.Tag = Tag;
            if (Owner != null)
            {
                model.ZoneID = Owner.ID;
            }
        }


        #endregion

    }
}
