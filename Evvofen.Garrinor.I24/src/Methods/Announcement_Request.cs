/*
 * Defines four method messages and fills an i24Message with their parameters. Each class returns a
 * fixed MethodID and declares its parameter layout in its constructor through addSendParameter and
 * addReplyParameter. Its buildSend then clears the message's Parameters, adds the values in the
 * declared order and returns msg.Message. i24GetMultiProp takes a whole property list at once.
 * i24GetMultiProp2 keeps the message and grows the list and the layout one property at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.Garrinor.I24.Methods {
    public class i24AnnouncementRequest : i24MethodInterpreter {
        public override aesMETHOD_ID MethodID {
            get { return (aesMETHOD_ID)"2m0"; }
        }

        /// <summary>
        /// The Add calls in buildSend follow this order exactly. If either side is reordered,
        /// values end up under the wrong parameter names.
        /// </summary>
        public i24AnnouncementRequest() {
            this.addSendParameter("Group Number", UBYTE.TypeID);
            this.addSendParameter("Mic Number", UWORD.TypeID);
            this.addSendParameter("Query Code", UWORD.TypeID);
            this.addSendParameter("Entry Code", UWORD.TypeID);
            this.addSendParameter("PTT Switch State", UBYTE.TypeID);
            this.addSendParameter("Additional Data Count", UBYTE.TypeID);
        }

        /// <summary>
        /// Clearing first means a reused i24Message keeps no old values. The additional-data count
        /// is always written as zero, so nothing follows it.
        /// </summary>
        public static byte[] buildSend(i24Message msg, UBYTE groupNum, UWORD micNum, UWORD queryCode, UWORD entryCode, UBYTE pttSwitchState) {
            msg.Parameters.Clear();
            msg.Parameters.Add(groupNum);
            msg.Parameters.Add(micNum);
            msg.Parameters.Add(queryCode);
            msg.Parameters.Add(entryCode);
            msg.Parameters.Add(pttSwitchState);
            msg.Parameters.Add(new UBYTE(0));
            return msg.Message;
        }
    }

    public class i24DigitalMicStationStatus : i24MethodInterpreter {
        public override aesMETHOD_ID MethodID {
            get {
                return (aesMETHOD_ID)"3m1";
            }
        }

        public i24DigitalMicStationStatus() {
            this.addSendParameter("Group ID", UBYTE.TypeID);
            this.addSendParameter("Mic Number", UWORD.TypeID);
            this.addSendParameter("Device Type", UWORD.TypeID);
            this.addSendParameter("Device Status", UWORD.TypeID);
            this.addSendParameter("Query Manager Object Handle", aesOBJ_HANDLE.TypeID);
            this.addSendParameter("Length of Name", UBYTE.TypeID, false, false, -1, true);
            this.addSendParameter("Name", STRING.TypeID, false, false, -1, false, true);
        }

        public static byte[] buildSend(i24Message msg, UBYTE groupNum, UWORD micNum, UWORD deviceType, UWORD deviceStatus, aesOBJ_HANDLE queryMgrObjHandle, STRING name) {
            msg.Parameters.Clear();
            msg.Parameters.Add(groupNum);
            msg.Parameters.Add(micNum);
            msg.Parameters.Add(deviceType);
            msg.Parameters.Add(deviceStatus);
            msg.Parameters.Add(queryMgrObjHandle);
            // The length comes from the STRING's encoded size, which includes its zero terminator,
            // so "Mic" gives 4. In an unchecked context the (byte) cast keeps only the low eight
            // bits.
            msg.Parameters.Add(new UBYTE((byte)name.ByteLength));
            msg.Parameters.Add(name);
            return msg.Message;
        }
    }

    public class i24GetMultiProp : i24MethodInterpreter {
        public override aesMETHOD_ID MethodID {
            get { return (aesMETHOD_ID)"0m16"; }
        }

        public i24GetMultiProp() {
            this.addSendParameter("Number of properties in list", UWORD.TypeID);
            this.addSendParameter("PropertyID", aesMEMBER_ID.TypeID, false, false, 0);

            this.addReplyParameter("Number of properties in list", UWORD.TypeID);
            this.addReplyParameter("PropertyID", aesPROPERTY_ID.TypeID, true, false, 0, true);
            this.addReplyParameter("Value", 0, false, false, 0, false, true);
        }

        /// <summary>
        /// The count is written first, followed by that many IDs. The guard throws before
        /// Parameters is cleared, so a mismatched call leaves the message unchanged.
        /// </summary>
        public byte[] buildSend(i24Message msg, UWORD numberOfProperties, aesPROPERTY_ID[] propIDList) {
            if (propIDList.Length != numberOfProperties.Value)
                throw new Exception("PropertyID List not correct length.");
            msg.Parameters.Clear();
            msg.Parameters.Add(numberOfProperties);
            for (int num = 0; num < numberOfProperties.Value; num++) {
                msg.Parameters.Add(propIDList[num]);
            }
            return msg.Message;
        }
    }

    public class i24GetMultiProp2 : i24MethodInterpreter {
        public override aesMETHOD_ID MethodID {
            get { return (aesMETHOD_ID)"0m16"; }
        }

        private readonly i24Message Message;

        public i24GetMultiProp2(i24Message msg) {
            this.addSendParameter("Number of properties in list", UWORD.TypeID);
            this.addReplyParameter("Number of properties in list", UWORD.TypeID);
            msg.Parameters.Clear();
            Message = msg;
        }

        /// <summary>
        /// Each call appends one property ID to the message. It also adds one PropertyID send entry
        /// and a PropertyID plus Value reply pair, where TypeID gives the expected type of that
        /// property's value.
        /// </summary>
        public void AddParameter(aesPROPERTY_ID propID, byte TypeID) {
            this.Message.Parameters.Add(propID);
            this.addSendParameter("PropertyID", aesMEMBER_ID.TypeID);
            this.addReplyParameter("PropertyID", aesPROPERTY_ID.TypeID);
            this.addReplyParameter("Value", TypeID);
        }

        /// <summary>
        /// Call this once, after every AddParameter call, when Parameters holds only IDs. Three
        /// properties give a count of 3 in front of the three IDs. A second call would insert
        /// another count in front.
        /// </summary>
        public byte[] buildSend() {
            this.Message.Parameters.Insert(0, new UWORD((UInt16)this.Message.Parameters.Count));
            return this.Message.Message;
        }
    }
}
