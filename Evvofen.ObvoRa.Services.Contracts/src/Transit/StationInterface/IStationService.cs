/*
 * Declares the web operations used to start a live or PDRP announcement on a set of zones, and to
 * end one by its request ID. All three are POSTs with wrapped bodies.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.StationInterface
{
    /// <summary>
    /// Interface for station to use
    /// </summary>
    [ServiceContract (Name = "EVVOFENTransitStationService")]
    public interface IStationService
    {
        #region Operational Contracts

        /// <summary>
        /// Wrapped style lets all five parameters travel as named members of one request body; Bare
        /// would permit only one.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST", BodyStyle=WebMessageBodyStyle.Wrapped)]
        int AffectLiveAnnouncement(int domainID, bool delayIfBusy, List<int> zones, string visualText, AudioVisualIndicator audioVisualIndicator);


        /// <summary>
        /// Unlike the live request, this one takes neither a domain, a delay flag nor visual text.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST", BodyStyle=WebMessageBodyStyle.Wrapped)]
        int AffectPDRPAnnouncement(List<int> takes, List<int> zones, AudioVisualIndicator audioVisualIndicator);


        /// <summary>
        /// Returns a bool, where the two start operations return an int.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST", BodyStyle=WebMessageBodyStyle.Wrapped)]
        bool KillAffectedAnnouncement(int announcementRequestID);

        #endregion
    }
}
