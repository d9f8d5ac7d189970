/*
 * Uniform result envelope: Succeed and Fail set the Success flag and store any value as its
 * ToString text, leaving Value null when no value is passed.
 */
using System.Runtime.Serialization;

namespace Evvofen.ObvoRa.SMC.Web.Entities
{
    [DataContract]
    public class GenericResponse
    {
        [DataMember]
        public bool Success { get; set; }
        [DataMember]
        public string Message { get; set; }
        [DataMember]
        public string Value { get; set; }

        public static GenericResponse Succeed(object value = null)
        {
            return new GenericResponse
            {
                Success = true,
                Value = value?.ToString()
            };
        }

        /// <summary>
        /// Unlike Succeed, Fail also carries Message, which stays null when omitted.
        /// </summary>
        public static GenericResponse Fail(string message = null, object value = null)
        {
            return new GenericResponse
            {
                Success = false,
                Message = message,
                Value = value?.ToString()
            };
        }


    }
}
