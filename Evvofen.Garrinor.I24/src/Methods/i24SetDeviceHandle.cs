/*
 * Builds a set-device-handle request that carries a single device handle; buildSend replaces any
 * existing parameters with that handle and returns the message bytes.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.Garrinor.I24.Methods
{
    public class i24SetDeviceHandle : i24MethodInterpreter
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x2003; } }
        public i24SetDeviceHandle()
        {
            this.addSendParameter("DeviceHandle", aesDEV_HANDLE.TypeID);
        }

        public byte[] buildSend(i24Message msg, aesDEV_HANDLE Handle)
        {
            msg.Parameters.Clear();
            msg.Parameters.Add(Handle);

            return msg.Message;
        }
    }
}
