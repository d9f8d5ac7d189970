/*
 * Binds a Titan subunit to the sensor-and-contact object set and reports under Nsc, the same item
 * NSCard uses.
 */
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.NLCard
{
    public class NLCard : TitanSubunit<NLCardObjects>
    {
        public NLCard(ITitanBridge owner, byte subunitnumber) : base(owner, subunitnumber)
        {
        }

        public override ReportActionItem ActionItem => ReportActionItem.Nsc;
    }
}
