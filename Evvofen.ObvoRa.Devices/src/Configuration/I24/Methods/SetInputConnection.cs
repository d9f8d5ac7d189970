/*
 * Routes a receiver to an audio bus by sending the destination bus, receiver number and receiver
 * sub-channel as bytes, in that order. It requests transport and message acknowledgement and
 * returns the reply message.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SetInputConnection : I24Method
    {
        public SetInputConnection()
        {
            addSendParameter("DestinationAudioBus", 01);
            addSendParameter("ReceiverNumber", 01);
            addSendParameter("ReceiverSubChannel", 01);
            addSendParameter("ReceiverBundleNumber", 02);
        }

        /// <summary>
        /// The declared ReceiverBundleNumber entry is not sent by this method.
        /// </summary>
        public Task<i24Message> ExecuteAsync(UBYTE destinationBus, UBYTE receiverNumber, UBYTE receiverSubChannel)
        {
            return base.ExecuteAsync(new Collection<I24DataType>() { destinationBus, receiverNumber, receiverSubChannel }, transportStatus: i24TransportStatus.tstat_ACK, messageStatus: i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }
}
