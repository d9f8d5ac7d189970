/*
 * Two request builders for one get-property method. The generic form registers the reply Value
 * with the type ID of T, and the plain form passes 0 there instead. Each buildSend clears the
 * message, adds the single property ID and returns the message bytes.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.Garrinor.I24.Methods
{
    public class i24GetProp<T> : i24MethodInterpreter
        where T : I24DataType
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x001; } }

        public i24GetProp()
        {
            this.addSendParameter("PropertyID", aesMEMBER_ID.TypeID);
            this.addReplyParameter("PropertyID", aesPROPERTY_ID.TypeID, true);
            // The reply Value's type comes from T, so the caller picks the expected value type at
            // compile time.
            this.addReplyParameter("Value", I24DataType.GetTypeID<T>());
        }

        public byte[] buildSend(i24Message msg, aesPROPERTY_ID propID)
        {
            msg.Parameters.Clear();
            msg.Parameters.Add(propID);

            return msg.Message;
        }
    }

    public class i24GetProp : i24MethodInterpreter
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x001; } }

        public i24GetProp()
        {
            this.addSendParameter("PropertyID", aesMEMBER_ID.TypeID);
            this.addReplyParameter("PropertyID", aesPROPERTY_ID.TypeID, true);
            this.addReplyParameter("Value", 0);
        }

        public byte[] buildSend(i24Message msg, aesPROPERTY_ID propID)
        {
            msg.Parameters.Clear();
            msg.Parameters.Add(propID);

            return msg.Message;
        }
    }
}
