/*
 * Configuration object for the lifeline variant of an ACS controller, adding one extra address,
 * CobranetDeviceIP, to the base controller. That address travels to and from the model's
 * SoundCardIP field in ApplyToModel and ParseModel, after the base class handles its own fields.
 * The address lists report the primary IP followed by this address. Editing follows the same
 * snapshot pattern as the other controllers: snapshot on the first BeginEdit, restore on
 * CancelEdit, discard on EndEdit.
 */
using System.Net;
using System.Net.NetworkInformation;
using Evvofen.GUI.Tools;
using Evvofen.ObvoRa.ConfigurationObjects.Devices;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.GUI.Interfaces;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Evvofen.GUI.Tools.DataAnnotations;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;


namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers
{
    public class AcsLifeline 
        : Controller, IEditableObject
    {
        #region Private members
        /// <summary>
        /// Snapshot taken by BeginEdit; null when no edit is in progress.
        /// </summary>
        AcsLifeline _beforeEdit;

        #endregion

        #region Constructors

        public AcsLifeline(IVacs parentSystem) : base(parentSystem)
        {
        }

        #endregion

        #region Properties
        private string _cobranetDeviceIP;
        /// <summary>
        /// Second IP Address
        /// </summary>
        [IpAddress]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "CobranetDeviceIP"), MediumField]
        public string CobranetDeviceIP
        {
            get { return _cobranetDeviceIP; }
            set
            {
                _cobranetDeviceIP = value;
                RaisePropertyChanged(() => CobranetDeviceIP);
            }
        }

        [Hidden]
        public IPAddress TypedCobranetDeviceIP
        {
            get
            {
                try
                {
                    // Parse throws on null or malformed text, and the catch-all returns null
                    // instead.
                    return IPAddress.Parse(CobranetDeviceIP);
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Geçerli cihazın, tüm IP adresleri (IP1, IP2 vb)
        /// </summary>
        [Hidden]
        public override IEnumerable<string> AllIpAddresses
        {
            get
            {
                // Always two items, even when the extra address is null or empty.
                yield return IP;
                yield return CobranetDeviceIP;
            }
        }
        /// <summary>
        /// Geçerli cihazın, tüm IP adresleri (IP1, IP2 vb)
        /// </summary>
        [Hidden]
        public override IEnumerable<IPAddress> AllTypedIpAddresses
        {
            get
            {
                // Unparsable entries come back as null.
                yield return TypedIP;
                yield return TypedCobranetDeviceIP;
            }
        }

        #endregion

        #region Overrides

        [Hidden]
        protected override AnnouncementControllerType ControllerType
        {
            get { return AnnouncementControllerType.AcsLifeline; }
        }
        #endregion

        #region Commands

        public override void BeginEdit()
        {
            if(_beforeEdit == null)
            {
                // Only the first BeginEdit snapshots; the shallow clone keeps the value from
                // before editing started.
                _beforeEdit = this.MemberwiseClone() as AcsLifeline;
            }
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if(_beforeEdit != null)
            {
                // Only the extra address is restored here; base.CancelEdit restores the inherited
                // fields.
                CobranetDeviceIP = _beforeEdit.CobranetDeviceIP;
            }
            // Cleared in every case so a later BeginEdit takes a new snapshot.
            _beforeEdit = null;
            base.CancelEdit();
        }

        public override void EndEdit()
        {
            _beforeEdit = null;
            base.EndEdit();
        }

        #endregion

        public override void ApplyToModel(VacsController model)
        {
            base.ApplyToModel(model);
            // The extra address is stored in the model's SoundCardIP field.
            model.SoundCardIP = CobranetDeviceIP;
        }

        public override void ParseModel(VacsController model)
        {
            base.ParseModel(model);
            // Read back from the same SoundCardIP field that ApplyToModel writes.
            CobranetDeviceIP = model.SoundCardIP;
        }
    }
}
