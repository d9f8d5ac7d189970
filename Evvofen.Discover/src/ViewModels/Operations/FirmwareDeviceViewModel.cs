/*
 * Runs a firmware update of one networked device through a view model. A command is enabled only
 * when a firmware file exists on disk and both credentials are filled in. Each package is then
 * uploaded in order, and the code watches by ping for the device to drop off the network and come
 * back. It then confirms recovery with repeated version reads and a MAC comparison. A static
 * semaphore lets only one update run at a time across all instances, while a per-instance
 * semaphore serves as a cancel flag that each check takes and immediately gives back. Status and
 * progress are written through the main-thread scheduler, where a value between 0 and 100 means
 * running and a negative value means failure.
 */
namespace Evvofen.Discover.ViewModels.Operations
{
	using Evvofen.Discover.Repositories;
	using Evvofen.ObvoRa.Devices;
	using Evvofen.ObvoRa.Devices.IPX;
	using Evvofen.ObvoRa.Logging;
	using ReactiveUI;
	using ReactiveUI.Fody.Helpers;
	using Splat;
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Net.NetworkInformation;
	using System.Reactive;
	using System.Reactive.Concurrency;
	using System.Reactive.Linq;
	using System.Threading;
	using System.Threading.Tasks;

	/// <summary>
	/// Pairs a firmware-updatable device object with its DeviceViewModel and is identified by that
	/// device's IP string.
	/// </summary>
	public sealed class FirmwareDeviceViewModel : DeviceObjectViewModel<IFirmwareFileUpdatable>, IIdentifiable<string>, IDisposable
	{
		/// <summary>
		/// True only while Progress is strictly between 0 and 100, so neither 0 ("Sending update")
		/// nor 100 ("Done") counts as running.
		/// </summary>
		private readonly ObservableAsPropertyHelper<bool> _inProgress;
		/// <summary>
		/// True when Progress is negative; every failure path in this class sets -1.
		/// </summary>
		private readonly ObservableAsPropertyHelper<bool> _isErrored;
		/// <summary>
		/// Static, so it is shared by every instance and serializes updates across all devices.
		/// </summary>
		private static readonly SemaphoreSlim FirmwareLocker = DeviceViewModel.CreateDeviceSemaphore();
		/// <summary>
		/// Backing field for CancelToken; it stays null until the property is first read, which is
		/// why Dispose checks it for null.
		/// </summary>
		private SemaphoreSlim _cancelToken;

		public FirmwareDeviceViewModel(DeviceViewModel device, IFirmwareFileUpdatable deviceObject, IFirmwareSource firmwareSource = null) :
			base(deviceObject)
		{
			// The explicit source wins, then the service locator; if neither supplies one,
			// construction fails.
			this.FirmwareSource = firmwareSource ?? Locator.Current.GetService<IFirmwareSource>() ?? throw new ArgumentNullException(nameof(firmwareSource));
			this.Device = device;
			// Credentials start from the device object; the subscription below writes later edits
			// back to it.
			this.Username = base.DeviceObject.FirmwareUpdateUserName;
			this.Password = base.DeviceObject.FirmwareUpdatePassword;

			this._inProgress = this.WhenAnyValue(x => x.Progress)
				.Select(x => x > 0 && x < 100)
				.ToProperty(this, x => x.InProgress);
			this._isErrored = this.WhenAnyValue(x => x.Progress)
				.Select(x => x < 0)
				.ToProperty(this, x => x.IsErrored);

			this.WhenAnyValue(x => x.Username, x => x.Password)
				.Subscribe(x =>
				{
					// Only complete pairs are copied back, so clearing one field in the UI never
					// blanks the stored credentials.
					if (string.IsNullOrWhiteSpace(x.Item1) || string.IsNullOrWhiteSpace(x.Item2)) return;
					this.DeviceObject.FirmwareUpdateUserName = x.Item1;
					this.DeviceObject.FirmwareUpdatePassword = x.Item2;
				});

			// The command is enabled only when the file path is non-blank and exists on disk and
			// both credentials are non-blank; the file check reruns whenever any of the three
			// values changes.
			var canExecute = this.WhenAnyValue(x => x.FirmwareDetails.FilePath, x => x.Username, x => x.Password,
				(filePath, userName, password) =>
					!string.IsNullOrWhiteSpace(filePath) && new FileInfo(filePath).Exists &&
					!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(password));
			// The command's bool result is whatever UpdateFirmwareAsync returns for the currently
			// selected details.
			this.UpdateFirmwareCommand = ReactiveCommand.CreateFromTask(async () => await this.UpdateFirmwareAsync(this.FirmwareDetails), canExecute);
		}

		public SemaphoreSlim CancelToken
		{
			// Created on first use with count 0, so WaitAsync(10) returns false until someone
			// calls Release, which is how cancellation is signalled.
			get => this._cancelToken ?? (this._cancelToken = new SemaphoreSlim(0));
			set => this._cancelToken = value;
		}

		public DeviceViewModel Device
		{
			get;
		}

		public ReactiveCommand<Unit, bool> UpdateFirmwareCommand { get; }
		/// <summary>
		/// Prefers the description, falls back to the IP text, and is null when there is no device
		/// object.
		/// </summary>
		public string DisplayString => this.DeviceObject?.Description ?? this.DeviceObject?.IP?.ToString();
		[Reactive] public string Username { get; set; }
		[Reactive] public string Password { get; set; }
		[Reactive] public int? Progress { get; set; }
		[Reactive] public string CurrentStatus { get; set; }
		[Reactive] public string ErrorString { get; set; }
		[Reactive] public FirmwareDetailsViewModel FirmwareDetails { get; set; }
		public bool InProgress => this._inProgress.Value;
		public bool IsErrored => this._isErrored.Value;
		private IFirmwareSource FirmwareSource { get; }

		string IIdentifiable<string>.Id => this.Device.IPString;

		/// <summary>
		/// Returns true only when every package uploads and the device comes back on the same MAC;
		/// cancellation, failed waits and exceptions all return false.
		/// </summary>
		public async Task<bool> UpdateFirmwareAsync(FirmwareDetailsViewModel firmwareDetails)
		{
			var device = this.Device.RealDevice;
			// IPX devices reporting a version below 1.0.9 are refused before the lock is taken; a
			// null version is allowed through.
			if (device is IPX older)
			{
				var devVersion = older.Version;
				if (devVersion != null && devVersion < DeviceVersion.Parse("1.0.9"))
				{
					this.SetDeviceError("Update directly through the web interface http://" + this.Device.IPString + " to v1.0.9 before using this tool.  The files are located at " + FirmwareSource.FirmwareLocation);
					this.SetDeviceProgress("Unsupported", -1);
					return false;
				}
			}

			// Awaited outside the try, so the finally below releases it only when it was actually
			// acquired.
			await FirmwareLocker.WaitAsync();
			try
			{
				Messages.SendStatus("Updating firmware for " + this.DisplayString, this);

				this.SetDeviceProgress("Sending update", 0);

				// Each package is worth 100 units. With 3 packages the total is 300, and 50 units
				// into the third package gives (200 + 50) / 300, which rounds to 83%.
				var totalProgress = firmwareDetails.Packages.Count * 100;
				var progress = 0;
				// Captured before any reboot so GetSameMac can confirm that the device answering
				// afterwards is the same one.
				var myMac = this.Device.RealDevice.Mac;

				// A null task from GetMacAsync is treated as a null MAC, which matches only if
				// myMac was also null.
				async Task<bool> GetSameMac() => await Task.Run(new Func<Task<bool>>(async () => (await (this.Device.RealDevice.GetMacAsync() ?? Task.FromResult<string>(null))) == myMac));

				void SetError(string errorString, string shortStatus)
				{
					Messages.SendStatus(errorString, this);
					SetDeviceProgress(shortStatus, -1);
					SetDeviceError(errorString);
				}

				// IPX devices first get their old update file and logs cleared and are restarted;
				// any failure in this block is only reported, and the update continues.
				var slpLogger = this.Device.RealDevice as IPX;
				if (slpLogger != null)
				{
					try
					{
						this.SetDeviceProgress("Clearing old update file", 0);
						await slpLogger.DeleteUpdateFileAsync().ConfigureAwait(false);
						await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
						this.SetDeviceProgress("Clearing SLP logs and rebooting", 0);
						await slpLogger.ClearSlpLogsAsync().ConfigureAwait(false);
						await Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);
						await slpLogger.ResetAsync().ConfigureAwait(false);
						// Both waits look for the device to stop answering, the second with a
						// longer limit.
						if (!await WaitForStatus(IPStatus.TimedOut, TimeSpan.FromSeconds(20)).ConfigureAwait(false))
						{
							throw new Exception("Device never tried to reboot");
						}

						this.SetDeviceProgress("Rebooting", 0);
						if (!await WaitForStatus(IPStatus.TimedOut, TimeSpan.FromMinutes(2)).ConfigureAwait(false))
						{
							throw new Exception("Device never rebooted");
						}

						this.SetDeviceProgress("Waiting for communications", 0);
						if (!await WaitForWebSocket(TimeSpan.FromMinutes(3)).ConfigureAwait(false))
						{
							throw new Exception("Device websocket never returend");
						}

						await Task.Delay(TimeSpan.FromSeconds(5)).ConfigureAwait(false);
					}
					catch (Exception ex)
					{
						Messages.SendStatus($"Error clearing logs on {slpLogger.IP}: {ex.Message}", this.Device);
					}
				}

				var isFirst = true;
				var allGood = true;
				// Packages run in ascending UpdateOrder over a snapshot list.
				foreach (var package in firmwareDetails.Packages.OrderBy(p => p.UpdateOrder).ToList())
				{
					// Units earned before this package; SetTotalProgress adds a per-package offset
					// to it, so a later lower offset such as 0 moves the bar back within the
					// package.
					var baseProgress = progress;
					var currentFileProgress = 0;

					void SetTotalProgress(string statusString, string shortStatus, int? deviceProgress = null)
					{
						if (!string.IsNullOrWhiteSpace(statusString)) Messages.SendStatus(statusString, this);
						if (deviceProgress.HasValue)
						{
							progress = baseProgress + deviceProgress.Value;
							this.SetDeviceProgress(shortStatus, (int?)Math.Round((float)progress / totalProgress * 100));
						}
					}

					void FileUploadEventHandler(object sender, FileProgressEventArgs e)
					{
						// The upload fills the first half of the package's 100 units, e.g. 512 of
						// 1024 bytes gives 25. Unchanged rounded values are skipped to avoid
						// flooding status updates.
						var percentage = (int)Math.Round(e.Current / (double)e.Total * 50);
						if (currentFileProgress == percentage) return;
						currentFileProgress = percentage;
						SetTotalProgress(string.Empty, "Sending " + (package.Name ?? "Application"), currentFileProgress);
					}

					async Task SendFile()
					{
						// Attached per send and detached in finally so handlers do not pile up
						// across packages or the retry send.
						this.DeviceObject.FileProgress += FileUploadEventHandler;
						try
						{
							await this.DeviceObject.UpdateFirmwareFileAsync(package.FilePath, this.CancelToken);
						}
						catch (Exception ex)
						{
							// The failure is logged and shown, then rethrown wrapped so the outer
							// catch marks the whole update failed.
							ex = ex.Demystify();
							Logger.Exception(ex);
							this.SetDeviceError("Error sending " + package.Name);
							throw new Exception("Error sending " + package.Name, ex);
						}
						finally
						{
							this.DeviceObject.FileProgress -= FileUploadEventHandler;
						}
					}

					// Every package after the first waits 10 seconds before upload.
					if (isFirst)
					{
						isFirst = false;
					}
					else
					{
						SetTotalProgress("Waiting", "Waiting", 0);
						await Task.Delay(TimeSpan.FromSeconds(10));
					}
					var firmwareUploader = this.Device.RealDevice as IPX;
					// Resets the upload file name before each package, so an alternate name set by
					// the retry path does not carry over.
					if (firmwareUploader != null) firmwareUploader.FirmwareUploadFile = null;

					// A successful wait means cancel was signalled; releasing at once keeps the
					// flag set for every later check and for other callers.
					if (await this.CancelToken.WaitAsync(10))
					{
						this.CancelToken.Release();
						return false;
					}

					await SendFile();

					SetTotalProgress($"File sent to {this.DisplayString}", "Waiting for reboot", 50);

					if (await this.CancelToken.WaitAsync(10))
					{
						this.CancelToken.Release();
						return false;
					}

					// After receiving the file, the device is expected to go offline within 5
					// minutes as proof it started installing.
					var rebooting = await WaitForStatus(IPStatus.TimedOut, TimeSpan.FromMinutes(5));

					if (await this.CancelToken.WaitAsync(10))
					{
						this.CancelToken.Release();
						return false;
					}

					if (!rebooting)
					{
						// The reboot-and-resend path runs only for IPX devices with
						// TryInvalidNameForIPX enabled; otherwise the package fails and the loop
						// stops.
						if (!(this.Device.RealDevice is IPX ipx) || !Properties.Settings.Default.TryInvalidNameForIPX)
						{
							SetError("Did not try to reboot", "Failed reboot");
							allGood = false;
							break;
						}

						// Restarts the device, waits for it to drop and return, and checks its
						// socket and MAC before resending.
						SetTotalProgress($"Rebooting {this.DisplayString} to clear tmp files", "Rebooting", 0);
						await ipx.ResetAsync();

						if (!await WaitForStatus(IPStatus.TimedOut, TimeSpan.FromMinutes(1)))
						{
							SetError("Did not attempt reboot", "Failed to reboot");
							allGood = false;
							break;
						}



						SetTotalProgress($"Waiting for {this.DisplayString} to boot", "Waiting for boot", 0);
						if (!await WaitForStatus(IPStatus.Success, TimeSpan.FromMinutes(5)))
						{
							SetError("Did not return from reboot", "Failed to boot");
							allGood = false;
							break;
						}

						SetTotalProgress($"Waiting for communications for {this.DisplayString}", "Waiting for communications", 0);
						if (!await WaitForWebSocket(TimeSpan.FromMinutes(5)))
						{
							SetError("No socket after reboot", "Socket failed");
							allGood = false;
							break;
						}

						if (!await GetSameMac())
						{
							SetError("Device discovered at invalid mac.  Aborting", "Invalid mac");
							allGood = false;
							break;
						}

						SetTotalProgress(string.Empty, "Waiting", 0);
						await Task.Delay(TimeSpan.FromSeconds(5));


						SetTotalProgress($"File transfer failed for {DisplayString}.  Attempting alternate filename.", "Reattempting", 0);
						var oldFile = ipx.FirmwareUploadFile;
						if (await this.CancelToken.WaitAsync(10))
						{
							this.CancelToken.Release();
							return false;
						}
						// The resend uses this fixed file name; the previous name is restored only
						// if the device then fails to reboot.
						ipx.FirmwareUploadFile = "PelneTor_IPX_Update.tgz";
						await SendFile();
						SetTotalProgress($"File sent to {this.DisplayString}", "Waiting for reboot", 50);

						if (await this.CancelToken.WaitAsync(10))
						{
							this.CancelToken.Release();
							return false;
						}


						rebooting = await WaitForStatus(IPStatus.TimedOut, TimeSpan.FromMinutes(3));
						if (!rebooting)
						{
							ipx.FirmwareUploadFile = oldFile;
							SetError("Did not try to reboot", "Failed reboot");
							allGood = false;
							break;
						}

						if (await this.CancelToken.WaitAsync(10))
						{
							this.CancelToken.Release();
							return false;
						}

						var rebooted = await WaitForStatus(IPStatus.Success, TimeSpan.FromMinutes(5));

						if (!rebooted)
						{
							SetError("Did not come back up", "Failed restart");
							allGood = false;
							break;
						}


						if (await this.CancelToken.WaitAsync(10))
						{
							this.CancelToken.Release();
							return false;
						}

						// The retry path reports 90 after reboot and 100 when the socket and MAC
						// checks pass.
						SetTotalProgress($"{this.DisplayString} rebooted", "Getting version", 90);

						var foundSocket = await WaitForWebSocket(TimeSpan.FromMinutes(5));
						if (!foundSocket)
						{
							SetError("Timed out getting version", "Timed Out");
							allGood = false;
							break;
						}

						if (!await GetSameMac())
						{
							SetError("Device discovered at invalid mac.  Aborting", "Invalid mac");
							allGood = false;
							break;
						}


						SetTotalProgress($"Firmware update finished for {this.DisplayString}", "Finished package", 100);
					}
					else
					{
						// Unlike the checks above, cancellations in this branch also show an error
						// status.
						if (await CancelToken.WaitAsync(10))
						{
							CancelToken.Release();
							SetError("Update canceled", "Update canceled");
							return false;
						}

						// 75 marks the install phase. With 2 packages, the first at 75 shows
						// round(75 / 200 * 100) = 38%.
						SetTotalProgress($"{this.DisplayString} rebooting", "Rebooting", 75);
						var rebooted = await WaitForStatus(IPStatus.Success, TimeSpan.FromMinutes(5));
						if (!rebooted)
						{
							SetError("Did not come back up", "Failed restart");
							allGood = false;
							break;
						}
						SetTotalProgress($"{this.DisplayString} rebooted", "Getting version", 90);

						if (await CancelToken.WaitAsync(10))
						{
							SetError("Update canceled", "Update canceled");

							CancelToken.Release();
							return false;
						}

						SetTotalProgress($"{this.DisplayString} waiting for communications", "Waiting for communications", 95);
						var foundSocket = await WaitForWebSocket(TimeSpan.FromMinutes(5));
						if (!foundSocket)
						{
							SetError("Timed out getting version", "Timed Out");
							allGood = false;
							break;
						}

						// Guards against a different device now answering at the same IP.
						SetTotalProgress($"Checking mac for {this.DisplayString}", "Waiting for MAC", 99);
						if (!await GetSameMac())
						{
							SetError("Device discovered at invalid mac.  Aborting", "Invalid mac");
							allGood = false;
							break;
						}

						await Task.Delay(TimeSpan.FromSeconds(1));
						SetTotalProgress($"Firmware update finished for {this.DisplayString}", "Finished package", 100);
					}
				}

				// Stays true only when no break happened, so every package reached 100.
				if (allGood)
				{
					SetDeviceProgress("Done", 100);
					Messages.SendStatus($"{this.DisplayString} firmware update done", this);
					return true;
				}

				// Reached only after a break; a pending cancel takes precedence over recovery.
				if (await CancelToken.WaitAsync(10))
				{
					SetError("Update canceled", "Update canceled");

					CancelToken.Release();
					return false;
				}

				// Recovery restarts the device and waits for it to return, yet the update is still
				// reported as failed; exceptions thrown here go to the catch below.
				if (Properties.Settings.Default.TryInvalidNameForIPX)
				{
					this.SetDeviceProgress("Waiting", 0);
					await Task.Delay(TimeSpan.FromSeconds(5));
					this.SetDeviceProgress("Rebooting", 0);
					try
					{
						await DeviceObject.ResetAsync();
					}
					catch
					{
						SetError("Device failed a forced reboot", "Failed");
						return false;
					}

					if (await CancelToken.WaitAsync(10))
					{
						SetError("Update canceled", "Update canceled");

						CancelToken.Release();
						return false;
					}

					if (!await WaitForStatus(IPStatus.TimedOut, TimeSpan.FromMinutes(1))) throw new Exception("Device failed forced reboot");

					if (await CancelToken.WaitAsync(10))
					{
						SetError("Update canceled", "Update canceled");

						CancelToken.Release();
						return false;
					}

					this.SetDeviceProgress("Waiting for reboot", 0);
					if (!await WaitForStatus(IPStatus.Success, TimeSpan.FromMinutes(1))) throw new Exception("Device failed forced boot");
					this.SetDeviceProgress("Waiting for communications", 0);
					if (!await WaitForWebSocket(TimeSpan.FromMinutes(2))) throw new Exception("Socket failed");

					this.SetDeviceProgress("Failed", -1);
				}

				// Every path that breaks out of the loop reports failure, even when recovery
				// succeeds.
				return false;
			}
			catch (Exception ex)
			{
				Logger.Exception(ex);
				this.SetDeviceError("Error sending firmware");
				this.SetDeviceProgress("Failed", -1);
				return false;
			}
			finally
			{
				FirmwareLocker.Release();
			}

			// For TimedOut, success is GetNameAsync throwing or one timed-out ping. For Success,
			// one good ping must be followed by 30 more consecutive one-second good pings. A pass
			// that starts before the deadline runs to completion, so the wait can overrun waitTime
			// by one pass. A pending cancel returns false at once.
			async Task<bool> WaitForStatus(IPStatus status, TimeSpan waitTime)
			{
				if (await CancelToken.WaitAsync(10).ConfigureAwait(false))
				{
					CancelToken.Release();
					return false;
				}

				var pings = new Ping();
				var timeoutTime = DateTime.Now + waitTime;
				var timedOut = false;
				do
				{
					if (status == IPStatus.TimedOut)
					{
						try
						{
							// Any exception from the name request counts as the device being
							// offline.
							await this.Device.RealDevice.GetNameAsync();
						}
						catch
						{
							return true;
						}
					}

					await Task.Delay(TimeSpan.FromSeconds(3)).ConfigureAwait(false);
					// A ping that does not match the wanted status waits another 3 seconds and
					// tries again until the deadline.
					if (pings.Send(this.Device.IP)?.Status != status) continue;
					if (status != IPStatus.Success) return true;

					timedOut = false;
					// One failed ping in this window restarts the outer loop, so brief blips
					// during boot are not taken as a return.
					for (var i = 0; i < 30; i++)
					{
						await Task.Delay(TimeSpan.FromSeconds(1)).ConfigureAwait(false);
						if (pings.Send(this.Device.IP)?.Status == IPStatus.Success) continue;
						timedOut = true;
						break;
					}

					if (!timedOut) return true;
				} while (DateTime.Now < timeoutTime);

				return false;
			}
		}

		/// <summary>
		/// Succeeds only when two version reads 10 seconds apart both succeed, so a device still
		/// settling after boot is not accepted. Exceptions are swallowed and polling continues
		/// every 3 seconds until the timeout.
		/// </summary>
		private async Task<bool> WaitForWebSocket(TimeSpan timeout)
		{
			if (await CancelToken.WaitAsync(10).ConfigureAwait(false))
			{
				CancelToken.Release();
				return false;
			}

			var timeoutTime = DateTime.Now + timeout;
			bool found;
			do
			{
				await Task.Delay(TimeSpan.FromSeconds(3)).ConfigureAwait(false);
				try
				{
					found = await StopAfter().ConfigureAwait(false);
					if (!found) continue;

					await Task.Delay(TimeSpan.FromSeconds(10)).ConfigureAwait(false);
					found = await StopAfter().ConfigureAwait(false);
					if (found)
					{
						return true;
					}
				}
				catch
				{
				}
			} while (DateTime.Now < timeoutTime);

			return false;
		}

		/// <summary>
		/// Requests the device version with a 10-second limit. The first helper Task blocks on the
		/// token's wait handle until CancelAfter fires, so WhenAny returns at whichever comes
		/// first, the timeout or the version read.
		/// </summary>
		private async Task<bool> StopAfter()
		{
			var versionCanceller = new CancellationTokenSource();
			versionCanceller.CancelAfter(TimeSpan.FromSeconds(10));
			var cancelTask = Task.Run(() => versionCanceller.Token.WaitHandle.WaitOne(), versionCanceller.Token);
			DeviceVersion version = null;

			var versionTask = Task.Run(async () =>
			{
				try
				{
					if (this.Device.RealDevice is IPXConnectionDevice ipSpeaker)
					{
						// Authorization is reset first on IPXConnectionDevice, before the version
						// request.
						await ipSpeaker.ResetAuthorizationAsync().ConfigureAwait(false);
					}

					version = await this.Device.RealDevice.GetVersionAsync().ConfigureAwait(false);
				}
				catch (Exception ex)
				{
					// Errors are only logged; version stays null and the result is false.
					Logger.Exception(ex);
				}
			}, versionCanceller.Token);

			await Task.WhenAny(cancelTask, versionTask).ConfigureAwait(false);

			// Once the limit has passed, the result is false even if a version later arrives.
			if (versionCanceller.IsCancellationRequested) return false;

			if (version != null)
			{
				// A successful read tells bindings on the device's Version to refresh.
				this.Device.RaisePropertyChanged(nameof(this.Device.Version));
				return true;
			}

			return false;
		}

		/// <summary>
		/// Scheduled onto the main thread because callers run on pool threads after
		/// ConfigureAwait(false). A null progress is stored as 0.
		/// </summary>
		public void SetDeviceProgress(string updateString, int? progress = null)
		{
			RxApp.MainThreadScheduler.Schedule(() =>
			{
				this.CurrentStatus = updateString;
				this.Progress = progress ?? 0;
			});
		}

		public void SetDeviceError(string errorString)
		{
			// Also scheduled onto the main thread, for the same reason as SetDeviceProgress.
			RxApp.MainThreadScheduler.Schedule(() => this.ErrorString = errorString);
		}

		/// <summary>
		/// Disposes the cancel semaphore only if it was created; the static lock is shared by all
		/// instances and is left alone.
		/// </summary>
		public void Dispose()
		{
			this._cancelToken?.Dispose();
			this._inProgress.Dispose();
			this._isErrored.Dispose();
		}
	}
}
