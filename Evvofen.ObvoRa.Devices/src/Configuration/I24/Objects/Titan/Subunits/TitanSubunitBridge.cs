/*
 * Adds a ResetCanBus method at MemberID 4,0 to TitanSubunitManager and reports the
 * TitanSubunitBridge class ID.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits
{
    public class TitanSubunitBridge : TitanSubunitManager
    {
        [MemberID(4, 0, MemberID.MemberTypes.Method)]
        public ResetCanBus ResetCanBusMethod
        {
            get { return InstantiateMethod<ResetCanBus>(); }
        }

        public override ClassIDs ID { get { return ClassIDs.TitanSubunitBridge; } }
    }
}
