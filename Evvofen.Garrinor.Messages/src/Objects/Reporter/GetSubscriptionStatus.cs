/*
 * Defines an empty request (object 0x4100, message 4) and a response mapping IPv4 addresses to
 * Reports flags. The response writes ResponseBase's bytes, a 16-bit entry count, then six bytes
 * per entry: four address bytes and a 16-bit Reports value. Reading starts the entries at byte 3
 * and continues until the array ends, ignoring the count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Evvofen.Garrinor.Messages.Objects.Reporter
{
    public class GetSubscriptionStatus : EmptyGarrinorMessageBase<GetSubscriptionStatusResponse>
    {
        public override ushort ObjectID
        {
            get { return 0x4100; }
        }

        public override ushort MessageID
        {
            get { return 4; }
        }
    }

    public class GetSubscriptionStatusResponse : ResponseBase
    {
        public override ushort ObjectID
        {
            get { return 0x4100; }
        }

        public override ushort MessageID
        {
            get { return 0x8004; }
        }

        public Dictionary<IPAddress, Reports> CurrentSubscriptions { get; set; }

        public override void SetFields(byte[] fields)
        {
            base.SetFields(fields);
            if (fields.Length >= 2)
            {
                // An existing dictionary is reused after clearing, so anyone holding a reference
                // to it sees the new contents.
                CurrentSubscriptions = CurrentSubscriptions ?? new Dictionary<IPAddress, Reports>();
                CurrentSubscriptions.Clear();

                // For example, 15 bytes give entries at offsets 3 and 9. A partial trailing entry
                // makes IPAddress or BitConverter throw.
                for (var offset = 3; offset < fields.Length; offset += 6)
                {
                    var ip = new IPAddress(fields.Skip(offset).Take(4).ToArray());
                    var reports = (Reports)BitConverter.ToUInt16(fields, offset + 4);

                    // A duplicate address makes Add throw.
                    CurrentSubscriptions.Add(ip, reports);
                }
            }
        }

        public override byte[] GetFields()
        {
            var results = new List<byte>();
            results.AddRange(base.GetFields());
            // A null dictionary writes a count of 0 and is then replaced by an empty one.
            results.AddRange(BitConverter.GetBytes((UInt16)(CurrentSubscriptions?.Count ?? 0)));
            CurrentSubscriptions = CurrentSubscriptions ?? new Dictionary<IPAddress, Reports>();
            foreach (var subscription in CurrentSubscriptions)
            {
                // An IPv6 key would write 16 address bytes instead of 4.
                results.AddRange(subscription.Key.GetAddressBytes());
                results.AddRange(BitConverter.GetBytes((UInt16)subscription.Value));
            }

            return results.ToArray();
        }
    }

}
