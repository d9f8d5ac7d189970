/*
 * Edits a touch mic template widget that shows flights from a flight service address, holding that
 * address and three display flags. ParseModel fills them from a TouchMicTemplateFasWidget, and
 * ApplyToModel, called by GenerateModel, writes them back. A class-level rule rejects the widget
 * when both arrivals and departures are off. BeginEdit keeps a shallow copy, and CancelEdit copies
 * the address and flags back from it before calling the base class.
 */
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using Evvofen.ObvoRa.Model.MicTemplates;
using TouchMicTemplateObject = Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Abstract.TouchMicTemplateObject;

namespace Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Objects
{
    [CustomValidation(typeof(FasWidget), "ValidateWidget")]
    public class FasWidget : TouchMicTemplateObject, IModelParser<TouchMicTemplateFasWidget>
    {
        #region Properties and Fields

        public override string DisplayString
        {
            get { return "Fas Widget"; }
        }

        private FasWidget _beforeEdit;
        /// <summary>
        /// Departures default to on, so a new widget passes ValidateWidget before any flag is set.
        /// </summary>
        private bool _showDepartures = true;
        private bool _showArrivals;

        public string FlightServiceIpAddress
        {
            get
            {
                // With no address set, the local system's IP is read and cached; if that lookup
                // yields null, the field stays null and the lookup repeats on the next get, with
                // no change notification.
                if (_flightServiceIpAddress == null)
                {
                    _flightServiceIpAddress = Page?.Parent?.ParentSystem?.LocalSystem?.IP;
                }

                return _flightServiceIpAddress;
            }

            set
            {
                if (_flightServiceIpAddress == value)
                    return;
                _flightServiceIpAddress = value;
                RaisePropertyChanged(() => FlightServiceIpAddress);
            }
        }

        public bool ShowAllFlightsAtGate
        {
            get { return _showAllFlightsAtGate; }
            set
            {
                if (_showAllFlightsAtGate == value)
                    return;
                _showAllFlightsAtGate = value;
                RaisePropertyChanged(() => ShowAllFlightsAtGate);
            }
        }

        public bool ShowArrivals
        {
            get { return _showArrivals; }
            set
            {
                if (_showArrivals == value)
                    return;
                _showArrivals = value;
                RaisePropertyChanged(() => ShowArrivals);
            }
        }

        public bool ShowDepartures
        {
            get { return _showDepartures; }
            set
            {
                if (_showDepartures == value)
                    return;
                _showDepartures = value;
                RaisePropertyChanged(() => ShowDepartures);
            }
        }

        private string _flightServiceIpAddress;
        private bool _showAllFlightsAtGate;

        public override string ActionDescription
        {
            get { return "Fas Widget"; }
        }

        public void ParseModel(TouchMicTemplateFasWidget model)
        {
            base.ParseModel(model);
            // A null address from the model clears the field, so the next read falls back to the
            // local system's IP.
            FlightServiceIpAddress = model.FlightServiceIpAddress;

            // Flags missing from the model keep their current values, so a new widget parsed from
            // a model with ShowDepartures unset and ShowArrivals false still has departures on.
            if (model.ShowAllFlightsAtGate.HasValue)
                ShowAllFlightsAtGate = model.ShowAllFlightsAtGate.Value;

            if (model.ShowDepartures.HasValue)
                ShowDepartures = model.ShowDepartures.Value;

            if (model.ShowArrivals.HasValue)
                ShowArrivals = model.ShowArrivals.Value;
        }

        public void ApplyToModel(TouchMicTemplateFasWidget model)
        {
            base.ApplyToModel(model);
            // Reading through the property means a missing address is written as the local IP when
            // one is found.
            model.FlightServiceIpAddress = FlightServiceIpAddress;
            model.ShowAllFlightsAtGate = ShowAllFlightsAtGate;
            model.ShowDepartures = ShowDepartures;
            model.ShowArrivals = ShowArrivals;
        }

        public static ValidationResult ValidateWidget(FasWidget widget)
        {
            // With both flags false, for example after unchecking departures on a new widget, the
            // error names both properties so each one is marked.
            if (!widget.ShowDepartures && !widget.ShowArrivals)
            {
                return new ValidationResult(ApplicationStrings.ttNoArrivalsOrDepartures, new[] {
                    nameof(widget.ShowDepartures),
                    nameof(widget.ShowArrivals) });
            }

            return ValidationResult.Success;
        }

        #endregion

        #region Constructors and Initializers

        public FasWidget(ITouchMicTemplatePage page)
            : base(page)
        {
        }

        #endregion

        #region Edit and Clone

        public override void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, so repeated calls keep the state from
            // before editing began.
            if (!IsEditing)
            {
                _beforeEdit = this.Clone() as FasWidget;
            }

            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (IsEditing)
            {
                // Restoring goes through the setters, so each property that changes raises its
                // change notification.
                FlightServiceIpAddress = _beforeEdit.FlightServiceIpAddress;
                ShowAllFlightsAtGate = _beforeEdit.ShowAllFlightsAtGate;
                ShowDepartures = _beforeEdit.ShowDepartures;
                ShowArrivals = _beforeEdit.ShowArrivals;
            }

            base.CancelEdit();
        }

        public override ITouchMicTemplateObject Clone()
        {
            // A shallow copy is enough for the snapshot because the edited fields hold a string
            // and booleans; Page and other referenced objects are shared with this instance.
            return MemberwiseClone() as FasWidget;
        }

        #endregion

        #region Model generation

        public override Evvofen.ObvoRa.Model.MicTemplates.TouchMicTemplateObject GenerateModel()
        {
            var model = new TouchMicTemplateFasWidget();
            ApplyToModel(model);
            return model;
        }

        #endregion
    }
}
