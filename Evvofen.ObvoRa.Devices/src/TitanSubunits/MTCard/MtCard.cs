/*
 * Binds a Titan subunit to the two-test-point-selector object set and names Mtc as its report
 * action item.
 */
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.MTCard
{
    public class MTCard : TitanSubunit<MTCardObjects>
    {
        public MTCard(ITitanBridge owner, byte subunitnumber) : base(owner, subunitnumber)
        {
        }

        public override ReportActionItem ActionItem => ReportActionItem.Mtc;
    }
}
