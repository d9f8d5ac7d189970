/*
 * Requests the full parameter block from the owning amplifier. The request body is empty.
 * GetPropertiesAsync sends the request through the cargo-response path with a five-second timeout
 * and turns the reply bytes into a parameter-to-value map.
 */
using Evvofen.ObvoRa.Devices.Dante.Obsania.Types;
using Microsoft.VisualStudio.Threading;
using System.Net;

namespace Evvofen.ObvoRa.Devices.Dante.Obsania.Messages
{

    internal class AL006ReadParametersMessage : ObsaniaUDPMessage
    {
        /// <summary>
        /// new hides any inherited Port when accessed through this type; it starts at 0 and only
        /// this class sets it.
        /// </summary>
        public new ushort Port { get; private set; } = 0;

        internal AL006ReadParametersMessage(ObsaniaAmpU Owner)
        {
            IP = Owner.IP;
            this.Owner = Owner;
        }

        public IPAddress IP { get; private set; }
        public ObsaniaAmpU Owner { get; private set; }
        protected override AccHeader Header => AccHeader.ACC_HEADER_READ;
        protected override AccCommand Command => AccCommand.ACC_CMD_LINALD;

        protected override ushort PayloadSize => 7;

        protected override byte[] BuildPayload()
        {
            var buf = new byte[0];

            return buf;
        }

        public async Task<Dictionary<AccParameter, byte>> GetPropertiesAsync(ushort sendport, ushort receiveport, AsyncSemaphore CommunicationLocker)
        {
            var response = await SendUDPMessageWithCargoResponseAsync(Owner, TimeSpan.FromMilliseconds(5000)).ConfigureAwait(false);

            var ret = new Dictionary<AccParameter, byte>();
            if (response?.Data != null)
            {
                // The last reply byte is left out, and the byte at position i becomes parameter i,
                // so a 2049-byte reply yields 2048 entries. A null reply or null data gives an
                // empty map.
                for (var i = 0; i < response.Data.Length - 1; i++)
                {
                    ret[(AccParameter)(ushort)i] = response.Data[i];
                }
            }
            return ret;
        }
    }
}
