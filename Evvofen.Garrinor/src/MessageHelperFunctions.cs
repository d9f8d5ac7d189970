using System;

namespace Evvofen.Garrinor
{
    static class MessageHelperFunctions
    {
        /// <summary>
        /// Here evvofenMessageAndIPSize counts a 4-byte IP, the EVVOFEN block and the fields, all
        /// after the 6-byte pipe header. The checks enforce that length.
        /// </summary>
        public static ResponseMessage ToEVVOFENMessage(this byte[] wholeMessage, int evvofenMessageAndIPSize, int offset)
        {
            if (wholeMessage.Length < 19 || offset < 0 || evvofenMessageAndIPSize < 13 || wholeMessage.Length - offset - 6 < evvofenMessageAndIPSize)
                throw new Exception("Invalid message");

            // The 13 subtracted bytes are the IP plus the 9-byte EVVOFEN header. For example, a
            // size of 20 leaves 7 field bytes.
            var messageBytes = new byte[evvofenMessageAndIPSize - 13];
            Buffer.BlockCopy(wholeMessage, 19 + offset, messageBytes, 0, messageBytes.Length);

            return new ResponseMessage(BitConverter.ToUInt16(wholeMessage, 13 + offset),
                BitConverter.ToUInt16(wholeMessage, 15 + offset),
                BitConverter.ToUInt16(wholeMessage, 17 + offset),
                messageBytes);
        }
    }
}
