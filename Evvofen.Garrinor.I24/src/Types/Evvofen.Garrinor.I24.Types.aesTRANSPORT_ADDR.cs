using System;

namespace Evvofen.Garrinor.I24.Types
{
    /// <summary>This object represents an GarriNor transport address. It is defined as a long unsigned integer.</summary>
    public class aesTRANSPORT_ADDR : UDWORD
    {
        /// <summary>Integer type identifier to indicate this property is an aesTRANSPORT_ADDR.</summary>
        public new const Byte TypeID = 0x4A;

        /// <summary>
        /// Implicit casting operator.
        /// </summary>
        /// <param name="i">An uint value used to initialize the value of this object</param>
        /// <returns>An initialized <see cref="aesTRANSPORT_ADDR" />.</returns>
        public static implicit operator aesTRANSPORT_ADDR(uint i)
        {
            // The value is stored in UDWORD's byte layout, which ToString reads as an IPv4
            // address.
            return new aesTRANSPORT_ADDR(i);
        }

        /// <summary>
        /// Initializes a new aesTRANSPORT_ADDR with the value of the specified uint.
        /// </summary>
        /// <param name="i">The uint value used to initialize the value of this object.</param>
        public aesTRANSPORT_ADDR(UInt32 i)
        {
            Value = i;
        }

        /// <summary>
        /// Initializes a new aesTRANSPORT_ADDR with the value represented by the first four bytes of the specified array.
        /// </summary>
        /// <param name="data">The byte array holding the value of this object.</param>
        public aesTRANSPORT_ADDR(byte[] data) : base(data) { }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // The four data bytes are passed in order as the address octets. The data must be
            // exactly 4 or 16 bytes, or IPAddress throws.
            return new System.Net.IPAddress(this.Data).ToString();
        }
    }
}
