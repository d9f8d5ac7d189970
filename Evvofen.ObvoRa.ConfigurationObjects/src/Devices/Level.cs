namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    using System;
    using System.Collections.Generic;
    using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
    using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
    using Evvofen.ObvoRa.Model;
    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;

    /// <summary>
    /// Level class represents fader, audio level to be adjusted
    /// </summary>
    public class Level : EvvofenViewModelBase, ILevel, IModelParser<global::Evvofen.ObvoRa.Model.Level>
    {
        /// <summary>
        /// Written only by the CurrentBoost setter; nothing here checks it against AvailableBoosts.
        /// </summary>
        private int _currentBoost;
        private int _currentValue;
        private bool _isEnabled;
        private string _name;

        /// <summary>
        /// initializes a new instance of the Level class
        /// </summary>
        /// <param name="owner"><c>ILevelOwner</c> device that owns level</param>
        /// <param name="name">level name</param>
        /// <param name="minimum">level minimum</param>
        /// <param name="maximum">level maximum</param>
        /// <exception cref="ArgumentException">invalid <c>maximum</c> value. Maximum must be larger then a <c>minimum</c></exception>      
        public Level(ILevelOwner owner, string name, int minimum, int maximum)
        {
            // Equal limits are accepted, giving a level fixed at one value; only maximum below
            // minimum is rejected.
            if (maximum < minimum)
            {
                throw new ArgumentException("Maximum must be larger than minimum", "Maximum");
            }

            // Name raises change notifications here, before the limits are set, so a handler
            // reading CurrentValue at this point still sees both limits at zero.
            this.Owner = owner;
            this.Name = name;
            this.Maximum = maximum;
            this.Minimum = minimum;
        }

        /// <summary>
        /// Gets lowest possible <c>CurrentValue</c>
        /// </summary>
        public int Minimum { get; private set; }

        /// <summary>
        /// Gets highest possible <c>CurrentValue</c>
        /// </summary>
        public int Maximum { get; private set; }

        /// <summary>
        /// Gets or sets level current value.
        /// </summary>
        public int CurrentValue
        {
            get
            {
                // Out-of-range values are clamped on read, not on write, and the clamped value is
                // stored back. With Minimum 0 and Maximum 10, setting 15 stores 15, and the first
                // read returns 10 and keeps 10.
                if (this._currentValue < this.Minimum)
                {
                    this._currentValue = this.Minimum;
                }

                if (this._currentValue > this.Maximum)
                {
                    this._currentValue = this.Maximum;
                }

                return this._currentValue;
            }

            set
            {
                // Compares against the raw field, so setting the same out-of-range value twice
                // raises no second notification.
                if (this._currentValue != value)
                {
                    this._currentValue = value;
                    (this.Owner as IAudioSource)?.RaisePropertyChanged("EnablePhantomPower");
                    this.RaisePropertyChanged(() => this.CurrentValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets available boosts in decibels
        /// </summary>
        public IEnumerable<int> AvailableBoosts { get; set; }

        /// <summary>
        /// Gets or sets <c>ILevel</c> current boost
        /// </summary>
        public int CurrentBoost 
        {
            get 
            {
                return this._currentBoost;
            }

            set 
            {
                // Raises a change notification on every set, even when the value is unchanged.
                this._currentBoost = value;
                this.RaisePropertyChanged(() => this.CurrentBoost);
            }
        }
         
        /// <summary>
        /// Gets or sets <c>Level</c> name
        /// </summary>
        public string Name
        {
            get
            { 
                return this._name;
            }

            set 
            {
                if (this._name != value)
                {
                    this._name = value;
                    this.RaisePropertyChanged(() => this.Name);
                    // DisplayString returns Name, so bindings to it must be refreshed with it.
                    this.RaisePropertyChanged(() => this.DisplayString);
                }
            }
        }

        /// <inheritdoc/>
        public override string DisplayString
        {
            get
            {
                return this.Name;
            }
        }        

        /// <summary>
        /// Gets or sets <c>Level</c> <c>IsEnabled</c> property
        /// </summary>
        public bool IsEnabled 
        {
            get 
            {
                // Always reports true; the value stored by the setter is never read back.
                return true;
            }

            set
            {
                this._isEnabled = value;
                this.RaisePropertyChanged(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Exports <c>Level</c> to model.
        /// </summary>
        /// <param name="model"><c>Evvofen.ObvoRa.Model.Level</c> model</param>
        public void ApplyToModel(global::Evvofen.ObvoRa.Model.Level model)
        {
            model.CurrentBoost = this.CurrentBoost;
            // Reads through the getter, so the model receives the clamped value.
            model.CurrentValue = this.CurrentValue;
        }

        /// <summary>
        /// Loads view model information from the model.
        /// </summary>
        /// <param name="model"><c>Evvofen.ObvoRa.Model.Level</c> model</param>
        public void ParseModel(global::Evvofen.ObvoRa.Model.Level model)
        {
            this.CurrentBoost = model.CurrentBoost;
            // The model value is cast to int, dropping any fraction; clamping to the limits
            // happens on the next read.
            this.CurrentValue = (int)model.CurrentValue;            
        }

        public ILevel Clone()
        {
            // The clone shares the same owner and copies the clamped value.
            var level = new Level(this.Owner, this.Name, this.Minimum, this.Maximum) { CurrentBoost = this.CurrentBoost, CurrentValue = this.CurrentValue, IsEnabled = this.IsEnabled };
            return level;
        }

        /// <inheritdoc/>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // A level owns no child view models.
                yield break;
            }
        }

        /// <summary>
        /// Gets <c>Level</c> owner.
        /// </summary>        
        public ILevelOwner Owner { get; private set; }
    }
}
