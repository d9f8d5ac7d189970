/*
 * Gives data contracts a type-name member that is filled in just before serialization, and defines
 * an announcement status built on it. The base class fills its private field from the runtime
 * type, so each derived contract writes its own name without further code.
 */
using System;
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.Services.Contracts
{
    [DataContract(Namespace = "http://vendor.example/")]
    public abstract class JsonSerializableDTO
    {
        /// <summary>
        /// This member sits in the base contract, so serializers write it ahead of members declared
        /// by derived types.
        /// </summary>
        [DataMember(Order = 0)]
        private string __type;

        [OnSerializing]
        private void Serializing(StreamingContext context)
        {
            __type = GetType().Name + ":" + "http://vendor.example/";
        }

        [OnDeserializing]
        private void Deserializing(StreamingContext context)
        {
            // Sets the same value before members are read, so the field holds the local type name
            // even when the incoming data has no such member.
            __type = GetType().Name + ":" + "http://vendor.example/";
        }
    }

    [DataContract(Namespace = "http://vendor.example/")]
    public class AnnouncementStatus : JsonSerializableDTO
    {
        public AnnouncementStatus(int announcementId, StatusCodes statusCode, string helpfulMessage, AnnouncementTypes? type = null)
            : this(announcementId, new SimpleResponse(statusCode, helpfulMessage))
        {
            // The chained constructor leaves Type null, so the requested type is set here
            // afterward.
            Type = type;
        }

        public AnnouncementStatus(int announcementId, SimpleResponse status)
            : this(announcementId, status, null)
        {}

        public AnnouncementStatus(int announcementId, SimpleResponse status, AnnouncementTypes? type)
        {
            // A null status is rejected here. The first constructor always builds one, so only the
            // other two constructors can trip this check.
            if (status == null)
            {
                throw new ArgumentNullException();
            }

            Id = announcementId;
            Status = status;
            Type = type;
        }

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public SimpleResponse Status { get; set; }

        [DataMember]
        public AnnouncementTypes? Type { get; set; }
    }
}
