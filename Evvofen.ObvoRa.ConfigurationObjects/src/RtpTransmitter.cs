/*
 * Edits one RTP audio transmitter that belongs to an owner, which supplies its system number, its
 * ID sequence and its sibling transmitters. The audio IP and port are stored only when they differ
 * from defaults computed from the owner and ID. Otherwise the stored field is null and the getter
 * returns the default, so an unset value follows changes to those inputs. BeginEdit snapshots the
 * current values in a clone, CancelEdit writes them back and EndEdit drops the snapshot. A
 * class-level validation rule requires any IP to parse and fall in the IPv4 multicast range.
 */
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.MicTemplates.Touch.Interfaces;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Model;
using System.Net;
using System.Linq;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    [CustomValidation(typeof(RtpTransmitter), "ValidateIpAddress")]
    public class RtpTransmitter : EvvofenViewModelBase, IRtpTransmitter, IModelParser<Model.RtpTransmitter>
    {
        
        private string _audioIP;
        private int? _audioPort;
        private RtpTransmitter _beforeEditTx;
        int _id;

        public RtpTransmitter(IRtpTransmitterOwner owner)
        {
            this.Owner = owner;
        }

        public RtpTransmitter()
        {
            // Exists only for design-time tools; at run time a transmitter must be built with an
            // owner.
            if (!this.IsInDesignMode)
                throw new System.InvalidOperationException("No Empty Constructor");
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                yield break;
            }
        }

        private int DefaultAudioPort
        {
            get
            {
                if (this.Owner != null)
                {
                    // With SystemNumber 2 and ID 3 this gives 4000 + 2000 + 6 = 8006. Every term
                    // is even, so the default port is always even.
                    return (4000 + (1000 * this.Owner.SystemNumber) + 2 * this.ID);
                }
                return 0;
            }
        }

        /// <summary>
        /// The last byte of the default multicast address is the owner's system number.
        /// </summary>
        private string DefaultAudioIp => (this.Owner != null) ? string.Format("239.192.0.{0}", this.Owner.SystemNumber) : null;

        public override string DisplayString => string.Format("{0} - RTP Tx {1}", this.Owner.DisplayString, this.ID);

        [Key]
        public int ID
        {
            get
            {
                if (_id == 0)
                {
                    // Set to -1 before asking the owner, so that any read of ID during
                    // NextRtpTransmitterID returns -1 instead of requesting another ID.
                    _id = -1;
                    _id = Owner.NextRtpTransmitterID();
                }
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        
        [IpAddress]
        public string AudioIP
        {
            get { if (string.IsNullOrWhiteSpace(_audioIP)) return DefaultAudioIp; return _audioIP; }
            set
            {
                if (value != this._audioIP)
                {
                    // A value equal to the default is stored as null, so the transmitter keeps
                    // tracking the default instead of fixing the current one.
                    this._audioIP = value == DefaultAudioIp ? null : value;
                    this.RaisePropertyChanged(() => this.AudioIP);
                }
            }
        }

        public int? AudioPort
        {
            get
            {
                // Falls back to the default in three cases: no port is stored, the stored port is
                // odd, or another transmitter of the same owner stores the same port. For example,
                // a stored 8001 reads back as the default.
                if (!(_audioPort.HasValue && _audioPort.Value % 2 != 1) || Owner.RtpTransmitters.OfType<RtpTransmitter>().Any(t => t != this && t._audioPort == _audioPort))
                {
                    return DefaultAudioPort;
                }
                return _audioPort.Value;
            }
            set
            {
                if (value != this._audioPort)
                {
                    _audioPort = value == DefaultAudioPort ? null : value;
                    RaisePropertyChanged(()=>AudioPort);
                }
            }
        }

        [Hidden]
        public IRtpTransmitterOwner Owner { get; }
        public IRtpTransmitter Clone()
        {
            return this.MemberwiseClone() as RtpTransmitter;
        }

        public override void BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot, so repeated calls keep the original
            // values until EndEdit or CancelEdit.
            if (_beforeEditTx == null)
                _beforeEditTx = this.Clone() as RtpTransmitter;
            base.BeginEdit();
        }

        public override void CancelEdit()
        {
            if (_beforeEditTx != null)
            {
                this.AudioIP = _beforeEditTx.AudioIP;
                // Restores the raw field rather than the AudioPort getter, so a defaulted (null)
                // port stays defaulted. ID is not restored.
                this.AudioPort = _beforeEditTx._audioPort;
            }
            _beforeEditTx = null;
            base.CancelEdit();
        }
        public override void EndEdit()
        {
            _beforeEditTx = null;
            base.EndEdit();
        }

        public void ApplyToModel(Model.RtpTransmitter model)
        {
            model.ID = this.ID;
            // Writes the effective values, so the model receives the defaults when nothing is
            // stored.
            model.AudioIP = this.AudioIP;
            model.AudioPort = this.AudioPort;
        }

        public void ParseModel(Model.RtpTransmitter model)
        {
            // ID is set first because the IP and port setters compare against defaults derived
            // from it.
            this.ID = model.ID;
            this.AudioIP = model.AudioIP;
            this.AudioPort = model.AudioPort;
        }

        public static ValidationResult ValidateIpAddress(RtpTransmitter act)
        {
            var address = act.AudioIP;
            // A blank address passes; the getter returns blank only when there is no owner to
            // derive a default from.
            if (!string.IsNullOrWhiteSpace(address))
            {
                IPAddress ip;
                if (!IPAddress.TryParse(address, out ip))
                    return new ValidationResult("Must be a valid IP address", new string[] { "AudioIP" });
                var bytes = ip.GetAddressBytes();
                // Only a first byte of 224 through 239, the IPv4 multicast range, passes; the
                // error is attached to the AudioIP member.
                if (bytes[0] < 224 || bytes[0] > 239)
                    return new ValidationResult("Must be a valid Multicast address", new string[] { "AudioIP" });
            }
            return ValidationResult.Success;

        }
    }
}
