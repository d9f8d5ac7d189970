/*
 * Holds the results of I24 configuration calls as plain value carriers. Each class takes all of
 * its values through its constructor and exposes them through get-only properties, so a built
 * result cannot be reassigned. No constructor checks, converts or copies its arguments: whatever
 * is passed is stored as given, and any checking is left to the code that builds the objects.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class ConfirmReferenceResponse
    {
        public ConfirmReferenceResponse(UWORD referenceNumber, UWORD elementNumber)
        {
            ReferenceNumber = referenceNumber;
            ElementNumber = elementNumber;
        }

        public UWORD ReferenceNumber { get; }
        public UWORD ElementNumber { get; }
    }

    /// <summary>
    /// UsedEntries and UnusedEntries are stored independently, and nothing here ties them to a
    /// total, so any expected sum has to be checked by the caller.
    /// </summary>
    public class FlushTransportRegistrationsResponse
    {
        public FlushTransportRegistrationsResponse(UWORD usedEntries, UWORD unusedEntries)
        {
            UsedEntries = usedEntries;
            UnusedEntries = unusedEntries;
        }

        public UWORD UsedEntries { get; }
        public UWORD UnusedEntries { get; }
    }

    /// <summary>
    /// Has the same shape as GetUpperLimitResponse but is a distinct type, so a value of one cannot
    /// be passed where the other is expected.
    /// </summary>
    public class GetMfrUpperLimitResponse
    {
        public GetMfrUpperLimitResponse(aesPROPERTY_ID propertyId, I24DataType value)
        {
            PropertyId = propertyId;
            Value = value;
        }

        public aesPROPERTY_ID PropertyId { get; }
        public I24DataType Value { get; }
    }

    public class GetObjectListRecord
    {
        public GetObjectListRecord(aesOBJ_HANDLE objectHandle, aesCLASS_ID classId)
        {
            ObjectHandle = objectHandle;
            ClassId = classId;
        }

        public aesOBJ_HANDLE ObjectHandle { get; }
        public aesCLASS_ID ClassId { get; }
    }

    public class GetPropertyListRecord
    {
        /// <summary>
        /// The constructor takes propertyId before propertyType, although the properties are
        /// declared with PropertyType first, so positional arguments follow the constructor order
        /// (id, type, value).
        /// </summary>
        public GetPropertyListRecord(aesPROPERTY_ID propertyId, evvofenDATA_TYPE propertyType, I24DataType value)
        {
            PropertyId = propertyId;
            PropertyType = propertyType;
            Value = value;
        }

        public evvofenDATA_TYPE PropertyType { get; }
        public aesPROPERTY_ID PropertyId { get; }
        public I24DataType Value { get; }
    }

    public class GetReferenceValueResponse
    {
        /// <summary>
        /// ReferenceValueDataLength is kept next to the bit set but never compared with it, so the
        /// stored length and the data can disagree if the caller passes mismatched values.
        /// </summary>
        public GetReferenceValueResponse(UWORD referenceNumber, UBYTE referenceValueDataLength, evvofenBitSet referenceValueData)
        {
            ReferenceNumber = referenceNumber;
            ReferenceValueDataLength = referenceValueDataLength;
            ReferenceValueData = referenceValueData;
        }

        public UWORD ReferenceNumber { get; }
        public UBYTE ReferenceValueDataLength { get; }
        public evvofenBitSet ReferenceValueData { get; }
    }

    public class GetTransportAddrResponse
    {
        /// <summary>
        /// The eight arguments map one-to-one onto the properties. Three share aesTRANSPORT_ADDR
        /// and two share UWORD, so swapping transportAddress, transportMask and
        /// defaultRouterAddress, or receiveIpPort and sendIpPort, still compiles, and callers must
        /// keep this exact order.
        /// </summary>
        public GetTransportAddrResponse(
            UBYTE transportChannel,
            UBYTE transportPortId,
            aesTRANSPORT_ADDR transportAddress,
            aesTRANSPORT_ADDR transportMask,
            aesTRANSPORT_ADDR defaultRouterAddress,
            UWORD receiveIpPort,
            UWORD sendIpPort,
            evvofenBitSet lanMacAddress
        )
        {
            TransportChannel = transportChannel;
            TransportPortId = transportPortId;
            TransportAddress = transportAddress;
            TransportMask = transportMask;
            DefaultRouterAddress = defaultRouterAddress;
            ReceiveIpPort = receiveIpPort;
            SendIpPort = sendIpPort;
            LanMacAddress = lanMacAddress;
        }

        public UBYTE TransportChannel { get; }
        public UBYTE TransportPortId { get; }
        public aesTRANSPORT_ADDR TransportAddress { get; }
        public aesTRANSPORT_ADDR TransportMask { get; }
        public aesTRANSPORT_ADDR DefaultRouterAddress { get; }
        public UWORD ReceiveIpPort { get; }
        public UWORD SendIpPort { get; }
        public evvofenBitSet LanMacAddress { get; }
    }

    public class GetUpperLimitResponse
    {
        public GetUpperLimitResponse(aesPROPERTY_ID propertyId, I24DataType value)
        {
            PropertyId = propertyId;
            Value = value;
        }

        public aesPROPERTY_ID PropertyId { get; }
        public I24DataType Value { get; }
    }

    public class ProfileBucketRecord
    {
        public ProfileBucketRecord(UWORD bucketId, STRING bucketName)
        {
            BucketId = bucketId;
            BucketName = bucketName;
        }

        public UWORD BucketId { get; }
        public STRING BucketName { get; }
    }
}
