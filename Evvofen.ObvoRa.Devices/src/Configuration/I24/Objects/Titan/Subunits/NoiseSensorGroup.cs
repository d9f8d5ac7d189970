/*
 * Extends the contact group with one writable object address at member (3,0), one level above the
 * inherited (2,n) members.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits
{
    public class NoiseSensorGroup : TitanLvioContactGroup
    {
        public NoiseSensorGroup(ushort handle)
            : base(handle)
        {
        }

        [MemberID(3, 0)]
        public I24Property<aesOBJECT_ADDR> GroupSensorReportDest => InstantiateProperty<aesOBJECT_ADDR>();
    }
}
