/*
 * Declares the callback contract the headend calls to report the state of an announcement it was
 * asked to make.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Evvofen.ObvoRa.Services.Contracts.Transit.Enumerations;

namespace Evvofen.ObvoRa.Services.Contracts.Transit.HeadendInterface
{
    /// <summary>
    /// Interface for Headend to call  
    /// </summary>
    [ServiceContract (Name = "EVVOFENTransitHeadendClient")]
    public interface IHeadendClient
    {
        #region Operational Contract

        /// <summary>
        /// Wrapped body style is needed because Bare allows only one body parameter, and this
        /// operation takes three.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST", BodyStyle=WebMessageBodyStyle.Wrapped)]
        void ReportMadeAnnouncementStatus(int announcementRequestID, AnnouncementState state, List<int> currentStations);
    }
    #endregion
}
