/*
 * Declares the callback contract a station calls to report the state of an announcement it was
 * asked to play.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.StationInterface
{
    /// <summary>
    /// Interface for station to call  
    /// </summary>
    [ServiceContract (Name = "EVVOFENTransitStationClient")]
    public interface IStationClient
    {
        #region Operational Contract

        /// <summary>
        /// Wrapped body style is needed because Bare allows only one body parameter, and this
        /// operation takes three.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST", BodyStyle=WebMessageBodyStyle.Wrapped)]
        void ReportAffectAnnouncementStatus(int announcementRequestID, AnnouncementState anncStatus, List<int> currentZones);
    }
    #endregion
}
