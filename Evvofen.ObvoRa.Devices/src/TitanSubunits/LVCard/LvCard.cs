/*
 * Binds a Titan subunit to the four-contact-group object set and names Lvio as its report action
 * item.
 */
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.LVCard
{
    public class LVCard : TitanSubunit<LVCardObjects>
    {
        public LVCard(ITitanBridge owner, byte subunitnumber) : base(owner, subunitnumber)
        {
        }

        public override ReportActionItem ActionItem => ReportActionItem.Lvio;
    }
}
