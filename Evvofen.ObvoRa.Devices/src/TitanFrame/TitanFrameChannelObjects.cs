/*
 * Gives one channel of a Titan amp-frame zone device direct access to its own audio objects. Each
 * property goes to the owner device's object set and picks this channel's entry from the matching
 * collection. Channel numbers start at 1, so every lookup uses index Channel minus one. Nothing is
 * cached, so each read repeats the lookup against the current collections.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.TitanFrame
{
    public class TitanFrameChannelObjects : TitanChannelObjects
    {
        /// <summary>
        /// The channel enum is passed to the base as a uint. Every property dereferences
        /// ownerDevice, so if it is null, reading any property throws.
        /// </summary>
        public TitanFrameChannelObjects(TitanZoneDevice<TitanAmpFrameObjects, TitanFrameChannel> ownerDevice, TitanFrameChannelName channel) : base(ownerDevice, (uint)channel)
        {
            OwnerDevice = ownerDevice;
            Channel = channel;
        }

        public TitanFrameChannelName Channel { get; }
        public TitanZoneDevice<TitanAmpFrameObjects, TitanFrameChannel> OwnerDevice { get; }

        /// <summary>
        /// Example: channel 3 reads element 2 of EqFilterSets. A channel number above the
        /// collection's count makes ElementAt throw ArgumentOutOfRangeException.
        /// </summary>
        public EQFilterSet EqFilter => OwnerDevice.ObjectSet.EqFilterSets.ElementAt((int)Channel - 1);
        public AudioObjectInput EqInput => OwnerDevice.ObjectSet.EqInputs.ElementAt((int)Channel - 1);
        public OutputGainControl EqOutput => OwnerDevice.ObjectSet.EqOutputs.ElementAt((int)Channel - 1);
        public DuckableObjectInput PgmInput => OwnerDevice.ObjectSet.PgmInputs.ElementAt((int)Channel - 1);

        /// <summary>
        /// Lazily yields bands 1 through 9 in order, resolving each one only when it is reached.
        /// Enumerating the sequence twice runs the lookups twice.
        /// </summary>
        public IEnumerable<ParametricEQBand> EqBands
        {
            get
            {
                yield return this.EqBand1;
                yield return this.EqBand2;
                yield return this.EqBand3;
                yield return this.EqBand4;
                yield return this.EqBand5;
                yield return this.EqBand6;
                yield return this.EqBand7;
                yield return this.EqBand8;
                yield return this.EqBand9;
            }
        }

        /// <summary>
        /// The nine EqBandsN collections run in parallel: band N of this channel is element Channel
        /// minus one of collection N.
        /// </summary>
        public ParametricEQBand EqBand1 => OwnerDevice.ObjectSet.EqBands1.ElementAt((int)Channel - 1);
        public ParametricEQBand EqBand2 => OwnerDevice.ObjectSet.EqBands2.ElementAt((int)Channel - 1);
        public ParametricEQBand EqBand3 => OwnerDevice.ObjectSet.EqBands3.ElementAt((int)Channel - 1);
        public ParametricEQBand EqBand4 => OwnerDevice.ObjectSet.EqBands4.ElementAt((int)Channel - 1);
        public ParametricEQBand EqBand5 => OwnerDevice.ObjectSet.EqBands5.ElementAt((int)Channel - 1);
        public ParametricEQBand EqBand6 => OwnerDevice.ObjectSet.EqBands6.ElementAt((int)Channel - 1);
        public ParametricEQBand EqBand7 => OwnerDevice.ObjectSet.EqBands7.ElementAt((int)Channel - 1);
        public ParametricEQBand EqBand8 => OwnerDevice.ObjectSet.EqBands8.ElementAt((int)Channel - 1);
        public ParametricEQBand EqBand9 => OwnerDevice.ObjectSet.EqBands9.ElementAt((int)Channel - 1);

        /// <summary>
        /// The delay stage is split into an input object and a SignalDelay output, both taken from
        /// the same channel index.
        /// </summary>
        public AudioObjectInput DelayInput => OwnerDevice.ObjectSet.DelayInputs.ElementAt((int)Channel - 1);
        public SignalDelay DelayOutput => OwnerDevice.ObjectSet.DelayOutputs.ElementAt((int)Channel - 1);

        public AmbientNoiseChannel AmbientNoise => OwnerDevice.ObjectSet.AmbientNoiseChannels.ElementAt((int)Channel - 1);
        public RmsLevelSensor LevelSensor => OwnerDevice.ObjectSet.LevelSensors.ElementAt((int)Channel - 1);
    }
}
