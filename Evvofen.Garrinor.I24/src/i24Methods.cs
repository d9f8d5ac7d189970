/*
 * Builds a local device handle from address text and exposes shared interpreter instances for
 * common methods.
 */
using Evvofen.Garrinor.I24.Methods;
using System;

namespace Evvofen.Garrinor.I24
{
    public static class i24Methods
    {
        /// <summary>
        /// The last dot-separated field of yourip fills bits 4 to 11 (255 if it is missing or not a
        /// byte), and the low nibble of yourexenumber fills bits 0 to 3. Example: field 20 and exe
        /// 3 give 0x8000+320+3 = 0x8143.
        /// </summary>
        public static ushort GetComputerDevHandle(string yourip, byte yourexenumber)
        {
            byte h;
            try
            {
                h = Convert.ToByte(yourip.Split('.')[3]);
            }
            catch
            {
                h = 255;
            }

            return (ushort)(0x8000 + (h << 4) + (yourexenumber & 0x0F));
        }

        public static i24SetDeviceHandle SetDeviceHandle { get; } = new i24SetDeviceHandle();
        public static i24GetMultiProp GetMultiProp { get; } = new i24GetMultiProp();
        public static i24GetProp GetProp { get; } = new i24GetProp();
        public static i24SetProp SetProp { get; } = new i24SetProp();
        public static i24SetMultiProp SetMultiProp { get; } = new i24SetMultiProp();
    }
}
