/*
 * Shows a zone as its description, or as "Sign Zone" plus its zone number when the description is
 * blank. Cloning makes a shallow copy.
 */
using System.Globalization;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects.Devices
{
    public class DisplayZone : Zone, IDisplayZone
    {
        public DisplayZone(IZoneOwner logicalParent, int zoneID, string desc) : base(logicalParent, zoneID, desc)
        {
        }

        public DisplayZone(IZoneOwner parent) : base(parent)
        {
        }

        public override string DisplayString
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(description))
                {
                    return description;
                }
                // For example, ZoneNumber 3 with a whitespace-only description gives "Sign Zone
                // 3". Invariant culture keeps the digits independent of locale.
                return "Sign Zone " + ZoneNumber.ToString(CultureInfo.InvariantCulture);
            }
        }

        public override IZone Clone()
        {
            // MemberwiseClone copies the fields shallowly, so reference fields such as the parent
            // are shared with the original.
            return this.MemberwiseClone() as DisplayZone;
        }
    }
}
