/*
 * Declares the WCF contract for an HTTP service that reads and changes device settings. It covers
 * a mobile theme number, the controller list, network settings, per-zone and per-control-group
 * sources, levels and mute flags, and device statuses. Reads are GET routes whose inputs come from
 * the query string. Writes are POST routes on the same path, so WCF tells each pair apart by HTTP
 * verb. Zone calls name a zone by controller IP plus zone number, while control-group calls take
 * only a group number.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Evvofen.ObvoRa.Services.Contracts.DCS
{
    /// <summary>
    /// Adds Controllers to the types the serializer accepts for every operation of this contract,
    /// not only where it appears as a parameter or return type.
    /// </summary>
    [ServiceKnownType(typeof(Controllers))]
    [ServiceContract(Namespace="http://vendor.example/")]
    public interface IDeviceControlService
    {
        #region Service
        /// <summary>
        /// With no UriTemplate, WCF maps this GET to the operation name with the argument in the
        /// query, as Echo?message=hi; Bare returns the string as a lone JSON value, not inside a
        /// wrapper object.
        /// </summary>
        [OperationContract]
        [WebGet(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        string Echo(string message);
        #endregion

        #region Mobile

        /// <summary>
        /// Shares the MobileTheme path with PostMobileTheme; the GET and POST verbs keep the two
        /// operations apart.
        /// </summary>
        [WebGet(UriTemplate = "MobileTheme", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        int GetMobileTheme();

        /// <summary>
        /// Wrapped body style means the JSON body is an object keyed by parameter name, for example
        /// {"theme": 2}, rather than the bare number.
        /// </summary>
        [WebInvoke(UriTemplate = "MobileTheme", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
        void PostMobileTheme(int theme);

        #endregion

        #region Controllers
        /// <summary>
        /// The route path is ConfigurableControllers, not the method name, so clients must call
        /// that string.
        /// </summary>
        [WebGet(UriTemplate = "ConfigurableControllers", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Controllers GetControllers();

        /// <summary>
        /// Unlike the other POST routes here, this one is Bare: the request body is the Controllers
        /// JSON object itself, with no outer controllers property around it.
        /// </summary>
        [WebInvoke(UriTemplate = "ConfigurableControllers", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        [OperationContract]
        void PostControllers(Controllers controllers);

        /// <summary>
        /// GET counterpart of SetNetworkSettings on the same NetworkSettings path.
        /// </summary>
        [WebGet(UriTemplate = "NetworkSettings", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Network GetNetworkSettings();

        /// <summary>
        /// Wrapped, so the settings object must sit under a networkSettings property, as
        /// {"networkSettings": {...}}, unlike the bare Controllers body above.
        /// </summary>
        [WebInvoke(UriTemplate = "NetworkSettings", Method = "POST", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Wrapped)]
        [OperationContract]
        void SetNetworkSettings(Network networkSettings);
        #endregion

        #region Device Control
        /// <summary>
        /// The query key here is ip, not controllerIP as in every other zone route, so a request
        /// using ?controllerIP= leaves the parameter unset; WCF passes a query variable missing
        /// from the request as its default, null for this string.
        /// </summary>
        [WebGet(UriTemplate = "AllZonesByController?ip={controllerIP}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Zones GetAllZonesByController(string controllerIP);

        /// <summary>
        /// Both values come from the query string; zoneNumber must parse as an int, and if it is
        /// left out the method receives 0.
        /// </summary>
        [WebGet(UriTemplate = "AllFeaturesByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json)]
        [OperationContract]
        List<string> GetAllFeaturesByZone(string controllerIP, int zoneNumber);

        /// <summary>
        /// Each BGM call below has a PGM twin with the same parameters and return type, differing
        /// only in path and method name.
        /// </summary>
        [WebGet(UriTemplate = "AllBGMSourcesByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Sources GetAllBgmSourcesByZone(string controllerIP, int zoneNumber);

        [WebGet(UriTemplate = "AllPGMSourcesByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Sources GetAllPgmSourcesByZone(string controllerIP, int zoneNumber);

        /// <summary>
        /// Returns a single Source, whereas the AllBGMSources and AllPGMSources routes return the
        /// Sources collection.
        /// </summary>
        [WebGet(UriTemplate = "BGMSourceByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Source GetBgmSourceByZone(string controllerIP, int zoneNumber);

        [WebGet(UriTemplate = "PGMSourceByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Source GetPgmSourceByZone(string controllerIP, int zoneNumber);

        /// <summary>
        /// Wrapped POST, so all three arguments travel as properties of one JSON object, as
        /// {"controllerIP": "...", "zoneNumber": 3, "sourceNumber": 2}; a GET to the same path
        /// reaches GetBgmSourceByZone instead.
        /// </summary>
        [WebInvoke(UriTemplate = "BGMSourceByZone", Method="POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetBgmSourceByZone(string controllerIP, int zoneNumber, int sourceNumber);

        /// <summary>
        /// Same body shape as SetBgmSourceByZone, on the PGMSourceByZone path.
        /// </summary>
        [WebInvoke(UriTemplate = "PGMSourceByZone", Method = "POST",BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetPgmSourceByZone(string controllerIP, int zoneNumber, int sourceNumber);

        /// <summary>
        /// The level is a plain int; the contract sets no range on it.
        /// </summary>
        [WebGet(UriTemplate = "BGMLevelByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        int GetBgmLevelByZone(string controllerIP, int zoneNumber);

        [WebGet(UriTemplate = "PGMLevelByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        int GetPgmLevelByZone(string controllerIP, int zoneNumber);

        /// <summary>
        /// Wrapped body carries controllerIP, zoneNumber and level as properties, for example
        /// {"controllerIP": "...", "zoneNumber": 3, "level": 40}.
        /// </summary>
        [WebInvoke(UriTemplate = "BGMLevelByZone", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetBgmLevelByZone(string controllerIP, int zoneNumber, int level);

        [WebInvoke(UriTemplate = "PGMLevelByZone", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetPgmLevelByZone(string controllerIP, int zoneNumber, int level);

        /// <summary>
        /// With the default Bare body style the response is a bare JSON true or false.
        /// </summary>
        [WebGet(UriTemplate = "BGMMuteByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool GetBgmMuteByZone(string controllerIP, int zoneNumber);

        [WebGet(UriTemplate = "PGMMuteByZone?controllerIP={controllerIP}&zoneNumber={zoneNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool GetPgmMuteByZone(string controllerIP, int zoneNumber);

        /// <summary>
        /// Wrapped body needs a JSON boolean under mute, as {"controllerIP": "...", "zoneNumber":
        /// 3, "mute": true}.
        /// </summary>
        [WebInvoke(UriTemplate = "BGMMuteByZone", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetBgmMuteByZone(string controllerIP, int zoneNumber, bool mute);

        [WebInvoke(UriTemplate = "PGMMuteByZone", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetPgmMuteByZone(string controllerIP, int zoneNumber, bool mute);

        /// <summary>
        /// Groups are listed for the userName given in the query; the group calls that follow take
        /// only the group number, with no controller IP or user name.
        /// </summary>
        [WebGet(UriTemplate = "AllControlGroupsByUser?userName={userName}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        ControlGroups GetAllControlGroups(string userName);

        /// <summary>
        /// controlGroupNumber must parse as an int; an omitted value arrives as 0.
        /// </summary>
        [WebGet(UriTemplate = "AllFeaturesByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        List<string> GetAllFeaturesByControlGroup(int controlGroupNumber);

        [WebGet(UriTemplate = "AllBGMSourcesByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Sources GetAllBgmSourcesByControlGroup(int controlGroupNumber);

        [WebGet(UriTemplate = "AllPGMSourcesByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Sources GetAllPgmSourcesByControlGroup(int controlGroupNumber);

        /// <summary>
        /// Single current source for the group, as opposed to the Sources list from the two routes
        /// above.
        /// </summary>
        [WebGet(UriTemplate = "BGMSourceByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Source GetBgmSourceByControlGroup(int controlGroupNumber);

        [WebGet(UriTemplate = "PGMSourceByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        Source GetPgmSourceByControlGroup(int controlGroupNumber);

        /// <summary>
        /// Wrapped body, for example {"controlGroupNumber": 5, "sourceNumber": 2}; a GET to the
        /// same path reaches GetBgmSourceByControlGroup.
        /// </summary>
        [WebInvoke(UriTemplate = "BGMSourceByControlGroup", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetBgmSourceByControlGroup(int controlGroupNumber, int sourceNumber);

        [WebInvoke(UriTemplate = "PGMSourceByControlGroup", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetPgmSourceByControlGroup(int controlGroupNumber, int sourceNumber);

        /// <summary>
        /// Group level is read as a bare JSON int, with the same shape as the zone level getters.
        /// </summary>
        [WebGet(UriTemplate="BGMLevelByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json)]
        [OperationContract]
        int GetBgmLevelByControlGroup(int controlGroupNumber);

        [WebGet(UriTemplate = "PGMLevelByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        int GetPgmLevelByControlGroup(int controlGroupNumber);
        
        /// <summary>
        /// Wrapped body with controlGroupNumber and level properties, for example
        /// {"controlGroupNumber": 5, "level": 40}.
        /// </summary>
        [WebInvoke(UriTemplate = "BGMLevelByControlGroup", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
         [OperationContract]
        void SetBgmLevelByControlGroup(int controlGroupNumber, int level);

        [WebInvoke(UriTemplate = "PGMLevelByControlGroup", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetPgmLevelByControlGroup(int controlGroupNumber, int level);

        /// <summary>
        /// Returns a bare JSON boolean for the group's mute state.
        /// </summary>
        [WebGet(UriTemplate = "BGMMuteByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool GetBgmMuteByControlGroup(int controlGroupNumber);

        [WebGet(UriTemplate = "PGMMuteByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        bool GetPgmMuteByControlGroup(int controlGroupNumber);

        /// <summary>
        /// Wrapped body, for example {"controlGroupNumber": 5, "mute": false}.
        /// </summary>
        [WebInvoke(UriTemplate = "BGMMuteByControlGroup", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetBgmMuteByControlGroup(int controlGroupNumber, bool mute);

        [WebInvoke(UriTemplate = "PGMMuteByControlGroup", Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        void SetPgmMuteByControlGroup(int controlGroupNumber, bool mute); 

        /// <summary>
        /// One of three status reads that all return DeviceStatuses: this one filters by controller
        /// IP, the next by control group, the last takes no filter.
        /// </summary>
        [WebGet(UriTemplate="DeviceStatusesByController?controllerIP={controllerIP}", RequestFormat=WebMessageFormat.Json,ResponseFormat=WebMessageFormat.Json)]
        [OperationContract]
        DeviceStatuses GetDeviceStatusesByControllerIP(string controllerIP);

        /// <summary>
        /// Group number comes from the query; an omitted value arrives as 0.
        /// </summary>
        [WebGet(UriTemplate="DeviceStatusesByControlGroup?controlGroupNumber={controlGroupNumber}", RequestFormat=WebMessageFormat.Json, ResponseFormat=WebMessageFormat.Json)]
        [OperationContract]
        DeviceStatuses GetDeviceStatusesByControlGroup(int controlGroupNumber);

        /// <summary>
        /// Takes no query parameters; the path is just DeviceStatuses.
        /// </summary>
        [WebGet(UriTemplate="DeviceStatuses", RequestFormat=WebMessageFormat.Json,ResponseFormat=WebMessageFormat.Json)]
        [OperationContract]
        DeviceStatuses GetDeviceStatuses();
        #endregion
    }
}
