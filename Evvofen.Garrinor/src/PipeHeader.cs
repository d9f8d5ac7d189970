/*
 * Holds the values that ReadPipeHeader decodes from a six-byte pipe frame header.
 */
namespace Evvofen.Garrinor
{
    class PipeHeader
    {
        public string MessageType { get; set; }
        public bool Incoming { get; set; }
        public int EVVOFENMessageWithIPSize { get; set; }
    }
}
