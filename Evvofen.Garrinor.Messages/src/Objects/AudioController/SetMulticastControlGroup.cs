/*
 * Carries a multicast group address for the AudioController as raw address bytes, answered by a
 * GenericResponse. The address is kept as a string and converted in each direction.
 */
using Evvofen.Garrinor.Messages.Objects;
using System.Collections.Generic;
using System.Net;

namespace Evvofen.Garrinor.Messages.Objects.AudioController
{
    public sealed class SetMulticastControlGroup : GarrinorMessageBase<GenericResponse>
    {
        public string MulticastControlGroup { get; set; }

        public override byte[] GetFields()
        {
            List<byte> list = new List<byte>();
            IPAddress address;
            // A null or unparsable string sends four zero bytes, while a string that parses as
            // IPv6 yields sixteen bytes.
            if ((MulticastControlGroup != null) && IPAddress.TryParse(MulticastControlGroup, out address))
                list.AddRange(IPAddress.Parse(MulticastControlGroup).GetAddressBytes());
            else
            {
                list.Add((byte)0);
                list.Add((byte)0);
                list.Add((byte)0);
                list.Add((byte)0);
            }

            return list.ToArray();
        }

        public override void SetFields(byte[] fields)
        {
            if ((fields != null) && (fields.Length >= 4))
                MulticastControlGroup = string.Format("{0}.{1}.{2}.{3}", fields[0], fields[1], fields[2], fields[3]);
        }


        public override ushort ObjectID
        {
            get { return ((ushort)GarrinorObjectIDs.AudioController); }
        }

        public override ushort MessageID
        {
            get { return ((ushort)AudioController.MessageID.SetMulticastControlGroup); }
        }
    }
}
