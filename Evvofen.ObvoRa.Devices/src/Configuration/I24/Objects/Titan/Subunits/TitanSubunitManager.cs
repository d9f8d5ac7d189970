/*
 * Extends DeviceManager with one BOOLEAN property, TerminateCanBus at 3,0, which
 * TitanSubunitBridge and TitanRYManager inherit.
 */
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.I24;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits
{
    public class TitanSubunitManager: DeviceManager
    {
        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> TerminateCanBus
        {
            get { return InstantiateProperty<BOOLEAN>(); }
        }
    }
}
