/*
 * Pairs a file name with image bytes; the packer skips entries whose bytes are null or empty.
 */
namespace Evvofen.ObvoRa.Devices.TouchScreenMicStations
{
    public struct TouchScreenImageEntry
    {
        public readonly string Name;
        public readonly byte[] ImageBytes;

        public TouchScreenImageEntry(string name, byte[] imageBytes)
        {
            Name = name;
            ImageBytes = imageBytes;
        }
    }
}
