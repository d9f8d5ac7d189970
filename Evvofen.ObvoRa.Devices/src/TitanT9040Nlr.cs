/*
 * Models a noise logic relay controller with a single NLCard, numbered 1. The card is created and
 * added to the inherited subunit list when the device is constructed.
 */
using Evvofen.ObvoRa.Devices.Abstract;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.TitanSubunits;
using Evvofen.ObvoRa.Devices.TitanSubunits.NLCard;
using Evvofen.ObvoRa.Services.Helpers;
using Evvofen.ObvoRa.Types;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Evvofen.ObvoRa.Devices
{
	/// <summary>
	/// Titan T9040 NLR Noise Logic Relay Controller
	/// </summary>
	public class TitanT9040Nlr : TitanDevice<I24ObjectSet<DeviceManager>>, IContainsSubunits<NLCard>
	{
		public TitanT9040Nlr() : base()
		{
			NoiseLogicCard = new NLCard(this, 1);
			_subUnits.Add(NoiseLogicCard);
		}

		public override SystemTypes SystemTypeID => SystemTypes.T9040Nlr;

		public NLCard NoiseLogicCard { get; }

		/// <summary>
		/// The new modifier hides the inherited SubUnits rather than overriding it, so a caller
		/// holding a base-typed reference still gets the untyped sequence. OfType keeps only NLCard
		/// entries.
		/// </summary>
		public new IEnumerable<NLCard> SubUnits => base.SubUnits.OfType<NLCard>();
	}
}
