/*
 * Models a logic voltage input/output controller with two LVCard subunits, numbered 1 and 2. Both
 * are added to the inherited subunit list during construction and exposed as properties and as an
 * LVCard-typed SubUnits sequence.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.TitanSubunits;
using Evvofen.ObvoRa.Devices.TitanSubunits.LVCard;
using Evvofen.ObvoRa.Services.Helpers;
using Evvofen.ObvoRa.Types;

using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Evvofen.ObvoRa.Devices
{
	/// <summary>
	/// Titan T9064 Logic Voltage Input/Output Controller
	/// </summary>
	public class TitanT9064Lvio : TitanDevice<I24ObjectSet<DeviceManager>>, IContainsSubunits<LVCard>
	{
		public TitanT9064Lvio() : base()
		{
			LogicVoltageCard1 = new LVCard(this, 1);
			LogicVoltageCard2 = new LVCard(this, 2);

			_subUnits.Add(LogicVoltageCard1);
			_subUnits.Add(LogicVoltageCard2);
		}

		public override SystemTypes SystemTypeID => SystemTypes.T9064Lvio;

		/// <summary>
		/// Assigning a new card here replaces only the property value. The instance the constructor
		/// added to the subunit list remains there, so SubUnits would not include the new card.
		/// </summary>
		public LVCard LogicVoltageCard1 { get; set; }

		public LVCard LogicVoltageCard2 { get; set; }

		public new IEnumerable<LVCard> SubUnits => base.SubUnits.OfType<LVCard>();
	}
}
