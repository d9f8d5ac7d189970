using Evvofen.Garrinor.I24.Types;

namespace Evvofen.Garrinor.I24.Methods
{
    /// <summary>
    /// The send layout is eleven fields; buildSend adds them in the same order as the constructor
    /// declares them.
    /// </summary>
    public class i24GroupControllerStatus : i24MethodInterpreter
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x3103; } }
        public i24GroupControllerStatus()
        {
            this.addSendParameter("Group Number", 1);
            this.addSendParameter("Controller Status Request", 1);
            this.addSendParameter("Backup Not Main", 1);
            this.addSendParameter("Main Controller Address", 72);
            this.addSendParameter("Main Controller IP Address", 74);
            this.addSendParameter("Backup Controller Address", 72);
            this.addSendParameter("Backup Controller IP Address", 74);
            this.addSendParameter("Controller Subnet Mask", 74);
            this.addSendParameter("Controller Default Gateway", 74);
            this.addSendParameter("ACS Type", 1);
            this.addSendParameter("Reset Announce State Flag", 1);
        }

        /// <summary>
        /// Arguments must follow the declared field order, because each parameter is appended
        /// positionally and the order sets the wire layout.
        /// </summary>
        public static byte[] buildSend(i24Message msg, UBYTE groupNumber, UBYTE controllerStatusRequest, UBYTE backupNotMain, aesOBJECT_ADDR mainControllerAddress, aesTRANSPORT_ADDR mainControllerIp,
            aesOBJECT_ADDR backupControllerAddress, aesTRANSPORT_ADDR backupControllerIp, aesTRANSPORT_ADDR controllerSubnet, aesTRANSPORT_ADDR controllerDefaultGateway, UBYTE acsType, UBYTE resetAnncStateFlag)
        {
            // Clearing the message drops any parameters from an earlier build before the eleven
            // fields are added.
            msg.Parameters.Clear();
            msg.Parameters.Add(groupNumber);
            msg.Parameters.Add(controllerStatusRequest);
            msg.Parameters.Add(backupNotMain);
            msg.Parameters.Add(mainControllerAddress);
            msg.Parameters.Add(mainControllerIp);
            msg.Parameters.Add(backupControllerAddress);
            msg.Parameters.Add(backupControllerIp);
            msg.Parameters.Add(controllerSubnet);
            msg.Parameters.Add(controllerDefaultGateway);
            msg.Parameters.Add(acsType);
            msg.Parameters.Add(resetAnncStateFlag);

            return msg.Message;
        }
    }
}
