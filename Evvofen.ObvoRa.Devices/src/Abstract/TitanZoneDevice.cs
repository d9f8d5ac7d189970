/*
 * Base for a zone device whose channels are kept in an int-keyed dictionary. Its constructor wraps
 * the first 16 receivers and the first 2 transmitters of the object set in CobraNet receiver and
 * transmitter objects, then stores them in the receivers and transmitters fields.
 */
using System.Collections.Generic;
using System.Linq;
using Evvofen.ObvoRa.Devices.Configuration.Cobranet;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.TitanFrame;

namespace Evvofen.ObvoRa.Devices.Abstract
{
    public abstract class TitanZoneDevice<TTitanAmpFrameObjects,TChannel> : TitanCobranetDevice<TTitanAmpFrameObjects>,
       ITitanZoneDevice<TTitanAmpFrameObjects, TChannel>
        where TTitanAmpFrameObjects : TitanZoneOwnerObjects, new()
        where TChannel : ITitanChannel
    {

        protected Dictionary<int, TChannel> TitanChannels { get; } = new Dictionary<int, TChannel>(32);

        protected TitanZoneDevice()
        {
            var r = new List<I24CobranetReceiver>();
            // The object set must hold at least 16 receivers and 2 transmitters, or ElementAt
            // throws.
            for (int i = 0; i < 16; i++) r.Add(new I24CobranetReceiver(this.ObjectSet.Receivers.ElementAt(i)));
            receivers    = r;
            var t = new List<I24CobranetTransmitter>();
            for (int i = 0; i < 2; i++) t.Add(new I24CobranetTransmitter(this.ObjectSet.Transmitters.ElementAt(i)));
            transmitters = t;
        }
        #region Implementation of ITitanZone<TChannel>

        public IEnumerable<TChannel> Channels => TitanChannels.Values;

        /// <summary>
        /// Picks by position in the dictionary's value sequence, not by key, with channel 1 as the
        /// first value. A channel number of 0, or one past the count, throws.
        /// </summary>
        public TChannel this[int channelNumber] => Channels.ElementAt(channelNumber - 1);

        #endregion
    }
}
