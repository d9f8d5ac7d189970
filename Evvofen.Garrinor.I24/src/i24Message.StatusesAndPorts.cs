using System;

namespace Evvofen.Garrinor.I24
{
    /// <summary>
    /// Values from 4 up to 64 are single bits, and mstat_PARTIAL_RESPONSE (0x80) is ORed onto
    /// another code when a message has more than one error. For example, 8 | 0x80 gives 0x88.
    /// Values 0x60 to 0x63 are not single bits, so they cannot be separated cleanly once they have
    /// been combined with other bits.
    /// </summary>
    public enum i24MessageStatus : int
    {
        /// <summary> Successful send and/or execution of the object method. </summary>
        mstat_NORMAL_ACK = 0,
        /// <summary> The object method could not be completed as requested and error
        ///   information is specified in the MessageError Typed Collection Field.</summary>
        mstat_ERROR_ACK,
        /// <summary> Alway ACK </summary>
        mstat_ALWAYS_ACK,
        /// <summary> Send request Message and never look for ACK.  Helps with uni-directional broadcast messaging. </summary>
        mstat_NEVER_ACK,
        /// <summary> One or more of the data fields within a send message was invalid </summary>
        mstat_FIELD_INVALID = 4,
        /// <summary> A given property specified within a property field was not defined/valid
        ///   for the specified device object. </summary>
        mstat_PROP_INVALID = 8,
        /// <summary> A message was received that did not contain the proper number of bytes
        ///   to satisfy a property method fields. </summary>
        mstat_PROP_WRONG_SIZE = 16,
        /// <summary> A message was received that did not contain the proper number of bytes
        ///   to satisfy the message size specified within the message. </summary>
        mstat_MSG_WRONG_SIZE = 32,
        /// <summary> The message send request could not be completed for either different
        ///   and security violation within the network. </summary>
        mstat_NOT_ALLOWED = 64,
        /// <summary> The process could not be completed successfully and some internal
        ///   state was invalid. </summary>
        mstat_COUDNT_COMPLETE = 0x60,
        /// <summary> The object could not be created because of a failure to install an
        ///   object handler. </summary>
        mstat_COUDNT_CREATE_OBJ = 0x61,
        /// <summary> A fatal DSP error occurred when attempting to service this message.
        ///   This error may be retried at a later time. </summary>
        mstat_DSP_OBJ_FAULT = 0x62,
        /// <summary> The Object has run out of internal resources.  For example no room
        ///   in network queues to process this request.  This error may only be returned
        ///   after an SBackend sbe_ACK has been received. </summary>
        mstat_DSP_RESRCE_FAULT = 0x63,
        /// <summary>
        /// Error flag gets ORd with associated error code if more than one error code
        /// within the message.
        /// </summary>
        mstat_PARTIAL_RESPONSE = 0x80,
    };

    /// <summary>
    /// Transport addresses associated with transport ports.
    /// Currently ethernet allows three ports. Other transports only allow one.
    /// </summary>
    public enum i24TransportPorts : int
    {
        /// <summary> Ethernet configuration/status protocol. </summary>
        ptEthernetCONTROL = 0,
        /// <summary> Embedded CBNET1 segment over ethernet. </summary>
        ptEthernetCBNET1 = 1,
        /// <summary> External CBNET2 segment over ethernet. </summary>
        ptEthernetCBNET2 = 2,

        // Keep same as I21 values.
        /// <summary> Alow transport port. </summary>
        ptCanbusINTERNAL = 0,
        /// <summary> High transport port. </summary>
        ptCanbusEXTERNAL = 1,
    };

    /// <summary>
    /// Codes below 0x80 count up one at a time from tstat_ACK, while 0x80 and above are kept for
    /// internal errors. A check for internal errors therefore compares against tstat_INT_ERROR_base
    /// rather than testing for one exact value.
    /// </summary>
    public enum i24TransportStatus : int
    {
        /// <summary> Successfully Sent </summary>
        tstat_ACK = 0,
        /// <summary> If Transport check failed *BEFORE* put on transport. </summary>
        tstat_NACK,
        /// <summary> Attempt to talk to an object that is not defined within the nodes
        ///   BLC Object Table. </summary>
        tstat_OBJECT_INVALID,
        /// <summary> Attempt to talk with a method that is valid. </summary>
        tstat_METHOD_INVALID,
        /// <summary> Attempt to talk to a valid object but that object is not based on
        ///   this device's object list. </summary>
        tstat_DEVICE_INVALID,
        /// <summary> Start of internal error return values. </summary>
        tstat_INT_ERROR_base = 0x80,
    };
}
