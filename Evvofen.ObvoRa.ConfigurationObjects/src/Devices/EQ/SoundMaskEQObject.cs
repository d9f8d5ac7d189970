/*
 * Models one sound-masking equalizer channel: a list of bands whose shape depends on the hardware
 * type of the device it belongs to, plus masking gain, a gain ramp window and a noise type. The
 * Bands getter normalizes the list on every read. It adds or removes the hi-pass and lo-pass
 * filter bands and fills parametric SoundMaskBand entries up to NumberOfParametricBands, taking
 * center frequencies from one of three static tables chosen by device type. ParseModel rebuilds
 * the bands from a stored model, and ApplyToModel writes state back through that same getter, so
 * saved data is already normalized. BeginEdit, CancelEdit and EndEdit keep a shallow snapshot so
 * an edit session can roll back gain, enable state and ramp values.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ
{
    public class SoundMaskEQObject : EQObject, ISoundMaskEQObject
    {
        /// <summary>
        /// Yields null when the base owner does not implement ISoundMaskEQOwner.
        /// </summary>
        public new ISoundMaskEQOwner Owner => base.Owner as ISoundMaskEQOwner; 

        /// <summary>
        /// Reserved filter band IDs, kept outside the 1-based parametric IDs so that lookups by ID
        /// never match a SoundMaskBand; GetT112CenterFrequency maps them to 20 and 10000.
        /// </summary>
        public const int HiPassID = 99;
        public const int LoPassID = 98;

        /// <summary>
        /// Built from the bandsPerChannel of the call, and rebuilt when a call passes a different
        /// count; otherwise reused for every channel.
        /// </summary>
        private static int[] obvoraCenterFrequencies;
        
        #region ctor
        /// <summary>
        /// Setting IsEnabled to false sets Bypass, so a new channel starts bypassed with an empty
        /// band list; bands are created later by the Bands getter once the device type can be read.
        /// </summary>
        public SoundMaskEQObject(ISoundMaskEQOwner owner, int numberOfParametricBands) : base(owner)
        {
            this.NumberOfParametricBands = numberOfParametricBands;
            this.IsEnabled = false;
            this.bands = new List<IEQBand>();
        }

        /// <summary>
        /// Index stays null unless set here or by ParseModel; DisplayString appends it for channels
        /// without an owner.
        /// </summary>
        public SoundMaskEQObject(ISoundMaskEQOwner owner, int index, int numberOfParametricBands)
            : this(owner, numberOfParametricBands)
        {
            this.Index = index;
        }
        #endregion

        #region Properties
        public override bool CanBypass => true;

        private List<IEQBand> bands;
        public override IList<IEQBand> Bands
        {
            get
            {
                // A missing EQDevice counts as standard, because isDnaAmp falls back to false and
                // every type comparison is false.
                var isDnaAmp = this.EQDevice?.IsDnaAmp ?? false;
                var isDnaLo = this.EQDevice?.Type == Types.DeviceTypes.DSP44Lo ||
                              this.EQDevice?.Type == Types.DeviceTypes.Spkr44Lo;
                var isDnaHi = this.EQDevice?.Type == Types.DeviceTypes.DSP44Hi ||
                              this.EQDevice?.Type == Types.DeviceTypes.Spkr44Hi;
                var isDnaSr8Amp = this.EQDevice?.Type == Types.DeviceTypes.DSP44SR8 || this.EQDevice?.Type == Types.DeviceTypes.Spkr44SR8;
                var hiPassBand = this.bands.FirstOrDefault(b => b.ID == HiPassID);
                var isStandard = !isDnaAmp;
                // Standard devices always get a hi-pass band at position 0, defaulting to 100; DNA
                // amps have any hi-pass band stripped on each read.
                if (hiPassBand == null && isStandard)
                {
                    hiPassBand = new EQBand(this, HiPassID, EQType.HPass36)
                    {
                        Type = EQType.HPass36,
                        Class = EQClass.AllPass,
                        Slope = 12,
                        CenterFrequency = 100
                    };
                    this.bands.Insert(0, hiPassBand);
                }
                else if (hiPassBand != null && !isStandard)
                {
                    this.bands.Remove(hiPassBand);
                }
                
                if (isDnaAmp)
                {

                    // New IDs are count + 1. With bands 1..4 present and NumberOfParametricBands
                    // 6, bands 5 and 6 are added at 400 and 500; IDs stay 1..N only while the
                    // existing bands are numbered contiguously.
                    while (this.bands.OfType<SoundMaskBand>().Count() < this.NumberOfParametricBands)
                    {
                        var id = this.bands.OfType<SoundMaskBand>().Count() + 1;
                        this.bands.Add(new SoundMaskBand(this, id, GetDNACenterFrequency(id), 0.3333333333333333));
                    }
                }
                else if (isDnaSr8Amp)
                {
                    // SR8 devices are not DNA amps here, so they keep the standard filters
                    // (hi-pass 100, lo-pass 8000) but take parametric frequencies from the table
                    // sized by the owner's bands-per-channel.
                    while (this.bands.OfType<SoundMaskBand>().Count() < this.NumberOfParametricBands)
                    {
                        var id = this.bands.OfType<SoundMaskBand>().Count() + 1;
                        this.bands.Add(new SoundMaskBand(this, id, GetObvoRaCenterFrequency(id, this.Owner.SoundMaskingBandsPerChannel), 0.3333333333333333));
                    }
                }
                else if (isDnaLo || isDnaHi)
                {
                    // On Lo and Hi devices the hi-pass center is reset to 20 on every read,
                    // overriding the 100 default and any edited value; hiPassBand is non-null here
                    // because these devices take the standard branch above.
                    hiPassBand.CenterFrequency = GetT112CenterFrequency(hiPassBand.ID);
                    while (this.bands.OfType<SoundMaskBand>().Count() < this.NumberOfParametricBands)
                    {
                        var id = this.bands.OfType<SoundMaskBand>().Count() + 1;
                        this.bands.Add(new SoundMaskBand(this, id, GetT112CenterFrequency(id), 0.3333333333333333));
                    }
                    var lowPass = this.bands.FirstOrDefault(b => b.ID == LoPassID);
                    // The lo-pass is created here at 10000 before the generic step below, so that
                    // step finds it and its 8000 default is never applied to these devices.
                    if (lowPass == null)
                    {
                        lowPass = new EQBand(this, LoPassID, EQType.LPass24)
                        {
                            Type = EQType.LPass24,
                            Class = EQClass.AllPass,
                            Slope = 12,
                            CenterFrequency = GetT112CenterFrequency(LoPassID)
                        };
                        this.bands.Add(lowPass);
                    }
                }

                // Handled after the parametric bands so that a newly added lo-pass lands at the
                // end of the list.
                var loPassBand = this.bands.FirstOrDefault(b => b.ID == LoPassID);

                if (loPassBand == null && isStandard)
                {
                    loPassBand = new EQBand(this, LoPassID, EQType.LPass24)
                    {
                        Type = EQType.LPass24,
                        Class = EQClass.AllPass,
                        Slope = 12,
                        CenterFrequency = 8000
                    };
                    this.bands.Add(loPassBand);
                }
                else if (loPassBand != null && !isStandard)
                {
                    this.bands.Remove(loPassBand);
                }

                // Returns the live internal list, so callers that change it change this object's
                // bands.
                return this.bands;
            }
            set
            {
                // Compares by reference; a non-null value is copied so later changes to the
                // caller's list do not reach this object, while null is stored as null.
                if (this.bands != value)
                {
                    this.bands = value != null ? new List<IEQBand>(value) : null;
                    this.RaisePropertyChanged(() => this.Bands);
                }
            }
        }

        private double? currentGainRamp;
        public override double Gain
        {
            get
            {
                // Clamps masking gain to at most 0 and writes the clamp back to base, so a stored
                // +3 reads as 0 and stays 0.
                if (base.Gain > 0) base.Gain = 0;
                return base.Gain;
            }
            set
            {
                base.Gain = value;
            }
        }

        public double? CurrentGainRamp
        {
            get
            {
                if (this.IsEnabled)
                {
                    // The ramp value has a floor of Gain - 30: with Gain -10, a stored -50 (or a
                    // missing value) becomes -40, while -20 is kept.
                    if ((this.currentGainRamp ?? double.MinValue) < this.Gain - 30) this.currentGainRamp = this.Gain - 30;
                    return this.currentGainRamp ?? this.Gain - 30;
                }
                // A disabled channel reports no ramp value.
                return default(double?);
            }
            set 
            {
                this.currentGainRamp = value;
                this.RaisePropertyChanged(()=>this.CurrentGainRamp);
            }
        }

        private DateTime? gainRampStart;
        public DateTime? GainRampStart
        {
            get
            {
                if (!this.gainRampStart.HasValue)
                {
                    // Lazily fixed to the parent system's current time on first read; stays null
                    // while the device has no parent system.
                    if (this.EQDevice?.ParentSystem != null) this.gainRampStart = this.EQDevice.ParentSystem.CurrentSystemTime;
                }
                return this.gainRampStart;
            }
            set
            {
                this.gainRampStart = value;
                // Keeps end no earlier than start: a missing end takes the start, and a start
                // later than the end pulls the end forward. Reading GainRampEnd here can itself
                // fill it from system time first.
                if (!this.GainRampEnd.HasValue && this.GainRampStart.HasValue)
                {
                    this.GainRampEnd = this.GainRampStart;
                }
                if (this.GainRampEnd.HasValue && this.GainRampStart.HasValue && this.GainRampEnd.Value < this.GainRampStart.Value) this.GainRampEnd = this.GainRampStart;
                this.RaisePropertyChanged(() => this.GainRampStart);
            }
        }

        private DateTime? gainRampEnd;
        public DateTime? GainRampEnd
        {
            get 
            {
                if (!this.gainRampEnd.HasValue && this.EQDevice?.ParentSystem != null) this.gainRampEnd = this.EQDevice.ParentSystem.CurrentSystemTime;
                return this.gainRampEnd;
            }
            set 
            {
                this.gainRampEnd = value;
                this.RaisePropertyChanged(()=>this.GainRampEnd);
            }
        }

        public bool IsEnabled
        {
            get 
            { 
                return !this.Bypass;
            }
            set
            {
                this.Bypass = !value;
                // CurrentGainRamp depends on the enable state, so its listeners are told as well.
                this.RaisePropertyChanged(()=>this.CurrentGainRamp);
            }
        }

        public IEnumerable<NoiseTypes> PotentialNoiseTypes
        {
            get
            {
                // Lo devices offer pink and white noise; every other device offers only white.
                // This uses the owner's owner type, not EQDevice.
                if (this.Owner?.Owner?.Type == DeviceTypes.DSP44Lo ||
                    this.Owner?.Owner?.Type == DeviceTypes.Spkr44Lo)
                {
                    yield return NoiseTypes.PinkNoise;
                }
                yield return NoiseTypes.WhiteNoise;
            }
        }

        private NoiseTypes? noiseType;
        public NoiseTypes? NoiseType
        {
            get
            {
                if (this.Owner?.Owner?.Type == Types.DeviceTypes.DSP44Lo ||
                                  this.Owner?.Owner?.Type == Types.DeviceTypes.Spkr44Lo)
                {
                    // The stored choice is honored only on Lo devices and defaults, persisted, to
                    // white on first read; elsewhere white is returned even after a different
                    // value is set.
                    return noiseType ?? (noiseType = NoiseTypes.WhiteNoise);
                }
                return NoiseTypes.WhiteNoise;
            }
            set
            {
                if (this.noiseType != value)
                {
                    this.noiseType = value;
                    this.RaisePropertyChanged(() => this.NoiseType);
                }
            }
        }

        public int NumberOfParametricBands { get; }

        private string description;
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
                this.RaisePropertyChanged(() => this.Description);
                // DisplayString prefers Description, so both change notifications are raised.
                this.RaisePropertyChanged(() => this.DisplayString);
            }
        }

        
        public int? Index { get; private set; }

        public override string DisplayString
        {
            get
            {
                // Precedence: non-blank Description, then the owner's name, then the device name
                // with Index, then Index alone.
                if (!string.IsNullOrWhiteSpace(this.Description)) return this.Description;
                if (this.Owner != null) return "Sound Mask for " + this.Owner.DisplayString;
                if (this.EQDevice != null) return this.EQDevice.DisplayString + " Sound Mask Channel " + this.Index;
                return "Sound Mask Channel " + this.Index;
            }
        }

        /// <summary>
        /// Parametric IDs 1..18 map to rising frequencies from 160 to 8000, and the two filter IDs
        /// map to 20 and 10000; any other ID returns 0.
        /// </summary>
        public static int GetT112CenterFrequency(int bandID)
        {
            switch (bandID)
            {
                case 1:
                    return 160;
                case 2:
                    return 200;
                case 3:
                    return 250;
                case 4:
                    return 315;
                case 5:
                    return 400;
                case 6:
                    return 500;
                case 7:
                    return 630;
                case 8:
                    return 800;
                case 9:
                    return 1000;
                case 10:
                    return 1250;
                case 11:
                    return 1600;
                case 12:
                    return 2000;
                case 13:
                    return 2500;
                case 14:
                    return 3150;
                case 15:
                    return 4000;
                case 16:
                    return 5000;
                case 17:
                    return 6300;
                case 18:
                    return 8000;
                case HiPassID:
                    return 20;
                case LoPassID:
                    return 10000;
            }
            return 0;
        }

        /// <summary>
        /// Same values as the T112 table for 1..18, but the filter IDs return 0; it is called only
        /// for DNA amps, which carry no filter bands.
        /// </summary>
        public static int GetDNACenterFrequency(int bandID)
        {
            switch (bandID)
            {
                case 1:
                    return 160;
                case 2:
                    return 200;
                case 3:
                    return 250;
                case 4:
                    return 315;
                case 5:
                    return 400;
                case 6:
                    return 500;
                case 7:
                    return 630;
                case 8:
                    return 800;
                case 9:
                    return 1000;
                case 10:
                    return 1250;
                case 11:
                    return 1600;
                case 12:
                    return 2000;
                case 13:
                    return 2500;
                case 14:
                    return 3150;
                case 15:
                    return 4000;
                case 16:
                    return 5000;
                case 17:
                    return 6300;
                case 18:
                    return 8000;
            }
            return 0;
        }

        /// <summary>
        /// Example with 20 bands per channel: index 17 is 1000, indices 18 and 19 are multiplied by
        /// the cube root of 2 (1259.9, 1587.4), and indices 16 down to 0 are divided (793.7,
        /// 629.96, ...). With 17 or fewer bands index 17 is never seeded, so every entry stays 0.
        /// </summary>
        static int GetObvoRaCenterFrequency(int bandID, int bandsPerChannel)
        {
            if (obvoraCenterFrequencies == null || obvoraCenterFrequencies.Length != bandsPerChannel)
            {
                var frequencies = new double[bandsPerChannel];
                if (17 < bandsPerChannel) frequencies[17] = 1000;
                var ratio = Math.Pow(2, 1D / 3);
                for (int i = 18; i < frequencies.Length; i++)
                {
                    frequencies[i] = frequencies[i - 1] * ratio;
                }

                for (int i = 16; i >= 0; i--)
                {
                    // The bounds check stops index i + 1 from running past a short array, and the
                    // near-zero check leaves entries at 0 when there is no seed to divide.
                    if (i + 1 < bandsPerChannel &&
                        Math.Abs(frequencies[i + 1]) > 0.001) frequencies[i] = frequencies[i + 1] / ratio;
                }

                // Casting to int truncates, so 1259.9 becomes 1259.
                obvoraCenterFrequencies = frequencies.Select(d=>(int)d).ToArray();
            }
            // The cache is static and shared by every instance, rebuilt only when the count
            // changes. bandID must be 1..bandsPerChannel, or the array index throws.
            return obvoraCenterFrequencies[bandID - 1];
        }
        #endregion


        #region Methods
        public override bool HasGain => true;

        public override void BeginEdit()
        {
            // The snapshot is taken only if none is pending, so a repeated BeginEdit keeps the
            // earliest state. MemberwiseClone is shallow, so the snapshot shares the same bands
            // list.
            if (this.beforeEdit == null) this.beforeEdit = this.MemberwiseClone() as SoundMaskEQObject;
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (this.beforeEdit != null)
            {
                // The end is restored after the start so that it overwrites any adjustment the
                // GainRampStart setter made.
                this.Gain = this.beforeEdit.Gain;
                this.IsEnabled = this.beforeEdit.IsEnabled;
                this.CurrentGainRamp = this.beforeEdit.CurrentGainRamp;
                this.GainRampStart = this.beforeEdit.GainRampStart;
                this.GainRampEnd = this.beforeEdit.GainRampEnd;
                this.beforeEdit = null;
            }
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            // Committing just drops the snapshot, so a later CancelEdit restores nothing from this
            // class.
            this.beforeEdit = null;
            base.EndEdit();
        }

        ISoundMaskEQObject beforeEdit;

        public void ParseModel(Model.SoundMaskEQ model)
        {
            base.ParseModel(model);
            this.Description = model.Description;
            this.GainRampEnd = model.GainRampEnd;
            this.Index = model.Index;
            this.NoiseType = model.NoiseType;
            var isDnaAmp = this.EQDevice?.IsDnaAmp ?? false;
            var isDnaLo = this.EQDevice?.Type == Types.DeviceTypes.DSP44Lo ||
                          this.EQDevice?.Type == Types.DeviceTypes.Spkr44Lo;
            var isDnaSR8 = this.EQDevice?.Type == Types.DeviceTypes.DSP44SR8 ||
                          this.EQDevice?.Type == Types.DeviceTypes.Spkr44SR8;
            var isDnaHi = this.EQDevice?.Type == Types.DeviceTypes.DSP44Hi ||
                          this.EQDevice?.Type == Types.DeviceTypes.Spkr44Hi;
            // Any of the four device families counts as DNA when choosing how to build parametric
            // bands below.
            var isDna = isDnaAmp || isDnaSR8 || isDnaLo || isDnaHi;
            // When the model has no bands, the current bands are left as they are.
            if (model.Bands != null)
            {
                var list = new List<IEQBand>();
                var bands = model.Bands.ToList();
                // The filters are pulled out so the rebuilt list runs hi-pass, then the parametric
                // bands in model order, then lo-pass; only the first band with each filter ID is
                // treated as a filter.
                var hiPass = bands.FirstOrDefault(b => b.ID == HiPassID);
                var loPass = bands.FirstOrDefault(b => b.ID == LoPassID);
                if (hiPass != null)
                {
                    bands.Remove(hiPass);
                    var item = new EQBand(this);
                    item.ParseModel(hiPass);
                    list.Add(item);
                }

                if (loPass != null)
                {
                    bands.Remove(loPass);
                }


                foreach (var band in bands)
                {
                    // On DNA devices each band is constructed with the model's ID, frequency and
                    // bandwidth (null becomes 0) before ParseModel overlays the rest.
                    if (isDna)
                    {
                        var item = new SoundMaskBand(this, band.ID, band.CenterFrequency??0, band.Bandwidth??0);
                        item.ParseModel(band);
                        list.Add(item);
                    }
                    else
                    {
                        var item = new SoundMaskBand(this);
                        item.ParseModel(band);
                        list.Add(item);
                    }
                }

                if (loPass != null)
                {
                    var item = new EQBand(this);
                    item.ParseModel(loPass);
                    list.Add(item);
                }
                // Assigning through the setter copies the list and raises the change; the getter
                // then adds or removes filters and parametric bands for the device type on the
                // next read.
                this.Bands = list;
            }
        }

        public void ApplyToModel(Model.SoundMaskEQ model)
        {
            base.ApplyToModel(model);
            model.Description = this.Description;
            model.GainRampEnd = this.GainRampEnd;
            model.Index = this.Index;
            model.NoiseType = this.NoiseType;

            // Reading through the getter means the saved list already has the filters and
            // parametric bands normalized for the device type.
            if (this.Bands != null)
            {
                var list = new List<Model.EQBand>();
                foreach (var band in this.Bands)
                {
                    var item = new Model.EQBand();
                    band.ApplyToModel(item);
                    list.Add(item);
                }
                model.Bands = list;
            }
        }
        #endregion
    }
}
