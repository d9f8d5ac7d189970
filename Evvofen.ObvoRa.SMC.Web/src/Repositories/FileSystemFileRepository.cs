using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Evvofen.Audio.WavHelper;
using Evvofen.ObvoRa.Devices.TouchScreenMicStations;
using Evvofen.ObvoRa.Logging;
using Evvofen.ObvoRa.Resources;
using Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces;
using Evvofen.ObvoRa.SMC.Web.Entities;
using Evvofen.ObvoRa.SMC.Web.Repositories.Interfaces;
using Evvofen.ObvoRa.Types;
using static Evvofen.ObvoRa.SMC.Web.Properties.Settings;

namespace Evvofen.ObvoRa.SMC.Web.Repositories
{
	public class FileSystemFileRepository : IImageFileRepository, IFileRepository, IMicTemplateFileRepository, ITakeFileRepository, IBackupProvider, IUpdateProvider
	{
		private const String AlertImageRelativePath = "Images";
		private static readonly String[] FreeswitchBackupFiles =
		{
			@"conf\vars.xml",
			@"conf\autoload_configs\xml_rpc.conf.xml",
			@"conf\evvofen-vars.xml",
			@"conf\directory\default\evvofen\evvofen-users.xml",
			@"conf\sip_profiles\external\evvofen\evvofen-gateways.xml"
		};
		private static Byte[] _downloadBytes;
		private static Properties.Settings Default => Properties.Settings.Default; //   the page class Evvofen.ObvoRa.SMC.Default would hide the using static

		private readonly List<Byte> _largeFileBytes = new List<Byte>();
		private readonly List<Byte> _updateBytes = new List<Byte>();
		private readonly Int32 MaxBytes = 1024 * 1024; //   1 MiB
		public FileSystemFileRepository(IServiceCommunicator serviceCommunicator, IFreeswitchConfigRepository freeswitchConfigRepository, IControllerInformationProvider controllerInfoProvider, IVersionRepository versionRepository)
		{
			ServiceCommunicator      = serviceCommunicator;
			FreeswitchConfigRepository = freeswitchConfigRepository;
			ControllerInfoProvider   = controllerInfoProvider;
			VersionRepository        = versionRepository;
		}

		/// <summary>
		/// This method prepares mic config files for the specified template IDs and their respective xml. Typically called
		/// from a configurer. It also prepares images for each. The return value indicates success or failure. Upon success,
		/// the Response value of the GenericResponse instance will be null.
		/// </summary>
		/// <param name="templateIds">Template IDs for which mic config data will be prepared.</param>
		/// <param name="templateXml">XML data for the templates.</param>
		/// <param name="verticalTemplateXml">XML data for vertical templates.</param>
		/// <returns>Indication of success (null response) or failure (Message property contains failure description).</returns>
		public GenericResponse PackageTouchMicFiles(IEnumerable<Int32> templateIds, IEnumerable<XElement> templateXml,
		                                            IEnumerable<XElement> verticalTemplateXml)
		{
			try
			{
				var templateEntries = new List<TouchScreenTemplateEntry>();
				var verticalTemplateEntries = new List<TouchScreenTemplateEntry>();
				var ids = templateIds as IList<Int32> ?? templateIds.ToList(); //   List<int> containing template IDs
				var templates  = templateXml as IList<XElement> ?? templateXml.ToList(); //   List<XElement> containing template XML (index aligns with IDs list)
				var verticalTemplates = verticalTemplateXml as IList<XElement> ?? verticalTemplateXml.ToList(); //   List<XElement> containing vertical template XML (index aligns with IDs list)
				var templatesPhysPath  = Path.Combine(Default.PATH_VACSROOT, "templates", "Touch"); //   Folder for storing prepared template files to send to the mics.

				for (var index = 0; index < ids.Count; index++)
				{
					var id       = ids.ElementAt(index);
					var template = templates.ElementAt(index);
					var verticalTemplate = verticalTemplates.ElementAt(index);
					if (!Directory.Exists(templatesPhysPath))
						Directory.CreateDirectory(templatesPhysPath);
					templateEntries.Add(new TouchScreenTemplateEntry((UInt32)id, template));
					verticalTemplateEntries.Add(new TouchScreenTemplateEntry((UInt32)id, verticalTemplate));
				}
				var images = Directory.GetFiles(templatesPhysPath)
				                      .Where(p => p.EndsWith(".png"))
				                      .Select(file => new {file, bytes = File.ReadAllBytes(file)})
				                      .Select(a => new TouchScreenImageEntry(new FileInfo(a.file).Name, a.bytes)).ToList(); //   All the image files in templates/Touch directory

				//   SAVE CONFIG FILES:
				var savePath = Path.Combine(Default.PATH_VACSROOT, "templates", "Touch");
				if (!Directory.Exists(savePath))
					Directory.CreateDirectory(savePath);
				foreach (var entry in templateEntries)
				{
					var filename = Path.Combine(savePath, String.Format("{0}.xml", entry.ID));
					if (File.Exists(filename))
						File.Delete(filename);
					entry.File.Save(filename);
				}

				var response = TouchScreenMicDataFilePacker.PackageMicFiles(savePath, templateEntries, images)
				                   ? GenericResponse.Succeed(null)
				                   : GenericResponse.Fail("Error packaging mic files", null);

				//   VERTICAL FILES:
				savePath = Path.Combine(Default.PATH_VACSROOT, "templates", "Touch", "vertical");
				if (!Directory.Exists(savePath))
					Directory.CreateDirectory(savePath);
				var verticalImages = Directory.GetFiles(savePath)
				                      .Where(p => p.EndsWith(".png"))
				                      .Select(file => new {file, bytes = File.ReadAllBytes(file)})
				                      .Select(a => new TouchScreenImageEntry(new FileInfo(a.file).Name, a.bytes)).ToList(); //   All the image files in templates/Touch/vertical directory
				foreach (var entry in verticalTemplateEntries)
				{
					var filename = Path.Combine(savePath, String.Format("{0}.xml", entry.ID));
					if (File.Exists(filename))
						File.Delete(filename);
					entry.File.Save(filename);
				}

				if (!TouchScreenMicDataFilePacker.PackageMicFiles(savePath, verticalTemplateEntries, verticalImages))
					response = GenericResponse.Fail("Error packaging mic files", null);
				return response;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}
		private IServiceCommunicator                ServiceCommunicator        { get; }
		private IFreeswitchConfigRepository         FreeswitchConfigRepository { get; }
		private IVersionRepository                  VersionRepository          { get; }

	
		/// <summary>
		/// Deletes a file relative to the webroot from the filesystem.
		/// </summary>
		/// <param name="relPath">Relative path to the file.</param>
		/// <returns>Response indicating failure / success.</returns>
		public GenericResponse DeleteFileRelative(string relPath)
		{
			var path = Path.Combine(GetPhysicalPath(), relPath);
			try
			{
				if (File.Exists(path))
					File.Delete(path);
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// Restores a configuration from a file.
		/// </summary>
		/// <param name="filePath">Fully-qualified path to the file.</param>
		/// <returns>Response indicating failure / success.</returns>
		public GenericResponse RestoreConfig(string filePath)
		{
			try
			{
				if (!File.Exists(filePath))
					filePath = Path.Combine(GetPhysicalPath(), filePath);
				if (!File.Exists(filePath))
					return GenericResponse.Fail("File does not exist", null);

				var data = string.Empty;

				using (var reader = new StreamReader(filePath))
				{
					data = reader.ReadToEnd();
				}

				var configEl = XElement.Parse(data);
				return RestoreConfigBackupXml(configEl);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// Restores takes from a file.
		/// </summary>
		/// <param name="filePath">Fully-qualified path to the file.</param>
		/// <returns>Response indicating failure / success.</returns>
		public GenericResponse RestoreTakes(string filePath)
		{
			try
			{
				if (!File.Exists(filePath))
				{
					return GenericResponse.Fail("File does not exist", null);
				}

				File.Move(filePath,Properties.Settings.Default.PATH_MESSAGES + @"pushed\allTakes.zip");
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// Restores a backup from a file relative to the webroot.
		/// </summary>
		/// <param name="relPath">The relative path to the file.</param>
		/// <returns>Response indicating failure / success.</returns>
		public GenericResponse RestoreFileRelative(string relPath)
		{
			if (relPath.Length < 100)
			{
				var path = GetPhysicalPath() + relPath;
				try
				{
					if (File.Exists(path))
					{
						if (relPath.Contains(".vbk"))
							return RestoreConfig(path);
						else
							return RestoreTakes(path);
					}

					return new GenericResponse { Success = false, Message = "File does not exist." };
				}
				catch (Exception e)
				{
					Logger.Exception(e);
					return new GenericResponse { Success = false, Message = e.Message };
				}
			}

			var el = XElement.Load(relPath);
			return RestoreConfigBackupXml(el);
		}

		/// <summary>
		/// Gets a file/image by its file name.
		/// </summary>
		/// <param name="fileName">File name of resource to get.</param>
		/// <returns>Bytes in the file or null on error / not found.</returns>
		public Byte[] GetNamedImage(String fileName)
		{
			try
			{
				var path = Path.Combine("c:/", "evvofen", "webpages", "smc", "images", fileName);
				if (File.Exists(path))
					return File.ReadAllBytes(path);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Backs up the messages to disk, then returns the relative path of the backup (relative to the root of this SMC web app instance).
		/// </summary>
		/// <returns>Relative path of the backup.</returns>
		public String BackupMessagesAndReturnPath()
		{
			var shortPath = GetMessagesBackupRelativePath();

			try
			{
				//   BackgroundWorker for backing-up in a separate thread:
				var backupper = new BackgroundWorker();
				backupper.DoWork += backupper_DoWork;
				backupper.RunWorkerAsync(shortPath);
				return shortPath + ";" + String.Join(",", GetBackupPaths());
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			return String.Empty;
		}

		/// <summary>
		/// Creates a backup of the messages now instead of via worker.
		/// </summary>
		/// <returns>Path of messages backup ZIP, relative to web application root.</returns>
		public String CreateMessagesBackupNow()
		{
			var shortPath = GetMessagesBackupRelativePath();
			return CreateMessagesBackup(shortPath);
		}

		/// <summary>
		/// Restores a config file from the specified XML.
		/// </summary>
		/// <param name="configEl">XElement containing configuration dump.</param>
		/// <returns>Response indicating failure / success.</returns>
		public GenericResponse RestoreConfigBackupXml(XElement configEl)
		{
			try
			{
				if (configEl == null)
					return GenericResponse.Fail("Configuration empty", null);

				FreeswitchConfigRepository.DeleteFreeswitchConfiguration(); //   Have to do this FIRST lest MSS reinitializes stuff during the file writes below.

				var docs = configEl.Elements("document").ToList();
				foreach (var doc in docs)
				{
					var path = doc.Attribute("path");
					if (path != null)
					{
						string fileName = path.Value;
						if (!(doc.FirstNode is XElement data))
						{
							continue;
						}
						if (!IsConfigBackupTarget(fileName))
						{
							continue;
						}
						try
						{
							//   Ensure file is writeable
							if (File.Exists(fileName))
							{
								var fi = new FileInfo(fileName);
								fi.IsReadOnly = false;
							}
							data.Save(fileName);
						}
						catch (Exception e)
						{
							Logger.Exception(e);
							continue;
						}
					}
				}

				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// Gets the backup file paths.
		/// </summary>
		/// <returns>List of strings containing file paths, or null on error.</returns>
		public List<String> GetBackupPaths()
		{
			try
			{
				var physPath = GetPhysicalPath();
				if (!Directory.Exists(physPath + @"bak\"))
					Directory.CreateDirectory(physPath + @"bak\");
				var list = Directory.GetFiles(physPath + @"bak\").ToList();
				list = list.Select(f => f.Replace(physPath,String.Empty)).ToList();
				return list;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Gets all configurations as a string (containing XML).
		/// </summary>
        /// <returns>String containing XML representing full config.</returns>
		public String GetAllConfig(String sysType) => generateBackupXML(sysType).ToString();

		/// <summary>
		/// Backs up the config to a file and returns relative path to that file.
		/// </summary>
		/// <param name="sysType">The sysType.</param>
		/// <returns>String containing relative path to backup file.</returns>
		public String BackupConfigAndReturnPath(String sysType)
		{
			var path = String.Empty;
			try
			{
				var xml      = generateBackupXML(sysType);
				var physPath = GetPhysicalPath();
				if (!Directory.Exists(physPath + @"bak\"))
					Directory.CreateDirectory(physPath + @"bak\");
				var shortPath = @"bak\" + DateTime.Today.Year.ToString(CultureInfo.InvariantCulture) + "_" +
				                DateTime.Today.Month.ToString(CultureInfo.InvariantCulture) + "_" +
				                DateTime.Today.Day.ToString(CultureInfo.InvariantCulture) + "-" +
				                DateTime.Now.TimeOfDay.Hours.ToString(CultureInfo.InvariantCulture) + "_" +
				                DateTime.Now.TimeOfDay.Minutes.ToString(CultureInfo.InvariantCulture) + "_" +
				                DateTime.Now.TimeOfDay.Seconds.ToString(CultureInfo.InvariantCulture);
				var fullPath  = shortPath + ".vbk";
				if (File.Exists(physPath + fullPath))
				{
					for (var suffix = 1; suffix < 255; suffix++)
					{
						fullPath = shortPath + "[" + suffix.ToString(CultureInfo.InvariantCulture) + "].vbk";
						if (!File.Exists(physPath + fullPath))
						{
							break;
						}
					}
				}

				using (var writer = new StreamWriter(physPath + fullPath))
				{
					writer.Write(xml.ToString());
				}

				path = fullPath;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			return path;
		}

		/// <summary>
		/// Loads a file and returns it as a zip.
		/// </summary>
		/// <param name="path">Relative path to file.</param>
		/// <returns>Path to zip file downloaded.</returns>
		public String LoadFile(String path)
		{
			try
			{
				var serverFolder = GetPhysicalPath();
				var process = new Process
				              {
					              StartInfo =
					              {
						              FileName        = Properties.Settings.Default.PATH_EXTERNALS + "7z.exe",
						              Arguments       = "a \"" + serverFolder + "tmp\\temp.zip\" \"" + path?.Replace("\"", String.Empty) + "\"",
						              CreateNoWindow  = true,
						              UseShellExecute = false
					              }
				              };
				process.Start();
				process.WaitForExit();
				return @"tmp\temp.zip";
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return "Error loading file: " + e.Message;
			}
		}

		/// <summary>
		/// Saves the print screen.
		/// </summary>
		/// <param name="htmlString">The HTML string.</param>
		/// <returns>Relative path to ViewPrint.html, or an empty string on error.</returns>
		public String SavePrintScreen(String htmlString)
		{
			var path = String.Empty;
			try
			{
				var physPath = GetPhysicalPath();
				var folderPath = Path.Combine(physPath, "printable");
				if (!Directory.Exists(folderPath))
					Directory.CreateDirectory(folderPath);
				UnlockFolder(folderPath);
				var filepath = Path.Combine(folderPath, "ViewPrint.html");
				UnlockFile(filepath);
				using (var writer = new StreamWriter(filepath))
				{
					writer.Write(htmlString);
				}

				path = Path.Combine("printable", "ViewPrint.html");
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			return path;
		}

		/// <summary>
		/// Gets the physical path.
		/// </summary>
		/// <returns>Path as string.</returns>
		public String GetPhysicalPath()
		{
			return Default.PATH_WEBROOT;
		}

		/// <summary>
		/// Gets the backup root path.
		/// </summary>
		/// <returns>Root path to backup files.</returns>
		public String GetBackupRootPath() => GetPhysicalPath();

		/// <summary>
		/// Creates the messages backup.
		/// </summary>
		/// <param name="relativePath">The relative path.</param>
		/// <returns>String containing relative path to zip file created or empty string on failure.</returns>
		private String CreateMessagesBackup(String relativePath)
		{
			Externals.ZipAllTakes(Default.PATH_MESSAGES);
			var physPath = GetPhysicalPath();
			var path     = Path.Combine(physPath, "bak");
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
			var temp = Path.Combine(Externals.ExternalsDirectory, "allTakes.zip");
			if (File.Exists(temp))
			{
				var newTemp = Path.Combine(physPath, relativePath);
				if (File.Exists(newTemp))
					File.Delete(newTemp);
				File.Move(temp, newTemp);
			}

			return relativePath;
		}



		/// <summary>
		/// Gets the messages backup relative path.
		/// </summary>
		/// <returns>Relative path to messages .zip file in backup folder as string.</returns>
		private String GetMessagesBackupRelativePath()
		{
			//Get backup file name:
			var today = DateTime.Today;
			return "bak\\MESSAGES-" + today.Year.ToString(CultureInfo.InvariantCulture) + "_" +
			       today.Month.ToString(CultureInfo.InvariantCulture) + "_" +
			       today.Day.ToString(CultureInfo.InvariantCulture)   + ".zip";
		}

		/// <summary>
		/// EndAlertImageUpload
		/// </summary>
		public GenericResponse EndAlertImageUpload(string fileName)
		{
			try
			{
				var savePath = Path.Combine(GetPhysicalPath(), "ClientBin", AlertImageRelativePath);
				var fullPath = Path.Combine(savePath, fileName);
				if (!Directory.Exists(savePath))
					Directory.CreateDirectory(savePath);

				using (var fstream = new FileStream(fullPath, FileMode.Create))
				{
					fstream.Write(_largeFileBytes.ToArray(), 0, _largeFileBytes.Count);
					fstream.Close();
				}
				_largeFileBytes.Clear();

				var clientBinPath = Path.Combine(GetPhysicalPath(), AlertImageRelativePath);
				var clientBinFullPath = Path.Combine(clientBinPath, fileName);
				if(!Directory.Exists(clientBinPath))
					Directory.CreateDirectory(clientBinPath);
				File.Copy(fullPath,clientBinFullPath, true);

				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// DownloadLargeFile
		/// </summary>
		public byte[] DownloadLargeFile(Int32 offset)
		{
			try
			{
				return _downloadBytes.Skip(offset).Take(MaxBytes).ToArray();
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return new byte[0];
			}
		}

		/// <summary>
		/// BeginImageFileDownload
		/// </summary>
		public GenericResponse BeginImageFileDownload(String fileName)
		{
			try
			{
				var fullPath = Path.Combine(Properties.Settings.Default.PATH_WEBROOT, "images", fileName);
				if (!File.Exists(fullPath))
					return GenericResponse.Fail("File does not exist", null);
				using (var reader = new FileStream(fullPath, FileMode.Open))
				{
					var data = new byte[reader.Length];
					reader.Read(data, 0, data.Length);
					_downloadBytes = data;
					return GenericResponse.Succeed(null);
				}
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// BeginLargeFileUpload
		/// </summary>
		public GenericResponse BeginLargeFileUpload()
		{
			try
			{
				_largeFileBytes.Clear();
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// UploadLargeFileBytes
		/// </summary>
		public GenericResponse UploadLargeFileBytes(byte[] bytes, Int32 count)
		{
			try
			{
				var smallArray = new byte[count];
				for (var i = 0; i < smallArray.Length; i++)
					smallArray[i] = bytes[i];
				_largeFileBytes.AddRange(smallArray);
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// SaveMicTemplateXml
		/// </summary>
		public GenericResponse SaveMicTemplateXml(int templateID, XElement el)
		{
			try
			{
				if (!Directory.Exists(Default.PATH_VACSROOT + @"templates\"))
					Directory.CreateDirectory(Default.PATH_VACSROOT + @"templates\");
				var fileName = Default.PATH_VACSROOT + @"templates\" + templateID.ToString(CultureInfo.InvariantCulture) + ".xml";
				UnlockFile(fileName);

                XElement micTemplate;
                if (el.Name.LocalName == "IEDvACSConfig")
                {
                    micTemplate = el;
                }
                else
                {
                    micTemplate = new XElement("IEDvACSConfig");
                    micTemplate.Add(el);
                }

				micTemplate.Save(fileName);

				//Inform service of change:
				XElement msgEl = new XElement("UpdateFile");
				msgEl.Add(new XAttribute("Filename", fileName));
				msgEl.Add(new XAttribute("UpdateType", "New"));
				Task.Run(() => {ServiceCommunicator.RunSpecialCommand(msgEl.ToString(), true);});

				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// LoadMicTemplateXml
		/// </summary>
		public XElement LoadMicTemplateXml(int templateID)
		{
			try
			{
				var fullPath = Path.Combine(Default.PATH_VACSROOT, "templates", templateID.ToString(CultureInfo.InvariantCulture) + ".xml");
				if (!File.Exists(fullPath))
					return null;
				var doc = XElement.Load(fullPath);
				return doc.Name.LocalName == "IEDvACSConfig" ? doc.Element("mic_template") : doc;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return null;
			}
		}

		/// <summary>
		/// GetMicTemplateImage
		/// </summary>
		public byte[] GetMicTemplateImage(Int32 micTemplateId)
		{
			try
			{
				var smSubDir = Path.Combine(Default.PATH_VACSROOT, "templates", "Touch");
				if (!Directory.Exists(smSubDir))
					Directory.CreateDirectory(smSubDir);

				//Check to see if the touchscreen template image exists
				var fullPath = Path.Combine(smSubDir, string.Format("{0}.png", micTemplateId));
				if (File.Exists(fullPath))
				{
					using (var reader = new FileStream(fullPath, FileMode.Open))
					{
						var data = new byte[reader.Length];
						reader.Read(data, 0, data.Length);
						return data;
					}
				}

				//Check to see if a CS550 template image Exists and copy it to the touchscreen directory
				smSubDir = Path.Combine(Default.PATH_VACSROOT, "templates", "CS550");
				if (!Directory.Exists(smSubDir))
					//Missing directory. if no touchscreen template image exists and there is no old CS550 directory
					return null;
				fullPath = Path.Combine(smSubDir, string.Format("{0}.png", micTemplateId));
				if (File.Exists(fullPath))
				{
					//Found image copy it to the other directory. Copying it preserves the original file
					var temp = Path.Combine(Default.PATH_VACSROOT, "templates", "Touch", string.Format("{0}.png", micTemplateId));
					File.Copy(fullPath, temp);

					//Read the source file and return it too
					using (var reader = new FileStream(fullPath, FileMode.Open))
					{
						var data = new byte[reader.Length];
						reader.Read(data, 0, data.Length);
						return data;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// GetMicTemplateVerticalImage
		/// </summary>
		public byte[] GetMicTemplateVerticalImage(Int32 micTemplateId)
		{
			try
			{
				var smSubDir = Path.Combine(Default.PATH_VACSROOT, "templates", "Touch", "vertical");
				if (!Directory.Exists(smSubDir))
					Directory.CreateDirectory(smSubDir);
				var fullPath = Path.Combine(smSubDir, string.Format("{0}.png", micTemplateId));
				if (File.Exists(fullPath))
				{
					using (var reader = new FileStream(fullPath, FileMode.Open))
					{
						var data = new byte[reader.Length];
						reader.Read(data, 0, data.Length);
						return data;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}
			return null;
		}

		/// <summary>
		/// EndMicTemplateImageUpload
		/// </summary>
		public GenericResponse EndMicTemplateImageUpload(Int32 micTemplateId)
		{
			try
			{
				var smSubDir = Path.Combine(Default.PATH_VACSROOT, "templates", "Touch");
				if (!Directory.Exists(smSubDir))
					Directory.CreateDirectory(smSubDir);
				var fullPath = Path.Combine(smSubDir, string.Format("{0}.png", micTemplateId));
				using (var fstream = new FileStream(fullPath, FileMode.Create))
				{
					fstream.Write(_largeFileBytes.ToArray(), 0, _largeFileBytes.Count);
				}
				_largeFileBytes.Clear();
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// EndMicTemplateVerticalImageUpload
		/// </summary>
		public GenericResponse EndMicTemplateVerticalImageUpload(Int32 micTemplateId)
		{
			try
			{
				var smSubDir = Path.Combine(Default.PATH_VACSROOT, "templates", "Touch", "vertical");
				if (!Directory.Exists(smSubDir))
					Directory.CreateDirectory(smSubDir);
				var fullPath = Path.Combine(smSubDir, string.Format("{0}.png", micTemplateId));
				using (var fstream = new FileStream(fullPath, FileMode.Create))
				{
					fstream.Write(_largeFileBytes.ToArray(), 0, _largeFileBytes.Count);
				}
				_largeFileBytes.Clear();
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// GetTakeLocations
		/// </summary>
		public List<string> GetTakeLocations()
		{
			var takeDirectories = Directory.GetDirectories(Default.PATH_MESSAGES);
			return takeDirectories.Where(takeDirectory => takeDirectory.ToLower().Contains("lang")).Select(takeDirectory => takeDirectory.ToLower().Replace(Default.PATH_MESSAGES.ToLower(), string.Empty)).ToList();
		}

		/// <summary>
		/// PushAllTakes
		/// </summary>
		public GenericResponse PushAllTakes(int systemNumber)
		{
			try
			{
				var pushPath     = Path.Combine(Default.PATH_VACSROOT, "pushed");
				var messagesPath = Default.PATH_MESSAGES;
				var takes        = Directory.GetFiles(messagesPath).Where(f => f.ToLower().Contains(".wav"));
				foreach (var take in takes)
				{
					var newPath = Path.Combine(pushPath, String.Format("{0}_{1}", systemNumber, new FileInfo(take).Name));
					if (File.Exists(newPath))
						File.Delete(newPath);
					File.Copy(take, newPath);
				}

				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// Adjusts the volume on a take file (and overwrites it on disk).
		/// </summary>
		/// <param name="fileName">.wav file in Messages directory.</param>
		/// <param name="scaleFactor">Linear multiplicative factor by which to scale the samples.</param>
		/// <returns>Response indicating success or failure of adjusting the volume of the file.</returns>
		public GenericResponse AdjustTakeFileVolume(String fileName, float scaleFactor)
		{
			var tempFile = Path.Combine(Default.PATH_MESSAGES, String.Format("{0}.wav", Guid.NewGuid()));
			var path     = Path.Combine(Default.PATH_MESSAGES, fileName);
			try
			{
				TakeFileHelper.AdjustVolume(path, tempFile, Default.Resampling_BitRate, scaleFactor);
				if (File.Exists(path))
					File.Delete(path);
				File.Move(tempFile, path);
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		public IControllerInformationProvider ControllerInfoProvider { get; }

		/// <summary>
		/// BeginTakeFileDownload
		/// </summary>
		public GenericResponse BeginTakeFileDownload(String fileName, TakeTypes takeType)
		{
			try
			{
				var fullPath = Path.Combine(Default.PATH_MESSAGES, fileName);
				if (takeType == TakeTypes.TelephonePrompt)
				{
					//These files needed to be downloaded from the highest frequency directory based on setting:
					var telephonyFormat = ControllerInfoProvider.GetApplicationSettings().TelephoneFormats
					                                            .OrderBy(t => t.Frequency).Last();
					fullPath = Path.Combine(Default.PATH_MESSAGES, telephonyFormat.Subdirectories[0], telephonyFormat.Subdirectories[1], fileName);
				}

				if (!File.Exists(fullPath))
					return GenericResponse.Fail("File does not exist", null);
				using (var reader = new FileStream(fullPath, FileMode.Open))
				{
					var data = new byte[reader.Length];
					reader.Read(data, 0, data.Length);
					_downloadBytes = data;
					return GenericResponse.Succeed(null);
				}
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// Returns duration (length) of a take file located in the Messages directory of this Web instance.
		/// </summary>
		/// <param name="fileName">Name of file (without path, no slashes).</param>
		/// <returns>Timespan of take audio, or TimeSpan.Zero on error/not found.</returns>
		public TimeSpan GetTakeFileDuration(String fileName)
		{
			try
			{
				var path = Path.Combine(Default.PATH_MESSAGES, fileName);
				if (File.Exists(path))
				{
					WAVFile.ReadHeaderInfo(path, out _, out var seconds);
					return TimeSpan.FromSeconds(seconds);
				}

				return TimeSpan.Zero;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return TimeSpan.Zero;
			}
		}

		/// <summary>
		/// EndTakeFileUpload
		/// </summary>
		/// <param name="fileName">File name of the take (no directory / path, just plain name).</param>
		/// <param name="takeType">Indicates general use take vs. telephony prompt.</param>
		public GenericResponse EndTakeFileUpload(int systemNumber, String fileName, TakeTypes takeType)
		{
			try
			{
				var saveSuccess = SaveTakeFile(systemNumber, fileName, takeType, _largeFileBytes.ToArray());
				_largeFileBytes.Clear();
				return saveSuccess ? GenericResponse.Succeed(null) : GenericResponse.Fail("Error saving take file", null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// BuildUpdateFile
		/// </summary>
		public GenericResponse BuildUpdateFile(IEnumerable<Byte> buffer)
		{
			if (buffer == null)
				return GenericResponse.Fail("Null buffer", null);
			try
			{
				_updateBytes.AddRange(buffer);
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// SaveUpdateFile
		/// </summary>
		public GenericResponse SaveUpdateFile()
		{
			try
			{
				var fileName = String.Format("{0}update{1:00000}.gce", Properties.Settings.Default.PATH_UPDATEROOT, updateIndex++);
				UnlockFile(fileName);
				System.IO.File.WriteAllBytes(fileName, _updateBytes.ToArray());
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// ResetUpdateFile
		/// </summary>
		public GenericResponse ResetUpdateFile()
		{
			try
			{
				_updateBytes.Clear();
				return GenericResponse.Succeed(null);
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return GenericResponse.Fail(e.Message, null);
			}
		}

		/// <summary>
		/// Unlocks the folder.
		/// </summary>
		/// <param name="folderPath">The folder path.</param>
		private static void UnlockFolder(String folderPath)
		{
			try
			{
				if (!Directory.Exists(folderPath))
					return;
				var fi = new DirectoryInfo(folderPath);
				fi.Attributes &= ~FileAttributes.ReadOnly;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}
		}

		/// <summary>
		/// generateBackupXML
		/// </summary>
		private XElement generateBackupXML(string sysType)
		{
			try
			{
				var xml     = new XElement("configDocs");
				var sysAttr = new XAttribute("systemType", sysType);
				xml.Add(sysAttr);

				// Include version information
				var versionInfo = GetVersionInfo();
				if (!String.IsNullOrEmpty(versionInfo))
				{
					xml.Add(new XAttribute("VersionInfo", versionInfo));
				}
				var files = new System.Collections.Generic.List<string>()
				{
					Default.PATH_VACSXML,
					Default.PATH_PROMPTSXML,
					Default.PATH_GROUPXML,
					Default.PATH_MICCONFIG,
					Default.PATH_TONESCHEDULE_XML,
					Default.PATH_MICPASSWORDCONFIG,
					Default.PATH_FAULTLOGGER_XML
				};
				var templatePath = Path.Combine(Default.PATH_VACSROOT, "templates");
				if (Directory.Exists(templatePath))
				{
					var templateFiles = Directory.GetFiles(templatePath);
					files.AddRange(templateFiles);
				}

				var montep = Path.Combine(Default.PATH_VACSROOT, "MonTest");
				if (Directory.Exists(montep))
				{
					var montepFiles = Directory.GetFiles(montep);
					files.AddRange(montepFiles);
				}

				var ambientp = Path.Combine(Default.PATH_VACSROOT, "Ambient");
				if (Directory.Exists(ambientp))
				{
					var ambientFiles = Directory.GetFiles(ambientp);
					files.AddRange(ambientFiles);
				}

				var eqPath = Path.Combine(Default.PATH_VACSROOT, "EQ");
				if (Directory.Exists(eqPath))
				{
					var eqFiles = Directory.GetFiles(eqPath);
					files.AddRange(eqFiles);
				}
				//   Lookup table files are stored in PATH_VACSCONFIG (not PATH_VACSROOT), so only the lookup table files of that directory are taken:
				if (Directory.Exists(Default.PATH_VACSCONFIG))
				{
					var vacsCfgFiles = Directory.GetFiles(Default.PATH_VACSCONFIG);
					files.AddRange(vacsCfgFiles.Where(t => t.ToLower().Contains("lookuptable")));
				}

				//   Telephony data saved in PATH_TELSERVICE, specifically "lastDataUsed.xml":
				if (Directory.Exists(Default.PATH_TELSERVICE))
				{
					var lastDataFile = Path.Combine(Default.PATH_TELSERVICE, "lastDataUsed.xml");
					files.Add(lastDataFile);
				}

				if (Directory.Exists(Default.PATH_FREESWITCH))
				{
					files.AddRange(FreeswitchBackupFiles.Select(fsFile => Path.Combine(Default.PATH_FREESWITCH, fsFile)));
				}

				foreach (var file in files.Where(File.Exists))
				{
					try
					{
						using (var reader = new StreamReader(file))
						{
							var data = reader.ReadToEnd();
							reader.Close();
							var doc = new XElement("document");
							doc.Add(new XAttribute("path", file));
							if (File.Exists(file))
							{
								var info = new FileInfo(file);
								doc.Add(new XAttribute("datemodified", info.LastWriteTimeUtc.ToString("o", CultureInfo.InvariantCulture)));
								var hash = ComputeFileHash(file);
								if (!String.IsNullOrEmpty(hash)) doc.Add(new XAttribute("hash", hash));
							}
							var docc = XElement.Parse(data);
							doc.Add(docc);
							xml.Add(doc);
						}
					}
					catch (IOException)
					{ //Cannot access a file that is being used?!
					}
					catch (Exception e)
					{
						Logger.Exception(e);
					}
				}

				return xml;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			return null;
		}

		/// <summary>
		/// Gets the version information.
		/// </summary>
		/// <returns>String containing version information or empty</returns>
		private string GetVersionInfo()
		{
			try
			{
				var versions = VersionRepository?.GetVersionsAsync().GetAwaiter().GetResult();
				var gck      = versions?.FirstOrDefault(v => String.Equals(v.ProductName, "GCK", StringComparison.InvariantCultureIgnoreCase));
				if (gck == null)
				{
					var smc = versions?.FirstOrDefault(v => String.Equals(v.ProductName, "SMC", StringComparison.InvariantCultureIgnoreCase));
					gck = smc ?? versions?.FirstOrDefault();
				}

				return gck?.Version ?? string.Empty;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return string.Empty;
			}
		}

		/// <summary>
		/// Indicates whether a path is one of the configuration files that a configuration backup contains.
		/// </summary>
		private static Boolean IsConfigBackupTarget(String fileName)
		{
			try
			{
				var full = Path.GetFullPath(fileName);
				var dir  = Path.GetDirectoryName(full);
				var files = new List<String>
				{
					Default.PATH_VACSXML,
					Default.PATH_PROMPTSXML,
					Default.PATH_GROUPXML,
					Default.PATH_MICCONFIG,
					Default.PATH_TONESCHEDULE_XML,
					Default.PATH_MICPASSWORDCONFIG,
					Default.PATH_FAULTLOGGER_XML,
					Path.Combine(Default.PATH_TELSERVICE, "lastDataUsed.xml")
				};
				files.AddRange(FreeswitchBackupFiles.Select(fsFile => Path.Combine(Default.PATH_FREESWITCH, fsFile)));
				var folders = new[]
				{
					Path.Combine(Default.PATH_VACSROOT, "templates"),
					Path.Combine(Default.PATH_VACSROOT, "MonTest"),
					Path.Combine(Default.PATH_VACSROOT, "Ambient"),
					Path.Combine(Default.PATH_VACSROOT, "EQ")
				};
				return files.Any(f => IsSamePath(f, full))
				       || folders.Any(d => IsSamePath(d, dir))
				       || (IsSamePath(Default.PATH_VACSCONFIG, dir) && full.ToLower().Contains("lookuptable"));
			}
			catch (Exception e)
			{
				Logger.Exception(e);
				return false;
			}
		}

		private static Boolean IsSamePath(String first, String second)
		{
			if (String.IsNullOrEmpty(first) || String.IsNullOrEmpty(second))
				return false;
			return String.Equals(Path.GetFullPath(first).TrimEnd('\\', '/'), Path.GetFullPath(second).TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
		}

		private static String ComputeFileHash(String path)
		{
			try
			{
				using (var sha = System.Security.Cryptography.SHA256.Create())
				using (var fs = System.IO.File.OpenRead(path))
				{
					var bytes = sha.ComputeHash(fs);
					var sb = new System.Text.StringBuilder(bytes.Length * 2);
					foreach (var b in bytes) sb.AppendFormat("{0:x2}", b);
					return sb.ToString();
				}
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}
			return string.Empty;
		}

		/// <summary>
		/// Handles the DoWork event of the backupper control.
		/// </summary>
		private void backupper_DoWork(object sender, DoWorkEventArgs e)
		{
			var method    = e.Argument as string ?? GetMessagesBackupRelativePath();
			CreateMessagesBackup(method);
		}
		private static void UnlockFile(string fileName)
		{
			try
			{
				if(!File.Exists(fileName))
					return;
				var fi = new FileInfo(fileName);
				fi.IsReadOnly = false;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}
		}

		/// <summary>
		/// SaveTakeFile
		/// </summary>
		private bool SaveTakeFile(int systemNumber, string fileName, TakeTypes takeType, byte[] data)
		{
			var saveFromLoudness = Default.TargetLoudness;
			try
			{
				//   Default (non-prompt) files need to be saved out to vacs/gcc/pushed:
				var pushDir    = Path.Combine(Default.PATH_VACSROOT, "pushed");
				if (!Directory.Exists(pushDir))
					Directory.CreateDirectory(pushDir);
				var filesToSave = new List<(string filePath, TakeFormatEntry settings)>(); //   Source/dest filepath for saving the content to a directory (dir being pushed to controller, or pushed subfolder, or telephone format subfolder, etc.)
				if (takeType == TakeTypes.Take || takeType == TakeTypes.TelephonePrompt) //   In case TelephonePrompt is saved as a General Take :/ this code block will still handle it
					filesToSave.Add((Path.Combine(pushDir, String.Format("{0}_{1}",
					                                                      systemNumber, fileName)),
					                 new TakeFormatEntry() //   Default save location (resample settings for vectors samples/dac in switches)
					                 {
						                 BitRate   = Default.Resampling_BitRate,
						                 Frequency = Default.Resampling_Frequency
					                 }));
				if (takeType == TakeTypes.TelephonePrompt)
				{
					filesToSave.AddRange(ControllerInfoProvider.GetApplicationSettings().TelephoneFormats
					                                           .Select(formatEntry => (Path.Combine(pushDir, String.Format("{0}_{1}!{2}_{3}", systemNumber,
					                                                                                formatEntry.Subdirectories[0],
					                                                                                formatEntry.Subdirectories[1], fileName)),
					                                           formatEntry)));
				}

				foreach (var (item1, settings) in filesToSave)
				{
					var pushPath = item1;
					var tempMoveFrom = Path.Combine(Default.PATH_MESSAGES, fileName); //   Any file save is written to Message directory
					var tempMoveTo   = Path.Combine(Default.PATH_MESSAGES, String.Format("{0}.wav", Guid.NewGuid()));
					if (File.Exists(tempMoveFrom))
						File.Delete(tempMoveFrom);
					if (File.Exists(tempMoveTo))
						File.Delete(tempMoveTo);
					File.WriteAllBytes(tempMoveFrom, data);
					TakeFileHelper.MoveAndConvertWaveFile(tempMoveFrom, tempMoveTo, settings.Frequency, settings.BitRate, out _);

					//for some tests no need to change the loudness of the take
					var doAutoAdjustGain = saveFromLoudness > 0;
					var scaleFactor = 1.0;
					if (doAutoAdjustGain)
					{
						var loudness    = TakeFileHelper.GetLoudness(tempMoveTo, saveFromLoudness);
						scaleFactor = saveFromLoudness / loudness;
					}

					//Only do gain auto adjust for the take files that have been uploaded
					if (Math.Abs(scaleFactor - 1) > 0.05 && doAutoAdjustGain)
					{
						//Create and save in PATH_MESSAGES and copy to pushPath
						TakeFileHelper.AdjustVolume(tempMoveTo, tempMoveFrom, settings.BitRate, (float) scaleFactor);
					}
					else
					{
						//PATH_MESSAGES and copy to pushPath
						if (File.Exists(tempMoveFrom))
							File.Delete(tempMoveFrom);
						File.Move(tempMoveTo, tempMoveFrom);
					}
					if (File.Exists(tempMoveTo))
						File.Delete(tempMoveTo);

					//Delta V supports subdirectories for telephone prompts. OLD switches just place files in to messages directory:
					placePushedFile(tempMoveFrom, settings);

					//Copy PATH_MESSAGES/fileName to pushdir:
					File.Copy(tempMoveFrom, pushPath, true);
				}

				return true;
			}
			catch (Exception e)
			{
				Logger.Exception(e);
			}

			return false;
		}

		/// <summary>
		/// Places the pushed file to the appropriate directory (handles subdirectories where required before move).
		/// </summary>
		/// <param name="filePath">Wav file to move (is checked for its existence and will be overwritten).</param>
		/// <param name="format">Format entry from takes_pushed.xml.</param>
		private void placePushedFile(string filePath, TakeFormatEntry format)
		{
			var movePath = Default.PATH_MESSAGES;
			if (format.Subdirectories != null && format.Subdirectories.Any())
				movePath = format.Subdirectories.Aggregate(movePath, Path.Combine);
			if (!Directory.Exists(movePath))
				Directory.CreateDirectory(movePath);
			var info = new FileInfo(filePath);
			movePath = Path.Combine(movePath, info.Name);
			if (filePath != movePath) //   We'll do the move if source/destination are different paths...
				File.Copy(filePath, movePath, true);
		}

		/// <summary>
		/// updateIndex
		/// </summary>
		private static int updateIndex = 1;
	}
}
