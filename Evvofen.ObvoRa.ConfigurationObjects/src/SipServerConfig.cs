using System.Collections.Generic;
using System.Net;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;

namespace Evvofen.ObvoRa.ConfigurationObjects
{
    /// <summary>
    /// Encapsulation of what was formerly a command line parameter.
    /// </summary>
    public class SipServerConfig
    {
        /// <summary>
        /// We need some way to shuffle this data between model and view
        /// </summary>
        public List<ISIPExtension> extensions;

        /// <summary>
        /// What is the local ip that we are supposed to use for SIP communication
        /// </summary>
        public IPAddress LocalIpToUse;

        /// <summary>
        /// What is the SIP port that we stick ourselves up on
        /// </summary>
        public int SipPort;

        /// <summary>
        /// What transport are we going to use
        /// </summary>
        public string Transport = "UDP"; // valid are UDP TCP

        /// <summary>
        /// If the VACS is going to IP PBX the SiteTalk stations have to all
        /// connect to the same single extension.
        /// </summary>
        public bool ConnectUsingTrunk;

        /// <summary>
        /// If trunk is enabled.. what trunk are we connecting on. This is really
        /// the extension number.
        /// </summary>
        public uint TrunkExtension;

        /// <summary>
        /// If the trunk is enabled this should be the user id we will authenticate
        /// our selves as on the IP PBX
        /// </summary>
        public string TrunkUserId;

        /// <summary>
        /// Password used when authenticating with the PBX
        /// </summary>
        public string TrunkPassword;

    }
}
