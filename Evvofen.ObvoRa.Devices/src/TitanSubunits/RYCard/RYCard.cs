/*
 * Binds a Titan subunit to the two-relay-group object set and names Ry as its report action item.
 */
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.RYCard
{
    public class RYCard : TitanSubunit<RYCardObjects>
    {
        public RYCard(ITitanBridge owner, byte subunitnumber) : base(owner, subunitnumber)
        {
        }

        public override ReportActionItem ActionItem => ReportActionItem.Ry;
    }
}
