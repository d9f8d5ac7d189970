/*
 * Base for a subunit under a bridge device. It builds and initializes its own object set, takes
 * its handle from the bridge's handle plus its subunit number, and forwards IP and Name to the
 * bridge. Every handle assignment also recomputes GroupNumber from the handle bits.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.SNMP;
using Evvofen.ObvoRa.Devices.Events;
using Evvofen.ObvoRa.Devices.Generic;
using Evvofen.ObvoRa.Devices.TitanSubunits;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;

namespace Evvofen.ObvoRa.Devices.Abstract
{
    public abstract class TitanSubunit<TObjectSet> : ITitanSubunit<TObjectSet>
       where TObjectSet : II24ObjectSet<DeviceManager>, new()
    {
        private ushort deviceHandle;

        protected TitanSubunit(ITitanBridge owner, byte subunitnumber)
        {
            Owner              = owner;
            SubunitNumber      = subunitnumber;
            ObjectSet          = new TObjectSet();
            // Initialize receives this subunit before the handle is set. DeviceManager is read
            // from the object set, so SetDeviceHandleAsync depends on this step.
            ObjectSet.Initialize(this);
            // The sum is cut to 16 bits. For example, bridge handle 0x0200 plus subunit 3 gives
            // 0x0203, and that handle gives group 2.
            DeviceHandle = (ushort)(owner.DeviceHandle + subunitnumber);
        }

        private DeviceManager DeviceManager
        {
            get { return ObjectSet.DeviceManager; }
        }

        public abstract ReportActionItem ActionItem { get; }
        private ITitanBridge Owner { get; }
        #region Implementation of ISubunit
        public string UniqueIdentifier => SubunitNumber.ToString();

        public byte GroupNumber { get; set; }
        public ushort DeviceHandle
        {
            get { return deviceHandle; }

            set
            {
                deviceHandle = value;
                // Bits 9 to 12 give a value from 0 to 15, which maps to groups 17 to 32 when bit 8
                // is set and to groups 1 to 16 otherwise. For example, 0x0700 has bit 8 set and
                // bits 9 to 12 equal to 3, which gives group 20.
                if ((deviceHandle & 0x100) > 0)
                {
                    GroupNumber = (byte)(((deviceHandle & 0x1E00) >> 9) + 17);
                }
                else
                {
                    GroupNumber = (byte)(((deviceHandle & 0x1E00) >> 9) + 1);
                }
            }
        }

        public byte SubunitNumber { get; }
        public TObjectSet ObjectSet { get; }

        public IPAddress IP => Owner.IP;

        public string Name => Owner.Name;

        public async Task SetDeviceHandleAsync(ushort handle)
        {
            // The device is addressed by its current handle. The local handle and group change
            // only after the call completes, so if the call throws they stay as they were.
            await DeviceManager.SetDeviceHandleMethod.ExecuteAsync((aesDEV_HANDLE)this.DeviceHandle, (aesDEV_HANDLE)handle).ConfigureAwait(false);
            this.DeviceHandle = handle;
        }

        IContainsSubunits ISubunit.Owner
        {
            get => Owner;
            set { }
        }

        #endregion
    }
}
