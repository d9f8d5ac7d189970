/*
 * Models a relay controller with two relay cards, numbered 1 and 2. Both cards are created in the
 * constructor and added to the inherited subunit list. They are then exposed as typed properties
 * and through an RYCard-typed IContainsSubunits view.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.TitanSubunits;
using Evvofen.ObvoRa.Devices.TitanSubunits.RYCard;
using Evvofen.ObvoRa.Services.Helpers;
using Evvofen.ObvoRa.Types;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Evvofen.ObvoRa.Devices
{
	/// <summary>
	/// Titan T9032 Relay Controller
	/// </summary>
	public class TitanT9032RY : TitanDevice<I24ObjectSet<DeviceManager>>, IContainsSubunits<RYCard>
	{
		public TitanT9032RY() : base()
		{
			RelayCard1 = new RYCard(this, 1);
			RelayCard2 = new RYCard(this, 2);

			_subUnits.Add(RelayCard1);
			_subUnits.Add(RelayCard2);
		}

		public override SystemTypes SystemTypeID => SystemTypes.T9032RY;

		public RYCard RelayCard1 { get; }

		public RYCard RelayCard2 { get; }

		/// <summary>
		/// This is an explicit interface implementation, so the typed view is reached only through
		/// IContainsSubunits. OfType drops any subunit that is not an RYCard.
		/// </summary>
		IEnumerable<RYCard> IContainsSubunits<RYCard>.SubUnits => SubUnits.OfType<RYCard>();
	}
}
