/*
 * Describes a device property chosen at runtime by level and number, exposing its value type
 * through II24Property.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public class GenericI24Property : I24Property<I24DataType>, II24Property
    {
        public GenericI24Property(I24Object owner, int level, int property, System.Type propertyType, string description)
            : base(owner, level, property, description)
        {
            PropertyType = propertyType;
            // Level 3, property 2 gives "3p2", the same form MemberID.MemberString builds for
            // properties.
            PropertyID = new aesPROPERTY_ID(string.Format("{0}p{1}", level, property));
        }

        public System.Type PropertyType { get; }

        System.Type II24Property.PropertyType => PropertyType;
    }
}
