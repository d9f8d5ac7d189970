/*
 * Reads and writes the controller's XML configuration files on the local disk: lifeline, system,
 * groups, mic passwords, lookup tables, per-device EQ, sound-mask, ambient and monitor-test files,
 * tone schedule, supervision config and SIP server config, with paths taken from application
 * settings. Every public method catches its own exceptions, logs them, and turns them into a
 * failed GenericResponse, or into a null or empty result for readers. Most writes first clear the
 * read-only flag through UnlockFile, and the per-device EQ, sound-mask and ambient saves go
 * through SaveWithRetry. After some writes the running services are told about the change, either
 * by an UpdateFile message through ServiceCommunicator or by stopping, starting or restarting
 * services through ControllerConfigurer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Properties;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;

namespace Evvofen.ObvoRa.SMC.Web.Repositories
{
    /// <summary>
    /// A single class backs all eight repository interfaces, so every one of them shares the same
    /// two collaborators and the same settings-based paths.
    /// </summary>
    public class FileSystemXmlRepository : IGroupsXmlRepository, IMicPasswordsXmlRepository, ISipConfigRepository, IMonTestXmlRepository, IEqXmlRepository, IAmbientXmlRepository, ISystemXmlRepository, ISystemSupervisionXmlRepository
    {
        /// <summary>
        /// Used to start, stop and restart services and to set the system type around lifeline,
        /// system and SIP writes.
        /// </summary>
        private IControllerConfigurer ControllerConfigurer { get; }
        /// <summary>
        /// Sends the UpdateFile messages that announce a new lookup table, group file or password
        /// file.
        /// </summary>
        private IServiceCommunicator ServiceCommunicator { get; }

        public FileSystemXmlRepository(IControllerConfigurer controllerConfigurer, IServiceCommunicator  serviceCommunicator)
        {
            ControllerConfigurer = controllerConfigurer;
            ServiceCommunicator = serviceCommunicator;
        }

        /// <summary>
        /// A file that is already absent is skipped, so the call succeeds when neither file exists;
        /// if the first delete throws, the second file is left in place.
        /// </summary>
        public GenericResponse DeleteConfigFiles()
        {
            try
            {
                if (File.Exists(Settings.Default.PATH_LIFELINEXML))
                    File.Delete(Settings.Default.PATH_LIFELINEXML);

                if (File.Exists(Settings.Default.PATH_VACSXML))
                    File.Delete(Settings.Default.PATH_VACSXML);

                return GenericResponse.Succeed(null);

            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Writes both elements to fixed paths; when the target folder does not exist, Save throws
        /// and the failure comes back as Fail with the exception message.
        /// </summary>
        public GenericResponse SaveComparedFiles(XElement current, XElement loaded)
        {
            try
            {
                current.Save("c:/evvofen/currentTotal.xml");
                loaded.Save("c:/evvofen/loadedTotal.xml");
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Pairs with SaveLifelineXml: removing the lifeline file goes with system type vACS, while
        /// saving it goes with vACSLifeline.
        /// </summary>
        public GenericResponse DeleteLifelineXml()
        {
            try
            {
                // The service is called with false before the system type and file change, then
                // with true again 10 seconds later on a background task, started in finally so
                // that it also follows a failed change. The response returns before that second
                // call. File.Delete does not throw when the file is already gone.
                ControllerConfigurer.ControlService("EVVOFEN vACS", false);
                ControllerConfigurer.SetSystemType("vACS");
                File.Delete(Settings.Default.PATH_LIFELINEXML);
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
            finally
            {
                Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(10));
                    ControllerConfigurer.ControlService("EVVOFEN vACS", true);
                });
            }
        }

        /// <summary>
        /// Uses the same stop, change and delayed-restart pattern as DeleteLifelineXml, so the
        /// service is started again 10 seconds later even when the save fails, and the response
        /// comes back before that happens.
        /// </summary>
        public GenericResponse SaveLifelineXml(XElement lifelineDoc)
        {
            try
            {
                ControllerConfigurer.ControlService("EVVOFEN vACS", false);
                ControllerConfigurer.SetSystemType("vACSLifeline");
                // Clears a read-only flag first so that Save can overwrite an existing file.
                UnlockFile(Settings.Default.PATH_LIFELINEXML);
                lifelineDoc.Save(Settings.Default.PATH_LIFELINEXML);
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(null);
            }
            finally
            {
                Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(10));
                    ControllerConfigurer.ControlService("EVVOFEN vACS", true);
                });
            }
        }

        /// <summary>
        /// A missing file, an unreadable file and malformed XML all give null; only the log tells
        /// these cases apart.
        /// </summary>
        public XElement GetLifelineXml()
        {
            try
            {
                if (File.Exists(Settings.Default.PATH_LIFELINEXML))
                {
                    // OpenRead gives read-only access, so a file with the read-only flag can still
                    // be loaded.
                    using (FileStream fileReader = File.OpenRead(Settings.Default.PATH_LIFELINEXML))
                    {
                        return XElement.Load(fileReader);
                    }
                }
                    
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }

        public XElement GetPromptsXml()
        {
            try
            {
                if (File.Exists(Settings.Default.PATH_PROMPTSXML))
                {
                    using (FileStream fileReader = File.OpenRead(Settings.Default.PATH_PROMPTSXML))
                    {
                        return XElement.Load(fileReader);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// The table number becomes part of the file name, so table 3 is written to
        /// LookupTable3.xml in the config folder.
        /// </summary>
        public GenericResponse SaveLookupTableXml(int tableNumber, XElement el)
        {
            try
            {
                string fileName = Path.Combine(Settings.Default.PATH_VACSCONFIG, $"LookupTable{tableNumber}.xml");
                UnlockFile(fileName);
                el.Save(fileName);
                // The message is built before the background task starts, so table 3 produces
                // <UpdateFile LookupTable="3" UpdateType="New" />. It is only reached after the
                // save has succeeded, because a failed save throws first.
                var msgEl = new XElement("UpdateFile");
                msgEl.Add(new XAttribute("LookupTable", tableNumber));
                msgEl.Add(new XAttribute("UpdateType", "New"));
                // The command runs without being awaited, so Succeed means the file was written,
                // not that the service received the message; an exception inside the task never
                // reaches this catch.
                Task.Run( () =>
                {
                    ServiceCommunicator.RunSpecialCommand(msgEl.ToString(), true);
                });
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Overwrites the supervision config that GetSystemSupervisionConfigXml reads back; no
        /// service is notified of the change.
        /// </summary>
        public GenericResponse SaveSystemSupervisionConfigXml(XElement el)
        {
            try
            {
                string fileName = Settings.Default.PATH_FAULTLOGGER_XML;
                UnlockFile(fileName);
                el.Save(fileName);
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Unlike most saves, this one does not clear the read-only flag, so a read-only schedule
        /// file makes Save throw and the call returns Fail.
        /// </summary>
        public GenericResponse SaveToneScheduleXml(XElement el)
        {
            try
            {
                el.Save(Settings.Default.PATH_TONESCHEDULE_XML);
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        public XElement GetToneScheduleXml()
        {
            try
            {
                if (File.Exists(Settings.Default.PATH_TONESCHEDULE_XML))
                {
                    // Reads the whole file into a string and then parses it; StreamReader picks
                    // the encoding from a byte-order mark and otherwise uses UTF-8.
                    using (StreamReader sr = new StreamReader(Settings.Default.PATH_TONESCHEDULE_XML))
                    {
                        var str = sr.ReadToEnd();
                        return XElement.Parse(str);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Device 12, zone 3 gives the file 12_3.xml in the ambient folder; invariant culture keeps
        /// the digits independent of the server locale.
        /// </summary>
        public GenericResponse SaveAmbientXml(int devID, int zoneID, XElement xml)
        {
            try
            {
                if (!Directory.Exists(Settings.Default.PATH_AMBIENTXML))
                    Directory.CreateDirectory(Settings.Default.PATH_AMBIENTXML);

                // The folder setting is joined by plain concatenation, so the name matches the
                // Path.Combine form used by LoadAmbientXml and SaveAmbientIfEmpty only if the
                // setting ends with a separator.
                var filename = Settings.Default.PATH_AMBIENTXML + devID.ToString(CultureInfo.InvariantCulture) + "_" + zoneID.ToString(CultureInfo.InvariantCulture) + ".xml";
                UnlockFile(filename);
                // Retries cover short-lived locks, such as another process reading the same file;
                // the outer catch only handles failures before the retry loop.
                return SaveWithRetry(() => xml.Save(filename), "Error saving ambient xml");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Returns null both when the file is missing and when loading fails, the latter being
        /// logged.
        /// </summary>
        public XElement LoadAmbientXml(int devID, int zoneID)
        {
            try
            {
                string filename = Path.Combine(Settings.Default.PATH_AMBIENTXML, devID.ToString(CultureInfo.InvariantCulture) + "_" + zoneID.ToString(CultureInfo.InvariantCulture) + ".xml");
                if (File.Exists(filename))
                    return XElement.Load(filename);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Writes the default text unchanged and only when no file exists, so an existing ambient
        /// file is never overwritten; the text is not checked to be valid XML.
        /// </summary>
        public GenericResponse SaveAmbientIfEmpty(int deviceID, int zoneID, string defaultXml)
        {
            try
            {
                if (!Directory.Exists(Settings.Default.PATH_AMBIENTXML))
                    Directory.CreateDirectory(Settings.Default.PATH_AMBIENTXML);
            
                string filename = Path.Combine(Settings.Default.PATH_AMBIENTXML, $"{deviceID}_{zoneID}.xml");

                if (!File.Exists(filename))
                    File.WriteAllText(filename, defaultXml);

                return GenericResponse.Succeed(null);

            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Sound-mask files share the EQ folder with a SoundMask marker in the name, so device 4,
        /// zone 2 gives 4_SoundMask2.xml; since the name is built only from integers, no folder
        /// check is made.
        /// </summary>
        public GenericResponse SaveSoundMaskXml(int devID, int zoneID, XElement xml)
        {
            try
            {
                if (!Directory.Exists(Settings.Default.PATH_EQXML))
                    Directory.CreateDirectory(Settings.Default.PATH_EQXML);

                string fileName = Path.Combine(Settings.Default.PATH_EQXML, $"{devID}_SoundMask{zoneID}.xml");
                UnlockFile(fileName);
                return SaveWithRetry(() => xml.Save(fileName), "Error saving soundmask eq xml");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// An optional tag attribute on the element picks a variant file: with tag="L", device 5,
        /// zone 3 is saved as 5_3_L.xml, and with no tag, or an empty one, as 5_3.xml.
        /// </summary>
        public GenericResponse SaveEqXml(int devID, int zoneID, XElement xml)
        {
            try
            {
                string tag = (string)xml.Attribute("tag") ?? string.Empty;
                if (tag != string.Empty)
                    tag = "_" + tag;

                if (!Directory.Exists(Settings.Default.PATH_EQXML))
                    Directory.CreateDirectory(Settings.Default.PATH_EQXML);

                string fileName = Path.Combine(Settings.Default.PATH_EQXML, $"{devID}_{zoneID}{tag}.xml");
                // The tag comes from the element's content and can contain path segments, so the
                // resolved name is checked to stay within the EQ folder before anything is
                // written.
                if (!IsInsideFolder(Settings.Default.PATH_EQXML, fileName))
                    return GenericResponse.Fail("Invalid path");
                UnlockFile(fileName);
                return SaveWithRetry(() => xml.Save(fileName), "Error saving eq xml");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Every call writes to the same tmp/EQ.xml under the web root and overwrites the previous
        /// export. The returned value is that path relative to the web root, or an empty string
        /// when writing fails.
        /// </summary>
        public string PrepareEqXmlForDownload(XElement eqelement)
        {
            try
            {
                string folder = Path.Combine(Settings.Default.PATH_WEBROOT, "tmp");
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                string filename = Path.Combine(folder, "EQ.xml");
                eqelement.Save(filename);

                return "tmp/EQ.xml";
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the file name that SaveSoundMaskXml and SaveSoundMaskIfEmpty write; a missing file
        /// or a failed load gives null.
        /// </summary>
        public XElement LoadSoundMaskXml(int devID, int zoneID)
        {
            try
            {
                string filename = Path.Combine(Settings.Default.PATH_EQXML, devID.ToString(CultureInfo.InvariantCulture) + "_SoundMask" + zoneID.ToString(CultureInfo.InvariantCulture) + ".xml");
                if (File.Exists(filename))
                    return XElement.Load(filename);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Builds the same name as SaveEqXml, so a null or empty tag reads the untagged file; a tag
        /// that resolves outside the EQ folder gives null, the same result as a missing file.
        /// </summary>
        public XElement LoadEqXml(int devID, string tag, int zoneID)
        {
            try
            {
                tag = tag ?? string.Empty;
                if(tag != string.Empty)
                    tag = "_" + tag;

                string filename = Path.Combine(Settings.Default.PATH_EQXML, devID.ToString(CultureInfo.InvariantCulture) + "_" + zoneID.ToString(CultureInfo.InvariantCulture) + tag + ".xml");
                if (!IsInsideFolder(Settings.Default.PATH_EQXML, filename))
                    return null;
                if (File.Exists(filename))
                    return XElement.Load(filename);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Only the untagged name {device}_{zone}.xml gets a default; tagged variants are never
        /// created here, and an existing file is never overwritten.
        /// </summary>
        public GenericResponse SaveEqIfEmpty(int deviceID, int zoneID, string defaultXml)
        {
            try
            {
                if (!Directory.Exists(Settings.Default.PATH_EQXML))
                    Directory.CreateDirectory(Settings.Default.PATH_EQXML);
                
                string filename = Path.Combine(Settings.Default.PATH_EQXML, $"{deviceID}_{zoneID}.xml");
                
                if (!File.Exists(filename))
                    File.WriteAllText(filename, defaultXml);

                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Same rule as SaveEqIfEmpty, applied to the sound-mask file name.
        /// </summary>
        public GenericResponse SaveSoundMaskIfEmpty(int deviceID, int zoneID, string defaultXml)
        {
            try
            {
                if (!Directory.Exists(Settings.Default.PATH_EQXML))
                    Directory.CreateDirectory(Settings.Default.PATH_EQXML);
                
                string filename = Path.Combine(Settings.Default.PATH_EQXML, $"{deviceID}_SoundMask{zoneID}.xml");

                if (!File.Exists(filename))
                    File.WriteAllText(filename, defaultXml);

                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// FileMode.Open without an access argument asks for read-write access, so a read-only
        /// groups file makes the open throw and the method returns null.
        /// </summary>
        public XElement GetGroupsXml()
        {
            try
            {
                if (File.Exists(Settings.Default.PATH_GROUPXML))
                {
                    FileStream fileReader = new FileStream(Settings.Default.PATH_GROUPXML, FileMode.Open);
                    XElement doc = XElement.Load(fileReader);
                    fileReader.Close();
                    return doc;
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// After the save, the UpdateFile message carries the full path in its Filename attribute
        /// so the receiving service knows which file to reload; the message is sent on a background
        /// task and not awaited.
        /// </summary>
        public GenericResponse SaveGroupXml(XElement newXml)
        {
            try
            {
                string fileName = Settings.Default.PATH_GROUPXML;
                UnlockFile(fileName);
                newXml.Save(fileName);

                var msgEl = new XElement("UpdateFile");
                msgEl.Add(new XAttribute("Filename", Settings.Default.PATH_GROUPXML));
                msgEl.Add(new XAttribute("UpdateType", "New"));
                Task.Run(() =>
                {
                 ServiceCommunicator.RunSpecialCommand(msgEl.ToString(), true);
                });
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Opens the file with read-write access like GetGroupsXml, so the same read-only rule
        /// applies: such a file yields null.
        /// </summary>
        public XElement GetMicPasswordsXml()
        {
            try
            {
                if (File.Exists(Settings.Default.PATH_MICPASSWORDCONFIG))
                {
                    FileStream fileReader = new FileStream(Settings.Default.PATH_MICPASSWORDCONFIG, FileMode.Open);
                    XElement doc = XElement.Load(fileReader);
                    fileReader.Close();
                    return doc;
                }
                return null;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// Same save-then-notify sequence as SaveGroupXml, for the mic password file.
        /// </summary>
        public GenericResponse SavePasswordXml(XElement newXml)
        {
            try
            {
                string fileName = Settings.Default.PATH_MICPASSWORDCONFIG;
                UnlockFile(fileName);
                newXml.Save(fileName);
                
                var msgEl = new XElement("UpdateFile");
                msgEl.Add(new XAttribute("Filename", Settings.Default.PATH_MICPASSWORDCONFIG));
                msgEl.Add(new XAttribute("UpdateType", "New"));
                Task.Run(() =>
                {
                    ServiceCommunicator.RunSpecialCommand(msgEl.ToString(), true);
                });
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Each device has its own file under a MonTest subfolder of the root folder, such as
        /// MonTest/7.xml for device 7; the subfolder is created on first use.
        /// </summary>
        public GenericResponse SaveMonTestXml(int devID, XElement xml)
        {
            try
            {
                string rootFolder = Path.Combine(Settings.Default.PATH_VACSROOT, "MonTest");
                
                if (!Directory.Exists(rootFolder))
                    Directory.CreateDirectory(rootFolder);
                
                string fileName = Path.Combine(rootFolder, $"{devID}.xml");
                UnlockFile(fileName);
                xml.Save(fileName);
                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Reads the file written by SaveMonTestXml; a missing file or a failed load gives null.
        /// </summary>
        public XElement LoadMonTestXml(int devID)
        {
            try
            {
                string filename = Path.Combine(Settings.Default.PATH_VACSROOT, "MonTest", devID.ToString(CultureInfo.InvariantCulture) + ".xml");

                if (!File.Exists(filename))
                    return null;

                return XElement.Load(filename);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return null;
            }
        }

        /// <summary>
        /// The folder check and creation concatenate the setting with MonTest and a separator,
        /// while the file path uses Path.Combine; both name the same folder only if the root
        /// setting ends with a separator.
        /// </summary>
        public GenericResponse SaveMonTestIfEmpty(int deviceID, string defaultXml)
        {
            try
            {
                if (!Directory.Exists(Settings.Default.PATH_VACSROOT + @"MonTest\"))
                    Directory.CreateDirectory(Settings.Default.PATH_VACSROOT + @"MonTest\");

                string filename = Path.Combine(Settings.Default.PATH_VACSROOT, "MonTest", $"{deviceID}.xml");

                if (!File.Exists(filename))
                    File.WriteAllText(filename, defaultXml);

                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Edits the existing SIP server config in place and leaves any element it does not touch
        /// unchanged. If the file is missing or cannot be parsed, Load throws and the call returns
        /// Fail without restarting anything.
        /// </summary>
        public GenericResponse SaveSipServerConfigXml(int sipPort, string localIp, bool isTcp, System.Collections.Generic.List<string> extensions)
        {
            try
            {
                var doc = XElement.Load(Settings.Default.PathSipServerConfigXml);

                var userSettings = doc.Element("userSettings");
                var settings = userSettings?.Element("SIPServer.Properties.Settings");
                // When the settings section is missing, the port and address steps are skipped and
                // only the extensions are updated.
                if (settings != null)
                {
                    var settingElements = settings.Elements("setting").ToList();

                    // SIPPort is optional, but LocalIPToUse and SIPPortTcp must each appear
                    // exactly once: Single throws on zero or duplicate entries, which ends in Fail
                    // before anything is saved.
                    var sipPortEl = settingElements.SingleOrDefault(e => e.Attribute("name")?.Value == "SIPPort");
                    var sipPortValEl = sipPortEl?.Element("value");
                    if (sipPortValEl != null) sipPortValEl.Value = sipPort.ToString();

                    var localIpEl = settingElements.Single(e => e.Attribute("name")?.Value == "LocalIPToUse");
                    var localIpValEl = localIpEl.Element("value");
                    if (localIpValEl != null) localIpValEl.Value = localIp;

                    var tcpEl = settingElements.Single(e => e.Attribute("name")?.Value == "SIPPortTcp");
                    var tcpValEl = tcpEl.Element("value");
                    // The TCP setting repeats the SIP port when TCP is on and is 0 when it is off,
                    // so port 5060 gives "5060" or "0".
                    if (tcpValEl != null) tcpValEl.Value = isTcp ? sipPort.ToString() : "0";
                }

                var complexSettings = doc.Element("complexSettings");
                var extensionsEl = complexSettings?.Element("extensions");
                if (extensionsEl != null)
                {
                    // Each entry must be "number,user,password", for example "201,u201,pw". Fewer
                    // than three comma-separated parts throw, and a null list throws here when the
                    // extensions element exists; both return Fail and leave the file unsaved.
                    foreach (var ext in extensions)
                    {
                        var parts = ext.Split(',');
                        var extension = parts[0];
                        var user = parts[1];
                        var pass = parts[2];

                        // Matching is by extension number. Two existing entries with the same
                        // number make SingleOrDefault throw, and file entries missing from the
                        // list are kept.
                        var extEl = extensionsEl.Elements("extension")
                            .SingleOrDefault(e => e.Attribute("extensionNumber")?.Value == extension);

                        if (extEl == null)
                        {
                            extEl = new XElement("extension");
                            extEl.Add(new XAttribute("extensionNumber", extension));
                            extEl.Add(new XAttribute("userName", user));
                            extEl.Add(new XAttribute("password", pass));
                            // New extensions start enabled and not as gateway extensions;
                            // XAttribute writes the booleans as "true" and "false".
                            extEl.Add(new XAttribute("enabled", true));
                            extEl.Add(new XAttribute("isGatewayExtension", false));
                            extensionsEl.Add(extEl);
                        }
                        else
                        {
                            // For an existing extension only the user name and password are
                            // replaced, and only when those attributes are present; its enabled
                            // and gateway flags are kept.
                            var userAttr = extEl.Attribute("userName");
                            if (userAttr != null) userAttr.Value = user;
                            var passAttr = extEl.Attribute("password");
                            if (passAttr != null) passAttr.Value = pass;
                        }
                    }
                }

                doc.Save(Settings.Default.PathSipServerConfigXml);

                // The service is started and then restarted after the save so that it reads the
                // new file.
                ControllerConfigurer.ControlService("EVVOFEN SIP Server", true);
                ControllerConfigurer.RestartService("EVVOFEN SIP Server");

                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Same read-all-then-parse approach as GetToneScheduleXml, for the file written by
        /// SaveSystemSupervisionConfigXml.
        /// </summary>
        public XElement GetSystemSupervisionConfigXml()
        {
            try
            {
                if (File.Exists(Settings.Default.PATH_FAULTLOGGER_XML))
                {
                    using (StreamReader sr = new StreamReader(Settings.Default.PATH_FAULTLOGGER_XML))
                    {
                        var str = sr.ReadToEnd();
                        return XElement.Parse(str);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// All four accepted system types write the same system file, and only smVACS also starts
        /// two services afterwards. Any other value, null included, returns Fail("Empty path")
        /// without writing anything.
        /// </summary>
        public GenericResponse SaveSystemXml(string sysType, XElement newXml)
        {
            try
            {
                string fileName = string.Empty;
                if (sysType == "smVACS" || sysType == "smLancom" || sysType == "smLifelineMonitoring" ||
                    sysType == "smLifelineActive")
                    fileName = Settings.Default.PATH_VACSXML;

                if (string.IsNullOrWhiteSpace(fileName))
                    return GenericResponse.Fail("Empty path");

                UnlockFile(fileName);
                newXml.Save(fileName);

                if (sysType == "smVACS")
                {
                    ControllerConfigurer.ControlService("svcvACSDiscovery", true);
                    ControllerConfigurer.ControlService("EVVOFEN vACS", true);
                }

                return GenericResponse.Succeed(null);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// When the system file is absent, xmlFile stays empty, File.Exists on it is false, and the
        /// result is null.
        /// </summary>
        public System.Xml.Linq.XElement GetSystem()
        {
            string xmlFile = string.Empty;
            try
            {
                if (File.Exists(Settings.Default.PATH_VACSXML))
                    xmlFile = Settings.Default.PATH_VACSXML;

                if (File.Exists(xmlFile))
                {
                    using (FileStream fileReader = File.OpenRead(xmlFile))
                    {
                        return XElement.Load(fileReader);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return null;
        }

        /// <summary>
        /// Resolves both paths to absolute form and compares them as prefixes, ignoring case. With
        /// folder C:\eq the root becomes C:\eq\, so C:\eq\1_2_L.xml passes, a tag of a\..\..\..\w
        /// resolves to C:\w.xml and fails, and the added separator stops C:\eqx\ from matching. An
        /// empty folder means the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Clears only the read-only attribute. Any error is logged and swallowed, so the following
        /// save still runs and reports its own failure.
        /// </summary>
        private static void UnlockFile(string fileName)
        {
            try
            {
                if (!File.Exists(fileName)) return;
                FileInfo fi = new FileInfo(fileName);
                fi.IsReadOnly = false;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Makes at most 10 attempts and sleeps 200 ms after each failure, so a persistent error
        /// blocks the calling thread for about 2 seconds in total. Each failure is logged, and the
        /// returned message combines the prefix with the last exception's message.
        /// </summary>
        private static GenericResponse SaveWithRetry(Action action, string errorPrefix)
        {
            System.Exception lastException = null;
            for (int retries = 0; retries < 10; retries++)
            {
                try
                {
                    action();
                    return GenericResponse.Succeed(null);
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    Logger.Exception(ex);
                    System.Threading.Thread.Sleep(200);
                }
            }
            return GenericResponse.Fail(errorPrefix + ": " + lastException?.Message);
        }
    }
}
