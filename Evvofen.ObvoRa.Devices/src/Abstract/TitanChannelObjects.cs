/*
 * Gives a one-channel view over a zone owner's object set: each property reads the owner device's
 * per-channel collection for that object kind and returns the element at position Channel minus
 * one, so channel numbers are 1-based.
 */
using System.Linq;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using Evvofen.ObvoRa.Devices.Generic;

namespace Evvofen.ObvoRa.Devices.Abstract
{
    public abstract class TitanChannelObjects
    {
        private II24Device<TitanZoneOwnerObjects> OwnerDevice { get; }
        /// <summary>
        /// Must be 1 or more. Channel 0 gives index -1, so ElementAt throws
        /// ArgumentOutOfRangeException, as it does for a channel past the end of a collection.
        /// Nothing is cached, so the lookup runs on every read; channel 3, for example, reads
        /// element 2.
        /// </summary>
        private uint Channel { get; }

        protected TitanChannelObjects(II24Device<TitanZoneOwnerObjects> ownerDevice, uint channel)
        {
            OwnerDevice = ownerDevice;
            Channel     = channel;
        }

        public DuckableObjectInput PageBusInput => this.OwnerDevice.ObjectSet.PageBusInputs.ElementAt((int)Channel - 1);
        public OutputGainControl MixerOutput => this.OwnerDevice.ObjectSet.MixerOutputs.ElementAt((int)Channel - 1);
        public DuckableObjectInput BgmInput => this.OwnerDevice.ObjectSet.BgmInputs.ElementAt((int)Channel - 1);
        public TestInsert TestInsert => this.OwnerDevice.ObjectSet.TestInserts.ElementAt((int)Channel - 1);
        public PeakAudiometer Meter => this.OwnerDevice.ObjectSet.Meters.ElementAt((int)Channel - 1);
    }
}
