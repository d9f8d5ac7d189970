/*
 * Reads one numbered reference value. The reply carries the number, a one-byte data length and a
 * bitset, and the reply layout marks the length slot as controlling the bitset.
 */
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
	public class GetReferenceValue : I24Method<GetReferenceValueResponse>
	{
		public GetReferenceValue()
		{
			addSendParameter("Reference Number", UWORD.TypeID);

            // 0 Reference Number: UWORD
            // 1 Reference Value Data Length: UBYTE
            // 2 - xx Reference Value Data: BITSET
            addReplyParameter("Reference Number", UWORD.TypeID);
            addReplyParameter("Reference Value Data Length", UBYTE.TypeID, lengthController: true);
			addReplyParameter("Reference Value Data", evvofenBitSet.TypeID, isLengthControlled: true);
		}

		public Task<GetReferenceValueResponse> ExecuteAsync(ushort referenceNumber)
		{
			return ExecuteAsync([(UWORD)referenceNumber]);
		}

		/// <summary>
		/// All three reply slots are passed on in wire order, so the response keeps the length byte
		/// alongside the bitset it describes.
		/// </summary>
		protected override GetReferenceValueResponse InterpretResponse(i24Message response)
		{
			return new GetReferenceValueResponse(
				(UWORD)response.Parameters[0],
				(UBYTE)response.Parameters[1],
				(evvofenBitSet)response.Parameters[2]
			);
		}
	}
}
