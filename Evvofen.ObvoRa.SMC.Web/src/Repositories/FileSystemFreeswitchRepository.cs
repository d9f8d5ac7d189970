/*
 * Keeps a local FreeSWITCH installation's configuration in step with a system XML document, and
 * can also move that configuration aside. UpdateFreeswitch seeds the conf folder from the web
 * application's bundled resources when needed, and sets the local IPv4 variable. It then writes
 * trunk variables, rebuilds the SIP user directory and adds the gateway profile. Helpers that
 * change a file the running service depends on set a shared ref flag, and the flag decides between
 * a full service restart and an XML-RPC reload. DeleteFreeswitchConfiguration stops the service
 * and renames the conf and db folders to numbered backups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.ServiceProcess;
using System.Web;
using System.Xml.Linq;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Model;
using Evvofen.ObvoRa.Model.Serialization;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;

namespace Evvofen.ObvoRa.SMC.Web.Repositories
{
	/// <summary>
	/// Reads the FreeSWITCH root from the PATH_FREESWITCH setting and the bundled templates from
	/// the application's physical path, so it must run inside an HTTP request.
	/// </summary>
	public class FileSystemFreeswitchRepository : IFreeswitchConfigRepository
	{
		public FileSystemFreeswitchRepository(IControllerConfigurer controllerConfigurer)
		{
			ControllerConfigurer = controllerConfigurer;
		}

		private IControllerConfigurer ControllerConfigurer { get; }

		/// <summary>
		/// Returns Fail with the exception message if any step throws, so a partly applied update
		/// is reported as failure without being rolled back.
		/// </summary>
		public GenericResponse UpdateFreeswitch(XElement systemXml, string localIpv4)
		{
			try
			{
				var isRestartRequired = false;

				var configPath = Path.Combine(SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, "conf");

				// Seeds from resources/freeswitchconfig when conf is missing or holds fewer than
				// two top-level files. For example, a conf with only vars.xml is refilled, and
				// existing files are overwritten.
				if (!Directory.Exists(configPath) || !Directory.EnumerateFiles(configPath).Skip(1).Any())
				{
					DirectoryCopy(Path.Combine(GetLocalPath(), "resources", "freeswitchconfig"), configPath, true, true);
					isRestartRequired = true;
				}

				// Loaded after the possible seeding above, so vars.xml comes from the template on
				// a fresh install.
				var varsFilePath = Path.Combine(SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, "conf", "vars.xml");
				var varsFile = XElement.Load(varsFilePath);

				XElement localIpVarElement = null;

				// Only the first "set" entry whose data starts with local_ip_v4 is examined; the
				// loop stops there either way.
				foreach (var element in varsFile.Descendants("X-PRE-PROCESS"))
				{
					var cmd = (string)element.Attribute("cmd");

					if (cmd != "set")
					{
						continue;
					}

					var data = (string)element.Attribute("data") ?? string.Empty;
					if (data.StartsWith("local_ip_v4"))
					{
						localIpVarElement = element;

						// An entry that already ends with the requested address is left alone and
						// does not trigger a restart.
						if (data.EndsWith(localIpv4))
						{
							break;
						}

						var dataAttribute = localIpVarElement.Attribute("data");

						dataAttribute?.SetValue("local_ip_v4=" + localIpv4);

						isRestartRequired = true;
						break;
					}
				}

				// With no local_ip_v4 entry at all, one is prepended so it is defined before later
				// variables.
				if (localIpVarElement == null)
					varsFile.AddFirst(new XElement("X-PRE-PROCESS",
					                               new XAttribute("cmd", "set"),
					                               new XAttribute("data", "local_ip_v4=" + localIpv4)));

				// Saved on every call, whether or not anything changed.
				varsFile.Save(varsFilePath);

				// The serializer fills this object and may replace the ExternalViaExtensions
				// default if the XML carries a mode.
				var trunk = new Trunk
				            {
					            ConfigurationMode = SipConfigurationModes.ExternalViaExtensions
				            };

				// Trunk elements are matched in this XML namespace, while sip_extension and
				// sip_configuration below are matched without one.
				XNamespace aw = "Evvofen.ObvoRa.Model";
				if (systemXml.Descendants(aw + "Trunk").Any())
				{
					var trunkSerializer = new TrunkXmlSerializer(trunk);
					trunkSerializer.LoadXml(systemXml.Descendants(aw + "Trunk").FirstOrDefault());

					// evvofen-vars.xml is only touched when the system XML contains a Trunk.
					UpdateEvvofenVars(trunk, ref isRestartRequired);
				}

				var extensions = systemXml.Descendants("sip_extension").ToList();

				// The first child of sip_configuration is read as a Trunk purely to obtain the
				// inbound username, extension and password.
				var defaultAuthentication = systemXml.Element("sip_configuration")?.Elements()
				                                     .FirstOrDefault(); //There should be only be one element here

				string inboundUser = string.Empty,
				       inboundExtension = string.Empty,
				       inboundPassword = string.Empty;

				if (defaultAuthentication != null)
				{
					var t = new Trunk();
					var tserializer = new TrunkXmlSerializer(t);
					tserializer.LoadXml(defaultAuthentication);

					inboundUser = t.InboundUsername;
					inboundExtension = t.InboundExtension;
					inboundPassword = t.InboundPassword;
				}

				// The user directory is rebuilt when there is at least one extension or any
				// non-blank inbound value. The default user itself needs all three values.
				if (extensions.Any() || !string.IsNullOrWhiteSpace(inboundUser) ||
				    !string.IsNullOrWhiteSpace(inboundExtension) || !string.IsNullOrWhiteSpace(inboundPassword))
					UpdateTelephoneUsers(extensions, inboundUser, inboundExtension, inboundPassword);

				updateGatewaySettings(ref isRestartRequired);
				
				// A restart picks up every change. Otherwise the running service is asked to
				// reload, which requires it to be running already.
				if (isRestartRequired)
				{
					ControllerConfigurer.RestartService("freeswitch");
				}
				else
				{
					// The running-service check matches the service name "FreeSWITCH" exactly.
					if (!ServiceController.GetServices().Any(a => a.Status == ServiceControllerStatus.Running && a.ServiceName == "FreeSWITCH"))
                    {
	                    return GenericResponse.Fail("FreeSWITCH isn't running");
                    }					
					
					Trace.WriteLine("Restarting freeswitch");
					var xmlRpcConfigPath = XElement.Load(Path.Combine(SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, "conf", "autoload_configs", "xml_rpc.conf.xml"));
					// If no http-port param exists, FirstOrDefault yields 0 and the request goes
					// to port 0.
					var httpPort = xmlRpcConfigPath.Descendants("param").Where(a => (string)a.Attribute("name") == "http-port").Select(b => (int)b.Attribute("value")).FirstOrDefault();
					var username = xmlRpcConfigPath.Descendants("param").Where(a => (string)a.Attribute("name") == "auth-user").Select(b => (string)b.Attribute("value")).FirstOrDefault();
					var password = xmlRpcConfigPath.Descendants("param").Where(a => (string)a.Attribute("name") == "auth-pass").Select(b => (string)b.Attribute("value")).FirstOrDefault();

					// reloadxml comes first so the internal SIP profile restart below reads the
					// freshly written XML.
					var request = WebRequest.Create(string.Format("http://localhost:{0}/webapi/reloadxml", httpPort));
					request.Credentials = new NetworkCredential(username, password);
					request.GetResponse();

					// %20 encodes the spaces of the console command "sofia profile internal
					// restart".
					request = WebRequest.Create(string.Format("http://localhost:{0}/webapi/sofia?profile%20internal%20restart", httpPort));
					request.Credentials = new NetworkCredential(username, password);
					request.GetResponse();
				}
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message);
			}

			return GenericResponse.Succeed();
		}

		/// <summary>
		/// The service is stopped before the folders are renamed, because Directory.Move fails on a
		/// folder that another process holds open.
		/// </summary>
		public GenericResponse DeleteFreeswitchConfiguration()
		{
			try
			{
				ControllerConfigurer.StopServices(new[] {"FreeSWITCH"});
				var configPath = Path.Combine(SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, "conf");
				if (Directory.Exists(configPath))
				{
					// Picks the first unused suffix. For example, with conf_bak1 and conf_bak2
					// present, conf moves to conf_bak3.
					var index = 1;
					var nextConfigPath = configPath + "_bak" + index;
					while (Directory.Exists(nextConfigPath))
					{
						index++;
						nextConfigPath = configPath + "_bak" + index;
					}
					Directory.Move(configPath, nextConfigPath);
				}

				// The db folder is backed up with the same numbering, counted separately from
				// conf.
				var dbPath = Path.Combine(SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, "db");
				if (Directory.Exists(dbPath))
				{
					var index = 1;
					var dbNextPath = dbPath + "_bak" + index;
					while (Directory.Exists(dbNextPath))
					{
						index++;
						dbNextPath = dbPath + "_bak" + index;
					}
					Directory.Move(dbPath, dbNextPath);
				}
			}
			catch(Exception ex)
			{
				Logger.Exception(ex); 
				return GenericResponse.Fail(ex.Message);
			}

			return GenericResponse.Succeed();
		}

		/// <summary>
		/// Depends on HttpContext.Current. Outside a request it is null, and the public methods
		/// turn the resulting exception into a Fail response.
		/// </summary>
		private static string GetLocalPath()
		{
			return HttpContext.Current.Request.PhysicalApplicationPath;
		}

		/// <summary>
		/// Copies the bundled gateway profile only when the installed one is absent. An existing
		/// file is never overwritten, and the copy fails if the target folder does not exist.
		/// </summary>
		private void updateGatewaySettings(ref bool restartFreeswitch)
		{
			var profilePath = Path.Combine("conf", "sip_profiles", "external", "evvofen", "evvofen-gateways.xml");
			var fullPath = Path.Combine(GetLocalPath(), "resources", "freeswitchconfig", "sip_profiles", "external", "evvofen", "evvofen-gateways.xml");
			if (File.Exists(fullPath))
				if (!File.Exists(Path.Combine(SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, profilePath)))
				{
					File.Copy(fullPath, Path.Combine(SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, profilePath));
					restartFreeswitch = true;
				}
		}

		/// <summary>
		/// Recursive copy. overWrite is passed down to every level; copySubDirs is only honoured at
		/// the top, since recursive calls always pass true.
		/// </summary>
		private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, bool overWrite)
		{
			// Get the subdirectories for the specified directory.
			var dir = new DirectoryInfo(sourceDirName);

			if (!dir.Exists)
				throw new DirectoryNotFoundException(
					"Source directory does not exist or could not be found: "
					+ sourceDirName);

			// Subdirectories are listed before the destination is created, so a destination nested
			// inside the source is not copied into itself.
			var dirs = dir.GetDirectories();

			// If the destination directory doesn't exist, create it.
			if (!Directory.Exists(destDirName))
				Directory.CreateDirectory(destDirName);

			// Get the files in the directory and copy them to the new location.
			var files = dir.GetFiles();
			foreach (var file in files)
			{
				var temppath = Path.Combine(destDirName, file.Name);
				file.CopyTo(temppath, overWrite);
			}

			// If copying subdirectories, copy them and their contents to new location.
			if (!copySubDirs)
				return;
			foreach (var subdir in dirs)
			{
				var temppath = Path.Combine(destDirName, subdir.Name);
				DirectoryCopy(subdir.FullName, temppath, true, overWrite);
			}
		}

		/// <summary>
		/// Builds the full evvofen-vars.xml content and writes it only when a file already exists
		/// and its text differs. In that case restartFreeswitch is set; when no file exists nothing
		/// is written.
		/// </summary>
		private static void UpdateEvvofenVars(Trunk t, ref bool restartFreeswitch)
		{
			//join it with the path to our configuration
			var filePath = Path.Combine(SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, "conf", "evvofen-vars.xml");

			var toSave = new XElement("include");

			// bool.ToString gives "True" or "False", so ToLower produces the "true" or "false"
			// spelling used throughout.
			AddVar(toSave, "AcceptBlindRegistration", t.AcceptBlindRegistration.ToString().ToLower());
			AddVar(toSave, "AuthenticateAllPackets", t.AuthenticateAllPackets.ToString().ToLower());
			// A null CallerIdInFrom is written as false through GetValueOrDefault.
			AddVar(toSave, "CallerIdInFrom", t.CallerIdInFrom.GetValueOrDefault().ToString().ToLower());
			AddVar(toSave, "CallerIdType", t.CallerIdType.ToString().ToLower());
			// Exactly one ChallengeRealm entry is produced: null or AutoTo gives auto_to, AutoFrom
			// gives auto_from, and Custom uses the trunk's own realm text.
			if (t.ChallengeRealmType == null ||
			    t.ChallengeRealmType == TrunkAuthenticationChallengeRealmTypes.AutoTo)
				AddVar(toSave, "ChallengeRealm", "auto_to");
			if (t.ChallengeRealmType == TrunkAuthenticationChallengeRealmTypes.AutoFrom)
				AddVar(toSave, "ChallengeRealm", "auto_from");
			if (t.ChallengeRealmType == TrunkAuthenticationChallengeRealmTypes.Custom)
				AddVar(toSave, "ChallengeRealm", t.ChallengeRealm);

			// ConfigurationMode keeps its enum casing, unlike most values here.
			AddVar(toSave, "ConfigurationMode", t.ConfigurationMode.ToString());
			AddVar(toSave, "DisableRegister", t.DisableRegister.ToString().ToLower());
			AddVar(toSave, "DisableRtpAutoAdjust", t.DisableRtpAutoAdjust.ToString().ToLower());
			AddVar(toSave, "DisableTranscoding", t.DisableTranscoding.ToString().ToLower());
			AddVar(toSave, "DisableTransfer", t.DisableTransfer.ToString().ToLower());
			AddVar(toSave, "DistinctTo", t.DistinctTo);
			// Any DTMF type other than Info or Rfc2833 is written as none.
			if (t.DtmfType == DtmfTypes.Info)
				AddVar(toSave, "DtmfType", "info");
			else if (t.DtmfType == DtmfTypes.Rfc2833)
				AddVar(toSave, "DtmfType", "rfc2833");
			else
				AddVar(toSave, "DtmfType", "none");
			AddVar(toSave, "Enable100Rel", t.Enable100Rel.ToString().ToLower());
			AddVar(toSave, "EnableSipSessionTimers", t.EnableSipSessionTimers.ToString().ToLower());
			AddVar(toSave, "EnableSoa", t.EnableSoa.ToString().ToLower());
			AddVar(toSave, "ExpiresMaxDeviationSeconds",
			       t.ExpiresMaxDeviationSeconds.GetValueOrDefault().ToString());
			AddVar(toSave, "ExtensionInContact", t.ExtensionInContact.ToString().ToLower());
			AddVar(toSave, "ExternalAuthCalls", t.AuthenticateCalls.ToString().ToLower());
			// ForceExpiresSeconds is omitted entirely when null rather than written as a default.
			if (t.ForceExpiresSeconds.HasValue) AddVar(toSave, "ForceExpiresSeconds", t.ForceExpiresSeconds.ToString());
			AddVar(toSave, "FromDomain", t.FromDomain);
			AddVar(toSave, "FromUser", t.FromUser);
			AddVar(toSave, "InboundBypassMedia", t.InboundBypassMedia.GetValueOrDefault().ToString().ToLower());
			AddVar(toSave, "InboundCodecNegotiationStrategy",
			       t.InboundCodecNegotiationStrategy.ToString().ToLower());
			AddVar(toSave, "InboundCodecPreferences", t.InboundCodecPreferences);
			AddVar(toSave, "InboundExtension", t.InboundExtension);
			AddVar(toSave, "InboundForceMatchingUsername", t.InboundForceMatchingUsername.ToString().ToLower());
			AddVar(toSave, "InboundLateNegotiation", t.InboundLateNegotiation.ToString().ToLower());
			AddVar(toSave, "InboundPassword", t.InboundPassword);
			AddVar(toSave, "InboundProxyMedia", t.InboundProxyMedia.GetValueOrDefault().ToString().ToLower());
			AddVar(toSave, "InboundUseCallIdAsUuid", t.InboundUseCallIdAsUuid.ToString().ToLower());
			AddVar(toSave, "InboundUsername", t.InboundUsername);
			AddVar(toSave, "ManualRedirect", t.ManualRedirect.ToString().ToLower());
			AddVar(toSave, "MinimumSipSessionExpiresSeconds", t.MinimumSipSessionExpiresSeconds.ToString());
			AddVar(toSave, "MultipleRegistrations", t.MultipleRegistrations.ToString().ToLower());
			AddVar(toSave, "Name", t.Name);
			AddVar(toSave, "NonceTtlSeconds", t.NonceTtlSeconds.ToString());
			AddVar(toSave, "OptionsPing", t.OptionsPing.ToString().ToLower());
			AddVar(toSave, "OptionsPingIntervalSeconds", t.OptionsPingIntervalSeconds.ToString());
			// The authentication schema is only emitted when an outbound authentication username
			// is set.
			if (t.OutboundAuthenticationUsername != null)
				AddVar(toSave, "OutboundAuthenticationSchema",
				       t.OutboundAuthenticationSchema.ToString().ToLower());
			AddVar(toSave, "OutboundAuthenticationUsername", t.OutboundAuthenticationUsername);
			AddVar(toSave, "OutboundCodecPreferences", t.OutboundCodecPreferences);
			// A missing OutboundExpireSeconds becomes 3600.
			AddVar(toSave, "OutboundExpireSeconds", t.OutboundExpireSeconds.GetValueOrDefault(3600).ToString());
			AddVar(toSave, "OutboundExtension", t.OutboundExtension);
			AddVar(toSave, "OutboundPassword", t.OutboundPassword);
			AddVar(toSave, "OutboundProxy", t.OutboundProxy);
			AddVar(toSave, "OutboundSendDisplayUpdate", t.OutboundSendDisplayUpdate.ToString().ToLower());
			AddVar(toSave, "OutboundUseCallIdAsUuid", t.OutboundUseCallIdAsUuid.ToString().ToLower());
			AddVar(toSave, "OutboundUsername", t.OutboundUsername);
			AddVar(toSave, "PassCalleeId", t.PassCalleeId.ToString().ToLower());
			AddVar(toSave, "PbxIpAddress", t.PbxIpAddress);
			AddVar(toSave, "PbxPort", t.PbxPort.ToString());
			AddVar(toSave, "Proxy", t.Proxy);
			AddVar(toSave, "Realm", t.Realm);
			AddVar(toSave, "Register", t.Register.ToString().ToLower());
			AddVar(toSave, "RegisterTransport",
			       t.RegisterTransport.GetValueOrDefault(TrunkAuthenticationRegisterTransports.Udp).ToString());
			AddVar(toSave, "RegistrationThreadFrequency", t.RegistrationThreadFrequency.ToString());
			AddVar(toSave, "RenegotiateCodecOnReinvite", t.RenegotiateCodecOnReinvite.ToString().ToLower());
			AddVar(toSave, "Respond503OnBusy", t.Respond503OnBusy.ToString().ToLower());
			AddVar(toSave, "RetrySeconds", t.RetrySeconds.ToString());
			AddVar(toSave, "RtpIpAddress", t.RtpIpAddress);
			AddVar(toSave, "SessionTimeoutSeconds", t.SessionTimeoutSeconds.ToString().ToLower());
			AddVar(toSave, "SipIpAddress", t.SipIpAddress);
			AddVar(toSave, "SipPort", t.SipPort.ToString().ToLower());
			AddVar(toSave, "SipTransportType", t.SipTransportType.ToString().ToLower());
			AddVar(toSave, "TcpKeepAlive", t.TcpKeepAlive.ToString());
			AddVar(toSave, "UnregisterOnOptionsFail", t.UnregisterOnOptionsFail.ToString().ToLower());

			// The entry order above is part of the compared text. Reordering or adding an AddVar
			// makes the next update rewrite the file and restart the service once.
			if (File.Exists(filePath))
			{
				var currentVarsFile = XElement.Load(filePath);

				// Both sides are compared as serialized XML strings, so formatting-only
				// differences in the existing file also trigger a rewrite.
				if (currentVarsFile.ToString() != toSave.ToString())
				{
					toSave.Save(filePath);
					restartFreeswitch = true;
				}
			}
		}

		/// <summary>
		/// Appends &lt;X-PRE-PROCESS cmd="set" data="name=value"/&gt;. The value is stored as
		/// given, so an empty value yields data="name=".
		/// </summary>
		private static void AddVar(XElement newVarsFile, string name, string value)
		{
			newVarsFile.Add(new XElement("X-PRE-PROCESS",
			                             new XAttribute("cmd", "set"),
			                             new XAttribute("data", name + "=" + value)));
		}

		/// <summary>
		/// Prefers the user-template element from the installed evvofen-users.xml, falls back to
		/// the bundled copy, and returns null when neither has one.
		/// </summary>
		private XElement getUserTemplate()
		{
			var userPath = Path.Combine(Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, "conf", "directory",
			                            "default", "evvofen", "evvofen-users.xml");

			var localUserPath = Path.Combine(GetLocalPath(), "resources", "freeswitchconfig", "directory", "default", "evvofen", "evvofen-users.xml");

			if (File.Exists(userPath))
			{
				var varsFile = XElement.Load(userPath);

				var userTemplate = varsFile.Descendants("user-template").FirstOrDefault();

				if (userTemplate != null)
					return userTemplate;
			}

			if (File.Exists(localUserPath))
			{
				var varsFile = XElement.Load(localUserPath);

				var userTemplate = varsFile.Descendants("user-template").FirstOrDefault();

				if (userTemplate != null)
					return userTemplate;
			}

			return null;
		}

		/// <summary>
		/// Rewrites evvofen-users.xml from scratch: the template first, then one user per complete
		/// extension, then the optional default user. Nothing is written when no template is found,
		/// and no restart is requested here.
		/// </summary>
		private void UpdateTelephoneUsers(IEnumerable<XElement> extensions, string inboundUser, string inboundExtension,
			string inboundPassword)
		{
			var userTemplate = getUserTemplate();

			if (userTemplate != null)
			{
				var userPath = Path.Combine(Evvofen.ObvoRa.SMC.Web.Properties.Settings.Default.PATH_FREESWITCH, "conf", "directory",
				                            "default", "evvofen", "evvofen-users.xml");

				// Adding the template, which still belongs to its loaded file, places a copy of it
				// in the new document, so the template stays in the output for the next rebuild.
				var userToSave = new XElement("include",
					                 userTemplate
				                 );
				// The nested anonymous types carry user, extension and password together.
				// Extensions missing any of the three attributes are skipped.
				var users = extensions
				            .Select(extension => new {extension, user = extension.Attribute("user")}).Select(a => new
				                                                                                                  {
					                                                                                                  a, ext = a.extension.Attribute("extension")
				                                                                                                  })
				            .Select(a => new {a, pass = a.a.extension.Attribute("password")})
				            .Where(a => a.a.a.user != null && a.a.ext != null && a.pass != null)
				            .Select(a => ReplaceVarsInTextFiles(userTemplate.ToString(),
				                                                new KeyValuePair<string, string>("[username]",
				                                                                                 (string)a.a.a.user),
				                                                new KeyValuePair<string, string>("[number]",
				                                                                                 (string)
				                                                                                 a.a.ext),
				                                                new KeyValuePair<string, string>(
					                                                "[password]", (string)a.pass),
				                                                new KeyValuePair<string, string>(
					                                                "[context]", "default"),
				                                                new KeyValuePair<string, string>(
					                                                "user-template", "user")));
				foreach (var user in users)
				{
					userToSave.Add(XElement.Parse(user));
				}

				// The inbound default user is added only when username, extension and password are
				// all non-blank.
				if (!string.IsNullOrWhiteSpace(inboundUser) && !string.IsNullOrWhiteSpace(inboundExtension) &&
				    !string.IsNullOrWhiteSpace(inboundPassword))
				{
					var defaultUser = ReplaceVarsInTextFiles(userTemplate.ToString(),
					                                         new KeyValuePair<string, string>("[username]", inboundUser),
					                                         new KeyValuePair<string, string>("[number]",
					                                                                          inboundExtension),
					                                         new KeyValuePair<string, string>("[password]",
					                                                                          inboundPassword),
					                                         new KeyValuePair<string, string>("[context]", "default"),
					                                         new KeyValuePair<string, string>("user-template", "user"));
					userToSave.Add(XElement.Parse(defaultUser));
				}

				userToSave.Save(userPath);
			}
		}

		/// <summary>
		/// Replacements run in parameter order, each on the output of the previous one. Values pass
		/// through SecurityElement.Escape and null becomes empty, so a password of a&lt;b is
		/// inserted as a&amp;lt;b and the result still parses as XML. Keys are matched literally.
		/// </summary>
		private static string ReplaceVarsInTextFiles(
			string text, params KeyValuePair<string, string>[] keysAndReplacementValues)
		{
			return keysAndReplacementValues.Aggregate(text,
			                                          (current, kvp) => current.Replace(kvp.Key, SecurityElement.Escape(kvp.Value ?? string.Empty))
			);
		}
	}
}
