/*
 * Reads a firmware archive chosen by path and device type, and fills a bindable list of firmware
 * packages, a version/date summary and an optional release-notes file. A subscription in the
 * constructor does the work on the task pool every time FilePath or DeviceType changes. It unpacks
 * the .tar.gz with the nested Tar helper into a fixed folder under the system temp directory. It
 * then reads whichever manifest the archive holds. Every change to bound state is scheduled back
 * onto the main thread. Packages is also registered for WPF collection synchronization under
 * _packageLocker.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text;
using System.Windows.Data;
using System.Xml.Linq;
using Evvofen.ObvoRa.Devices.IPX;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Evvofen.Discover.ViewModels.Operations
{
	public class FirmwareDetailsViewModel : ReactiveObject
	{
		#region Constructors

		private readonly object _packageLocker = new object();
		private readonly ObservableAsPropertyHelper<bool> _fileExists;
		private readonly ObservableAsPropertyHelper<bool> _hasReleaseNotes;

		/// <summary>
		/// The Packages synchronization must be registered here, before any binding reads the
		/// collection, so WPF takes _packageLocker when it enumerates.
		/// </summary>
		public FirmwareDetailsViewModel()
		{
			BindingOperations.EnableCollectionSynchronization(Packages, _packageLocker);

			// FileExists is true only for a non-blank path to an existing file. It is evaluated
			// when FilePath changes and is not checked again later.
			_fileExists = this.WhenAnyValue(x => x.FilePath)
												.Select(x => !string.IsNullOrWhiteSpace(x) && new FileInfo(FilePath).Exists)
												.ToProperty(this, nameof(FileExists));

			_hasReleaseNotes = this.WhenAnyValue(x => x.ReleaseNotesFilePath)
														 .Select(x => !string.IsNullOrWhiteSpace(x))
														 .ToProperty(this, nameof(HasReleaseNotes));

			// The file is checked when the command runs, so notes deleted from temp after loading
			// are skipped silently rather than started.
			OpenReleaseNotesCommand = ReactiveCommand.Create(() =>
																											 { if (File.Exists(ReleaseNotesFilePath)) Process.Start(ReleaseNotesFilePath); });

			// Runs again for every change of FilePath or DeviceType; Packages is cleared at the
			// start of each run.
			this.WhenAnyValue(x => x.FilePath, x => x.DeviceType)
					.Where(tuple => !string.IsNullOrWhiteSpace(tuple.Item1) && new FileInfo(tuple.Item1).Exists)
					.ObserveOn(RxApp.TaskpoolScheduler)
					.Subscribe(tuple =>
										 {
											 // Any failure in extracting or parsing is swallowed,
											 // which can leave Packages empty or only partly
											 // filled for this file.
											 try
											 {
											 // The clear is scheduled before any add below on the
											 // same main-thread scheduler, so it runs ahead of the
											 // new entries.
											 RxApp.MainThreadScheduler.Schedule(() => Packages.Clear());
											 var filePath = tuple.Item1;
											 var deviceType = tuple.Item2;

											 // Any non-null type that is not IPX gets one
											 // "Firmware" package for the whole file and skips
											 // extraction. A null DeviceType falls through to the
											 // IPX handling.
											 if (deviceType != null && !typeof(Evvofen.ObvoRa.Devices.IPX.IPX).IsAssignableFrom(deviceType))
											 {
												 RxApp.MainThreadScheduler.Schedule(() =>
																														{
																															Packages.Add(new FirmwarePackage
																																					 {
																																						 UpdateOrder = 1,
																																						 PackageType = "Firmware",
																																						 Name = "Firmware",
																																						 FilePath = FilePath,
																																					 });
																														});
												 return;
											 }

											 var tempPath = Path.Combine(Path.GetTempPath(), "FirmwarePackage");

											 // The extraction folder is shared across runs, so
											 // leftovers from a previous archive are removed
											 // first.
											 if (Directory.Exists(tempPath)) Directory.Delete(tempPath, true);

											 Tar.ExtractTarGz(FilePath,
																				tempPath);

											 var readmeFiles =
												 new[]
												 {
													 "IPX Firmware Release Notes.pdf",
													 "IPX Firmware Release Notes.docx",
													 "changelog.txt",
												 };

											 // The names are tried in list order and the first one
											 // found wins. The break below also stops the search
											 // when that file's copy fails.
											 foreach (var readmeFile in readmeFiles)
											 {
												 var newReadmeFile = Path.Combine(tempPath, readmeFile);

												 if (File.Exists(newReadmeFile))
												 {
													 var newInfo = new FileInfo(newReadmeFile);
													 // The notes are copied to a temp-file name with its
													 // ".tmp" replaced by the notes' own extension. For
													 // example, a .pdf source gives a path ending in
													 // .pdf, which lets Process.Start pick a viewer by
													 // extension.
													 var outPath = Path.GetTempFileName().Replace(".tmp", newInfo.Extension);
													 try
													 {
														 File.Copy(newReadmeFile,
																			 outPath,
																			 true);
														 RxApp.MainThreadScheduler.Schedule(() => ReleaseNotesFilePath = outPath);
													 }
													 catch
													 {
														 // ignored
													 }

													 break;
												 }
											 }

											 // There are two archive layouts. One holds a nested
											 // content.tgz with manifest.xml. The other holds
											 // package_manifest.xml directly beside its package
											 // files.
											 var filename = Path.Combine(tempPath, "content.tgz");
											 var packageInfo = new FileInfo(filePath);
											 // The date shown in Details is the archive file's
											 // creation time on this machine, formatted like
											 // "March 5, 2021".
											 var fileTime = string.Format("{0:MMMM d, yyyy}",
																										packageInfo.CreationTime);

											 if (File.Exists(filename))
											 {
												 tempPath = Path.Combine(tempPath, "content");
												 Tar.ExtractTarGz(filename,
																					tempPath);

												 var manifestPath = Path.Combine(tempPath,
																												 "manifest.xml");

												 if (File.Exists(manifestPath))
												 {
													 // Details becomes "v" + number + "b" + build + "
													 // (date)". A missing Version element or attribute
													 // leaves its part empty, giving for example "vb
													 // (date)".
													 var element = XElement.Load(manifestPath);
													 RxApp.MainThreadScheduler.Schedule(() =>
																															{
																																Details = "v" + element.Element("Version")?.Attribute("number")?.Value +
																																					"b" + element.Element("Version")?.Attribute("build")?.Value +
																																					" (" + fileTime + ")";
																																Packages.Add(new FirmwarePackage
																																						 {
																																							 Name = "IPX",
																																							 FilePath = FilePath,
																																						 });
																															});
												 }
											 }
											 else
											 {
												 var manifest = Path.Combine(tempPath, "package_manifest.xml");

												 if (File.Exists(manifest))
												 {
													 var element = XElement.Load(manifest);
													 var versionString = "Unknown";
													 var value = 0;

													 try
													 {
														 // The number attribute is parsed as hexadecimal. A
														 // missing or bad value leaves value at 0, and the
														 // version stays "Unknown".
														 value = Convert.ToInt32(element.Attribute("number")?.Value, 16);
													 }
													 catch
													 {
														 // ignored
													 }

													 if (value > 0)
													 {
														 // Each hex digit becomes one dotted field. For
														 // example, "1234" gives 0x1234 = 4660, which prints
														 // 1.2.3.4. Only the low four digits are used.
														 versionString = string.Format("{0}.{1}.{2}.{3}", (value >> 12) % 16,
																														 (value >> 8) % 16, (value >> 4) % 16, value % 16);
													 }


													 if (int.TryParse(element.Attribute("build")?.Value, out var build))
														 versionString = $"{versionString}b{build}";

													 RxApp.MainThreadScheduler.Schedule(() =>
																															{
																																Details = "v" + versionString + " (" + fileTime + ")";
																															});

													 var packages = element.Elements("Package").ToList();

													 if (packages.Count > 0)
													 {
														 foreach (var package in packages)
														 {
															 // A missing or unparseable updateorder leaves order
															 // at 0.
															 int.TryParse(package.Attribute("updateorder")?.Value ?? string.Empty, out var order);
															 var type = package.Attribute("type")?.Value ?? "Unknown";
															 var hash = package.Element("Hash")?.Value;
															 // Name is the file name inside the extracted folder.
															 // A Package without a Name element throws here, and
															 // the outer catch ends the whole run.
															 var name = package.Element("Name").Value;
															 var packagePath = Path.Combine(tempPath, name);

															 // Manifest entries whose file was not actually
															 // extracted are left out of Packages.
															 if (File.Exists(packagePath))
															 {
																 RxApp.MainThreadScheduler.Schedule(() =>
																																		{
																																			Packages.Add(new FirmwarePackage
																																									 {
																																										 UpdateOrder = order,
																																										 PackageType = type,
																																										 Hash = hash,
																																										 Name = type,
																																										 FilePath = packagePath
																																									 });
																																		});
															 }
														 }
													 }
													 else
													 {
														 // A manifest with no Package elements is treated as
														 // a single file-system image made of the whole
														 // archive.
														 RxApp.MainThreadScheduler.Schedule(() =>
																																{
																																	Packages.Add(new FirmwarePackage
																																							 {
																																								 UpdateOrder = 1,
																																								 PackageType = "File System",
																																								 Name = "IPX",
																																								 FilePath = FilePath,
																																							 });
																																});
													 }
												 }
											 }
											 }
											 catch
											 {
												 // ignored
											 }
										 });
		}

		#endregion

		public ReactiveCommand<Unit, Unit> OpenReleaseNotesCommand { get; }

		public bool HasReleaseNotes => _hasReleaseNotes.Value;

		#region Properties

		[Reactive]
		public string FilePath { get; set; }

		[Reactive]
		public string Details { get; set; }

		[Reactive]
		public Type DeviceType { get; set; }

		[Reactive]
		public string Name { get; set; }

		[Reactive]
		public string PackageType { get; set; }

		[Reactive]
		public string Hash { get; set; }

		[Reactive]
		public string ReleaseNotesFilePath { get; set; }

		public ObservableCollection<FirmwarePackage> Packages { get; } = new ObservableCollection<FirmwarePackage>();
		public bool FileExists => _fileExists.Value;

		#endregion

		#region Nested Types

		/// <summary>
		/// Minimal tar reader that uses only each entry's name and size fields.
		/// </summary>
		private static class Tar
		{
			public static void ExtractTarGz(string filename,
																			string outputDir)
			{
				using (var stream = File.OpenRead(filename))
				{
					ExtractTarGz(stream,
											 outputDir);
				}
			}

			/// <summary>
			/// GZipStream cannot seek, and ExtractTar seeks to skip header fields and padding. So
			/// the whole decompressed tar is first buffered in memory.
			/// </summary>
			private static void ExtractTarGz(Stream stream,
																			 string outputDir)
			{
				using (var gzip = new GZipStream(stream, CompressionMode.Decompress))
				{
					using (var memory = new MemoryStream())
					{
						int count;
						var buffer = new byte[4096];

						do
						{
							// Reads until GZipStream reports the end of the data.
							count = gzip.Read(buffer, 0, 4096);
							memory.Write(buffer, 0, count);
						} while (count > 0);

						// Rewinds the buffer so parsing starts at the first header.
						memory.Seek(0, SeekOrigin.Begin);
						ExtractTar(memory,
											 outputDir);
					}
				}
			}

			/// <summary>
			/// Each entry is a 512-byte header followed by its data, padded to a 512-byte boundary.
			/// The loop stops at the first header whose 100-byte name is blank, such as the zero
			/// blocks that end a tar.
			/// </summary>
			private static void ExtractTar(Stream stream,
																		 string outputDir)
			{
				var buffer = new byte[100];
				while (true)
				{
					stream.Read(buffer, 0, 100);
					var name = Encoding.ASCII.GetString(buffer).Trim('\0');
					if (String.IsNullOrWhiteSpace(name))
						return;
					// Skips the mode, uid and gid fields (8 bytes each) to reach the 12-byte size
					// field.
					stream.Seek(24, SeekOrigin.Current);
					stream.Read(buffer, 0, 12);
					// The size is octal text. For example, "00000001750" is 1000 bytes.
					var size = Convert.ToInt64(Encoding.UTF8.GetString(buffer, 0, 12).Trim('\0').Trim(), 8);

					// 100 + 24 + 12 + 376 = 512, so this lands on the first data byte.
					stream.Seek(376L, SeekOrigin.Current);

					var output = Path.Combine(outputDir, name);
					// An entry whose resolved path falls outside outputDir is not written; its
					// data is skipped.
					if (!IsInsideDirectory(outputDir, output))
					{
						stream.Seek(size, SeekOrigin.Current);
					}
					else
					{
						if (!Directory.Exists(Path.GetDirectoryName(output)))
							Directory.CreateDirectory(Path.GetDirectoryName(output));
						// Directory entries, whose names end with "/", are not opened as files.
						if (!name.EndsWith("/", StringComparison.Ordinal))
						{
							using (var str = File.Open(output, FileMode.OpenOrCreate, FileAccess.Write))
							{
								var buf = new byte[size];
								stream.Read(buf, 0, buf.Length);
								str.Write(buf, 0, buf.Length);
							}
						}
					}

					var pos = stream.Position;

					// Pads to the next header. For example, 1000 data bytes starting at 512 end at
					// 1512; 1512 % 512 = 488, so 24 bytes are skipped to reach 1536. Data ending
					// exactly on a boundary gives 512, which is reset to 0.
					var offset = 512 - (pos % 512);
					if (offset == 512)
					{
						offset = 0;
					}

					stream.Seek(offset, SeekOrigin.Current);
				}
			}

			private static bool IsInsideDirectory(string directory,
																						string path)
			{
				// The trailing separator stops a sibling folder sharing the prefix, such as "out2"
				// versus "out", from matching. The comparison ignores case.
				var root = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
				return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
			}
		}

		#endregion
	}
}
