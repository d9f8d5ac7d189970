/*
 * Binds a Titan subunit to the four-sensor-group object set and names Nsc as its report action
 * item.
 */
using Evvofen.ObvoRa.Devices.Abstract;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.NSCard
{
    public class NSCard : TitanSubunit<NSCardObjects>
    {
        public NSCard(ITitanBridge owner, byte subunitnumber) : base(owner, subunitnumber)
        {
        }

        public override ReportActionItem ActionItem => ReportActionItem.Nsc;
    }
}
