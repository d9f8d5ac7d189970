/*
 * Changes the link between an input number and an output number and returns the state the device
 * reports. ExecuteAsync sends the two numbers and an action code. InterpretResponse reads the
 * input, output and connect state back into a SetConnectionResponse.
 */
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SetConnection : I24Method<SetConnectionResponse>
    {
        /// <summary>
        /// Action codes are sent as their byte value, so Connect goes out as 2 and ClearAll as 4.
        /// </summary>
        public enum ConnectionActions : byte
        {
            None = 0,
            Disconnect = 1,
            Connect = 2,
            ConnectNew = 3,
            ClearAll = 4,
            SetAll = 5,
            Set1To1 = 6,
        }

        public SetConnection()
        {
            addSendParameter("InputNumber", 1);
            addSendParameter("OutputNumber", 1);
            addSendParameter("Action", 1);

            addReplyParameter("InputNumber", 1);
            addReplyParameter("OutputNumber", 1);
            addReplyParameter("ConnectState", 13);
        }

        public Task<SetConnectionResponse> ExecuteAsync(UBYTE input, UBYTE output, ConnectionActions action)
        {
            return ExecuteAsync(new I24DataType[] { input, output, (UBYTE)(byte)action });
        }

        protected override SetConnectionResponse InterpretResponse(i24Message response)
        {
            return new SetConnectionResponse((UBYTE)response.Parameters[0], (UBYTE)response.Parameters[1], (BOOLEAN)response.Parameters[2]);
        }
    }


    /// <summary>
    /// Read-only holder for one reply; its values are set once, in the constructor.
    /// </summary>
    public class SetConnectionResponse
    {
        public SetConnectionResponse(UBYTE inputNumber, UBYTE outputNumber, BOOLEAN connectState)
        {
            InputNumber = inputNumber;
            OutputNumber = outputNumber;
            ConnectState = connectState;
        }

        public UBYTE InputNumber { get; }
        public UBYTE OutputNumber { get; }
        public BOOLEAN ConnectState { get; }
    }
}
