using System.Linq;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.TitanSubunits.MTCard;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.TitanSubunits;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// Titan 32-way monitor station
    /// </summary>
    public class TitanT9032MT : TitanDevice<TitanBridgeObjects<DeviceManager>>, IContainsSubunits<MTCard>
    {
        /// <summary>
        /// The single monitor card is subunit 1; SubUnits filters the base list down to MTCard
        /// items.
        /// </summary>
        public TitanT9032MT()
        {
            MonitorTestCard = new MTCard(this, 1);
            _subUnits.Add(MonitorTestCard);
        }

        /// <summary>
        /// System type of this titan variant
        /// </summary>
        public override SystemTypes SystemTypeID => SystemTypes.T9032MT;

        /// <summary>
        /// Titan monitor station card
        /// </summary>
        public MTCard MonitorTestCard { get; set; }

        /// <summary>
        /// List of settable subunits. Structured internally as a List of ISubunit.
        /// </summary>
        public new System.Collections.Generic.IEnumerable<MTCard> SubUnits => base.SubUnits.OfType<MTCard>();
    }
}
