/*
 * Per-system settings: system number, netmask and other addresses, RTP connection limit and
 * transmitters, sound card, calibration take and TTS. Every address, including the netmask, is an
 * IPAddress object. Reference-typed settings and the transmitter list stay null until they are
 * assigned. Local12xxSettings extends this class.
 */
using System.Collections.Generic;
using System.Net;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class LocalSettings
    {
        #region Public Properties

        public int SystemNumber { get; set; }

        public IPAddress Netmask { get; set; }

        public bool IsBGMSource { get; set; }

        public int MaxRTPConnections { get; set; }

        public Take CalibrationTake { get; set; }

        public TTS TTS { get; set; }

        public bool KillLifelineOnStart { get; set; }

        public SoundCard SoundCard { get; set; }

        public IPAddress Server590IPAddress { get; set; }

        public IPAddress LifelineIP { get; set; }

        public IPAddress LifelineSoundCardIP { get; set; }

        public List<RtpEndpoint> RTPTransmitters { get; set; }

        #endregion
    }
}
