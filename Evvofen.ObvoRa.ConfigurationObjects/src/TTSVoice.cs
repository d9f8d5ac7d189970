/*
 * View model for one text-to-speech voice entry, bound to an ITtsVoiceOwner that supplies the
 * language list and the sibling voices. Getters fill unset speed, volume, sample rate, bit rate
 * and gender from static defaults, and clamp speed and volume on read. Setting a language code and
 * gender, once both are known, clears language and gender on the owner's other voices that have a
 * different name and the same pair. ParseModel and ApplyToModel copy values to and from
 * Model.TtsVoice, and BeginEdit takes a memberwise snapshot that CancelEdit restores and EndEdit
 * drops.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Types;
using Evvofen.GUI.Tools;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    public class TTSVoice : EvvofenViewModelBase, ITtsVoice, IModelParser<Model.TtsVoice>, ICloneable<ITtsVoice>
    {
        public TTSVoice(ITtsVoiceOwner owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Throws unless in design mode, so outside the designer every instance must be built with
        /// an owner.
        /// </summary>
        public TTSVoice()
        {
            if(!IsInDesignMode) throw  new InvalidOperationException("No empty constructor");
        }

        /// <summary>
        /// The defaults are shared by all instances and read lazily: a getter copies the default
        /// into its field on first read, so later changes to a default do not reach instances
        /// already read.
        /// </summary>
        public static int DefaultSpeed { get; set; }

        public static int DefaultVolume { get; set; }

        public static int DefaultBitRate { get; set; }

        public static int DefaultSampleRate { get; set; }

        public static Genders DefaultGender { get; set; }

        public ITtsVoiceOwner Owner { get; }

        protected override IEnumerable<Evvofen.GUI.Interfaces.IEvvofenViewModelBase> OwnedObjects
        {
            get { yield break; }
        }

        public override string DisplayString
        {
            get
            {
                // The Gender getter never yields null, since it substitutes DefaultGender, so
                // without a Name the fallback depends only on whether Language resolves.
                return Name ?? (Language != null && Gender.HasValue ? Language + " " + Gender.Value : "Unknown");
            }
        }

        private TTSVoice _beforeeditobject;

        #region Name

        private string _name;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(()=>Name);
                RaisePropertyChanged(()=>DisplayString);
            }
        }

        #endregion

        private string _languageCode;

        public string LanguageCode
        {
            get { return _languageCode; }
            set 
            {
                _languageCode = value;
                // Tests the raw field, not the Gender getter, so a voice whose gender was never
                // set does not clear other voices here.
                if(!string.IsNullOrEmpty(_languageCode)&&_gender.HasValue)
                {
                    UpdateOtherVoices(Name, _languageCode, _gender.Value);
                }
                RaisePropertyChanged(()=>LanguageCode);
                RaisePropertyChanged(()=>Language);
                RaisePropertyChanged(()=>Language.LangDescription);
            }
        }

        public ILanguageEntry Language
        {
            get
            {
                // Resolved on each read by matching the code against the owner's list; null when
                // there is no owner or the code is not listed.
                return Owner?.Languages.FirstOrDefault(l => l.LangCode == _languageCode);
            }
            set
            {
                // Routed through LanguageCode so the clearing of other voices runs; a null entry
                // clears the code.
                LanguageCode = value?.LangCode;
                RaisePropertyChanged(() => LanguageCode);
                RaisePropertyChanged(()=>Language);
                RaisePropertyChanged(()=>DisplayString);
            }
        }

        #region Gender

        private Genders? _gender;

        public Genders? Gender
        {
            // The first read stores DefaultGender in the field, after which the setter's HasValue
            // test sees a value.
            get { return _gender??(_gender = DefaultGender); }
            set
            {
                _gender = value;
                if(_gender.HasValue&&!string.IsNullOrEmpty(_languageCode))
                {
                    UpdateOtherVoices(Name, _languageCode, _gender.Value);
                }
                RaisePropertyChanged(()=>Gender);
                RaisePropertyChanged(()=>DisplayString);
            }
        }

        #endregion

        #region Speed

        private int? _speed;

        [Required]
        [Range(-10, 10)]
        public int? Speed
        {
            get
            {
                // The clamped value is written back to the field, for example DefaultSpeed 15 is
                // stored and returned as 10.
                if (!_speed.HasValue) _speed = DefaultSpeed;
                if (_speed < -10) _speed = -10;
                if (_speed > 10) _speed = 10;
                return _speed;
            }
            set
            {
                _speed = value;
                RaisePropertyChanged(() => Speed);
            }
        }

        #endregion

        #region Volume

        private int? _volume;

        [Required]
        [Range(0, 100)]
        public int? Volume
        {
            get
            {
                // Same write-back clamp, for example a stored -5 becomes 0.
                if (!_volume.HasValue) _volume = DefaultVolume;
                if (_volume < 0) _volume = 0;
                if (_volume > 100) _volume = 100;
                return _volume;
            }
            set
            {
                _volume = value;
                RaisePropertyChanged(() => Volume);
            }
        }

        #endregion

        private int _sampleRate;

        public int SampleRate
        {
            get
            {
                // Zero counts as unset, so an explicit 0 reverts to DefaultSampleRate on the next
                // read; BitRate works the same way.
                if (_sampleRate == 0) _sampleRate = DefaultSampleRate;
                return _sampleRate;
            }
            set
            {
                _sampleRate = value;
                RaisePropertyChanged(() => SampleRate);
            }
        }

        public IEnumerable<int> AvailableSampleRates
        {
            get
            {
                yield return 16000;
                yield return 22000;
            }
        }

        private int _bitRate;

        public int BitRate
        {
            get
            {
                if (_bitRate == 0) _bitRate = DefaultBitRate;
                return _bitRate;
            }
            set
            {
                _bitRate = value;
                RaisePropertyChanged(() => BitRate);
            }
        }

        public IEnumerable<int> AvailableBitRates
        {

            get
            {
                yield return 8;
                yield return 16;
            }
        }

        #region Internal Helpers

        /// <summary>
        /// Voices named origLangName are skipped. Clearing another voice does not cascade, because
        /// its setters see null and skip this method. Example: this voice is set to en-US Female,
        /// so a voice named B with en-US Female loses both values.
        /// </summary>
        private void UpdateOtherVoices(string origLangName, string langCode, Genders langGender)
        {
            if (Owner != null && Language != null && Gender.HasValue)
            {
                foreach (var voice in Owner.TtsVoices.Where(v => v.Name != origLangName && v.LanguageCode == langCode && v.Gender == langGender))
                {
                    voice.Gender = null;
                    voice.Language = null;
                }
            }
        }

        #endregion

        #region Implementation of IModelParser

        /// <summary>
        /// Reads through the getters, so defaults and clamps are what reach the model.
        /// </summary>
        public void ApplyToModel(Model.TtsVoice model)
        {
            model.Name = Name;
            model.BitRate = BitRate;
            model.Gender = Gender;
            model.LanguageCode = LanguageCode;
            model.SampleRate = SampleRate;
            model.Speed = Speed;
            model.Volume = Volume;
        }

        public void ParseModel(Model.TtsVoice model)
        {
            Name = model.Name;
            if (model.BitRate.HasValue) BitRate = model.BitRate.Value;
            // Gender is set before LanguageCode, so the LanguageCode setter sees both values and
            // clears matching voices.
            Gender = model.Gender;
            LanguageCode = model.LanguageCode;
            // Absent rates keep the current values, while a null Volume or Speed clears the field
            // and the getter falls back to the default.
            if (model.SampleRate.HasValue) SampleRate = model.SampleRate.Value;
            Volume = model.Volume;
            Speed = model.Speed;
        }

        #region Implementation of ICloneable<out ITtsVoice>

        public ITtsVoice Clone()
        {
            // Shallow copy: the clone shares Owner and any pending edit snapshot.
            return MemberwiseClone() as TTSVoice;
        }

        #endregion

        #endregion

        public override void BeginEdit()
        {
            // A snapshot is taken only when none exists, so a repeated BeginEdit keeps the first
            // state.
            if(_beforeeditobject==null)_beforeeditobject = MemberwiseClone() as TTSVoice;
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_beforeeditobject != null)
            {
                Name = _beforeeditobject.Name;
                // The field is restored first so the LanguageCode setter sees the restored gender;
                // Gender is then set through the property to raise notifications.
                _gender = _beforeeditobject.Gender;
                LanguageCode = _beforeeditobject.LanguageCode;
                Speed = _beforeeditobject.Speed;
                Volume = _beforeeditobject.Volume;
                Gender = _beforeeditobject.Gender;
                BitRate = _beforeeditobject.BitRate;
                SampleRate = _beforeeditobject.SampleRate;
            }
            // Cleared even when no snapshot existed, so the next BeginEdit starts fresh.
            _beforeeditobject = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            _beforeeditobject = null;
            base.EndEdit();
        }
    }
}
