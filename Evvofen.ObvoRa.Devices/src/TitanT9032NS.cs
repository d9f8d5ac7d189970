using System.Linq;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.TitanSubunits.NSCard;
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.TitanSubunits;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// Titan 32-way noise sensor
    /// </summary>
    public class TitanT9032NS : TitanDevice<TitanBridgeObjects<DeviceManager>>, IContainsSubunits<NSCard>
    {
        /// <summary>
        /// The single noise sensor card is subunit 1. It is added through the non-generic
        /// IContainsSubunits list, because the typed SubUnits here is a read-only filtered view.
        /// </summary>
        public TitanT9032NS()
        {
            NoiseSensorCard = new NSCard(this, 1);
            ((IContainsSubunits)this).SubUnits.Add(NoiseSensorCard);
        }

        /// <summary>
        /// System type of this titan variant
        /// </summary>
        public override SystemTypes SystemTypeID => SystemTypes.T9032NS;

        /// <summary>
        /// Titan noise sensing card
        /// </summary>
        public NSCard NoiseSensorCard { get; }

        /// <summary>
        /// List of settable subunits. Structured internally as a List of ISubunit.
        /// </summary>
        public new System.Collections.Generic.IEnumerable<NSCard> SubUnits => base.SubUnits.OfType<NSCard>();
    }
}
