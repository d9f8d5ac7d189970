/*
 * Helpers shared by the BootP classes. IPAddressExtensions converts IPv4 addresses to and from
 * 32-bit numbers so ranges can be compared and walked. ArrayExtensions reads fixed-offset fields
 * out of raw BootP packets and marshals structures to and from byte arrays.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;

namespace Evvofen.Server.BootP
{
    internal static class IPAddressExtensions
    {
        public static uint ToNumber( this IPAddress value )
        {
            var bytes = value.GetAddressBytes();
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);

            return BitConverter.ToUInt32(bytes, 0);
        }/* ToNumber */

        /// <summary>
        /// Inclusive at both ends.
        /// </summary>
        public static bool InRange(this IPAddress original, IPAddress startRange, IPAddress stopRange)
        {
            return ToNumber(startRange) <= ToNumber(original) && ToNumber(original) <= ToNumber(stopRange);
        }/* InRange */

        public static IPAddress ToIPAddress(this uint number)
        {
            string result = "";

            uint shifted = 0xFF000000;
            for (int i = 0; i < 4; i++)
            {
                int shift = 8 * (3 - i);
                uint val = (number & shifted) >> shift;
                shifted >>= 8;
                result += Convert.ToString(val) + ".";
            }

            result = result.Remove(result.Length - 1, 1);
            return IPAddress.Parse(result);
        }/* ToIPAddress */
    }

    internal static class ArrayExtensions
    {
        /// <summary>
        /// Also requires the four bytes at 236–239 that BootPRequest writes, and rejects packets
        /// whose first option byte at 240 is 53.
        /// </summary>
        public static bool IsBootP(this byte[] array)
        {
            // fixed BootP header is 300 bytes and the client hardware address field holds at most 16 bytes
            if (array.Length >= 300 && array[2] <= 16 && array[236] == 99 && array[237] == 130 && array[238] == 83 && array[239] == 99 && array[240] != 53)
                return true;

            return false;
        }/* IsBootP */

        public static bool IsResponse(this byte[] array)
        {
            return (array.Length > 0 && array[0] == 2) ? true : false;
        }/* IsResponse */

        /// <summary>
        /// BitConverter.ToString renders the hardware address bytes as hyphen-separated hex, a form
        /// PhysicalAddress.Parse accepts. Byte 2 gives how many bytes to take.
        /// </summary>
        public static PhysicalAddress ClientMACAddress(this byte[] array)
        {
            return PhysicalAddress.Parse(BitConverter.ToString(array, 28, array[2]));
        }/* ClientMACAddress */

        public static IPAddress ClientIPAddress(this byte[] array)
        {
            var raw = SubArray(array, 12, 4);
            return new IPAddress(raw);
        }/* ClientIPAddress */

        /// <summary>
        /// Reverses the big-endian field at offsets 4–7 before reading it, matching how
        /// BootPRequest wrote it.
        /// </summary>
        public static uint TransactionID(this byte[] array)
        {
            var tid = SubArray(array, 4, 4);
            Array.Reverse(tid);
            return BitConverter.ToUInt32(tid, 0);
        }/* TransactionID */


        public static T[] SubArray<T>(this T[] source, int index, int length)
        {
            T[] array = new T[length];
            Array.Copy(source, index, array, 0, length);

            return array;
        }/* SubArray */

        public static T ToStructure<T>(this byte[] array)
        {
            // The array is pinned so its address stays fixed while the marshaller reads from it,
            // and the handle is freed right after.
            GCHandle handle = GCHandle.Alloc(array, GCHandleType.Pinned);
            T result = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return result;
        }/* ToStructure */

        public static byte[] ToArray<T>(this T @object)
        {
            int length = Marshal.SizeOf<T>(@object);
            byte[] arr = new byte[length];

            GCHandle handle = GCHandle.Alloc(arr, GCHandleType.Pinned);
            Marshal.StructureToPtr(@object, handle.AddrOfPinnedObject(), false);
            handle.Free();

            return arr;
        }/* ToArray */
    }

}
