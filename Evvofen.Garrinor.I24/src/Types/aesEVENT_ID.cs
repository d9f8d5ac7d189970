/*
 * Holds an event ID as a UWORD that packs a class number and an id as class*1024+id. It is parsed
 * from and printed as "<class>e<id>" text.
 */
using System;

namespace Evvofen.Garrinor.I24.Types
{
    public class aesEVENT_ID : UWORD
    {
        /// <summary>
        /// For "3e5", lowercasing and splitting on 'e' gives 3 and 5, so the value is 3*1024+5 =
        /// 3077. ToString turns 3077 back into "3e5" only while id is below 1024.
        /// </summary>
        public aesEVENT_ID(string s)
        {
            string[] classes = s.ToLower().Split('e');
            int c = int.Parse(classes[0]);
            int id = int.Parse(classes[1]);
            Value = (ushort)(c * 1024 + id);
        }

        public aesEVENT_ID(ushort i)
        {
            Value = i;
        }

        public aesEVENT_ID(byte[] data) : base(data)
        {
        }

        public static implicit operator aesEVENT_ID(string s)
        {
            return new aesEVENT_ID(s);
        }

        public static implicit operator aesEVENT_ID(ushort i)
        {
            return new aesEVENT_ID(i);
        }

        public override string ToString()
        {
            int c = (Value / 1024);
            int id = (Value % 1024);
            return (c.ToString() + "e" + id.ToString());
        }

        public const byte TypeID = 0x50;
    }
}
