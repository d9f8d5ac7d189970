/*
 * Exposes a client-callable domain service whose operations let a remote client manage a
 * controller: versions, logs, licences, backups, users, services, audio levels, take and image
 * files, and the XML configuration of devices and the system. Almost every operation forwards its
 * arguments unchanged to one of the injected repositories or providers and returns that result, so
 * the service itself holds no per-call state. Constructing an instance also starts a background
 * sweep that empties a tmp folder under the file repository's physical path, with a static task
 * field preventing overlapping sweeps. The only real logic is in UpdateConfig and UpdateDevice.
 * They load the system XML as a Vacs model, apply device or level changes, save it back as
 * "smVACS", push an UpdateData special command and finally notify the device config service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using OpenRiaServices.DomainServices.Hosting;
using OpenRiaServices.DomainServices.Server;
using Evvofen.ObvoRa.SMC.Web.Entities;
using System.Xml.Linq;
using System.IO;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Devices;

using System.Web;
using System.Web.UI;
using Evvofen.ObvoRa.Types;

namespace Evvofen.ObvoRa.SMC.Web.Services
{
    /// <summary>
    /// EnableClientAccess exposes the class to generated OpenRiaServices clients, and each method
    /// marked Invoke becomes a remote operation returning its value directly.
    /// </summary>
    [EnableClientAccess()]
    public class VACSDomainService : DomainService
    {
        /// <summary>
        /// All 23 dependencies are stored as given, with no null checks. A null one only fails when
        /// an operation that uses it is called, except FileRepository, which the constructor itself
        /// dereferences.
        /// </summary>
        public VACSDomainService(IVersionRepository versionRepository, IUserLogger userLogger, ILogRepository logProvider, IServiceCommunicator serviceCommunicator, IControllerConfigurer controllerConfigurer, IGroupsXmlRepository groupsXmlRepository, IMicPasswordsXmlRepository micPasswordsXmlRepository, ISipConfigRepository sipConfigRepository, IFileRepository fileRepository, IImageFileRepository imageFileRepository, ITakeFileRepository takeFileRepository, IMicTemplateFileRepository micTemplateFileRepository, IMonTestXmlRepository monTestXmlRepository, IEqXmlRepository eqXmlRepository, IAmbientXmlRepository ambientXmlRepository, ISystemXmlRepository systemXmlRepository, IFreeswitchConfigRepository freeswitchConfigRepository, ISystemSupervisionXmlRepository systemSupervisionXmlRepository, ILicenseProvider licenseProvider, IBackupProvider backupProvider, IUpdateProvider updateProvider, IAuthorizationRepository authorizationRepository, IControllerInformationProvider controllerInfoProvider)
        {
            VersionRepository = versionRepository;
            UserLogger = userLogger;
            LogProvider = logProvider;
            ServiceCommunicator = serviceCommunicator;
            ControllerConfigurer = controllerConfigurer;
            GroupsXmlRepository = groupsXmlRepository;
            MicPasswordsXmlRepository = micPasswordsXmlRepository;
            SipConfigRepository = sipConfigRepository;
            FileRepository = fileRepository;
            ImageFileRepository = imageFileRepository;
            TakeFileRepository = takeFileRepository;
            MicTemplateFileRepository = micTemplateFileRepository;
            MonTestXmlRepository = monTestXmlRepository;
            EqXmlRepository = eqXmlRepository;
            AmbientXmlRepository = ambientXmlRepository;
            SystemXmlRepository = systemXmlRepository;
            FreeswitchConfigRepository = freeswitchConfigRepository;
            SystemSupervisionXmlRepository = systemSupervisionXmlRepository;
            LicenseProvider = licenseProvider;
            BackupProvider = backupProvider;
            UpdateProvider = updateProvider;
            AuthorizationRepository = authorizationRepository;
            ControllerInfoProvider = controllerInfoProvider;

            // FileRepository must already be assigned above this line. The path is read here so
            // the background lambda captures a plain string rather than touching the repository
            // later.
            var phys = FileRepository.GetPhysicalPath();

            // kick off this as a background Task so that it does not slow down current request
            if (_cleanupTask == null)
            {
                // Task.Run lets the constructor return without waiting for the sweep, so a request
                // is not delayed by deleting files.
                _cleanupTask = Task.Run(() =>
                {
                    try
                    {
                        // Creating the folder first keeps Directory.GetFiles from throwing
                        // DirectoryNotFoundException on a fresh install. The path is plain
                        // concatenation, so "tmp" lands inside the physical directory only when
                        // that path ends with a separator.
                        if (!Directory.Exists(phys + "tmp"))
                            Directory.CreateDirectory(phys + "tmp");
                            
                        // GetFiles returns only files directly in tmp. Subfolders and anything
                        // inside them are left untouched.
                        var files = Directory.GetFiles(phys + "tmp");
                        foreach (var f in files)
                        {
                            // If one delete throws, for example on a locked file, the loop stops
                            // and the remaining files stay until a later sweep.
                            File.Delete(f);
                        }
                    }
                    finally
                    {
                        // Clearing the field in finally, whether the sweep succeeded or threw,
                        // lets the next constructed instance start a fresh sweep.
                        _cleanupTask = null;
                    }
                });
            }
        }
        /// <summary>
        /// Static, so it is shared by every instance of the service. Non-null means a sweep is
        /// still running, and new instances then skip starting another.
        /// </summary>
        private static Task _cleanupTask;

        /// <summary>
        /// These get-only properties are set once in the constructor and never reassigned.
        /// </summary>
        private IVersionRepository VersionRepository { get; }
        private IUserLogger UserLogger { get; }
        private IServiceCommunicator ServiceCommunicator { get; }
        private ILogRepository LogProvider { get; }
        private IControllerConfigurer ControllerConfigurer { get; }
        private IGroupsXmlRepository GroupsXmlRepository { get; }
        private IMicPasswordsXmlRepository MicPasswordsXmlRepository { get; }
        private IFileRepository FileRepository { get; }
        private IImageFileRepository ImageFileRepository { get; }
        private ITakeFileRepository TakeFileRepository { get; }
        private IMicTemplateFileRepository MicTemplateFileRepository { get; }
        private ISipConfigRepository SipConfigRepository { get; }
        private IMonTestXmlRepository MonTestXmlRepository { get; }
        private IEqXmlRepository EqXmlRepository { get; }
        private IAmbientXmlRepository AmbientXmlRepository { get; }
        private ISystemXmlRepository SystemXmlRepository { get; }
        private IFreeswitchConfigRepository FreeswitchConfigRepository { get; }
        private ISystemSupervisionXmlRepository SystemSupervisionXmlRepository { get; }
        private ILicenseProvider LicenseProvider { get; }
        private IBackupProvider BackupProvider { get; }
        private IUpdateProvider UpdateProvider { get; }
        private IAuthorizationRepository AuthorizationRepository { get; }
        private IControllerInformationProvider ControllerInfoProvider { get; }

        /// <summary>
        /// The task is returned unawaited, so the client receives the versions when the
        /// repository's asynchronous lookup completes.
        /// </summary>
        [Invoke]
        public Task<List<VersionInfo>> GetVersions() => VersionRepository.GetVersionsAsync();

        [Invoke]
        public string GetSystemTime() => ControllerInfoProvider.GetSystemTime();

        /// <summary>
        /// The time arrives as a string and is handed over unparsed, so its format is checked only
        /// by the configurer.
        /// </summary>
        [Invoke]
        public GenericResponse SetSystemTime(string invariantTime) => ControllerConfigurer.SetSystemTime(invariantTime);

        /// <summary>
        /// Every special command from this service passes true as the second argument, including
        /// the UpdateData commands sent by UpdateConfig and UpdateDevice.
        /// </summary>
        [Invoke]
        public GenericResponse RunSpecialCommand(string command) => ServiceCommunicator.RunSpecialCommand(command, true);

        [Invoke]
        public GenericResponse SaveComparedFiles(XElement current, XElement loaded) => SystemXmlRepository.SaveComparedFiles(current, loaded);

        [Invoke]
        public GenericResponse SaveUserLogAction(string user, string message) => UserLogger.SaveUserLogAction(user, message);

        [Invoke]
        public GenericResponse LogFaultSuppression(bool isSuppressed, int? deviceId, int? faultType, int? faultNumber, string description) => UserLogger.LogFaultSuppression(isSuppressed, deviceId, faultType, faultNumber, description);

        [Invoke]
        public List<LogEntry> GetLog(string logName) => LogProvider.GetLog(logName);

        [Invoke]
        public GenericResponse SetNetworkProperties(string newIpAddress, string netMask, string gateway, string oldIpAddress) => ControllerConfigurer.SetNetworkProperties(newIpAddress, netMask, gateway, oldIpAddress);

        [Invoke]
        public GenericResponse RebootSystem() => ControllerConfigurer.RebootSystem();

        [Invoke]
        public ApplicationSettings GetApplicationSettings() => ControllerInfoProvider.GetApplicationSettings();

        [Invoke]
        public XElement GetGroups() => GroupsXmlRepository.GetGroupsXml();

        [Invoke]
        public XElement GetMicPasswords() => MicPasswordsXmlRepository.GetMicPasswordsXml();

        /// <summary>
        /// Upload state lives in FileRepository between the Begin and bytes calls; this service
        /// keeps none of it.
        /// </summary>
        [Invoke]
        public GenericResponse BeginLargeFileUpload() => FileRepository.BeginLargeFileUpload();

        /// <summary>
        /// The count travels beside the buffer, letting the repository use fewer bytes than the
        /// array holds.
        /// </summary>
        [Invoke]
        public GenericResponse UploadLargeFileBytes(byte[] bytes, int count) => FileRepository.UploadLargeFileBytes(bytes, count);

        [Invoke]
        public GenericResponse PackageTouchMicFiles(IEnumerable<int> templateIds, IEnumerable<XElement> templateXml, IEnumerable<XElement> verticalXml) => MicTemplateFileRepository.PackageTouchMicFiles(templateIds, templateXml, verticalXml);

        [Invoke]
        public GenericResponse EndMicTemplateImageUpload(int micTemplateId) => MicTemplateFileRepository.EndMicTemplateImageUpload(micTemplateId);

        [Invoke]
        public GenericResponse EndMicTemplateVerticalImageUpload(int micTemplateId) => MicTemplateFileRepository.EndMicTemplateVerticalImageUpload(micTemplateId);

        [Invoke]
        public byte[] GetMicTemplateImage(int micTemplateId) => MicTemplateFileRepository.GetMicTemplateImage(micTemplateId);

        [Invoke]
        public byte[] GetMicTemplateVerticalImage(int micTemplateId) => MicTemplateFileRepository.GetMicTemplateVerticalImage(micTemplateId);

        [Invoke]
        public byte[] GetHostedImage(string fileName) => ImageFileRepository.GetNamedImage(fileName);

        [Invoke]
        public GenericResponse EndTakeFileUpload(int systemNumber, string fileName, TakeTypes takeType) => TakeFileRepository.EndTakeFileUpload(systemNumber, fileName, takeType);

        /// <summary>
        /// The TimeSpan is flattened to seconds for the client. For example, a take of 1 minute
        /// 30.5 seconds returns 90.5.
        /// </summary>
        [Invoke]
        public double GetTakeFileDuration(string fileName) => TakeFileRepository.GetTakeFileDuration(fileName).TotalSeconds;

        [Invoke]
        public GenericResponse BeginTakeFileDownload(string fileName, TakeTypes takeType) => TakeFileRepository.BeginTakeFileDownload(fileName, takeType);

        [Invoke]
        public GenericResponse BeginImageFileDownload(string fileName) => ImageFileRepository.BeginImageFileDownload(fileName);

        /// <summary>
        /// The client supplies the offset on each call, so download position is tracked by the
        /// caller rather than by this service.
        /// </summary>
        [Invoke]
        public byte[] DownloadLargeFile(int offset) => FileRepository.DownloadLargeFile(offset);

        [Invoke]
        public GenericResponse SaveSipServerConfigXml(int sipPort, string localIp, bool isTcp, List<string> extensions) => SipConfigRepository.SaveSipServerConfigXml(sipPort, localIp, isTcp, extensions);

        [Invoke]
        public GenericResponse RestartService(string serviceName) => ControllerConfigurer.RestartService(serviceName);

        [Invoke]
        public GenericResponse AdjustTakeFileVolume(string fileName, float scaleFactor) => TakeFileRepository.AdjustTakeFileVolume(fileName, scaleFactor);

        [Invoke]
        public GenericResponse PushAllTakes(int systemNumber) => TakeFileRepository.PushAllTakes(systemNumber);

        [Invoke]
        public GenericResponse EndAlertImageUpload(string fileName) => ImageFileRepository.EndAlertImageUpload(fileName);

        [Invoke]
        public XElement LoadMonTestXml(int devID) => MonTestXmlRepository.LoadMonTestXml(devID);

        /// <summary>
        /// The three lists name the devices that still have mon test, EQ and ambient XML. The
        /// configurer uses them to decide which secondary XML is orphaned.
        /// </summary>
        [Invoke]
        public GenericResponse ClearOrphanedSecondaryXml(List<int> monTestDevices, List<int> eqDevices, List<int> ambientDevices) => ControllerConfigurer.ClearOrphanedSecondaryXml(monTestDevices, eqDevices, ambientDevices);
                
        [Invoke]
        public GenericResponse SaveMonTestXml(int devID, XElement xml) => MonTestXmlRepository.SaveMonTestXml(devID, xml);

        [Invoke]
        public GenericResponse SaveEqXml(int devID, int zoneID, XElement xml) => EqXmlRepository.SaveEqXml(devID, zoneID, xml);

        [Invoke]
        public GenericResponse SaveSoundMaskXml(int devID, int zoneID, XElement xml) => EqXmlRepository.SaveSoundMaskXml(devID, zoneID, xml);

        [Invoke]
        public GenericResponse SaveAmbientXml(int devID, int zoneID, XElement xml) => AmbientXmlRepository.SaveAmbientXml(devID, zoneID, xml);

        [Invoke]
        public GenericResponse SaveMicTemplateXml(int templateID, XElement el) => MicTemplateFileRepository.SaveMicTemplateXml(templateID, el);

        [Invoke]
        public XElement LoadMicTemplateXml(int templateID) => MicTemplateFileRepository.LoadMicTemplateXml(templateID);

        /// <summary>
        /// Sends each node in input order through SendToDeviceConfigService, so the service
        /// recovery setup runs once per node. The result list matches the input one to one, an
        /// empty input gives an empty list, and a null input throws ArgumentNullException from
        /// Select.
        /// </summary>
        public List<GenericResponse> SendToDeviceConfigServiceMultiple(IEnumerable<XElement> nodes, bool waitForResponse) => nodes.Select(node => SendToDeviceConfigService(node, waitForResponse)).ToList();
        
        [Invoke]
        public List<DiscoveredDevice> GetOnlineDevices()
        {
            // The discovery service is started before the query so the communicator has something
            // to ask. A null device list from the communicator is passed through as null because
            // of the ?. operator.
            ControllerConfigurer.StartServices(new[] { "svcvACSDiscovery" });
            return ServiceCommunicator.GetOnlineDevices()?.Select(d => DiscoveredDevice.FromDevice(d, true)).ToList();
        }

        [Invoke]
        public GenericResponse SendToDeviceConfigService(XElement node, bool waitForResponse)
        {
            // Before every send, the named service gets its recovery and start type set, so a
            // stopped or misconfigured service is set up before the node is delivered.
            ControllerConfigurer.SetRecoveryAndStartTypeForRunningService("EVVOFEN Device Config Service");
            return ServiceCommunicator.SendToDeviceConfigService(node, waitForResponse);
        }

        [Invoke]
        public XElement LoadEqXml(int devID, string tag, int zoneID) => EqXmlRepository.LoadEqXml(devID, tag, zoneID);

        [Invoke]
        public XElement LoadSoundMaskXml(int devID, int zoneID) => EqXmlRepository.LoadSoundMaskXml(devID, zoneID);

        [Invoke]
        public XElement LoadAmbientXml(int devID, int zoneID) => AmbientXmlRepository.LoadAmbientXml(devID, zoneID);

        [Invoke]
        public string DownloadEqXml(XElement eqelement) => EqXmlRepository.PrepareEqXmlForDownload(eqelement);

        [Invoke]
        public XElement GetSystem() => SystemXmlRepository.GetSystem();

        [Invoke]
        public GenericResponse SaveGroupXml(XElement newXml) => GroupsXmlRepository.SaveGroupXml(newXml);

        [Invoke]
        public GenericResponse SavePasswordXml(XElement newXml) => MicPasswordsXmlRepository.SavePasswordXml(newXml);

        /// <summary>
        /// The default XML is a string, and the repository decides whether the stored EQ for this
        /// device and zone counts as empty.
        /// </summary>
        [Invoke]
        public GenericResponse SaveEqIfEmpty(int deviceID, int zoneID, string defaultXml) => EqXmlRepository.SaveEqIfEmpty(deviceID, zoneID, defaultXml);

        [Invoke]
        public GenericResponse SaveSoundMaskIfEmpty(int deviceID, int zoneID, string defaultXml) => EqXmlRepository.SaveSoundMaskIfEmpty(deviceID, zoneID, defaultXml);

        public GenericResponse SaveAmbientIfEmpty(int deviceID, int zoneID, string defaultXml) => AmbientXmlRepository.SaveAmbientIfEmpty(deviceID, zoneID, defaultXml);

        [Invoke]
        public GenericResponse SaveMonTestIfEmpty(int deviceID, string defaultXml) => MonTestXmlRepository.SaveMonTestIfEmpty(deviceID, defaultXml);

        [Invoke]
        public GenericResponse DeleteFreeswitchConfiguration() => FreeswitchConfigRepository.DeleteFreeswitchConfiguration();

        [Invoke]
        public GenericResponse UpdateFreeswitch(XElement systemXml, string localIpv4) => FreeswitchConfigRepository.UpdateFreeswitch(systemXml, localIpv4);

        [Invoke]
        public GenericResponse SaveSystemXml(string sysType, XElement newXml) => SystemXmlRepository.SaveSystemXml(sysType, newXml);

        [Invoke]
        public XElement GetSystemSupervisionConfigXml() => SystemSupervisionXmlRepository.GetSystemSupervisionConfigXml();
        [Invoke]
        public XElement GetToneScheduleXml() => SystemXmlRepository.GetToneScheduleXml();

        [Invoke]
        public GenericResponse SaveToneScheduleXml(XElement el) => SystemXmlRepository.SaveToneScheduleXml(el);

        [Invoke]
        public GenericResponse SaveSystemSupervisionConfigXml(XElement el) => SystemSupervisionXmlRepository.SaveSystemSupervisionConfigXml(el);

        [Invoke]
        public GenericResponse SaveLookupTableXml(int tableNumber, XElement el) => SystemXmlRepository.SaveLookupTableXml(tableNumber, el);

        [Invoke]
        public XElement GetPromptsXml() => SystemXmlRepository.GetPromptsXml();

        [Invoke]
        public XElement GetLifelineXml() => SystemXmlRepository.GetLifelineXml();

        [Invoke]
        public GenericResponse SaveLifelineXml(XElement lifelineDoc) => SystemXmlRepository.SaveLifelineXml(lifelineDoc);

        [Invoke]
        public GenericResponse DeleteLifelineXml()  => SystemXmlRepository.DeleteLifelineXml();

        [Invoke]
        public GenericResponse StartTrialLicense(SystemType systemType) => LicenseProvider.StartTrialLicense(systemType);

        [Invoke]
        public string GetLicenseFilePath(SystemType systemType, int licenseId) => LicenseProvider.GetLicenseFilePath(systemType, licenseId);

        [Invoke]
        public GenericResponse SaveLicenseFile(SystemType systemType, byte[] fileContents) => LicenseProvider.SaveLicenseFile(systemType, fileContents);

        [Invoke]
        public GenericResponse ClearLicense(SystemType systemType) => LicenseProvider.ClearLicense(systemType);

        [Invoke]
        public GenericResponse UpdateLicense(SystemType systemType, int licenseId, int hardwareId, int activationCode1, int activationCode2) => LicenseProvider.UpdateLicense(systemType, licenseId, hardwareId, activationCode1, activationCode2);

        [Invoke]
        public LicenseEntity GetLicense(SystemType systemType, bool forceNew) => LicenseProvider.GetLicense(systemType, forceNew);

        [Invoke]
        public GenericResponse SaveLicense(SystemType systemType, string licenseString) => LicenseProvider.SaveLicense(systemType, licenseString);

        [Invoke]
        public List<string> GetBackupPaths() => BackupProvider.GetBackupPaths();

        [Invoke]
        public string BackupMessages() => BackupProvider.BackupMessagesAndReturnPath();

        [Invoke]
        public string BackupConfig(string sysType) => BackupProvider.BackupConfigAndReturnPath(sysType);

        [Invoke]
        public string GetAllConfig(string sysType) => BackupProvider.GetAllConfig(sysType);

        [Invoke]
        public GenericResponse RestoreConfigBackupXml(XElement configEl) => BackupProvider.RestoreConfigBackupXml(configEl);

        [Invoke]
        public GenericResponse RestoreConfig(string filePath) => BackupProvider.RestoreConfig(filePath);

        [Invoke]
        public GenericResponse RestoreTakes(string filePath) => BackupProvider.RestoreTakes(filePath);

        public GenericResponse ResetUpdateFile() => UpdateProvider.ResetUpdateFile();

        /// <summary>
        /// The update arrives as a buffer per call, so building the update file is a sequence of
        /// calls followed by SaveUpdateFile.
        /// </summary>
        [Invoke]
        public GenericResponse BuildUpdateFile(IEnumerable<byte> buffer) => UpdateProvider.BuildUpdateFile(buffer);

        [Invoke]
        public GenericResponse SaveUpdateFile() => UpdateProvider.SaveUpdateFile();

        [Invoke]
        public List<string> GetTakeLocations() => TakeFileRepository.GetTakeLocations();

        [Invoke]
        public string LoadFile(string path) => FileRepository.LoadFile(path);

        [Invoke]
        public string SavePrintScreen(string htmlString) => FileRepository.SavePrintScreen(htmlString);

        [Invoke]
        public GenericResponse DeleteFileRelative(string relPath) => FileRepository.DeleteFileRelative(relPath);

        [Invoke]
        public GenericResponse RestoreFileRelative(string relPath) => UpdateProvider.RestoreFileRelative(relPath);

        [Invoke]
        public List<NetworkDescription> GetNetworkProperties() => ControllerInfoProvider.GetNetworkProperties();

        [Invoke]
        public LocalSoundCard GetLocalSoundcards() => ControllerInfoProvider.GetLocalSoundcard();

        [Invoke]
        public GenericResponse IdentifyDisplay(string ip) => ServiceCommunicator.IdentifyDisplay(ip);

        [Invoke]
        public GenericResponse KillAnnouncement(string ip, int announcementID) => ServiceCommunicator.KillAnnouncement(ip, announcementID);

        [Invoke]
        public GenericResponse ForceLifeline(int systemNumber) => ServiceCommunicator.ForceLifeline(systemNumber);

        [Invoke]
        public GenericResponse SendEvvofenNetReset(string ip) => ServiceCommunicator.SendEvvofenNetReset(ip);

        [Invoke]
        public GenericResponse SendServiceControlCode(string serviceName, int command) => ControllerConfigurer.SendServiceControlCode(serviceName, command);

        [Invoke]
        public GenericResponse EnableLIRService(bool isEnabled)
        {
            ControllerConfigurer.SetServiceEnabled("1200LirService", isEnabled);
            return ControllerConfigurer.ControlService("1200LirService", isEnabled);
        }

        [Invoke]
        public GenericResponse ControlVACSService(bool enabled) => ControllerConfigurer.ControlService("EVVOFEN vACS", enabled);

        [Invoke]
        public GenericResponse StartEvent(int eventID) => ServiceCommunicator.StartEvent(eventID);

        [Invoke]
        public GenericResponse StopEvent(int eventID) => ServiceCommunicator.StopEvent(eventID);

        [Invoke]
        public GenericResponse StopAllServices() => ControllerConfigurer.StopAllServices();

        [Invoke]
        public GenericResponse StartAllServices() => ControllerConfigurer.StartAllServices();

        [Invoke]
        public GenericResponse StartServices(string[] servicesToStart) => ControllerConfigurer.StartServices(servicesToStart);

        /// <summary>
        /// The enumerables are materialised to lists for the communicator, and a null argument
        /// stays null instead of becoming an empty list.
        /// </summary>
        [Invoke]
        public GenericResponse PlayPdrps(IEnumerable<int> pdrpIDs, IEnumerable<int> zoneGroupIDs, IEnumerable<int> zoneIDs, int announcementClassID) => ServiceCommunicator.PlayPdrps(pdrpIDs?.ToList(), zoneGroupIDs?.ToList(), zoneIDs?.ToList(), announcementClassID);

        [Invoke]
        public GenericResponse SetSoundcardMode(int mode) => ControllerConfigurer.SetSoundcardMode(mode);

        [Invoke]
        public GenericResponse Set1200(bool is1200) => ControllerConfigurer.Set1200(is1200);

        [Invoke]
        public GenericResponse SetSystemType(string systemType) => ControllerConfigurer.SetSystemType(systemType);
        
        [Invoke]
        public GenericResponse SetServiceEnabled(string svcName, bool enabled) => ControllerConfigurer.SetServiceEnabled(svcName, enabled);

        [Invoke]
        public GenericResponse DeleteConfigFiles() => SystemXmlRepository.DeleteConfigFiles();

        [Invoke]
        public GenericResponse EnableDante(bool enabled) => ControllerConfigurer.EnableDante(enabled);

        /// <summary>
        /// Marked both Query and Invoke, so clients can call it either as a query or as a plain
        /// operation.
        /// </summary>
        [Query]
        [Invoke]
        public IEnumerable<DeviceLevel> GetLevels(string ip, DeviceTypes deviceType, string[] deviceLevels, int zoneNumber, string[] zoneLevels) => ServiceCommunicator.GetLevels(ip, deviceType, deviceLevels, zoneNumber, zoneLevels);

        [Invoke]
        public GenericResponse SetLevel(string ip, int deviceID, DeviceTypes deviceType, string name, int zoneId, int level, int? nightTimeOffset) => ServiceCommunicator.SetLevel(ip, deviceID, deviceType, name, zoneId, level, nightTimeOffset);

        /// <summary>
        /// Dispatches on the root element's local name: "devices" recurses per device, "device"
        /// replaces one device, "SetLevels" changes zone levels, and anything else fails. The
        /// current config is loaded once here, even for "devices", where each recursive call loads
        /// its own.
        /// </summary>
        [Invoke]
        public async Task<GenericResponse> UpdateConfig(XElement xmlUpdate)
        {
            GenericResponse ret;
            var currentConfig = GetSystem().ToVacs();
            // In the "devices" case this holds the response reported back: the first one seen,
            // replaced only by the first failure after a success.
            GenericResponse saveVacsResponse = null;

            switch (xmlUpdate.Name.LocalName)
            {
                // Descendants finds device elements at any depth below the root, not only direct
                // children.
                case "devices":
                    // process multiple elements, one by one
                    foreach (var n in xmlUpdate.Descendants("device"))
                    {
                        // Each recursive call reloads the system XML, so a device saved earlier in
                        // the loop is visible to the next one.
                        ret = await UpdateConfig(n);
                        // Trace with results success, failure, success: the first is stored, the
                        // failure replaces it because the stored one succeeded, and the last is
                        // ignored. The caller therefore sees the first failure.
                        if (saveVacsResponse == null || (saveVacsResponse.Success && ret != null && !ret.Success))
                            saveVacsResponse = ret;
                    }
                    // A "devices" element with no device descendants reports success.
                    ret = saveVacsResponse ?? new GenericResponse { Success = true };
                    break;

                case "device":
                    // Through UpdateDevice, a device element with an ID of zero or less ends in
                    // NotImplementedException.
                    ret = UpdateDevice(currentConfig, xmlUpdate);
                    break;
                    
                case "SetLevels":
                    // The explicit XAttribute-to-int casts throw when an attribute is missing or
                    // not an integer, before any level is touched.
                    int devid = (int)xmlUpdate.Attribute("devid");
                    int zoneid = (int)xmlUpdate.Attribute("zoneid");
                    var updatedDevices = new List<Device>();

                    // Each child element names one level, with the element name as the key and its
                    // text as the new value.
                    foreach (var el in xmlUpdate.Elements())
                    {                    
                        // The same devid is looked up for every child, so the same device is added
                        // once per child. Three level elements give three entries, and below that
                        // means three UpdateData commands for one device.
                        var device = currentConfig.Devices.FirstOrDefault(a => a.ID == devid);
                        if (device != null)
                        {
                            updatedDevices.Add(device);
                            // A missing zone makes level null through ?., so that element is
                            // skipped, but the device has already been counted as updated.
                            var level = device.Zones?.FirstOrDefault(b => b.ID == zoneid)?.LevelsDictionary[el.Name.LocalName];
                            // double.Parse uses the server's current culture, so a value like
                            // "1,5" and a value like "1.5" parse differently depending on locale.
                            if (level != null) level.CurrentValue = double.Parse(el.Value);
                        }
                    }

                    // The list is empty when no device has devid or when SetLevels has no child
                    // elements, and both produce the "No devices match" failure.
                    if (updatedDevices.Any())
                    {
                        // The whole system model is serialised and saved, not just the changed
                        // levels.
                        var updated_xml = currentConfig.ToXml();
                        var save_vacs_resp = SaveSystemXml("smVACS", updated_xml);

                        // did we fail to save because the file is in use?
                        if (!save_vacs_resp.Success)
                        {
                            // pause 2 seconds more, try again
                            await Task.Delay(TimeSpan.FromSeconds(2d));
                            // A single retry after two seconds. If it also fails, only a warning
                            // is logged and the commands below are still sent.
                            save_vacs_resp = SaveSystemXml("smVACS", updated_xml);
                        }
                        if (!save_vacs_resp.Success)
                        {
                            Logger.Warning("Failed to save xml file");
                        }

                        foreach (var dev in updatedDevices)
                        {                                
                            // Each device is re-serialised from the updated model, so the command
                            // carries the new level values.
                            var special_resp = RunSpecialCommand($"<UpdateData>{dev.ToXml()}</UpdateData>");

                            if (!special_resp.Success)
                            {
                                Logger.Warning("Could not send special command.  Retrying: {Message}", Logger.LogParams(special_resp.Message));

                                // pause 2 seconds more, try again
                                await Task.Delay(TimeSpan.FromSeconds(2d));
                                // One retry per device after a two-second pause. A second failure
                                // is logged as an error but does not stop the loop or change the
                                // result.
                                special_resp = RunSpecialCommand($"<UpdateData>{dev.ToXml()}</UpdateData>");
                            }

                            if (!special_resp.Success)
                                Logger.Error("Could not send special command.: {Message}", Logger.LogParams(special_resp.Message));
                        }

                        // The original SetLevels element goes to the device config service, and
                        // its response alone becomes the result, so earlier save or command
                        // failures show only in the log.
                        ret = SendToDeviceConfigService(xmlUpdate, true);
                    }
                    else
                    {
                        ret = new GenericResponse
                        {
                            Success = false,
                            Message = $"No devices match device id {devid}"
                        };
                    }
                    break;

                default:
                    // XName formats as {namespace}local when the element has a namespace, so the
                    // message shows the full name.
                    ret = new GenericResponse
                    {
                        Success = false,
                        Message = $"Unknown element {xmlUpdate.Name}"
                    };
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Replaces one device in the loaded model and pushes it out in three steps, each run only
        /// while the previous step succeeded or was skipped.
        /// </summary>
        private GenericResponse UpdateDevice(Vacs vacs, XElement xmlUpdate)
        {
            var updatedDevice = xmlUpdate.ToDevice();
            if (updatedDevice.ID > 0)
            {
                GenericResponse ret = null;

                // If device is not in the config we're ok as we will inform the device again when we send the device config
                var removeIndex = vacs.Devices.FindIndex(a => a.ID == updatedDevice.ID);
                if (removeIndex != -1)
                {
                    // Removing and inserting at the same index keeps the device's position in the
                    // list, so the saved XML keeps its order.
                    vacs.Devices.RemoveAt(removeIndex);
                    vacs.Devices.Insert(removeIndex, updatedDevice);
                    // ret stays null when the device was not found, and the checks below treat
                    // that null as success.
                    ret = SaveSystemXml("smVACS", vacs.ToXml());
                }
                
                // If save failed we will not send device to device config svc as it sends the whole config with the device
                // If save succeed or device was not in config, continue to send device to device config svc
                if (ret?.Success ?? true)
                {
                    // The special command carries the incoming XML as received, not the
                    // re-serialised device.
                    ret = RunSpecialCommand($"<UpdateData>{xmlUpdate}</UpdateData>");
                }

                // If special command succeeded continue to send device to device config svc
                if (ret?.Success ?? true)
                {
                    var copy = updatedDevice.ToXml();
                    // The ForcedUpdate attribute is always set to false on the element sent,
                    // whatever the incoming XML held.
                    copy.SetAttributeValue("ForcedUpdate", false);
                    ret = SendToDeviceConfigService(copy, true);
                }
                // The response is from the last step attempted: a failed save, a failed special
                // command, or the device config service's reply.
                return ret;
            }

            // Reached only when the parsed device ID is zero or negative.
            throw new NotImplementedException();
        }

        [Invoke]
        public GenericResponse SetUserPermissions(UserPermissions permissions) => AuthorizationRepository.SetUserPermissions(permissions);

        [Invoke]
        public GenericResponse AddUser(User newUser) => AuthorizationRepository.AddUser(newUser);

        [Invoke]
        public User GetUser(string userName) => AuthorizationRepository.GetUser(userName);

        [Invoke]
        public GenericResponse EditUser(User user) => AuthorizationRepository.EditUser(user);

        [Invoke]
        public GenericResponse DeleteUser(string userName) => AuthorizationRepository.DeleteUser(userName);
    }
}
