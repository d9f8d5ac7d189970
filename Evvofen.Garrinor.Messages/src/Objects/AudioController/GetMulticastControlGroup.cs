/*
 * Defines an empty request (object 0x1100, message 0x0114) and a response carrying a multicast
 * address as text. The response writes ResponseBase's bytes, then the parsed address bytes.
 * Reading formats bytes 1 to 4 as dotted text and parses that text back into an address string.
 */
using System;
using System.Linq;
using System.Net;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    /// <summary>
    /// Get the Multicast Control group from the ASC type device.
    /// </summary>
    public sealed class GetMulticastControlGroup : EmptyGarrinorMessageBase<GetMulticastControlGroupResponse>
    {
        public override ushort ObjectID
        {
            get { return 0x1100; }
        }

        public override ushort MessageID
        {
            get { return 0x0114; }
        }
    }

    /// <summary>
    /// Response of the control group
    /// </summary>
    public sealed class GetMulticastControlGroupResponse : ResponseBase
    {
        /// <summary>
        /// String representing the multicast address
        /// </summary>
        public string MulticastControlGroup { get; set; }

        public override byte[] GetFields()
        {
            var results = new byte[] { };
            results = results.Concat(base.GetFields()).ToArray();
            IPAddress address;
            // A null or unparsable string writes four zero bytes. A string that parses as IPv6
            // writes 16 bytes instead of 4.
            results = IPAddress.TryParse(MulticastControlGroup, out address) 
                ? results.Concat(address.GetAddressBytes()).ToArray() 
                : results.Concat(new byte[]{0,0,0,0}).ToArray();

            return results;
        }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            IPAddress address;
            // Null input or fewer than 5 bytes leaves MulticastControlGroup unchanged. Otherwise
            // bytes a, b, c, d at positions 1 to 4 become "a.b.c.d".
            if (fields != null && fields.Length >= 5 
                && IPAddress.TryParse($"{fields[1]}.{fields[2]}.{fields[3]}.{fields[4]}", out address))
            {
                MulticastControlGroup = address.ToString();
            }
        }

        public override ushort ObjectID
        {
            get { return 0x1100; }
        }

        public override ushort MessageID
        {
            get { return 0x8114; }
        }
    }
}
