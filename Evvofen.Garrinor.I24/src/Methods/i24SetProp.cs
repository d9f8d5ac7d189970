/*
 * Builds a set-property request of one property ID followed by its value; buildSend clears the
 * message, adds both in that order and returns the message bytes.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.Garrinor.I24.Methods
{
    public class i24SetProp : i24MethodInterpreter
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x0002; } }
        public i24SetProp()
        {
            this.addSendParameter("PropertyID", aesPROPERTY_ID.TypeID);
            this.addSendParameter("Value", 0);
        }

        public byte[] buildSend(i24Message msg, aesPROPERTY_ID propID, I24DataType propValue)
        {
            msg.Parameters.Clear();
            msg.Parameters.Add(propID);
            msg.Parameters.Add(propValue);

            return msg.Message;
        }
    }
}
