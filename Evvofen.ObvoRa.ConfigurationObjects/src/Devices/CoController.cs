/*
 * Holds one controller's IP address as an editable view model. The setter normalises text through
 * IPAddress.TryParse and falls back to Device.EmptyIP. BeginEdit, EndEdit and CancelEdit keep a
 * single snapshot, so a cancelled edit can put the old address back.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Net;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public class CoController : EvvofenViewModelBase
    {
        /// <summary>
        /// Shallow copy taken by the first BeginEdit; it is null while no edit is open.
        /// </summary>
        private CoController beforeEdit;
        private string ipAddress;

        public CoController()
        {
        }

        /// <summary>
        /// Assigns through the property, so the given text is normalised in the same way as any
        /// later edit.
        /// </summary>
        public CoController(string ipAddress)
        {
            IpAddress = ipAddress;
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        [Hidden]
        public override string DisplayString
        {
            get { return IpAddress; }
        }

        [IpAddress(AllowEmptyIp = false)]
        [Required]
        [Display(ResourceType = typeof(ApplicationStrings), Name = "IpAddress")]
        public string IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                // Text that does not parse leaves the stored address unchanged, though the change
                // notification is still raised. A parsed address is stored in its canonical form,
                // so "0:0:0:0:0:0:0:1" becomes "::1".
                if(ipAddress != value)
                {
                    if(value != null)
                    {
                        IPAddress ip;
                        if(IPAddress.TryParse(value, out ip))
                        {
                            ipAddress = ip.ToString();
                        }
                    }
                    else
                    {
                        ipAddress = null;
                    }
                    // A null value, or unparsable text while nothing was stored yet, leaves the
                    // field empty, so it is replaced by Device.EmptyIP.
                    if(string.IsNullOrWhiteSpace(ipAddress))
                    {
                        ipAddress = Device.EmptyIP;
                    }
                    RaisePropertyChanged(() => IpAddress);
                }
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();
            // Going through the setter re-raises the change notification; beforeEdit is cleared here,
            // so a later BeginEdit takes a fresh snapshot.
            if(beforeEdit != null) IpAddress = beforeEdit.IpAddress;
            beforeEdit = null;
        }

        public override void BeginEdit()
        {
            base.BeginEdit();
            // A nested BeginEdit keeps the first snapshot, so CancelEdit returns to the state
            // before the outermost edit.
            if(beforeEdit == null) beforeEdit = MemberwiseClone() as CoController;
        }

        public override void EndEdit()
        {
            base.EndEdit();
            beforeEdit = null;
        }
    }
}
