/*
 * Reads the transport addressing of one channel and port. The constructor fixes two send slots and
 * eight reply slots, and InterpretResponse casts each reply slot by position into the response.
 * One ExecuteAsync overload relies on the base method's decoding; the other sends to a given IP
 * address and decodes the raw reply itself.
 */
using System.Net;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
	public class GetTransportAddr : I24Method<GetTransportAddrResponse>
	{
		public GetTransportAddr()
		{
			addSendParameter("Transport Channel", UBYTE.TypeID);
			addSendParameter("Transport Port ID", UBYTE.TypeID);

			//0 Transport Channel: UBYTE
			//1 Transport Port ID: UBYTE
			//2 Transport Address: UDWORD
			//3 Transport Mask: UDWORD
			//4 Default Router Address: UDWORD
			//5 Receive IP Port: UWORD
			//6 Send IP Port: UWORD
			//7 LAN MAC Address: BITSET

			addReplyParameter("Transport Channel", UBYTE.TypeID);
			addReplyParameter("Transport Port ID", UBYTE.TypeID);
			addReplyParameter("Transport Address", 74);
			addReplyParameter("Transport Mask", 74);
			addReplyParameter("Default Router Address", 74);
			addReplyParameter("Receive IP Port", UWORD.TypeID);
			addReplyParameter("Send IP Port", UWORD.TypeID);
			addReplyParameter("LAN MAC Address", evvofenBitSet.TypeID);
		}

		/// <summary>
		/// Slots 2 to 4 are cast to aesTRANSPORT_ADDR, so the types registered for those positions
		/// must decode into values that allow that cast.
		/// </summary>
		protected override GetTransportAddrResponse InterpretResponse(i24Message response)
		{
            return new GetTransportAddrResponse(
               (UBYTE)response.Parameters[0],
               (UBYTE)response.Parameters[1],
               (aesTRANSPORT_ADDR)response.Parameters[2],
               (aesTRANSPORT_ADDR)response.Parameters[3],
               (aesTRANSPORT_ADDR)response.Parameters[4],
               (UWORD)response.Parameters[5],
               (UWORD)response.Parameters[6],
                (evvofenBitSet)response.Parameters[7]
            );
        }

        /// <summary>
        /// The getter always returns the ID parsed from the fixed string and ignores whatever the
        /// setter stores in the base.
        /// </summary>
        public override aesMETHOD_ID MethodID { get => (aesMETHOD_ID)"2m0"; protected set { base.MethodID = value; } }


        public Task<GetTransportAddrResponse> ExecuteAsync(UBYTE Channel, UBYTE PortId)
		{
			return ExecuteAsync([Channel, PortId]);
		}

		public async Task<GetTransportAddrResponse> ExecuteAsync(IPAddress deviceIP, UBYTE Channel, UBYTE PortId)
		{
			// This base overload yields the raw message rather than a decoded result, which is why
			// InterpretResponse is called here.
			var response = await ExecuteAsync(deviceIP, 32752, 0, [Channel, PortId]).ConfigureAwait(false);
			return InterpretResponse(response);
		}
	}
}
