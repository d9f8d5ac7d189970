/*
 * Deletes elements by element ID and returns the echoed element ID and the number deleted. Both
 * send parameters are registered once. ExecutAsync sends only the Element ID, while ExecuteAsync
 * also sends the mask. Either way InterpretResponse reads the two-word reply in registration
 * order.
 */
using Evvofen.Garrinor.I24.Types;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class DeleteElements : I24Method<DeleteElementsResponse>
    {
        public DeleteElements()
        {
            addSendParameter("Element ID", UWORD.TypeID);
            addSendParameter("ID Mask", UWORD.TypeID, false, true);

            addReplyParameter("Element ID", UWORD.TypeID);    // 0 - 2    
            addReplyParameter("Elements Deleted", UWORD.TypeID);    // 2 - 2    
        }

        /// <summary>
        /// The one-element array leaves the ID Mask registered in the constructor out of this
        /// message.
        /// </summary>
        public Task<DeleteElementsResponse> ExecutAsync(ushort elementID)
        {
            return ExecuteAsync(new I24DataType[] { (UWORD)elementID });
        }

        public Task<DeleteElementsResponse> ExecuteAsync(ushort elementID, ushort idMaskFlag)
        {
            return ExecuteAsync(new I24DataType[] { (UWORD)elementID, (UWORD)idMaskFlag });
        }

        protected override DeleteElementsResponse InterpretResponse(Evvofen.Garrinor.I24.i24Message response)
        {
            return new DeleteElementsResponse((UWORD)response.Parameters[0],    // 0 - 2   
                                              (UWORD)response.Parameters[1]);   // 2 - 2
        }
    }

    public class DeleteElementsResponse
    {
        public DeleteElementsResponse(UWORD elementId, UWORD elementsDeleted)
        {
            this.ElementId = elementId;
            this.ElementsDeleted = elementsDeleted;
        }

        public UWORD ElementId { get; }    // 0 - 2   
        public UWORD ElementsDeleted { get; }   // 2 - 2  
    }
}
