/*
 * Edits one remote system entry (IP, sound card IP, system number and three flags) and keeps bound
 * views in sync through property-change notifications. ParseModel loads the values from a
 * RemoteVacsSystem model, and ApplyToModel writes them back. BeginEdit stores a snapshot,
 * CancelEdit restores from it, and EndEdit discards it, so the snapshot lives only between
 * BeginEdit and CancelEdit or EndEdit.
 */
namespace Evvofen.ObvoRa.ConfigurationObjects
{
    using System.Collections.Generic;
    using System.Net;

    using Evvofen.ObvoRa.ConfigurationObjects.Devices;
    using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
    using Evvofen.ObvoRa.Model;
    using Evvofen.GUI.Interfaces;
    using Evvofen.GUI.Tools;

    public class RemoteVACSSystem
        : EvvofenViewModelBase, IRemoteVACSSystem, IModelParser<RemoteVacsSystem>
    {
        /// <summary>
        /// Snapshot taken by BeginEdit; null outside an edit, which turns CancelEdit into a no-op.
        /// </summary>
        private RemoteVACSSystem beforeEdit;
        private string ip;
        private bool isAlive;
        private bool monitor;
        private string soundCardIP;
        private uint systemNumber;
        private bool _vACSActive;

        /// <summary>
        /// Defaults go through the setters, so notifications fire during construction; a new entry
        /// starts as system 1, monitored and alive.
        /// </summary>
        public RemoteVACSSystem()
        {
            this.IP = Device.EmptyIP;
            this.SoundCardIP = Device.EmptyIP;
            this.SystemNumber = 1;
            this.Monitor = true;
            this.IsAlive = true;
        }

        protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
        {
            get
            {
                // Yields an empty sequence: this object owns no child view models.
                yield break;
            }
        }

        /// <summary>
        /// For example, system number 3 gives "3 - " followed by the IP text.
        /// </summary>
        public override string DisplayString => $"{this.SystemNumber} - {this.IP}";

        public string IP
        {
            get
            {
                return this.ip;
            }

            // Notifies unconditionally, even for an unchanged value, and also refreshes
            // DisplayString and SortableIPAddress because both are computed from IP.
            set
            {
                this.ip = value;
                this.RaisePropertyChanged(() => this.DisplayString);
                this.RaisePropertyChanged(() => this.IP);
                this.RaisePropertyChanged(() => this.SortableIPAddress);
            }
        }

        public string SortableIPAddress
        {
            get
            {
                IPAddress iPAddress;

                // Null, empty or unparsable IP text fails TryParse and yields an empty string.
                if (IPAddress.TryParse(this.IP, out iPAddress))
                    return SortingHelper.Sortify(iPAddress);

                return string.Empty;
            }
        }

        public string SoundCardIP
        {
            get
            {
                return this.soundCardIP;
            }

            set
            {
                if (this.soundCardIP != value)
                {
                    this.soundCardIP = value;
                    this.RaisePropertyChanged(() => this.SoundCardIP);
                }
            }
        }

        public uint SystemNumber
        {
            get
            {
                return this.systemNumber;
            }

            // Like IP, this notifies on every assignment, including DisplayString, which embeds
            // the number.
            set
            {
                this.systemNumber = value;
                this.RaisePropertyChanged(() => this.DisplayString);
                this.RaisePropertyChanged(() => this.SystemNumber);
            }
        }

        public bool Monitor
        {
            get
            {
                return this.monitor;
            }

            set
            {
                if (this.monitor != value)
                {
                    this.monitor = value;
                    this.RaisePropertyChanged(() => this.Monitor);
                }
            }
        }

        public bool IsAlive
        {
            get
            {
                return this.isAlive;
            }

            set
            {
                if (this.isAlive != value)
                {
                    this.isAlive = value;
                    this.RaisePropertyChanged(() => this.IsAlive);
                }
            }
        }

        public bool vACSActive
        {
            get { return _vACSActive; }
            set
            {
                if (_vACSActive != value)
                {
                    _vACSActive = value;
                    RaisePropertyChanged(() => vACSActive);
                }
            }
        }

        /// <summary>
        /// Each value goes through its setter. IP and SystemNumber notify even when unchanged; the
        /// other properties notify only on a real change.
        /// </summary>
        public void ParseModel(RemoteVacsSystem model)
        {
            this.IP = model.IpAddress;
            this.Monitor = model.Monitor;
            this.SoundCardIP = model.SoundCardIP;
            this.SystemNumber = model.SystemNumber;
            this.IsAlive = model.IsAlive;
            this.vACSActive = model.VacsActive;
        }

        /// <summary>
        /// Writes all six properties, so ApplyToModel after ParseModel round-trips every mapped
        /// value.
        /// </summary>
        public void ApplyToModel(RemoteVacsSystem model)
        {
            model.IpAddress = this.IP;
            model.Monitor = this.Monitor;
            model.SoundCardIP = this.SoundCardIP;
            model.SystemNumber = this.SystemNumber;
            model.VacsActive = this.vACSActive;
            model.IsAlive = this.IsAlive;
        }

        public override void BeginEdit()
        {
            base.BeginEdit();

            // MemberwiseClone copies every field by value, including the current flags and system
            // number.
            this.beforeEdit = this.MemberwiseClone() as RemoteVACSSystem;
            if (this.beforeEdit != null)
            {
                // Assigns the two IP strings through the clone's own setters, so any notifications
                // are raised on the clone.
                this.beforeEdit.IP = this.IP;
                this.beforeEdit.SoundCardIP = this.SoundCardIP;
            }
        }

        public override void CancelEdit()
        {
            base.CancelEdit();

            // Without a prior BeginEdit there is nothing to restore, but base.CancelEdit has
            // already run.
            if (this.beforeEdit == null)
                return;

            // Restores only these four properties; IsAlive and vACSActive keep their current
            // values.
            this.IP = this.beforeEdit.IP;
            this.Monitor = this.beforeEdit.Monitor;
            this.SoundCardIP = this.beforeEdit.SoundCardIP;
            this.SystemNumber = this.beforeEdit.SystemNumber;

            // Clearing the snapshot makes a second CancelEdit return early instead of restoring
            // again.
            this.beforeEdit = null;
        }

        public override void EndEdit()
        {
            base.EndEdit();

            // Keeps the edited values and drops the snapshot so a later CancelEdit cannot roll
            // them back.
            this.beforeEdit = null;
        }
    }
}
