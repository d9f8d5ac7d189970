/*
 * Builds the request for a group controller status method, whose send layout has eleven fields:
 * group number, the request and backup flags, the main and backup controller object and IP
 * addresses, subnet mask, default gateway, ACS type and a reset flag. The constructor registers
 * these fields by name and type, and the static buildSend fills the message in exactly that order.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.Garrinor.I24.Methods
{
    public class i24GroupControllerStatus : i24MethodInterpreter
    {
        public override aesMETHOD_ID MethodID { get { return (aesMETHOD_ID)(ushort)0x3103; } }
        public i24GroupControllerStatus()
        {
            this.addSendParameter("Group Number", UBYTE.TypeID);
            this.addSendParameter("Controller Status Request", UBYTE.TypeID);
            this.addSendParameter("Backup Not Main", UBYTE.TypeID);
            this.addSendParameter("Main Controller Address", aesOBJECT_ADDR.TypeID);
            this.addSendParameter("Main Controller IP Address", aesTRANSPORT_ADDR.TypeID);
            this.addSendParameter("Backup Controller Address", aesOBJECT_ADDR.TypeID);
            this.addSendParameter("Backup Controller IP Address", aesTRANSPORT_ADDR.TypeID);
            this.addSendParameter("Controller Subnet Mask", aesTRANSPORT_ADDR.TypeID);
            this.addSendParameter("Controller Default Gateway", aesTRANSPORT_ADDR.TypeID);
            this.addSendParameter("ACS Type", UBYTE.TypeID);
            this.addSendParameter("Reset Announce State Flag", UBYTE.TypeID);
        }

        /// <summary>
        /// Any earlier parameters in msg are cleared first, then all eleven arguments are appended
        /// in the registered order. Swapping two arguments of the same type, such as the subnet
        /// mask and the gateway, is not detected here.
        /// </summary>
        public static byte[] buildSend(i24Message msg, UBYTE groupNumber, UBYTE controllerStatusRequest, UBYTE backupNotMain, aesOBJECT_ADDR mainControllerAddress, aesTRANSPORT_ADDR mainControllerIp,
            aesOBJECT_ADDR backupControllerAddress, aesTRANSPORT_ADDR backupControllerIp, aesTRANSPORT_ADDR controllerSubnet, aesTRANSPORT_ADDR controllerDefaultGateway, UBYTE acsType, UBYTE resetAnncStateFlag)
        {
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
