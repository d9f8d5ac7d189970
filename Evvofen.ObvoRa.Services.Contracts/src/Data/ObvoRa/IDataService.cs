/*
 * Declares a WCF web contract with an echo call and two XML-returning GET calls, plus two enums
 * that are internal to the assembly and carry no serialization attributes.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    [ServiceContract(Namespace="http://vendor.example/")]
    public interface IDataService
    {
        [OperationContract]
        [WebGet(RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json, BodyStyle=WebMessageBodyStyle.Bare)]
        string Echo(string message);

        /// <summary>
        /// The Bare XML response sends the element itself as the body; with no UriTemplate the path
        /// is the method name, vacsxml.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare)]
        XElement vacsxml();

        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Bare)]
        List<VersionInfo> versions();
    }

    enum AudioTransportModes
    {
        CobraNet,
        RTP
    }

    enum TransmitterTypes
    {
        LocalOnly,
        RemoteOrLocal,
        RemoteOnly,
        BGM
    }
}
