/*
 * Two builders for the same set-multiple-properties method. i24SetMultiProp takes a count and
 * matching arrays all at once. i24SetMultiProp2 wraps one message, collects property and value
 * pairs one call at a time, and puts the count in front when it is built.
 */
using Evvofen.Garrinor.I24.Types;
using System;
using System.Collections.Generic;

namespace Evvofen.Garrinor.I24.Methods
{
    public class i24SetMultiProp : i24MethodInterpreter
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x0011; } }

        public i24SetMultiProp()
        {
            this.addSendParameter("Number of properties in list", UWORD.TypeID);
            this.addSendParameter("PropertyID", aesPROPERTY_ID.TypeID, true, false, 0, true, false, -1);
            this.addSendParameter("Value", 0, repeatController: 0);
        }

        public byte[] buildSend(i24Message msg, UWORD numberOfProperties, aesPROPERTY_ID[] propIDList, I24DataType[] propValueList)
        {
            // Both arrays must have exactly numberOfProperties entries, or an exception is thrown
            // before msg is changed.
            if (propIDList.Length != numberOfProperties.Value)
            {
                throw new Exception("PropertyID List not correct length.");
            }
            if (propValueList.Length != numberOfProperties.Value)
            {
                throw new Exception("Property Value List not correct length.");
            }

            msg.Parameters.Clear();
            msg.Parameters.Add(numberOfProperties);

            // Pairs are interleaved after the count, so a count of 2 gives the parameters count,
            // id0, value0, id1, value1.
            for (int i = 0; i < numberOfProperties.Value; i++)
            {
                msg.Parameters.Add(propIDList[i]);
                msg.Parameters.Add(propValueList[i]);
            }

            return msg.Message;
        }
    }

    public class i24SetMultiProp2: i24MethodInterpreter
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x0011; } }

        private readonly i24Message Message;

        /// <summary>
        /// Clears msg and keeps it, so later AddParameter calls append to this message.
        /// </summary>
        public i24SetMultiProp2(i24Message msg)
        {
            this.addSendParameter("Number of properties in list", UWORD.TypeID);
            msg.Parameters.Clear();
            this.Message = msg;
        }

        public void AddParameter(aesPROPERTY_ID propID, I24DataType value)
        {
            this.Message.Parameters.Add(propID);
            this.Message.Parameters.Add(value);

            this.addSendParameter("PropertyID", aesMEMBER_ID.TypeID);
            this.addSendParameter("Value", 0);
        }

        public byte[] buildSend()
        {
            // The count is half the entries present, since each AddParameter adds two. With three
            // pairs, six entries give a count of 3, which is inserted at index 0. Call this only
            // after every pair has been added.
            Message.Parameters.Insert(0, new UWORD((ushort)(Message.Parameters.Count / 2)));

            return Message.Message;
        }
    }
}
