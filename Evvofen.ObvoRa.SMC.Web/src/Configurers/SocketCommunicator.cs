/*
 * Each public call builds one outgoing message and returns its outcome. Level and identify
 * requests become XML sent over a short-lived TCP connection to the device config service, at the
 * address in Settings. Announcement and event requests go through a VacsServiceTalker bound to
 * loopback. Raw vACS commands go over a framed socket that a static lock serializes across all
 * instances. Binary messages go through the GarriNorServiceTalker singleton, and device discovery
 * merges two local HTTP JSON feeds. Settings.Default.DemoMode short-circuits the config-service,
 * raw vACS and kill-announcement paths, so these return without any I/O.
 */
using Evvofen.ObvoRa.Devices.Intercoms;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Services.Contracts;
using Evvofen.ObvoRa.Services.Contracts.Controller;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Helpers;
using Evvofen.ObvoRa.SMC.Web.Properties;
using Flurl.Http;
using Evvofen.Dante.Api.Contracts.Dante;
using Evvofen.Garrinor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml;
using System.Xml.Linq;

namespace Evvofen.ObvoRa.SMC.Web.Configurers
{
    /// <summary>
    /// Sends commands to the local device config service, the vACS socket, the controller talker
    /// and the EVVOFENNet talker, and reads device lists over HTTP. Failures are logged and
    /// returned as a failed GenericResponse or null rather than thrown, except for the argument
    /// checks in PlayPdrps.
    /// </summary>
    public class SocketCommunicator : IServiceCommunicator
    {
        /// <summary>
        /// Static, so exchanges on loopback port 3047 in SendToVacs run one at a time even when
        /// several SocketCommunicator instances exist.
        /// </summary>
        static private readonly object VACSLocker = new object();
        /// <summary>
        /// One talker per instance, fixed to loopback. PlayPdrps, StartEvent and StopEvent all use
        /// it.
        /// </summary>
        private readonly VacsServiceTalker _vacsTalker = new VacsServiceTalker("127.0.0.1");

        /// <summary>
        /// Used only by GetOnlineDevices, to decide whether the Dante channel list is fetched.
        /// </summary>
        private IControllerInformationProvider ControllerInfoProvider { get; }

        public SocketCommunicator(IControllerInformationProvider controllerInfo)
        {
            ControllerInfoProvider = controllerInfo;
        }

        public GenericResponse IdentifyDisplay(string ip)
        {
            try
            {
                // Sent without waiting for a reply. In demo mode SendToDeviceConfigService returns
                // null without sending, and this method still reports success.
                XElement configUpdate = new XElement("IdentifyDisplay");
                configUpdate.Add(new XAttribute("IP", ip));
                SendToDeviceConfigService(configUpdate, false);
                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        /// <summary>
        /// Returns an empty list for any device type other than AtlasIPSpeaker or IPX. It returns
        /// null when the IP does not parse, when the device query throws, or when either name array
        /// is null, because Contains then throws and the catch logs it.
        /// </summary>
        public List<DeviceLevel> GetLevels(string ip, DeviceTypes deviceType, string[] deviceLevels, int zoneNumber, string[] zoneLevels)
        {
            try
            {
                List<DeviceLevel> levels = new List<DeviceLevel>();
                if (deviceType == DeviceTypes.AtlasIPSpeaker)
                {
                    // GetLevels must run before the level properties are read. The requested names
                    // only pick which of the fetched values are reported.
                    Evvofen.ObvoRa.Devices.Intercoms.AtlasIPSpeaker sp1 = new AtlasIPSpeaker(AtlasIPSpeaker.Option.Unspecified) { IP = System.Net.IPAddress.Parse(ip) };
                    sp1.GetLevels();
                    if (deviceLevels.Contains("MicLevel"))
                    {
                        // The mic level is device-wide, so its zone is null. The four zone levels
                        // below carry zoneNumber.
                        levels.Add(new DeviceLevel("MicLevel", null, sp1.MicLevel));
                    }
                    if (zoneLevels.Contains("BGMLevel"))
                    {
                        levels.Add(new DeviceLevel("BGMLevel", zoneNumber, sp1.BgmLevel));
                    }
                    if (zoneLevels.Contains("PagingLevel"))
                    {
                        levels.Add(new DeviceLevel("PagingLevel", zoneNumber, sp1.PagingLevel));
                    }
                    if (zoneLevels.Contains("EmergencyLevel"))
                    {
                        levels.Add(new DeviceLevel("EmergencyLevel", zoneNumber, sp1.EmergencyLevel));
                    }
                    if (zoneLevels.Contains("ToneLevel"))
                    {
                        levels.Add(new DeviceLevel("ToneLevel", zoneNumber, sp1.ToneLevel));
                    }
                }
                else if (deviceType == DeviceTypes.IPX)
                {
                    // Same selection as the AtlasIPSpeaker branch, read from an IPX built with an
                    // empty second argument.
                    Evvofen.ObvoRa.Devices.IPX.IPX sp2 = new Evvofen.ObvoRa.Devices.IPX.IPX(IPAddress.Parse(ip), string.Empty);
                    sp2.GetLevels();
                    if (deviceLevels.Contains("MicLevel"))
                    {
                        levels.Add(new DeviceLevel("MicLevel", null, sp2.MicLevel));
                    }
                    if (zoneLevels.Contains("BGMLevel"))
                    {
                        levels.Add(new DeviceLevel("BGMLevel", zoneNumber, sp2.BgmLevel));
                    }
                    if (zoneLevels.Contains("PagingLevel"))
                    {
                        levels.Add(new DeviceLevel("PagingLevel", zoneNumber, sp2.PagingLevel));
                    }
                    if (zoneLevels.Contains("EmergencyLevel"))
                    {
                        levels.Add(new DeviceLevel("EmergencyLevel", zoneNumber, sp2.EmergencyLevel));
                    }
                    if (zoneLevels.Contains("ToneLevel"))
                    {
                        levels.Add(new DeviceLevel("ToneLevel", zoneNumber, sp2.ToneLevel));
                    }
                }
                return levels;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Unlike the other commands, this one is not wrapped in try. An invalid XML name in name
        /// makes XElement throw to the caller. For example, name "PagingLevel", level -10, zoneId 3
        /// and deviceID 5 produce &lt;SetLevels devid="5" ipaddress="…"
        /// zoneid="3"&gt;&lt;PagingLevel&gt;-10&lt;/PagingLevel&gt;&lt;/SetLevels&gt;.
        /// </summary>
        public GenericResponse SetLevel(string ip, int deviceID, DeviceTypes deviceType, string name, int zoneId, int level, int? nightTimeOffset)
        {
            XElement configUpdate = new XElement("SetLevels");
            configUpdate.Add(new XAttribute("devid", deviceID));
            configUpdate.Add(new XAttribute("ipaddress", ip));
            configUpdate.Add(new XAttribute("zoneid", zoneId));
            configUpdate.Add(new XElement(name, level));

            // The offset element is added only when a value is given, so omitting it sends no
            // NighttimeOffset at all.
            if (nightTimeOffset != null)
            {
                configUpdate.Add(new XElement("NighttimeOffset", nightTimeOffset));
            }

            // Waits for the reply, so a root other than "success" becomes a failed response. In
            // demo mode this returns null.
            return SendToDeviceConfigService(configUpdate, true);
        }

        /// <summary>
        /// Any take ID list that is not empty is accepted, and exactly one of zones or zone groups
        /// may be non-empty. Both lists may also be empty, in which case both are sent as null.
        /// </summary>
        public GenericResponse PlayPdrps(IList<int> pdrpIDs, IList<int> zoneGroupIDs, IList<int> zoneIDs, int announcementClassID)
        {
            // These argument checks sit outside the try, so their exceptions reach the caller
            // instead of becoming a failed GenericResponse.
            if (zoneGroupIDs != null && zoneGroupIDs.Any() && zoneIDs != null && zoneIDs.Any())
                throw new InvalidOperationException("Cannot provide zones and zone groups");

            if (pdrpIDs == null || !pdrpIDs.Any())
                throw new InvalidOperationException("Must provide message ID");

            try
            {
                // Empty lists are sent as null rather than empty. For example, zoneIDs [] and
                // zoneGroupIDs [7] send ZoneIDs null and ZoneGroupIDs [7].
                var response = _vacsTalker.Start(new PdrpAnnouncementRequest()
                {
                    AnnouncementClassID = announcementClassID,
                    TakeIDs = pdrpIDs.ToList(),
                    ZoneIDs = zoneIDs != null && zoneIDs.Any() ? zoneIDs.ToList() : null,
                    ZoneGroupIDs = zoneGroupIDs != null && zoneGroupIDs.Any() ? zoneGroupIDs.ToList() : null
                });

                // Only StatusCodes.Error counts as a failure. On success the response id is
                // passed back to the caller.
                return response.Status.Code == StatusCodes.Error ? GenericResponse.Fail($"Take failed to start: {response.Status.HelpfulMessage}") : GenericResponse.Succeed(response.Id);
            }
            catch (EndpointNotFoundException ex)
            {
                // EndpointNotFoundException is caught before the general handler, so an
                // unreachable service gets its own message. Every other exception is reported as a
                // bad request.
                Logger.Exception(ex);
                return GenericResponse.Fail("Take failed to start. Controller did not respond. Make sure it is running.");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail("Take failed to start. Bad request received.");
            }
        }

        public GenericResponse StartEvent(int eventID)
        {
            try
            {
                // Mirrors PlayPdrps: only StatusCodes.Error fails, and success carries response.Id
                // back to the caller.
                var response = _vacsTalker.Start(new EventAnnouncementRequest() { EventId = eventID });
                return response.Status.Code == StatusCodes.Error ? GenericResponse.Fail($"Event failed to start. Controller may have been busy please try again. ({response.Status.HelpfulMessage})") : GenericResponse.Succeed(response.Id);
            }
            catch (EndpointNotFoundException ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail("Event failed to start. Controller did not respond. Make sure it is running.");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail("Event failed to start. Bad request received.");
            }
        }

        public GenericResponse StopEvent(int eventID)
        {
            try
            {
                var response = _vacsTalker.Start(new EventStopRequest() { EventId = eventID });
                // The failure text holds the status code, not the HelpfulMessage. All exceptions
                // here fall into one handler that returns their message.
                return response.Status.Code != StatusCodes.Error ? GenericResponse.Succeed() : GenericResponse.Fail($"Error stopping event: {response.Status.Code}");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        public GenericResponse KillAnnouncement(string ipAddress, int announcementId)
        {
            if (Settings.Default.DemoMode)
                return GenericResponse.Succeed();

            try
            {
                // The ID is packed as two bytes, low byte first. For example, 300 gives [44, 1],
                // since 300 % 256 = 44 and 300 / 256 = 1. IDs above 65535 lose their high bits in
                // the byte casts.
                byte[] data = new byte[2];
                data[0] = (byte)(announcementId % 256);
                data[1] = (byte)(announcementId / 256);
                // Goes to the given address, and the method reports success once SendMessage
                // returns without throwing. No reply is read.
                GarriNorServiceTalker.Instance.SendMessage(ipAddress, (ushort)4096, (ushort)2, data);
                return GenericResponse.Succeed();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return GenericResponse.Fail(ex.Message);
            }
        }

        public GenericResponse ForceLifeline(int systemNumber)
        {
            try
            {
                // The payload is the system number and a constant 1. The byte cast keeps only the
                // low 8 bits of systemNumber, so 257 is sent as 1.
                List<byte> response = new List<byte> { (byte)systemNumber, (byte)1 };
                // Always addressed to loopback, unlike SendEvvofenNetReset and KillAnnouncement,
                // which target the IP they are given.
                GarriNorServiceTalker.Instance.SendMessage("127.0.0.1", (ushort)256, (ushort)25, response.ToArray());
                return GenericResponse.Succeed();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return GenericResponse.Fail(e.Message);
            }
        }

        public GenericResponse SendEvvofenNetReset(string ip)
        {
            try
            {
                // Carries an empty payload. There is no demo-mode check here, so the message is
                // sent even in demo mode.
                GarriNorServiceTalker.Instance.SendMessage(ip, (ushort)256, (ushort)10, new byte[0]);
                return GenericResponse.Succeed();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return GenericResponse.Fail(e.Message);
            }
        }

        public GenericResponse SendToDeviceConfigService(XElement node, bool waitForResponse = false)
        {
            // Callers get null here, not a GenericResponse, so any caller that reads the result
            // must allow for null.
            if (Settings.Default.DemoMode)
                return null;

            try
            {
                // Binds to any local address on an ephemeral port. The 1 s send timeout and 60 s
                // receive timeout bound how long a silent service can block the caller.
                using (var client = new TcpClient(new IPEndPoint(IPAddress.Any, 0)) { SendTimeout = 1000, ReceiveTimeout = 60000 })
                {
                    //Use Settings to dial up the device config service
                    try
                    {
                        // Any connect, write, read or timeout error is logged by the inner catch.
                        // Control then falls through to the "No response" failure at the end of
                        // the method.
                        client.Connect(IPAddress.Parse(Settings.Default.IP_DEVICECONFIG), Settings.Default.PORT_DEVICECONFIG);
                        using (var nwstream = client.GetStream())
                        {
                            using (var writer = new StreamWriter(nwstream))
                            {
                                //Write the message as the body
                                writer.Write(node.ToString() + '\x0003');
                                writer.Flush();
                                //Tell the receiver whatcha got. EOF char on the end
                                using (var reader = new StreamReader(nwstream))
                                {
                                    // ReadToEnd returns only when the remote side closes the
                                    // connection, or fails once ReceiveTimeout expires.
                                    var received = reader.ReadToEnd();
                                    // An empty or whitespace reply counts as success even when
                                    // waitForResponse is true.
                                    if (string.IsNullOrWhiteSpace(received))
                                        return GenericResponse.Succeed();

                                    if (waitForResponse)
                                    {
                                        try
                                        {
                                            XElement response = XElement.Parse(received);
                                            XmlReader xReader = response.CreateReader();
                                            xReader.MoveToContent();
                                            string innerXml = xReader.ReadInnerXml();
                                            XElement payload = null;
                                            // Only an "error" root has its inner XML used as the
                                            // message. Any other root that is not "success" gets
                                            // the generic text.
                                            string message = response.Name.LocalName == "error" ? innerXml : "Error from device config";

                                            try
                                            {
                                                // The inner content becomes a payload only when it
                                                // is itself one XML element. For example,
                                                // <error>bad</error> gives innerXml "bad", the parse
                                                // fails silently, the payload stays null and the
                                                // result is Fail("bad").
                                                payload = !string.IsNullOrWhiteSpace(innerXml) ? XElement.Parse(innerXml) : null;
                                            }
                                            catch { }
                                            return response.Name.LocalName == "success" ? GenericResponse.Succeed(payload) : GenericResponse.Fail(message, payload);
                                        }
                                        catch (Exception e)
                                        {
                                            Logger.Warning($"Exception: {e}");
                                            // A reply that is not XML is returned whole as the
                                            // failure message.
                                            return GenericResponse.Fail(received);
                                        }
                                    }
                                    // Without waitForResponse, any reply that is not empty is
                                    // treated as success and is never parsed.
                                    return GenericResponse.Succeed();
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return GenericResponse.Fail("No response from device config service");
        }

        public List<Model.Devices.Device> GetOnlineDevices()
        {
            try
            {
                // Started before the Dante request, so the two HTTP calls overlap. The .Result
                // calls below block until each completes.
                var devicesTask = "http://localhost/devices/discovered".GetJsonAsync<List<Model.Devices.Device>>();
                List<DanteDevice> danteDevices = null;

                var settings = ControllerInfoProvider.GetApplicationSettings();
                // Dante channels are fetched only in the three Dante soundcard modes. Otherwise
                // danteDevices stays null and no module's receivers or transmitters are touched.
                if (settings.SoundcardMode == SoundcardTypes.DanteSoundcard32Channel ||
                    settings.SoundcardMode == SoundcardTypes.DanteSoundcard16Channel ||
                    settings.SoundcardMode == SoundcardTypes.DanteSoundcard8Channel)
                {
                    var danteTask = "http://localhost:17436/dante/devices".GetJsonAsync<List<DanteDevice>>();

                    // Task.Result wraps request failures in AggregateException, which the first
                    // catch unwraps to log only the first inner exception.
                    danteDevices = danteTask.Result ?? new List<DanteDevice>();
                }

                var devices = devicesTask.Result ?? new List<Model.Devices.Device>();

                //For each Dante subunit, we need to add the channel count from the dante API for the device
                if (devices != null)
                {
                    foreach (var device in devices)
                    {
                        if (device.SubUnits?.Any(u => u.SubUnitType == "dante") == true)
                        {
                            foreach (var module in device.SubUnits.Where(u => u.SubUnitType == "dante"))
                            {
                                // A subunit is matched to the first Dante device whose Name equals
                                // the subunit's network name. Subunits without a match keep their
                                // existing channel lists.
                                var th = danteDevices?.Find(d => d.Name == module.Network?.Name);
                                if (th != null)
                                {
                                    // Replaces the lists rather than merging into them. When the
                                    // Dante device reports null channels, the lists become null.
                                    module.Receivers = th.ReceiveChannels?.Select(rx => new Model.Devices.DanteReceiver
                                    {
                                        Name = rx.Name
                                    }).ToList();

                                    module.Transmitters = th.TransmitChannels?.Select(rx => new Model.Devices.DanteTransmitter
                                    {
                                        Name = rx.Name
                                    }).ToList();
                                }
                            }
                        }
                    }
                }

                return devices;
            }
            catch (AggregateException e)
            {
                // Any failure in either request or in the merge returns null to the caller, not a
                // partial list.
                Logger.Exception(e.InnerExceptions.First());
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            return null;
        }

        public GenericResponse RunSpecialCommand(string cmd, bool waitForResponse)
        {
            try
            {
                // cmd must be well-formed XML, or Parse throws and the catch returns the parser's
                // message as a failure.
                var response = XElement.Parse(cmd);
                // Wraps a bare command so vACS always receives a vACSMsg root. For example,
                // <Ping/> becomes <vACSMsg><Ping /></vACSMsg>, while a command that already has
                // that root is sent unchanged.
                if (response.Name != "vACSMsg")
                {
                    XElement parent = new XElement("vACSMsg");
                    parent.Add(response);
                    cmd = parent.ToString();
                }

                // Runs even when the caller does not wait. A reply that is not XML makes
                // SendToVacs throw from its final parse, so this method then fails even when
                // waitForResponse is false.
                XElement result = SendToVacs(cmd);

                if (!waitForResponse) //Sending the cmd to vACS seems to be as far as anyone cares to wait
                {
                    return GenericResponse.Succeed();
                }

                // A null result counts as success only in demo mode. No reply or a socket error,
                // which SendToVacs only logs, fails. Otherwise only a root named "success", in any
                // letter case, succeeds, and the failure text comes from the reason attribute.
                return ((result?.Name.LocalName.ToLower() ?? (Settings.Default.DemoMode ? "success" : string.Empty)) == "success") ? GenericResponse.Succeed() : GenericResponse.Fail(result?.Attribute("reason")?.Value ?? "No response from vACS service");
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                return GenericResponse.Fail(e.Message);
            }
        }

        /// <summary>
        /// Returns null in demo mode, when no reply text arrives, or after a logged socket error.
        /// It throws only when the reply text is not valid XML.
        /// </summary>
        private XElement SendToVacs(string msg)
        {
            if (Settings.Default.DemoMode)
                return null;

            string returnMessage = string.Empty;
            try
            {
                var data = System.Text.Encoding.UTF8.GetBytes(msg);
                var tData = new List<byte>();
                // The UTF-8 message is framed with byte 2 before it and byte 4 after it.
                tData.Add((byte)2);
                tData.AddRange(data);
                tData.Add((byte)4);
                try
                {
                    lock (VACSLocker)
                    {
                        using (var client = new System.Net.Sockets.Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { SendTimeout = 1000, ReceiveTimeout = 1000 })
                        {

                            var address = IPAddress.Loopback;
                            // The port and the 1 s timeouts are fixed in code. Unlike the device
                            // config service, this endpoint is not read from Settings.
                            client.Connect(address, 3047);
                            if (client.Connected)
                            {
                                client.Send(tData.ToArray());
                                byte[] buffer = new byte[1024 * 4];
                                // Only what arrives in this single Receive call is used, at most
                                // 4096 bytes. A reply split across reads is cut at that point.
                                var rec = client.Receive(buffer, 0, 1024 * 4, SocketFlags.None);
                                // Bytes 4, 3 and 2 are removed wherever they occur in the text,
                                // not only at the frame edges.
                                returnMessage = System.Text.Encoding.UTF8.GetString(buffer, 0, rec).Replace("\u0004", string.Empty).Replace("\u0003", string.Empty).Replace("\u0002", string.Empty);
                                // Byte 3 is sent only after the reply has been read.
                                client.Send(new byte[] { 3 });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
            catch (Exception ex)
            {
                returnMessage = string.Empty;
                Logger.Exception(ex);
            }
            // The final parse sits outside both try blocks, so an XmlException from a reply that
            // is not XML propagates to the caller.
            return string.IsNullOrWhiteSpace(returnMessage) ? null : XElement.Parse(returnMessage);
        }
    }
}
