/*
 * Holds one equalizer band's filter type and parameters for binding, and copies them to and from
 * the model's EQBand. The allowed types come from the owner chain, and the owner's device type
 * decides which gain limits, classes and slopes apply and which fields can be edited. Parameter
 * getters fill in per-type defaults and store them in the backing fields on first read, so reading
 * a value can change what later reads, Merge, ApplyToModel or Clone see. Selecting a band clears
 * the selection on the owner's other bands, and BeginEdit, CancelEdit and EndEdit roll values back
 * through a memberwise snapshot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Converters;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using GalaSoft.MvvmLight.Command;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ
{
    public class EQBand : EvvofenViewModelBase, IEQBand, ICloneable<IEQBand>
    {
        /// <summary>
        /// One shared converter for all bands, used only by DisplayString to turn an EQType into
        /// its friendly name.
        /// </summary>
        private static readonly EnumToFriendlyNameConverter NameConverter =
            new EnumToFriendlyNameConverter();
        /// <summary>
        /// Raw stored type. Type filters it against Types, while CenterFrequency, Class and Slope
        /// test this field directly.
        /// </summary>
        private EQType type = EQType.None;
        /// <summary>
        /// Null here means not set yet; the matching getter fills a type-specific default on first
        /// read.
        /// </summary>
        private double? bandwidth;
        private int? centerFrequency;
        private EQClass? eqclass;
        protected double? gain = null;
        private bool isSelected = false;
        private int? slope = null;
        private bool isEnabled = false;

        /// <summary>
        /// A band owns no child view-models, so the sequence is always empty.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        #region LifeCycle

        /// <summary>
        /// Constructors chain three to two to one argument. The type is written straight to the
        /// field, so no change notifications fire for it.
        /// </summary>
        public EQBand(IEQObject owner, int id, EQType bandType) : this(owner, id)
        {
            type = bandType;
        }

        public EQBand(IEQObject owner, int id) : this(owner)
        {
            ID = id;
        }

        public EQBand(IEQObject owner)
        {
            Owner = owner;
            // Goes through the setter: the field starts false, so this raises IsEnabled once.
            IsEnabled = true;
        }

        #endregion

        #region Properties
        public IEQObject Owner { get; }

        public int ID { get; set; }

        public override string DisplayString
        {
            get
            {
                // Null Types counts as empty. Example: the only non-None type is Peq and ID is 3,
                // giving the friendly name plus " 3". ID 99 gives the name alone, and zero or
                // several types give "Band 3".
                var types = (Types ?? Enumerable.Empty<EQType>()).ToList().Where(t => t != EQType.None).ToList();

                if (types.Count == 1)
                {
                    EQType type = types[0];
                    var name = NameConverter.Convert(type, typeof (string), null, CultureInfo.CurrentCulture) as string;
                    return ID > 90
                        ? name
                        : name + " " + ID.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return "Band " + ID;
                }
            }
        }

        public virtual EQType Type
        {
            get
            {
                try
                {
                    // When Types is null, Contains yields null, and null == false is false, so the
                    // stored type is returned. Only a non-null list that lacks the type reports
                    // None.
                    return Types?.Contains(type)==false ? EQType.None : type;
                }
                catch(Exception ex)
                {
                    // Any failure while reading Types is rethrown as a plain Exception that
                    // carries only the message text.
                    throw new Exception("Error getting type: " + ex.Message);
                }
            }

            set
            {
                if (type != value)
                {
                    type = value;
                    // Every parameter, Has and CanEdit getter depends on the type, so all of them
                    // are re-raised. The backing values are kept unchanged.
                    RaisePropertyChanged(() => Type);
                    RaisePropertyChanged(() => Class);
                    RaisePropertyChanged(() => Gain);
                    RaisePropertyChanged(() => Slope);
                    RaisePropertyChanged(() => Bandwidth);
                    RaisePropertyChanged(() => CenterFrequency);
                    RaisePropertyChanged(() => HasClass);
                    RaisePropertyChanged(() => HasGain);
                    RaisePropertyChanged(() => HasSlope);
                    RaisePropertyChanged(() => HasBandwidth);
                    RaisePropertyChanged(() => HasCenterFrequency);
                    RaisePropertyChanged(() => CanEditCenterFrequency);
                    RaisePropertyChanged(() => CanEditClass);
                    RaisePropertyChanged(() => CanEditSlope);
                }
            }
        }

        public virtual IEnumerable<EQType> Types
        {
            get
            {
                // Sound-mask owners ask their own owner for sound-mask types. Other owners go two
                // levels up, and any null link gives null.
                var monitorEq = Owner as ISoundMaskEQObject;
                return monitorEq != null ? monitorEq.Owner?.GetPotentialSoundMaskEqTypes(ID) : Owner?.Owner?.GetPotentialEqTypes(ID);
            }
        }

        #region Fc
        public bool HasCenterFrequency
        {
            get
            {
                // Uses the filtered Type, so a stored type that is not allowed reports no center
                // frequency.
                return Type == EQType.Hpf || Type == EQType.Lpf || Type == EQType.VEm || Type == EQType.Peq ||
                       Type == EQType.Xover;
            }
        }

        public virtual int? CenterFrequency
        {
            get
            {
                // Switches on the field, not Type. The default is stored without notification.
                // Example: an Hpf band read once keeps 20, and if it then becomes Lpf it still
                // returns 20, not 20000.
                switch (type)
                {
                    default:
                        return null;

                    case EQType.Xover:
                    case EQType.VEm:
                    case EQType.Peq:
                        return centerFrequency ?? (centerFrequency = 1000);

                    case EQType.Hpf:
                        return centerFrequency ?? (centerFrequency = 20);

                    case EQType.Lpf:
                        return centerFrequency ?? (centerFrequency = 20000);
                }
            }

            set
            {
                // No range check is made; any value, including null, is stored.
                if (centerFrequency != value)
                {
                    centerFrequency = value;
                    RaisePropertyChanged(() => CenterFrequency);
                }
            }
        }
        #endregion

        #region Gain
        public bool HasGain
        {
            get
            {
                return Type == EQType.VEm || Type == EQType.Peq;
            }
        }

        public virtual double? Gain
        {
            get
            {
                if (Type == EQType.Peq || Type == EQType.VEm)
                {
                    // The first read for Peq or VEm stores 0, so later reads and copies see 0
                    // rather than null.
                    return gain ?? (gain = 0);
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // The raw value is compared before clamping. On a clamped device, setting 15 when
                // 12 is stored still stores, clamps back to 12 and notifies.
                if (gain != value)
                {
                    this.gain = value;
                    // Gain is clamped after it is stored. On Titan and EvvofenPad the range is
                    // -12 to 12, so 15 becomes 12. Other devices have no limit.
                    if (MaxGain != null)
                    {
                        if (gain > MaxGain) gain = (double?)MaxGain;
                    }

                    if (MinGain != null)
                    {
                        if (gain < MinGain) gain = (double?)MinGain;
                    }

                    RaisePropertyChanged(() => Gain);
                }
            }
        }

        /// <summary>
        /// Limits exist only for Titan and EvvofenPad. A null owner or device gives null, which
        /// turns clamping off.
        /// </summary>
        private int? MinGain
        {
            get
            {
                if (Owner?.EQDevice?.Type == DeviceTypes.Titan || Owner?.EQDevice?.Type == DeviceTypes.EvvofenPad)
                {
                    return -12;
                }
                return null;
            }
        }

        private int? MaxGain
        {
            get
            {
                if (Owner?.EQDevice?.Type == DeviceTypes.Titan || Owner?.EQDevice?.Type == DeviceTypes.EvvofenPad)
                {
                    return 12;
                }
                return null;
            }
        }
        #endregion

        #region Bandwidth
        public bool HasBandwidth
        {
            get
            {
                return Type == EQType.Peq || Type == EQType.VEm;
            }
        }

        public virtual double? Bandwidth
        {
            get
            {
                if (Type == EQType.Peq || Type == EQType.VEm)
                {
                    // Null becomes 1 and zero becomes 0.00125, both written back. A bandwidth that
                    // is read can therefore never come out as zero.
                    if (bandwidth == null) bandwidth = 1;
                    if (bandwidth == 0) bandwidth = 0.00125;
                    return bandwidth;
                }
                else return null;
            }

            set
            {
                if (bandwidth != value)
                {
                    bandwidth = value;
                    RaisePropertyChanged(() => Bandwidth);
                }
            }
        }
        #endregion

        #region IsEnabled
        /// <summary>
        /// Only raises a change notification; nothing else in the band reads this flag.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }
            }
        }
        #endregion

        #region ClassDefinitions
        public bool HasClass
        {
            get
            {
                return Type == EQType.Lpf || Type == EQType.Hpf || Type == EQType.Xover;
            }
        }

        public virtual EQClass? Class
        {
            get
            {
                // Tests the field, not Type. Titan and EvvofenPad return before the stored class
                // is read or defaulted.
                if (type == EQType.Lpf || type == EQType.Hpf || type == EQType.Xover)
                {
                    // Titan and EvvofenPad bands always report BW and never touch the stored
                    // class. The setter still stores whatever it is given.
                    if (Owner?.EQDevice?.Type == DeviceTypes.Titan || Owner?.EQDevice?.Type == DeviceTypes.EvvofenPad)
                        return EQClass.BW;

                    else
                    {
                         // Fills Linkwitz once when unset, without a notification.
                         eqclass = eqclass ?? (eqclass = EQClass.Linkwitz);
                    }

                    // For these device families, Lpf and Hpf are forced to Linkwitz on every read
                    // and written back. Xover keeps its stored class.
                    if (
                        Owner?.EQDevice?.IsDnaAmp == true ||
                        Owner?.EQDevice?.IsOutboxDerivative == true || 
                        Owner?.EQDevice?.Type == DeviceTypes.Blm ||
                        Owner?.EQDevice?.Type == DeviceTypes.Blm2 ||
                        Owner?.EQDevice?.Type == DeviceTypes.Dna ||
                        Owner?.EQDevice?.Type == DeviceTypes.Dna2 ||
                        Owner?.EQDevice?.Type == DeviceTypes.Outbox ||
                        Owner?.EQDevice?.Type == DeviceTypes.Outbox2
                        )
                    {
                        // This checks Type while the outer test used the field, so a stored Lpf
                        // that is not in Types is returned without being forced.
                        if (Type == EQType.Lpf || Type == EQType.Hpf)
                        {
                            eqclass = EQClass.Linkwitz;
                        }
                    }

                    return eqclass;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                if (eqclass != value)
                {
                    eqclass = value;
                    RaisePropertyChanged(() => Class);
                }
            }
        }

        public IEnumerable<EQClass?> Classes
        {
            get
            {
                // Dereferences Owner.EQDevice without null checks, so enumerating it needs both to
                // be set. These families offer only BW.
                if (Owner.EQDevice.IsDnaAmp || Owner.EQDevice.IsOutboxDerivative || Owner.EQDevice.Type == DeviceTypes.Blm
                    || Owner.EQDevice.Type == DeviceTypes.Dna || Owner.EQDevice.Type == DeviceTypes.Outbox
                    || Owner.EQDevice.Type == DeviceTypes.Dna2 || Owner.EQDevice.Type == DeviceTypes.Outbox2
                    )
                {
                    yield return EQClass.BW;
                    yield break;
                }
                // Titan-related devices get BW first, then the three shared classes. All other
                // devices get only the three.
                if (Owner.EQDevice.IsTitanPowerAmpUnit || Owner.EQDevice.Type == DeviceTypes.Titan || Owner.EQDevice.Type == DeviceTypes.EvvofenPad)
                {
                    yield return EQClass.BW;
                }
                yield return EQClass.Butterworth;
                yield return EQClass.Linkwitz;
                yield return EQClass.Bessel;
            }
        }
        #endregion

        #region SlopeDefinitions
        public bool HasSlope
        {
            get
            {
                return Type == EQType.Lpf || Type == EQType.Hpf || Type == EQType.Xover;
            }
        }

        public virtual int? Slope
        {
            get
            {
                if (type == EQType.Lpf || type == EQType.Hpf || type == EQType.Xover)
                {
                    // Titan and EvvofenPad always report 12 and leave the stored slope untouched.
                    if (Owner?.EQDevice?.Type == DeviceTypes.Titan || Owner?.EQDevice?.Type == DeviceTypes.EvvofenPad)
                        return 12;
                    // An unset slope goes through the setter, so this raises Slope and then stores
                    // 6 again.
                    slope = slope ?? (Slope = 6);
                    if (Type == EQType.Lpf || Type == EQType.Hpf)
                    {
                        // For Lpf and Hpf on a device with a slope list, an unlisted slope is
                        // reset to 6. Example: a Dna Lpf at 24 is not in {6, 12}, so it becomes 6.
                        // When the list is empty, any slope is kept.
                        if (Slopes.Any() && !Slopes.Contains(slope ?? -1)) Slope = 6;
                    }
                    return slope;
                }
                else
                {
                    return null;
                }
            }

            set
            {
                if (slope != value)
                {
                    slope = value;
                    RaisePropertyChanged(() => Slope);
                }
            }
        }

        public IEnumerable<int> Slopes
        {
            get
            {
                // The two checks are independent, so their values concatenate. A device that
                // matches neither yields an empty sequence.
                if (Owner.EQDevice.IsDnaAmp || Owner.EQDevice.IsOutboxDerivative || Owner.EQDevice.Type == DeviceTypes.Dna
                    || Owner.EQDevice.Type == DeviceTypes.Outbox || Owner.EQDevice.Type == DeviceTypes.Blm
                    || Owner.EQDevice.Type == DeviceTypes.Dna2 || Owner.EQDevice.Type == DeviceTypes.Outbox2
                    )
                {
                    yield return 6;
                    yield return 12;
                }
                if (Owner.EQDevice.IsTitanPowerAmpUnit || Owner.EQDevice.Type == DeviceTypes.Titan || Owner.EQDevice.Type == DeviceTypes.EvvofenPad)
                {
                    yield return 12;
                }
            }
        }
        #endregion

        #region Selection
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value != isSelected)
                {
                    // Clears other selected bands before storing, so at most one band per owner is
                    // selected. Deselecting leaves the others alone.
                    if (value && Owner != null)
                    {
                        foreach (var b in Owner.Bands.Where(b => b.IsSelected)) b.IsSelected = false;
                    }
                    isSelected = value;
                    RaisePropertyChanged(() => IsSelected);
                }
            }
        }
        #endregion

        #region Misc Properties

        public bool CanEditClass
        {
            get
            {
                // False on Titan and EvvofenPad because Class is pinned to BW there.
                return
                    HasClass
                    && Owner?.EQDevice?.Type != DeviceTypes.Titan
                    && Owner?.EQDevice?.Type != DeviceTypes.EvvofenPad
                    ;
            }
        }

        public bool CanEditSlope
        {
            get
            {
                return
                    HasSlope
                    && Owner?.EQDevice?.Type != DeviceTypes.Titan
                    && Owner?.EQDevice?.Type != DeviceTypes.EvvofenPad
                    ;
            }
        }

        public bool CanEditCenterFrequency
        {
            get
            {
                // On Titan or EvvofenPad, only bands with ID 98 or 99 are locked. Example: a Titan
                // Hpf with ID 99 has a center frequency, fails the device test and fails the ID
                // test, so it gives false.
                return
                    HasCenterFrequency
                    && (
                        (Owner?.EQDevice?.Type != DeviceTypes.Titan &&
                        Owner?.EQDevice?.Type != DeviceTypes.EvvofenPad)
                    || (ID != 99
                    && ID != 98));
            }
        }

        #endregion
        #endregion

        #region Methods

        /// <summary>
        /// Reads the source through its getters, so its filtering and defaults apply. It writes
        /// this band's fields directly, skipping clamping and change checks. ID, IsEnabled,
        /// IsSelected and the CanEdit flags are neither copied nor raised.
        /// </summary>
        public void Merge(IEQBand source)
        {
            type = source.Type;
            bandwidth = source.Bandwidth;
            centerFrequency = source.CenterFrequency;
            eqclass = source.Class;
            gain = source.Gain;
            slope = source.Slope;
            RaisePropertyChanged(() => Type);
            RaisePropertyChanged(() => Bandwidth);
            RaisePropertyChanged(() => CenterFrequency);
            RaisePropertyChanged(() => Class);
            RaisePropertyChanged(() => Gain);
            RaisePropertyChanged(() => Slope);
            RaisePropertyChanged(() => HasBandwidth);
            RaisePropertyChanged(() => HasCenterFrequency);
            RaisePropertyChanged(() => HasGain);
            RaisePropertyChanged(() => HasSlope);
            RaisePropertyChanged(() => HasClass);
        }

        public void MergeFrom(IEQBand source)
        {
            // Only delegates to Merge.
            Merge(source);
        }

        public virtual void Reset()
        {
            // Types must be non-null here, because Contains throws on a null source. The type is
            // cleared only when None is allowed.
            if (Types.Contains(EQType.None)) Type = EQType.None;
            // Nulling through the setters raises notifications, and the next read of each value
            // re-applies its type default.
            Gain = null;
            Bandwidth = null;
            CenterFrequency = null;
            Class = null;
            Slope = null;
        }
        #endregion

        #region Model Methods
        /// <summary>
        /// Reads through the getters, so the model gets the filtered Type and filled-in defaults.
        /// Those defaults are also stored in this band as a side effect.
        /// </summary>
        public void ApplyToModel(Evvofen.ObvoRa.Model.EQBand band)
        {
            band.ID = this.ID;
            band.Type = this.Type;
            band.Bandwidth = this.Bandwidth;
            band.CenterFrequency = this.CenterFrequency;
            band.Class = this.Class;
            band.Gain = this.Gain;
            band.Slope = this.Slope;
        }

        public void ParseModel(Evvofen.ObvoRa.Model.EQBand band)
        {
            ID = band.ID;
            // Type is set first so its dependent notifications fire before the values arrive. Gain
            // still passes through clamping, while Class is stored even on devices whose getter
            // ignores it.
            Type = band.Type;
            Bandwidth = band.Bandwidth;
            CenterFrequency = band.CenterFrequency;
            Class = band.Class;
            Gain = band.Gain;
            Slope = band.Slope;
        }
        #endregion

        #region Clone
        public IEQBand Clone()
        {
            // Shallow copy: the clone shares Owner and the beforeEdit reference and starts with
            // the same raw fields.
            return MemberwiseClone() as EQBand;
        }
        #endregion

        #region IEditableObject
        private EQBand beforeEdit;

        public override void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, so nested calls all roll back to the
            // earliest state.
            if (beforeEdit == null)
            {
                 // Save the current properties so they can be rolled back.
                beforeEdit = MemberwiseClone() as EQBand;
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (beforeEdit != null)
            {
                // If you have edits In progress, roll them back To their cached prior state.
                Type = beforeEdit.Type;
                // The snapshot's getters run against the shared Owner, so restored values are
                // filtered and defaulted as of now. Gain is clamped again, and ID, IsEnabled and
                // IsSelected are not restored.
                Bandwidth = beforeEdit.Bandwidth;
                CenterFrequency = beforeEdit.CenterFrequency;
                Class = beforeEdit.Class;
                Gain = beforeEdit.Gain;
                Slope = beforeEdit.Slope;

                // Dropped so the next BeginEdit takes a fresh snapshot.
                beforeEdit = null;
            }
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            // Clear the backup copy of the properties
            beforeEdit = null;
            // Clearing without restoring keeps the current values and lets the next BeginEdit take
            // a fresh snapshot.
            base.EndEdit();
        }
        #endregion
    }
}
