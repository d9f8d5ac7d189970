using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ObvoraUpdateManager.ConfigFiles;
using Evvofen.ObvoRa.Logging;
using Evvofen.Licensing.Msg;
using Evvofen.Licensing.Vacs;
using Ionic.Zip;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;

namespace ObvoraUpdateManager
{
	public class ObvoraUpdater
	{
		private const string PackagePassword = "PACKAGE_PASSWORD_PLACEHOLDER";
		private const string Eventlogsource = "EVVOFEN ObvoRa Updater";
		private readonly string _msgPath;
		private readonly string _pathInstallutil;
		private readonly string _pathUpdaterSource;
		private readonly string _vacsPath;
		private readonly BackgroundWorker _fileWorker = new BackgroundWorker();

		private bool _closing;

		public ObvoraUpdater(
			string updatePath = @"c:/evvofen/update/",
			string installUtilPath = @"c:/windows/Microsoft.Net/framework/v4.0.30319/",
			string vacsPath = @"c:\evvofen\services\vacs\",
			string msgPath = @"c:\evvofen\services\msg\")
		{
			_vacsPath = vacsPath;
			_msgPath = msgPath;
			
            Logger.Info("Emptying recycle bin");
			if (!EventLog.SourceExists(Eventlogsource))
			{
				EventLog.CreateEventSource(Eventlogsource, "EVVOFEN");
			}

			_pathUpdaterSource = updatePath;
			_pathInstallutil = installUtilPath;
			if (!FileSystem.DirectoryExists(_pathUpdaterSource))
			{
				Logger.Info("Creating: {InstallDirectory}", Logger.LogParams(_pathUpdaterSource));
				FileSystem.CreateDirectory(_pathUpdaterSource);
			}

			_fileWorker.DoWork += fileWorker_DoWork;
			_fileWorker.RunWorkerCompleted += fileWorker_RunWorkerCompleted;

			ConfigUpdater = new WorkingCopyConfigFileMerger();
		}

		public IConfigFileUpdater ConfigUpdater { get; }

		public static event StringEventHandler StatusUpdated;

		private static void SendLiveFeedMessage(string msg)
		{
			Logger.Info("Sending live feed: {LiveFeedMessage}", Logger.LogParams(msg));
			StatusUpdated?.Invoke(null, msg);
		}

		public void Run()
		{
			_fileWorker.RunWorkerAsync();
		}

		public void Stop()
		{
			_closing = true;
		}

		~ObvoraUpdater()
		{
			_closing = true;
		}

		private void fileWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (_closing)
			{
				return;
			}
			Logger.Warning("Fileworker dropped");
			_fileWorker.RunWorkerAsync();
		}

		private void fileWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			SHEmptyRecycleBin(IntPtr.Zero, null, 7);

			while (!_closing)
			{
				var foundFile = false;
				try
				{
					var files = FileSystem.GetFiles(_pathUpdaterSource).OrderBy(f => f).ToList();
					var defPath = files.FirstOrDefault(f => f.ToLower().Contains(".evvofen"));
					var gcPath = files.FirstOrDefault(f => f.ToLower().Contains(".gcz") || f.ToLower().Contains(".gce"));
					if (defPath != null)
					{
						foundFile = true;
						HandleManifest(defPath);
					}
					else if (gcPath != null)
					{
						foundFile = true;
						HandleFile(gcPath);
					}
				}
				catch (Exception ex)
				{
					Logger.Exception(ex);
				}

				if (!foundFile)
				{
					System.Threading.Thread.Sleep(5000);
				}
			}
		}

		private readonly object fileLocker = new object();
		private void HandleFile(string path)
		{
			lock (fileLocker)
			{
				System.Threading.Thread.Sleep(1000);
				if (path.ToLower().Contains(".gcz") || path.ToLower().Contains(".gce"))
				{
					var directory = Path.GetDirectoryName(path);

					if (path.ToLower().Contains(".gce"))
					{
						var vLicensor = new VacsLicensor(_vacsPath);
						vLicensor.RefreshLicense();
						var mLicensor = new MsgLicensor(_msgPath);
						mLicensor.RefreshLicense();

						var vFlags = vLicensor.GetLicenseFlags();
						var mFlags = mLicensor.GetLicenseFlags();

						var activatedLicense = (vFlags.HasFlag(VacsLicenseFlags.Current) && !vFlags.HasFlag(VacsLicenseFlags.Current | VacsLicenseFlags.Expired)) ||
						                       (mFlags.HasFlag(MsgLicenseFlags.Current) && !mFlags.HasFlag(MsgLicenseFlags.Current | MsgLicenseFlags.Expired));
						Logger.Info("License flags: v({vFlags}) m({mFlags})",
							Logger.LogParams(vFlags, mFlags));

						if (!vFlags.HasFlag(VacsLicenseFlags.None)
						    && !vFlags.HasFlag(VacsLicenseFlags.NoProductForTier)
						    && !mFlags.HasFlag(MsgLicenseFlags.None))
						{
							if (!activatedLicense)
							{
								Logger.Error("No license activated");
								FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs,
									RecycleOption.DeletePermanently);
								return;
							}
						}

						if (vFlags.HasFlag(VacsLicenseFlags.MaintenanceExpired) ||
						    mFlags.HasFlag(MsgLicenseFlags.MaintenanceExpired))
						{
							Logger.Error("Maintenance period expired");
							FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs,
								RecycleOption.DeletePermanently);
							return;
						}
					}

					ExtractPackage(path, directory);

					FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
				}
				else if (path.ToLower().Contains(".evvofen"))
				{
					HandleManifest(path);
				}
			}
		}

		public static void ExtractPackage(string zipPath, string extractDirectory)
		{
			Logger.Info("Extracting {Package} to {Directory}", Logger.LogParams(zipPath, extractDirectory));
			var zf = new FileInfo(zipPath);
			var isEncrypted = zf.Extension.ToLower() == ".gce";

			SendLiveFeedMessage("Unpacking update package contents...");
			using (var zip = ZipFile.Read(zipPath))
			{
				foreach (var e in zip.Entries)
				{
					if (isEncrypted)
					{
						e.ExtractWithPassword(extractDirectory, ExtractExistingFileAction.OverwriteSilently, PackagePassword);
					}
					else
					{
						e.Extract(extractDirectory, ExtractExistingFileAction.OverwriteSilently);
					}
				}
			}
			SendLiveFeedMessage("Contents unpacked...");
		}

		private string GetBackupFolder(string path)
		{
			var d = DateTime.Now;
			var folderPath = path.Substring(0, path.Length - 1) + $"_update{d.Year}_{d.Month}_{d.Day}-{d.Hour}-{d.Minute}-{d.Second}/";
			while (FileSystem.DirectoryExists(folderPath))
			{
				folderPath = folderPath.Substring(0, folderPath.Length - 1) + "-/";
			}

			return folderPath;
		}

		private static void CleanFolderOfDlls(string path)
		{
			if (Directory.Exists(path))
			{
				var existingFiles = Directory.GetFiles(path).Where(f => f.ToLower().Contains(".dll"));
				foreach (var file in existingFiles)
				{
					File.Delete(file);
				}

				var subDirectories = Directory.GetDirectories(path);
				foreach (var subDirectory in subDirectories)
				{
					CleanFolderOfDlls(subDirectory);
				}
			}
		}

		private static void CleanupBackupFolders(string path)
		{
			try
			{
				if (Directory.Exists(path))
				{
					var pathInfo = new DirectoryInfo(path);
					var newPath = path.Substring(0, path.Length - 1) + "_update";
					pathInfo = pathInfo.Parent;
					if (pathInfo != null)
					{
						var folders = Directory.GetDirectories(pathInfo.FullName).Where(d => d.ToLower().Contains(newPath))
							.OrderBy(d => new DirectoryInfo(d).LastWriteTime).ToList();

						while (folders.Count > 3)
						{
							var oldestFolder = folders.First();
							Logger.Info("Deleting backup directory: {Directory}", Logger.LogParams(oldestFolder));
							Directory.Delete(oldestFolder, true);
							folders.Remove(oldestFolder);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
			}
		}

		private static string ExtractVersionInfoFromPath(string path)
		{
			var info = new FileInfo(path);
			var name = info.Name;
			var r = new Regex(@"^(\w+)_v(\d+)_(\d+)_(\d+)(?:_)*(\d+)*");
			var m = r.Match(name);

			if (!m.Success)
			{
				return null;
			}

			var groups = new string[m.Groups.Count];
			for (var i = 0; i < groups.Length; i++)
			{
				groups[i] = m.Groups[i].Value;
			}
			var versionParts = groups.Skip(2).Where(g => g.Length > 0);
			return string.Join(".", versionParts);
		}

		private static string ExtractVersionInfoFromFile(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}
			var info = FileVersionInfo.GetVersionInfo(path);
			var version = info.ProductVersion;
			if (version == "0.0.0" || version == "0.0.0.0")
			{
				return null;
			}

			return version;
		}

		private void HandleManifest(string path)
		{
			SendLiveFeedMessage("Installing files...");
			Logger.Info("Handling manifest: {Manifest}", Logger.LogParams(path));
			System.Threading.Thread.Sleep(1000);
			var success = true;
			try
			{
				var sr = new StreamReader(path);
				var xmlContents = sr.ReadToEnd();
				sr.Close();

				var rootNode = XElement.Parse(xmlContents);

				var packageName = string.Empty;
				var versionInfo = string.Empty;

				var nameAtt = rootNode.Attribute("name");
				if (nameAtt != null)
				{
					packageName = nameAtt.Value;
				}

				var foldersEl = rootNode.Element("folders");
				if (string.IsNullOrWhiteSpace(packageName))
				{
					var firstFolder = foldersEl?.Elements("folder").FirstOrDefault();
					if (firstFolder != null)
					{
						packageName = firstFolder.Attribute("source")?.Value;
					}
				}

				if (string.IsNullOrWhiteSpace(versionInfo))
				{
					var versionAtt = rootNode.Attribute("version");
					if (versionAtt != null)
					{
						versionInfo = versionAtt.Value;
					}

					if (versionInfo == "0.0.0" || versionInfo == "0.0.0.0")
					{
						versionInfo = null;
					}
				}

				if (string.IsNullOrWhiteSpace(versionInfo))
				{
					versionInfo = ExtractVersionInfoFromPath(path);
				}

				if (foldersEl != null)
				{
					var foldersList = foldersEl.Elements("folder");
					foreach (var folderEl in foldersList)
					{
						var configUpdateEntries = new List<ConfigUpdateEntry>();
						var configUpdatesEl = folderEl.Element("config_changes");
						if (configUpdatesEl != null)
						{
							foreach (var configChange in configUpdatesEl.Elements("config_change"))
							{
								var overwrite = false;
								if (configChange.Attribute("forceOverwrite") != null)
								{
									overwrite = bool.Parse(configChange.Attribute("forceOverwrite").Value);
								}
								configUpdateEntries.Add(new ConfigUpdateEntry(configChange.Attribute("key").Value, configChange.Attribute("value").Value){Overwrite = overwrite});
							}
						}
						var source = Path.Combine(_pathUpdaterSource, folderEl.Attribute("source").Value);
						var entriesEl = folderEl.Element("install_entries");
						if (entriesEl != null)
						{
							var entryEls = entriesEl.Elements("entry").ToList();
							var svcList = entryEls.Select(entryEl => new {entryEl, serviceAtt = entryEl.Attribute("service")})
								.Where(a => a.serviceAtt != null).Select(a => a.serviceAtt.Value).ToList();
							foreach (var serviceName in svcList)
							{
								ControlService(serviceName, false);
							}

							foreach (var entryEl in entryEls)
							{
								var executable = entryEl.Attribute("executable") != null
									? entryEl.Attribute("executable").Value
									: string.Empty;
								var backupFolder = true;
								if (entryEl.Attribute("backup_folder") != null)
								{
									backupFolder = bool.Parse(entryEl.Attribute("backup_folder").Value);
								}

								if (entryEl.Attribute("service") != null)
								{
									try
									{
										if (FileSystem.DirectoryExists(source))
										{
											var serviceName = entryEl.Attribute("service").Value;
											Logger.Info("Updating service: {Service}", Logger.LogParams(serviceName));
											SendLiveFeedMessage(
												$"Updating service: {serviceName}...");

											var sPath = GetPathFromServiceName(serviceName);
											var isNew = false;
											if (sPath == string.Empty)
											{
												isNew = true;
												sPath = entryEl.Attribute("defaultpath").Value;
											}

											var backPath = GetBackupFolder(sPath);
											var serviceExe = entryEl.Attribute("serviceexe")?.Value;
											var svcPath = Path.Combine(sPath, serviceExe ?? string.Empty);
											var isDotNet = ((bool?)entryEl.Attribute("isDotNet")).GetValueOrDefault();
											var dependencies = entryEl.Attribute("dependencies")
												?.Value
												?.Split(new[] { ',' })
												?.Where(a => !string.IsNullOrWhiteSpace(a))
												?.ToList();

											if (string.IsNullOrWhiteSpace(versionInfo))
											{
												versionInfo = ExtractVersionInfoFromFile(svcPath);
											}

											if (backupFolder)
											{
												if (FileSystem.DirectoryExists(sPath))
												{
													Logger.Info("Creating backup");
													SendLiveFeedMessage("Creating backup...");
													CopyDirectory(sPath, backPath, configUpdateEntries, serviceName);
												}

												while (FileSystem.FileExists(svcPath))
												{
													try
													{
														Logger.Info("Deleting service executable");
														SendLiveFeedMessage("Deleting service exe...");
														FileSystem.DeleteFile(svcPath, UIOption.OnlyErrorDialogs,
															RecycleOption.DeletePermanently);
													}
													catch (Exception ex)
													{
														Logger.Exception(ex);
														SendLiveFeedMessage("Delete failed.  Trying again...");
														System.Threading.Thread.Sleep(5000);
													}
												}

												CleanupBackupFolders(sPath);
											}

											CleanFolderOfDlls(sPath);

											Logger.Info("Replacing files...");
											SendLiveFeedMessage("Replacing files...");
											CopyDirectory(source, sPath, configUpdateEntries, serviceName);

											if (isNew)
											{
												if (!string.IsNullOrWhiteSpace(serviceExe))
												{
													SendLiveFeedMessage($"Installing service: {serviceName}");
													InstallService(svcPath, isDotNet);
												}
											}

											if (dependencies != null)
											{
												SetServiceDependencies(serviceName, dependencies);
											}
											if (!string.IsNullOrWhiteSpace(executable))
											{
												RunExecutable(sPath, executable);
											}

											System.Threading.Thread.Sleep(1000);

											var svcFilters = entryEl.Elements("systemTypeFilter");
											if (svcFilters != null)
											{
												var filters = svcFilters.Select(filter => filter.Value).ToList();
												ApplySystemTypeFilters(serviceName, filters);
											}
										}
									}
									catch (Exception ex)
									{
										Logger.Exception(ex);
										success = false;
									}
								}
								else if (entryEl.Attribute("webapp") != null)
								{
									try
									{
										var webapp = entryEl.Attribute("webapp").Value;
										if (webapp.Trim() != string.Empty)
										{
											SendLiveFeedMessage($"Updating web app ({webapp})...");
											var defaultPath = entryEl.Attribute("defaultpath").Value;
											if (FileSystem.DirectoryExists(source))
											{
												if (defaultPath != string.Empty)
												{
													var backPath = GetBackupFolder(defaultPath);
													if (backupFolder)
													{
														if (FileSystem.DirectoryExists(defaultPath))
														{
															SendLiveFeedMessage("Creating backup...");
															CopyDirectory(defaultPath, backPath, configUpdateEntries, null);
														}
													}

													CleanFolderOfDlls(defaultPath);
													CleanupBackupFolders(defaultPath);

													SendLiveFeedMessage("Replacing files...");
													CopyDirectory(source, defaultPath, configUpdateEntries, null);
													if (!string.IsNullOrWhiteSpace(executable))
													{
														RunExecutable(defaultPath, executable);
													}
												}
											}
										}
									}
									catch (Exception ex)
									{
										Logger.Exception(ex);
										success = false;
									}
								}
								else
								{
									try
									{
										var defaultPath = entryEl.Attribute("defaultpath").Value;
										if (backupFolder)
										{
											if (FileSystem.DirectoryExists(defaultPath))
											{
												var backPath = GetBackupFolder(defaultPath);
												SendLiveFeedMessage("Backing up directory...");
												FileSystem.CopyDirectory(defaultPath, backPath);
												CleanupBackupFolders(defaultPath);
											}
										}

										CleanFolderOfDlls(defaultPath);
										SendLiveFeedMessage("Copying directory...");
										FileSystem.CopyDirectory(source, defaultPath, true);
										if (!string.IsNullOrWhiteSpace(executable))
										{
											RunExecutable(defaultPath, executable);
										}
									}
									catch (Exception ex)
									{
										Logger.Exception(ex);
										success = false;
									}
								}
							}

							if (FileSystem.DirectoryExists(source))
							{
								SendLiveFeedMessage("Deleting local copy...");
								SetAllFilesReadable(source);
								FileSystem.DeleteDirectory(source, UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
							}

							foreach (var serviceName in svcList)
							{
								ControlService(serviceName, true);
							}
						}
					}
				}

				var changesEl = rootNode.Element("changes");
				var changes = string.Empty;

				if (changesEl != null)
				{
					changes = changesEl.Elements("change").Aggregate(changes, (current, changeEl) => current + $"       *{changeEl.Value}{Environment.NewLine}");
				}

				RecordAppChange(packageName, versionInfo, changes);
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				success = false;
			}

			if (FileSystem.FileExists(path))
			{
				FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.DeletePermanently);
			}

			SendLiveFeedMessage(success ? "Files successfully installed..." : "There was a problem with installation.  Please retry...");
		}

		private static void RecordAppChange(string packageName, string versionInfo, string changes)
		{
			var versionPath = @"c:/evvofen/currentVersions.xml";
			if (FileSystem.FileExists(versionPath))
			{
				FileSystem.DeleteFile(versionPath);
			}
			var newAppInfo = new StringBuilder();
			newAppInfo.AppendLine("*******************************************************");
			newAppInfo.AppendLine($"{DateTime.Now}: Installed Package ({packageName} v{versionInfo})");
			if (!string.IsNullOrWhiteSpace(changes))
			{
				newAppInfo.AppendLine("\tChanges: " + changes);
			}

			var changesStr = string.Empty;
			var changeLogPath = @"c:/evvofen/changeLog.txt";
			if (FileSystem.FileExists(changeLogPath))
			{
				changesStr = FileSystem.ReadAllText(changeLogPath);
			}
			newAppInfo.Append(changesStr);
			File.WriteAllText(changeLogPath, newAppInfo.ToString());
		}

		private void ApplySystemTypeFilters(string svcName, List<string> filters)
		{
			try
			{
				if (filters == null || !filters.Any())
				{
					return;
				}

				var applied = false;

				var regView = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
				var vacsKey = regView.OpenSubKey(@"Software\EVVOFEN\vACS");
				if (vacsKey != null)
				{
					var myType = vacsKey.GetValue("systemType") as string;
					applied = filters.Any(filter => string.Equals(filter, myType, StringComparison.InvariantCultureIgnoreCase));
				}
				if (!applied)
				{
					var makeItADisabled = new Process
					{
						StartInfo =
						{
							UseShellExecute = true,
							FileName = "sc",
							Arguments = $"config \"{svcName}\" start= disabled"
						}
					};
					makeItADisabled.Start();
					makeItADisabled.WaitForExit();

					makeItADisabled.StartInfo.Arguments = $"stop \"{svcName}\"";
					makeItADisabled.Start();
					makeItADisabled.WaitForExit();

					using (var ctrl = new ServiceController(svcName))
					{
						ctrl.Stop();
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
			}
		}

		private static void RunExecutable(string folderPath, string executable)
		{
			Logger.Info("Running executable: {Path}, {Executable}", Logger.LogParams(folderPath, executable));
			var exe = string.Empty;
			var arguments = string.Empty;
			if (executable.First() == '"')
			{
				var idx = executable.IndexOf("\"", 1, StringComparison.InvariantCultureIgnoreCase);
				exe = executable.Substring(0, idx).Replace("\"", string.Empty);
				arguments = executable.Substring(idx + 1);
			}
			else
			{
				var args = executable.Split(' ');
				if (args.Length > 1)
				{
					exe = args[0];
					for (var i = 1; i < args.Length; i++)
					{
						arguments += args[i] + " ";
					}
				}
				else
				{
					exe = executable;
				}
			}

			if (exe != string.Empty)
			{
				var filePath = Path.Combine(folderPath, exe);
				if (File.Exists(filePath))
				{
					var runProcess = new Process
					{
						StartInfo =
						{
							WorkingDirectory = folderPath,
							FileName = exe,
							Arguments = arguments,
							UseShellExecute = true
						}
					};
					SendLiveFeedMessage("Running executable: " + executable);
					runProcess.Start();
					runProcess.WaitForExit();
				}
			}
		}

		private static void SetAllFilesReadable(string path)
		{
			var files = FileSystem.GetFiles(path);
			foreach (var f in files)
			{
				var info = FileSystem.GetFileInfo(f);
				info.IsReadOnly = false;
			}

			var dirs = FileSystem.GetDirectories(path);
			foreach (var d in dirs)
			{
				SetAllFilesReadable(d);
			}
		}

		private void CopyDirectory(string sourcePath, string destinationPath, IList<ConfigUpdateEntry> configUpdateEntries,
			string serviceNameToStop = null, int retries = 5)
		{
			Logger.Info("Copying {Source} to {Destination}", Logger.LogParams(sourcePath, destinationPath));
			
			try
			{
				sourcePath = sourcePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar).ToLower();
				destinationPath = destinationPath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar).ToLower();
				if (FileSystem.DirectoryExists(sourcePath))
				{
					try
					{
						if (!FileSystem.DirectoryExists(destinationPath))
						{
							FileSystem.CreateDirectory(destinationPath);
						}
					}
					catch (Exception ex)
					{
						Logger.Exception(ex);
						SendLiveFeedMessage("Error creating (" + destinationPath + ")");
					}

					var fileList = FileSystem.GetFiles(sourcePath).Select(p => p.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar).ToLower());
					foreach (var file in fileList)
					{
						try
						{
							var fInfo = new FileInfo(file);
							if (fInfo.Extension.ToLower().Replace(".", string.Empty) == "lfx")
							{
								continue;
							}
							var targetFileName = file.Replace(sourcePath.ToLower(), destinationPath);
							if (!targetFileName.Contains(".exe.config") && !targetFileName.Contains("web.config"))
							{
								var counter = 0;
								while (FileSystem.FileExists(targetFileName))
								{
									counter++;
									try
									{
										var info = FileSystem.GetFileInfo(targetFileName);
										info.IsReadOnly = false;
										if (counter < 5)
										{
											FileSystem.DeleteFile(targetFileName, UIOption.OnlyErrorDialogs,
												RecycleOption.DeletePermanently);
										}
										else
										{
											var tmp = targetFileName + "_moved";
											FileSystem.MoveFile(targetFileName, tmp);
										}
									}
									catch (Exception ex)
									{
										Logger.Exception(ex);
										SendLiveFeedMessage("Error deleting (" + targetFileName + ").  Retrying...");
										if (!string.IsNullOrWhiteSpace(serviceNameToStop))
										{
											ControlService(serviceNameToStop, false);
										}
										System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
									}
								}

								FileSystem.CopyFile(file, targetFileName, true);
							}
							else
							{
								ConfigUpdater.MergeConfigFiles(file, targetFileName, configUpdateEntries);
							}
						}
						catch (Exception ex)
						{
							Logger.Exception(ex);
							SendLiveFeedMessage("Error copying (" + file + ")");
						}
					}

					var dirList = FileSystem.GetDirectories(sourcePath).Select(p => p.ToLower());
					foreach (var subDir in dirList)
					{
						var dirPath = subDir.Replace(sourcePath, destinationPath);
						CopyDirectory(subDir, dirPath, configUpdateEntries, serviceNameToStop, 0);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				SendLiveFeedMessage("Error copying (" + sourcePath + ") to (" + destinationPath + ")...");
				if (retries == 0)
				{
					throw;
				}
				System.Threading.Thread.Sleep(2000);
				CopyDirectory(sourcePath, destinationPath, configUpdateEntries, serviceNameToStop, retries - 1);
			}
		}

		private void SetServiceDependencies(string svcName, List<string> dependsOn)
		{
			Logger.Info("Setting {Service} dependencies: {Dependencies}", Logger.LogParams(svcName, dependsOn));
			var svcProcess = new Process
			{
				StartInfo =
				{
					FileName = "sc"
				}
			};
			svcProcess.StartInfo.Arguments = dependsOn.Any() ? $"config \"{svcName}\" depend= " + string.Join("/", dependsOn.Select(a => a ?? "")) : $"config \"{svcName}\" depend= /";
			svcProcess.Start();
			svcProcess.WaitForExit();
		}

		private void InstallService(string svcPath, bool isDotNet)
		{
			Logger.Info("Installing {ServicePath}, Dotnet: {DotNet}", Logger.LogParams(svcPath, isDotNet));
			if (isDotNet)
			{
				var installPath = _pathInstallutil;
				var installutilPath = Path.Combine(installPath, "installutil.exe");
				var installutilPath64 = installutilPath.Replace("framework", "framework64");
				foreach (var path in new[] { installutilPath, installutilPath64 })
				{
					var svcInstall = new Process
					{
						StartInfo =
						{
							FileName = path,
							Arguments = $"\"{svcPath}\""
						}
					};
					svcInstall.Start();
					svcInstall.WaitForExit();
				}
			}
			else
			{
				var args = "install";
				if (svcPath.Contains("/"))
				{
					args += " " + svcPath.Substring(svcPath.IndexOf('/') + 1);
				}
				var svcInstall = new Process
				{
					StartInfo = 
					{
						FileName = svcPath.Substring(0, svcPath.IndexOf('/') - 1),
						Arguments = $"\"/{args}\"",
					}
				};
				svcInstall.Start();
				System.Threading.Thread.Sleep(10000);
				if (!svcInstall.HasExited)
				{
					svcInstall.Kill();
				}
			}
		}

		private static string EscapeWql(string value)
		{
			return value?.Replace("\\", "\\\\").Replace("'", "\\'");
		}
		
		private void SetServiceStartMode(string serviceName, string startMode)
		{
			try
			{
				// Create a management object for the specified service
				var service = new System.Management.ManagementObject("Win32_Service.Name='" + EscapeWql(serviceName) + "'");

				// Get the method parameters
				var parameters = service.GetMethodParameters("ChangeStartMode");
				parameters["StartMode"] = startMode;

				// Invoke the method
				service.InvokeMethod("ChangeStartMode", parameters, null);

				Logger.Info("Service " + serviceName + " start mode set to " + startMode + ".");
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
			}
		}

		private void ControlService(string svcName, bool enabled)
		{
			Logger.Info("Controlling: {Service}.  Enabled: {Enabled}", Logger.LogParams(svcName, enabled));
			var success = false;
			var tries = 0;
			while (tries < 4 && !success)
			{
				try
				{
					var svcCtrl = new ServiceController(svcName);
					if (enabled)
					{
						if (svcName == "svcvACSDiscovery")
						{
							SetServiceStartMode(svcName, "Delayed-Automatic");
						}
						else
						{
							SetServiceStartMode(svcName, "Automatic");
						}

						if (svcCtrl.Status != ServiceControllerStatus.Running)
						{
							svcCtrl.Start();
						}

						svcCtrl.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
						if (svcCtrl.Status == ServiceControllerStatus.Running)
						{
							success = true;
						}
					}
					else
					{
						if (svcCtrl.Status != ServiceControllerStatus.Stopped)
						{
							svcCtrl.Stop();
						}

						svcCtrl.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
						if (svcCtrl.Status == ServiceControllerStatus.Stopped)
						{
							success = true;
						}
						else
						{
							SetServiceStartMode(svcName, "Disabled");
							KillServiceProcess(svcCtrl.ServiceName);
							System.Threading.Thread.Sleep(TimeSpan.FromSeconds(1));
							svcCtrl.Refresh();
							if (svcCtrl.Status == ServiceControllerStatus.Stopped)
							{
								success = true;
							}
						}
					}
					svcCtrl.Refresh();
				}
				catch (Exception ex)
				{
					Logger.Exception(ex);
				}

				System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));
				tries++;
			}

			if (!success & enabled)
			{
				throw new System.TimeoutException("Could not start service (" + svcName + ")");
			}
		}

		private void KillServiceProcess(string serviceName)
		{
			try
			{
				var searcher =
					new System.Management.ManagementObjectSearcher(
						"SELECT ProcessId FROM Win32_Service WHERE Name = '" + EscapeWql(serviceName) + "'");
				foreach (var mgmtObj in searcher.Get())
				{
					var pidObj = mgmtObj["ProcessId"];
					if (pidObj != null)
					{
						var pid = Convert.ToInt32(pidObj);
						Process.GetProcessById(pid).Kill();
						Logger.Info($"Service {serviceName} process (PID: {pid}) terminated forcefully.");
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
			}
		}

		private string GetPathFromServiceName(string svcName)
		{
			var lm = Registry.LocalMachine.OpenSubKey("System");
			var ccs = lm?.OpenSubKey("CurrentControlSet");
			var services = ccs?.OpenSubKey("services");
			if (services != null)
			{
				var svcKey = services.OpenSubKey(svcName);
				var svcPath = string.Empty;
				if (svcKey != null)
				{
					svcPath = svcKey.GetValue("ImagePath").ToString().Replace("\"", string.Empty);
					var arr = svcPath.Split('\\');
					svcPath = string.Empty;
					for (var i = 0; i < arr.Length - 1; i++)
					{
						svcPath += arr[i] + "\\";
					}
				}

				return svcPath.ToLower().Replace("%systemdrive%", "c:");
			}

			return string.Empty;
		}
		
		public static void BuildPackage(UpdatePackageDescription package, string outputFileName)
		{
			var buffer = new byte[4096];
			var manifestLocation = package.BaseDirectory + GetRandomFileName().Replace(@"\", string.Empty) + ".EVVOFEN";
			WriteManifest(package, manifestLocation);
			Directory.SetCurrentDirectory(package.BaseDirectory);
			if (File.Exists(outputFileName))
			{
				File.Delete(outputFileName);
			}
			using (var output = new ZipOutputStream(File.Create(outputFileName)))
			{
				// Only a .gce package is encrypted: ExtractPackage opens a .gcz without the password.
				if (new FileInfo(outputFileName).Extension.ToLower() == ".gce")
				{
					output.Password = PackagePassword;
				}
				var manifestEntryName = manifestLocation.Replace(package.BaseDirectory, string.Empty);
				output.PutNextEntry(manifestEntryName);
				using (var fs = File.OpenRead(manifestLocation))
				{
					int s;
					do
					{
						s = fs.Read(buffer, 0, buffer.Length);
						output.Write(buffer, 0, s);
					} while (s > 0);
				}

				foreach (var folder in package.IncludedFolders)
				{
					AddDirectoryToZip(output, package.BaseDirectory, folder.FolderPath, folder.UpdateEntries[0].IncludeConfig, package.IncludedFiles);
				}
			}
		}

		private static readonly byte[] Buffer = new byte[4194304];
		private static void AddDirectoryToZip(ZipOutputStream outputStream, string baseDirectory, string directory, bool includeConfig, IEnumerable<UpdatePackageFile> fileList)
        {
            directory = directory.Trim();
            baseDirectory = baseDirectory.Trim();
            directory = directory.Replace(baseDirectory, string.Empty);
            if (!directory.EndsWith(@"\", StringComparison.Ordinal) && !directory.EndsWith("/", StringComparison.Ordinal))
            {
                directory += @"\";
            }

			outputStream.PutNextEntry(directory);
            
				var files = Directory.GetFiles(baseDirectory + directory).Where(extension => !extension.EndsWith(".WAV", StringComparison.OrdinalIgnoreCase)
				                                                                             && !extension.EndsWith(".LFX", StringComparison.OrdinalIgnoreCase)
				                                                                             && !extension.Contains("vhost"));
				var updateEntries = fileList as IList<UpdatePackageFile> ?? fileList.ToList();
				foreach (var file in files.Where(file => includeConfig || !file.ToLower().Contains(".config")))
				{
                    try
                    {
                        if (new FileInfo(file).Extension.Replace(".", string.Empty).ToLower() == ".lfx")
                        {
                            continue;
                        }

                        var include = updateEntries.Where(f => file.ToLower().Contains(f.Name.ToLower())).OrderByDescending(f => f.Name.Length).FirstOrDefault();
						if (include != null && !include.Include)
                          continue;
                        var name = file.Replace(baseDirectory + directory, string.Empty).Replace(@"\", string.Empty);
						outputStream.PutNextEntry(Path.Combine(directory, name));
						using (var fs = File.OpenRead(file))
						{
							int s;
							do
							{
								s = fs.Read(Buffer, 0, Buffer.Length);
								outputStream.Write(Buffer, 0, s);
							} while (s > 0);
						}
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                    }
                }

            var subDirs = Directory.GetDirectories(baseDirectory + directory);
            foreach (var sd in subDirs)
            {
                AddDirectoryToZip(outputStream, baseDirectory, sd, includeConfig, updateEntries);
            }
        }

        public static void WriteManifest(UpdatePackageDescription package, string fileName)
		{
			var root = new XElement("updates");
			root.Add(new XAttribute("name", package.Name ?? string.Empty));
			root.Add(new XAttribute("version", package.Version));

			if (package.ChangeList.Any())
			{
				var changesEl = new XElement("changes");
				foreach (var change in package.ChangeList)
				{
					var changeEl = new XElement("change");
					changeEl.Add(new XCData(change));
					changesEl.Add(changeEl);
				}
				root.Add(changesEl);
			}
			
			var includedFilesEl = new XElement("included_files");
			var files = package.IncludedFiles.Where(f => f.Include);
			foreach (var f in files)
			{
				var fileEl = new XElement("file");
				var path = f.Name.ToLower().Replace(package.BaseDirectory.ToLower(), string.Empty);
				fileEl.Add(new XAttribute("path", path));
				includedFilesEl.Add(fileEl);
			}
			root.Add(includedFilesEl);

			var foldersEl = new XElement("folders");
			foreach (var folder in package.IncludedFolders)
			{
				var folderEl = new XElement("folder");
				folderEl.Add(new XAttribute("source", folder.FolderPath));
				var entriesEl = new XElement("install_entries");
				folderEl.Add(entriesEl);
				var configUpdatesEl = new XElement("config_changes");
				foreach (var configUpdate in folder.ConfigUpdates)
				{
					var configUpdateEl = new XElement("config_change");
					configUpdateEl.Add(new XAttribute("key", configUpdate.Key));
					configUpdateEl.Add(new XAttribute("value", configUpdate.Value));
					configUpdateEl.Add(new XAttribute("forceOverwrite", configUpdate.Overwrite));
					configUpdatesEl.Add(configUpdateEl);
				}
				folderEl.Add(configUpdatesEl);
				foreach (var entry in folder.UpdateEntries)
				{
					var entryEl = new XElement("entry");
					if (!string.IsNullOrEmpty(entry.Executable))
					{
                        entryEl.Add(new XAttribute("executable", entry.Executable));
					}
					if (!string.IsNullOrEmpty(entry.ServiceExe))
					{
						entryEl.Add(new XAttribute("serviceexe", entry.ServiceExe));
					}
					if (!string.IsNullOrEmpty(entry.ServiceName))
					{
						entryEl.Add(new XAttribute("service", entry.ServiceName));
					}
					if (!string.IsNullOrEmpty(entry.DefaultPath))
					{
						entryEl.Add(new XAttribute("defaultpath", entry.DefaultPath));
					}
					if (!string.IsNullOrEmpty(entry.WebApp))
					{
						entryEl.Add(new XAttribute("webapp", entry.WebApp));
					}

					if (entry.ServiceDependencies != null)
					{
						entryEl.Add(new XAttribute("dependencies", string.Join(",", entry.ServiceDependencies)));
					}

					entryEl.Add(new XAttribute("isDotNet", entry.IsDotNetService.ToString()));
					entryEl.Add(new XAttribute("backup_folder", entry.BackupFolder.ToString()));

					if (entry.SystemTypeFilter != null)
					{
						foreach (var filter in entry.SystemTypeFilter)
						{
							entryEl.Add(new XElement("systemTypeFilter", filter));
						}
					}
					entriesEl.Add(entryEl);
				}
				foldersEl.Add(folderEl);
			}
			root.Add(foldersEl);
			root.Save(fileName);
		}

		private static string GetRandomFileName()
		{
			var r = new Random();
			var str = string.Empty;
			var counter = 0;
			while (counter < 8)
			{
				try
				{
					str += ((char)(65 + r.Next(57))).ToString();
				}
				catch
				{
					//Not important
				}

				counter++;
			}

			str = str.Replace(@"\", string.Empty);
			return str;
        }

        [System.Runtime.InteropServices.DllImport("Shell32.dll", EntryPoint = "SHEmptyRecycleBin", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        private static extern UInt32 SHEmptyRecycleBin(IntPtr hwnd, string pszRootPath, UInt32 dwFlags);

		public delegate void StringEventHandler(object sender, string msg);
	}
}
