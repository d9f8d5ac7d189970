using System.Linq;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.TitanSubunits.LVCard;
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// Titan 32-way control/power expander
    /// </summary>
    public class TitanT9032Lvio : TitanDevice<I24ObjectSet<DeviceManager>>, IContainsSubunits<LVCard>
    {
        /// <summary>
        /// The single LVIO card is subunit 1; SubUnits filters the base list down to LVCard items.
        /// </summary>
        public TitanT9032Lvio()
        {
            LogicVoltageCard1 = new LVCard(this, 1);
            _subUnits.Add(LogicVoltageCard1);
        }

        /// <summary>
        /// System type of this titan variant
        /// </summary>
        public override SystemTypes SystemTypeID => SystemTypes.T9032Lvio;

        /// <summary>
        /// Titan LVIO card
        /// </summary>
        public LVCard LogicVoltageCard1 { get; set; }

        /// <summary>
        /// List of settable subunits. Structured internally as a List of ISubunit.
        /// </summary>
        public new System.Collections.Generic.IEnumerable<LVCard> SubUnits => base.SubUnits.OfType<LVCard>();
    }
}
