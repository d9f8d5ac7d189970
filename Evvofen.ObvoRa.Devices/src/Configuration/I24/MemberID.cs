/*
 * Attribute tagging a property with its device member address: level, ID, and whether it is a
 * property, method or event.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class MemberID : System.Attribute
    {
        public int Level;
        public int ID;
        public MemberTypes MemberType;

        public string MemberString
        {
            get
            {
                // The letter p, m or e joins level and ID, so level 3, ID 2 as a method gives
                // "3m2". An undefined enum value returns null.
                if (MemberType == MemberTypes.Property)
                    return Level.ToString() + 'p' + ID.ToString();
                else if (MemberType == MemberTypes.Method)
                    return Level.ToString() + 'm' + ID.ToString();
                else if (MemberType == MemberTypes.Event)
                    return Level.ToString() + 'e' + ID.ToString();

                return null;
            }
        }

        /// <summary>
        /// The two-argument form marks a property.
        /// </summary>
        public MemberID(int level, int id) : this(level, id, MemberTypes.Property)
        {
        }

        public MemberID(int level, int id, MemberTypes memberType)
        {
            Level = level;
            ID = id;
            MemberType = memberType;
        }

        public enum MemberTypes
        {
            Property,
            Method,
            Event,
        }
    }
}
