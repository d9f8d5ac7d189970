using System.Linq;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.TitanSubunits.RYCard;
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// Titan 16-way relay controller
    /// </summary>
    public class TitanT9016RY : TitanDevice<I24ObjectSet<DeviceManager>>, IContainsSubunits<RYCard>
    {
        /// <summary>
        /// The relay card is unit 1 and is the only subunit, so SubUnits yields just this card.
        /// </summary>
        public TitanT9016RY()
        {
            RelayCard = new RYCard(this, 1);
            _subUnits.Add(RelayCard);
        }

        /// <summary>
        /// System type of this titan variant
        /// </summary>
        public override SystemTypes SystemTypeID => SystemTypes.T9016RY;

        /// <summary>
        /// Titan relay card
        /// </summary>
        public RYCard RelayCard { get; set; }

        /// <summary>
        /// List of settable subunits. Structured internally as a List of ISubunit.
        /// </summary>
        public new System.Collections.Generic.IEnumerable<RYCard> SubUnits => base.SubUnits.OfType<RYCard>();
    }
}
