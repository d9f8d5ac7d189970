/*
 * Remote system entry that adds an audio transport mode, a lifeline address and RTP transmitters,
 * using the same list type as LocalSettings.RTPTransmitters.
 */
using System.Collections.Generic;
using System.Net;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class RemoteObvoraACS : RemoteSystem
    {
        #region Public Properties

        public AudioTransportModes AudioTransportMode { get; set; }

        public IPAddress LifelineIP { get; set; }

        public List<RtpEndpoint> RTPTransmitters { get; set; }

        #endregion
    }
}
