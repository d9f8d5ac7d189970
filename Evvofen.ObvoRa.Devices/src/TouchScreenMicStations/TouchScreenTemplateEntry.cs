/*
 * Pairs a numeric ID with an XML element, which the packer saves as templates/ID.xml.
 */
namespace Evvofen.ObvoRa.Devices.TouchScreenMicStations
{
    using System.Xml.Linq;

    public struct TouchScreenTemplateEntry
    {
        public readonly uint ID;
        public readonly XElement File;

        public TouchScreenTemplateEntry(uint id, XElement file)
        {
            ID = id;
            File = file;
        }
    }
}
