/*
 * Represents one channel of an audio source device as an editable view model, and converts it to
 * and from an AudioFeed model through ApplyToModel and ParseModel. Level limits, EQ availability,
 * band types and mic numbering all depend on SourceDevice.Type, so the device must be set before
 * any of these are read. The input level and EQ objects are created the first time they are read
 * and kept in fields, and the level is clamped to the device range on each read. BeginEdit stores
 * a clone as a snapshot, CancelEdit copies parts of it back, and EndEdit drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.EQ.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public class AudioSource : EvvofenViewModelBase, IAudioSource, IModelParser<AudioFeed>, ILevelOwner, ISoundMaskEQOwner, IEQOwner
    {
        /// <summary>
        /// Snapshot taken by BeginEdit; null means no edit is in progress.
        /// </summary>
        private AudioSource _beforeEdit = null;
        private string _description;
        private bool? _enablePhantomPower;
        private IEQObject _eq;
        private AudioFeedType _feedType;
        private ILevel _inputLevel;

        /// <summary>
        /// Chains to the one-argument constructor, so SourceDevice is already set before
        /// DeviceIndex and FeedType are assigned.
        /// </summary>
        public AudioSource(IAudioSourceDevice sourceDevice, int deviceIndex, AudioFeedType feedType) : this(sourceDevice)
        {
            DeviceIndex = deviceIndex;
            FeedType = feedType;
        }

        public AudioSource(IAudioSourceDevice device)
        {
            SourceDevice = device;
        }

        /// <summary>
        /// Yields nothing, so this view model reports no owned child objects.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// Upper input level limit by device type, or null when the device has no input levels; for
        /// example LibrisAudioInput_8 gets the range -20 to 20 with MinInputLevel.
        /// </summary>
        private int? MaxInputLevel
        {
            get
            {
                if (SourceDevice?.HasInputLevels == true)
                    switch (SourceDevice?.Type)
                    {
                        case DeviceTypes.LibrisAudioInput_Premier_8:
                        case DeviceTypes.LibrisAudioInput_2:
                        case DeviceTypes.LibrisAudioInput_6:
                            return 24;
                        case DeviceTypes.LibrisAudioInput_8:
                        case DeviceTypes.LibrisAudioInput_4:
                            return 20;
                        default:
                            return 100;
                    }

                return null;
            }
        }

        private int? DefaultInputLevel
        {
            get
            {
                if (SourceDevice?.HasInputLevels == true)
                {
                    switch (SourceDevice?.Type)
                    {
                        case DeviceTypes.LibrisAudioInput_Premier_8:
                        case DeviceTypes.LibrisAudioInput_6:
                            return -10;
                        case DeviceTypes.LibrisAudioInput_2:
                            return -14;
                        case DeviceTypes.LibrisAudioInput_8:
                        case DeviceTypes.LibrisAudioInput_4:
                            return -20;
                        default:
                            return 0;
                    }
                }

                return (MaxInputLevel + MinInputLevel) / 2;
            }
        }

        private int? MinInputLevel
        {
            get
            {
                if (SourceDevice?.HasInputLevels == true)
                    switch (SourceDevice?.Type)
                    {
                        case DeviceTypes.LibrisAudioInput_Premier_8:
                        case DeviceTypes.LibrisAudioInput_2:
                        case DeviceTypes.LibrisAudioInput_6:
                            return -60;
                        case DeviceTypes.LibrisAudioInput_4:
                        case DeviceTypes.LibrisAudioInput_8:
                            return -20;
                        default:
                            return 0;
                    }

                return null;
            }
        }

        public ILevel InputLevel
        {
            get
            {
                // The casts below are valid because Max and Min are non-null whenever
                // HasInputLevels is true; a stored value of 30 on LibrisAudioInput_2 is clamped to
                // 24 on read.
                if (SourceDevice.HasInputLevels == true)
                {
                    if (_inputLevel?.CurrentValue > MaxInputLevel) _inputLevel.CurrentValue = (int)MaxInputLevel;
                    if (_inputLevel?.CurrentValue < MinInputLevel) _inputLevel.CurrentValue = (int)MinInputLevel;
                    // The level is created on the first read and then kept.
                    return _inputLevel ?? (_inputLevel = CreateLevel("Input Level"));
                }

                return null;
            }
            set
            {
                if (_inputLevel != value)
                {
                    _inputLevel = value;
                    RaisePropertyChanged(() => InputLevel);
                }
            }
        }

        /// <summary>
        /// One-based position among the device's BGM inputs; with FirstBGMInput 9, DeviceIndex 10
        /// gives 2.
        /// </summary>
        public int? BgmIndex => IsExternalBgm ? DeviceIndex - SourceDevice.FirstBGMInput + 1 : (int?)null;
        /// <summary>
        /// Maps negative indices above 1000, so -3 becomes 1003 and sorts after the non-negative
        /// channels below 1000.
        /// </summary>
        public int SortableIndex => DeviceIndex < 0 ? (DeviceIndex * -1 + 1000) : DeviceIndex;

        public int? MicNumber
        {
            get
            {
                // Disabled channels have no mic number, except channel 1 of a logic device.
                if (!IsEnabled && !(DeviceIndex == 1 && SourceDevice.IsLogicDevice)) return null;
                // On a LibrisAudioInput_6 used as a BGM source, channels up to NumChannels carry
                // no mic number.
                if (SourceDevice.Type == DeviceTypes.LibrisAudioInput_6 && SourceDevice.IsBGMSource == true &&
                    DeviceIndex <= SourceDevice.NumChannels) return null;
                // Other BGM sources have no mic numbers on non-negative channels; only
                // LibrisAudioInput_4 and _6 are exempt.
                if (SourceDevice.IsBGMSource == true && DeviceIndex >= 0 && SourceDevice.Type != DeviceTypes.LibrisAudioInput_4
                    && SourceDevice.Type != DeviceTypes.LibrisAudioInput_6) return null;

                // Zero and negative indices return null here, even though GetDeviceMicNumberIndex
                // can map negative indices.
                if (DeviceIndex <= 0) return null;

                return SourceDevice.GetMicNumber(GetDeviceMicNumberIndex());
            }
            set
            {
                if (SourceDevice.Type == DeviceTypes.LibrisAudioInput_6 && SourceDevice.IsBGMSource == true &&
                    DeviceIndex <= SourceDevice.NumChannels) return;
                if (SourceDevice.IsBGMSource == true && DeviceIndex >= 0 && SourceDevice.Type != DeviceTypes.LibrisAudioInput_4
                    && SourceDevice.Type != DeviceTypes.LibrisAudioInput_6) return;
                // Unlike the getter, the setter does not check IsEnabled and lets negative indices
                // through; they reach the device as their absolute value.
                if (DeviceIndex == 0) return;

                SourceDevice.SetMicNumber(GetDeviceMicNumberIndex(), value);
                RaisePropertyChanged(() => MicNumber);
            }
        }

        public IEQObject EQ
        {
            get
            {
                // Only these two device types get an EQ, created on the first read with this
                // channel as its owner.
                if (SourceDevice.Type == DeviceTypes.LibrisAudioInput_Premier_8
                    || SourceDevice.Type == DeviceTypes.LibrisAudioInput_6)
                    return _eq ?? (_eq = new EQObject(this));
                return null;
            }
            set
            {
                if (_eq != value)
                {
                    _eq = value;
                    RaisePropertyChanged(() => EQ);
                }
            }
        }

        public ISoundMaskEQObject SoundMaskingEQ
        {
            get
            {
                return null;
            }

            set
            {
                if (_soundMaskingEQ != value)
                {
                    _soundMaskingEQ = value;
                    RaisePropertyChanged(() => SoundMaskingEQ);
                }
            }
        }

        public string Description
        {
            // Never returns null; the first read stores an empty string.
            get => _description ?? (_description = string.Empty);
            set
            {
                _description = value;
                RaisePropertyChanged(() => Description);
                // Both display strings are derived from Description, so bindings to them must
                // refresh as well.
                RaisePropertyChanged(() => DisplayString);
                RaisePropertyChanged(() => LocalDisplayString);
            }
        }

        public override string DisplayString
        {
            get
            {
                if ((string.IsNullOrWhiteSpace(Description)) && SourceDevice != null)
                    return $"{SourceDevice.DisplayString} Channel {DeviceIndex}";
                return Description;
            }
        }

        public string LocalDisplayString
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Description)) return $"Channel {DeviceIndex}";
                return Description;
            }
        }

        public IAudioSourceDevice SourceDevice { get; }

        public bool IsEnabled
        {
            get
            {
                // Channels with index 0 or below, and channels on any device type other than
                // LibrisAudioInput_6, are always enabled.
                if (DeviceIndex <= 0) return true;

                if (SourceDevice.Type != DeviceTypes.LibrisAudioInput_6) return true;

                // On LibrisAudioInput_6, a channel is disabled when any enabled monitor test
                // sub-entry targets a zone equal to DeviceIndex; with no test owner or no test,
                // the comparison yields true.
                var monTestOwner = SourceDevice as IMonitorTestOwner;
                return monTestOwner?.MonTest?.TestRuns.SelectMany(r =>
                    r.SubEntries.Where(e => e.ZoneId == DeviceIndex && e.IsEnabled))
                    .Any() != true;
            }
        }

        public bool? EnablePhantomPower
        {
            get
            {
                if (SourceDevice.HasPhantomPower != true) return null;
                // On LibrisAudioInput_2 with the level above -4, an enabled setting is reported as
                // false and a status message is sent on each read. The stored value is kept, so
                // lowering the level restores it.
                if (SourceDevice.Type == DeviceTypes.LibrisAudioInput_2)
                    if (InputLevel?.CurrentValue > -4)
                        if (_enablePhantomPower == true)
                        {
                            Messages.SendStatus("Phantom power suppressed due to high level");
                            return false;
                        }

                // The first read with no value stores false.
                return _enablePhantomPower ?? (_enablePhantomPower = false);
            }
            set
            {
                if (_enablePhantomPower == value) return;
                _enablePhantomPower = value;
                RaisePropertyChanged(() => EnablePhantomPower);
            }
        }

        public int DeviceIndex { get; private set; }

        public AudioFeedType FeedType
        {
            // A disabled channel reports No_Feed but keeps its stored type. Clone and ApplyToModel
            // read this getter, so they carry No_Feed for such a channel.
            get => !IsEnabled ? AudioFeedType.No_Feed : _feedType;
            set
            {
                if (_feedType != value)
                {
                    _feedType = value;
                    RaisePropertyChanged(() => FeedType);
                    // IsExternalBgm is derived from FeedType, so it is raised as well.
                    RaisePropertyChanged(() => IsExternalBgm);
                }
            }
        }

        /// <summary>
        /// Requires the External_BGM flag together with at least one of BGM_1, BGM_2 or Other_BGM.
        /// </summary>
        public bool IsExternalBgm =>
            FeedType.HasFlag(AudioFeedType.External_BGM) &&
            (FeedType.HasFlag(AudioFeedType.BGM_1) || FeedType.HasFlag(AudioFeedType.BGM_2) ||
             FeedType.HasFlag(AudioFeedType.Other_BGM));

        public IAudioSource Clone(IAudioSourceDevice owner)
        {
            // Copies values through the getters, so the clone gets the effective values (clamped
            // level, suppressed phantom power, No_Feed when disabled). The clone belongs to the
            // given owner.
            var audioSource = new AudioSource(owner, DeviceIndex, FeedType)
            {
                Description = Description,
                InputLevel = InputLevel?.Clone(),
                EnablePhantomPower = EnablePhantomPower,
                SoundMaskingEQ = SoundMaskingEQ?.Clone() as ISoundMaskEQObject,
                EQ = EQ?.Clone(),
            };
            return audioSource;
        }

        public override void BeginEdit()
        {
            base.BeginEdit();
            // Only the first BeginEdit takes a snapshot, so repeated calls keep the earliest
            // state.
            if (_beforeEdit == null) _beforeEdit = Clone(SourceDevice) as AudioSource;
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            // Restores only Description and FeedType from the snapshot; MergeInto copies no other
            // property.
            if (_beforeEdit != null) MergeInto(_beforeEdit);
            _beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            _beforeEdit = null;
        }

        public void ApplyToModel(AudioFeed model)
        {
            model.Description = Description;
            model.DeviceIndex = DeviceIndex;
            model.FeedType = FeedType;
            model.EnablePhantomPower = EnablePhantomPower;
            // InputLevel and EQ are written only when they exist, so whatever the model already
            // holds for them is left unchanged otherwise.
            if (InputLevel != null)
            {
                var l = new Evvofen.ObvoRa.Model.Level();
                InputLevel.ApplyToModel(l);
                model.InputLevel = l;
            }
            if (EQ != null)
            {
                var l = new Evvofen.ObvoRa.Model.EQ();
                EQ.ApplyToModel(l);
                model.EQ = l;
            }
        }

        public void ParseModel(AudioFeed model)
        {
            Description = model.Description;
            // DeviceIndex is set before FeedType; IsEnabled, which the FeedType getter uses,
            // depends on it.
            DeviceIndex = model.DeviceIndex;
            FeedType = model.FeedType;
            EnablePhantomPower = model.EnablePhantomPower;
            // Reading InputLevel and EQ creates them on demand, so the parsed values go into those
            // objects. When the device type gives null, the cast stays null and ?. skips the
            // parse.
            if (model.InputLevel != null) ((IModelParser<Evvofen.ObvoRa.Model.Level>)InputLevel)?.ParseModel(model.InputLevel);
            if (model.EQ != null) ((IModelParser<Evvofen.ObvoRa.Model.EQ>)EQ)?.ParseModel(model.EQ);
        }

        /// <summary>
        /// Identifier equal to DeviceIndex.
        /// </summary>
        public int ID => DeviceIndex;

        // ISoundMaskEQOwner
        public int SoundMaskingBandsPerChannel
        {
            get
            {
                // Only sound masking devices have bands, 30 per channel; all other types have 0.
                switch (SourceDevice.Type)
                {
                    case DeviceTypes.SoundMasking_1:
                    case DeviceTypes.SoundMasking_2:
                    case DeviceTypes.SoundMasking_Premier:
                        return 30;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Null when the device does not implement IAudioZoneOwner.
        /// </summary>
        IAudioZoneOwner IEQOwner.Owner => SourceDevice as IAudioZoneOwner;
        public int EQBandCount
        {
            get
            {
                // Five bands, for the same two device types that get an EQ object.
                return SourceDevice.Type == DeviceTypes.LibrisAudioInput_Premier_8 ||
                       SourceDevice.Type == DeviceTypes.LibrisAudioInput_6
                    ? 5
                    : 0;
            }
        }

        public EQType? FirstEQBandType => null;

        private ISoundMaskEQObject _soundMaskingEQ;

        public IEnumerable<EQType> GetPotentialSoundMaskEqTypes(int id)
        {
            // Band ids 99 and 98 are fixed filters; any other id may be Parametric or Linear.
            if (id == 99)
            {
                yield return EQType.Lo_Pass;
            }
            else if (id == 98)
            {
                yield return EQType.Hi_Pass;
            }
            else
            {
                yield return EQType.Parametric;
                yield return EQType.Linear;
            }
        }

        public IEnumerable<EQType> GetPotentialEqTypes(int bandId)
        {
            // With 5 bands, band 0 is Lo_Pass, band 4 is Hi_Pass and bands 1 to 3 are Parametric,
            // and Linear is offered for every band. Other device types yield nothing.
            if (SourceDevice.Type == DeviceTypes.LibrisAudioInput_Premier_8 ||
                SourceDevice.Type == DeviceTypes.LibrisAudioInput_6)
            {
                var bMin = 0;
                var bMax = EQBandCount - 1;

                if (bandId == bMin)
                {
                    yield return EQType.Lo_Pass;
                }
                else if (bandId == bMax)
                {
                    yield return EQType.Hi_Pass;
                }
                else
                {
                    yield return EQType.Parametric;
                }
                yield return EQType.Linear;
            }
        }

        /// <summary>
        /// Uses the absolute channel index, adding one for digital mic stations and for logic
        /// devices other than the four listed Libris types; for example -2 on such a logic device
        /// gives 3.
        /// </summary>
        private int GetDeviceMicNumberIndex()
        {
            var index = DeviceIndex;
            if (index < 0) index *= -1;
            if (SourceDevice.IsLogicDevice && SourceDevice.Type != DeviceTypes.LibrisAudioInput_Premier_8 &&
                SourceDevice.Type != DeviceTypes.LibrisAudioInput_6 &&
                SourceDevice.Type != DeviceTypes.LibrisAudioInput_4 &&
                SourceDevice.Type != DeviceTypes.LibrisAudioInput_8)
            {
                index++;
            }
            else if (SourceDevice.IsDigitalMicStation)
            {
                index++;
            }

            return index;
        }

        private Level CreateLevel(string levelName)
        {
            // Only "Input Level" on a device with input levels gets the device range. For
            // LibrisAudioInput_2 that is -60 to 24, starting at -14, with boosts 0, 10, 20 and 30.
            if (levelName == "Input Level")
            {
                if (SourceDevice.HasInputLevels == true)
                {
                    var av = MinInputLevel ?? 0;
                    var bv = MaxInputLevel ?? 100;
                    var i = new Level(this, levelName, av, bv)
                    {CurrentValue = DefaultInputLevel ?? (bv + av) / 2};
                    i.AvailableBoosts = new int[] {0, 10, 20, 30};
                    return i;
                }
            }

            // Any other case gets a 0 to 100 level starting at 50.
            return new Level(this, levelName, 0, 100) {CurrentValue = 50};
        }

        private void MergeInto(IAudioSource audioSource)
        {
            // FeedType is read through the snapshot's getter, so a snapshot taken while disabled
            // restores No_Feed.
            Description = audioSource.Description;
            FeedType = audioSource.FeedType;
        }
    }
}
