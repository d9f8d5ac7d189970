using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Evvofen.ObvoRa.Services.Contracts.Transit.Data;
using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.HeadendInterface
{
    /// <summary>
    /// Interface for Headend to use
    /// </summary>
    [ServiceContract (Name = "EVVOFENTransitHeadendService")]
    public interface IHeadendService
    {
        #region Operational Contracts

        /// <summary>
        /// Get list of system domains
        /// Each domain represents a seperate entry code
        /// </summary>
        /// <returns>List of domains</returns>
        [OperationContract]
		[WebInvoke(Method="GET", BodyStyle=WebMessageBodyStyle.Bare)]
        List<Domain> GetDomains();

        /// <summary>
        /// Get list of stations associated with each domain
        /// </summary>
        /// <param name="domainID"></param>
        /// <returns>List of stations</returns>
        [OperationContract]
		[WebInvoke(Method="GET", BodyStyle=WebMessageBodyStyle.Bare)]
        List<Station> GetStations(int domainID);

        /// <summary>
        /// Get list of zones associated with each station
        /// </summary>
        /// <param name="domainID"></param>
        /// <param name="stationID"></param>
        /// <returns>List of zones</returns>
        [OperationContract]
		[WebInvoke(Method="GET", BodyStyle=WebMessageBodyStyle.Bare)]
        List<Zone> GetZones(int domainID, int stationID);
        

        /// <summary>
        /// If the domain cannot support the request at the time, it will return -1, -2, -3
        /// If the request was supportable, it will return the Request ID
        /// Request ID is for status reporting
        /// </summary>
        /// <param name="localDomain"></param>
        /// <param name="remoteDomains"></param>
        /// <param name="delayIfBusy"></param>
        /// <param name="stationIDs"></param>
        /// <param name="zoneIDs"></param>
        /// <param name="visualText"></param>
        /// <param name="audioVisualIndicator"></param>
        /// <returns>Integer Code</returns>
        [OperationContract]
		[WebInvoke(Method="POST", BodyStyle=WebMessageBodyStyle.Wrapped)]
        int MakeLiveAnnouncement(int localDomain, List<int> remoteDomains, bool delayIfBusy, List<int> stationIDs, List<int> zoneIDs, string visualText, AudioVisualIndicator audioVisualIndicator);
        

        /// <summary>
        /// If the domain cannot support the request at the time, it will return -1, -2, -3
        /// If the request was supportable, it will return the Request ID
        /// Request ID is for status reporting
        /// </summary>
        /// <param name="takes"></param>
        /// <param name="stationIDs"></param>
        /// <param name="zoneIDs"></param>
        /// <param name="audioVisualIndicator"></param>
        /// <returns>Integer Code</returns>
        [OperationContract]
		[WebInvoke(Method="POST", BodyStyle=WebMessageBodyStyle.Wrapped)]
        int MakePDRPAnnouncement(List<int> takes, List<int> stationIDs, List<int> zoneIDs, AudioVisualIndicator audioVisualIndicator);


        /// <summary>
        /// Request for Headend to terminate a specific play
        /// false if fails, true if success
        /// </summary>
        /// <param name="announcementRequestID"></param>
        /// <returns>Boolean</returns>
        [OperationContract]
		[WebInvoke(Method="POST", BodyStyle=WebMessageBodyStyle.Wrapped)]
        bool EndMadeAnnouncement(int announcementRequestID);
        #endregion
    }
}
