/*
 * Holds a trunk's settings as one editable view model built from three parts: common, inbound and
 * outbound. The edit calls (BeginEdit, CancelEdit, EndEdit) and the model calls (ParseModel,
 * ApplyToModel) each pass straight through to all three parts in the same order. The view model's
 * own editing flag is set only after the parts have been handled. IsEditing combines that flag
 * with the parts' own states.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks.Interfaces;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Telephone.Trunks
{
    public class TrunkConfiguration :
        EvvofenViewModelBase,
        ITrunkConfiguration
    {
        /// <summary>
        /// Builds all three parts at once, so the edit and model methods can call them without null
        /// checks; the inbound and outbound parts are also given this instance.
        /// </summary>
        public TrunkConfiguration(IVacs parentSystem)
        {
            ParentSystem = parentSystem;
            Inbound = new InboundTrunkConfiguration(this);
            Outbound = new OutboundTrunkConfiguration(this);
            Common = new CommonTrunkConfiguration();
        }

        #region Public Members

        #region IEvvofenViewModelBase Members

        /// <summary>
        /// Reports no owned objects, so the three parts are reached only through the explicit calls
        /// in the edit and model methods below.
        /// </summary>
        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        #endregion

        public IVacs ParentSystem { get; }

        public override string DisplayString
        {
            get { return "Trunk Configuration"; }
        }

        #endregion

        private ICommonTrunkConfiguration _common;

        [Hidden]
        [ValidateObject]
        public ICommonTrunkConfiguration Common
        {
            get { return _common; }
            // Interface-typed values compare by reference here, so a change notification is raised
            // only when a different instance is assigned.
            set
            {
                if (_common != value)
                {
                    _common = value;
                    RaisePropertyChanged(() => Common);
                }
            }
        }

        private IInboundTrunkConfiguration _inbound;

        [Hidden]
        [ValidateObject]
        public IInboundTrunkConfiguration Inbound
        {
            get { return _inbound; }
            set
            {
                if (_inbound != value)
                {
                    _inbound = value;
                    RaisePropertyChanged(() => Inbound);
                }
            }
        }

        private IOutboundTrunkConfiguration _outbound;

        [Hidden]
        [ValidateObject]
        public IOutboundTrunkConfiguration Outbound
        {
            get { return _outbound; }
            set
            {
                if (_outbound != value)
                {
                    _outbound = value;
                    RaisePropertyChanged(() => Outbound);
                }
            }
        }



        #region Implementation of IEvvofenViewModelBase

        private bool _isEditing;
        /// <summary>
        /// Stays true while any single part is still editing, even after this object's own flag is
        /// cleared. Every part must be non-null, or reading this throws.
        /// </summary>
        public override bool IsEditing
        {
            get
            {
                return _isEditing ||
                       Common.IsEditing ||
                       Inbound.IsEditing ||
                       Outbound.IsEditing;

            }
        }

        /// <summary>
        /// The parts start editing first, so when the IsEditing change is raised, the combined
        /// value already reflects them.
        /// </summary>
        public override void BeginEdit()
        {
            Common.BeginEdit();
            Inbound.BeginEdit();
            Outbound.BeginEdit();
            SetIsEditing(true);
        }

        public override void CancelEdit()
        {
            Common.CancelEdit();
            Inbound.CancelEdit();
            Outbound.CancelEdit();
            SetIsEditing(false);
        }

        public override void EndEdit()
        {
            Common.EndEdit();
            Inbound.EndEdit();
            Outbound.EndEdit();
            SetIsEditing(false);
        }

        #endregion

        #region Implementation of IModelParser<in Trunk>

        /// <summary>
        /// Each part writes its own share of the settings into the same trunk, in the fixed order
        /// common, inbound, outbound.
        /// </summary>
        public void ApplyToModel(Trunk trunk)
        {
            Common.ApplyToModel(trunk);
            Inbound.ApplyToModel(trunk);
            Outbound.ApplyToModel(trunk);
        }

        public void ParseModel(Trunk trunk)
        {
            Common.ParseModel(trunk);
            Inbound.ParseModel(trunk);
            Outbound.ParseModel(trunk);
        }

        #endregion

        /// <summary>
        /// Raises IsEditing only on a real change, so a second EndEdit or CancelEdit sends no extra
        /// notification.
        /// </summary>
        private void SetIsEditing(bool value)
        {
            if (_isEditing != value)
            {
                _isEditing = value;
                RaisePropertyChanged(() => IsEditing);
            }
        }
    }
}
