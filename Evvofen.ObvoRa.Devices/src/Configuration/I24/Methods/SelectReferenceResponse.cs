/*
 * Holds the reference number and element number of a select-reference reply. Both are set once in
 * the constructor and never change.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    using Evvofen.Garrinor.I24;
    using Evvofen.Garrinor.I24.Types;

    public class SelectReferenceResponse
    {
        public SelectReferenceResponse(UWORD referenceNumber, UWORD elementNumber)
        {
            ReferenceNumber = referenceNumber;
            ElementNumber = elementNumber;
        }

        public UWORD ReferenceNumber { get; }
        public UWORD ElementNumber { get; }
    }
}
