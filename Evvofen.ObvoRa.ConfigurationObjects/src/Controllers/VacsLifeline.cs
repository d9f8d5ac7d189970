/*
 * View model for a lifeline controller in a Vacs system, built on Controller. Most values are
 * computed on each read from the parent system: whether this is the local system's lifeline, its
 * IsDante device list, and the first and second sound card addresses. ApplyToModel pushes these
 * into a VacsController, and ParseModel reads back only the CobranetDeviceIP through IP2.
 * BeginEdit, CancelEdit and EndEdit snapshot and restore that address around the base class's edit
 * handling.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Evvofen.ObvoRa.Types;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Devices.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Interfaces;
using Evvofen.ObvoRa.ConfigurationObjects.Resources;
using ApplicationStrings = Evvofen.ObvoRa.ConfigurationObjects.Resources.ApplicationStrings;
using Evvofen.ObvoRa.Model;
using Evvofen.GUI.Tools;
using Evvofen.GUI.Tools.DataAnnotations;

namespace Evvofen.ObvoRa.ConfigurationObjects.Controllers
{
	public class VacsLifeline : Controller, IVacsLifeline
	{
		/// <summary>
		/// Owner ID that DeviceList, SoundCardIP and SoundCardIP2 filter on when they select this
		/// lifeline's devices.
		/// </summary>
		public const Int32 LocalLifelineOwnerId = -2;
		#region Private data members

		/// <summary>
		/// Snapshot that stays non-null while an edit is open; CancelEdit copies only
		/// CobranetDeviceIP back from it.
		/// </summary>
		private VacsLifeline beforeEdit;
		private string cobranetDeviceIP;
		private IDevice currentlySelectedDevice;
		#endregion

		public VacsLifeline(IVacs parentSystem)
			: base(parentSystem)
		{
		}

		[Hidden]
		private bool IsLocalLifeline
		{
			get
			{
				// If LocalSystem is null, the left side becomes a null Int32?, which never equals
				// ID, so the result is false.
				return (this.ParentSystem.LocalSystem?.LifelineID == this.ID);
			}
		}

		[Hidden]
		public bool IsCobranet
		{
			get { return this.ParentSystem.IsCobranet; }
		}

		[Hidden]
		public bool IsDante
		{
			get { return this.ParentSystem.IsDante; }
		}

		[IpAddress]
		[MediumField]
		[VisibilityControlled("IsCobranet")]
		[Display(ResourceType = typeof(ApplicationStrings), Name = "CobranetDeviceIP")]
		public string CobranetDeviceIP
		{
			get
			{
				return this.cobranetDeviceIP;
			}
			set
			{
				this.cobranetDeviceIP = value;
				this.RaisePropertyChanged(() => this.CobranetDeviceIP);
			}
		}

		[Display(ResourceType = typeof(ApplicationStrings), Name = "Devices")]
		[VisibilityControlled("IsDante")]
		[StandaloneField]
		public IEnumerable<IDevice> DeviceList
		{
			get
			{
				// Devices are sorted by Type, then by ID. When this is not the local lifeline, an
				// empty list is returned rather than null.
				return IsLocalLifeline
					? ParentSystem.DeviceList.Where(d => d.OwnerDeviceID == LocalLifelineOwnerId)
						.OrderBy(d => new Tuple<DeviceTypes?, Int32>(d.Type, d.ID))
					: new List<IDevice>();

			}
		}

		[Hidden]
		public IDevice CurrentlySelectedDevice
		{
			get
			{
				return this.currentlySelectedDevice;
			}
			set
			{
				this.currentlySelectedDevice = value;
				this.RaisePropertyChanged(() => this.CurrentlySelectedDevice);
			}
		}

		[Hidden]
		public IPAddress TypedCobranetDeviceIP
		{
			get
			{
				try
				{
					// IPAddress.Parse throws on null or malformed text, and the catch turns both
					// cases into null.
					return IPAddress.Parse(this.CobranetDeviceIP);
				}
				catch
				{
					return null;
				}
			}
		}

		[Hidden]
		public override IEnumerable<string> AllIpAddresses
		{
			get
			{
				// This iterator always yields two items, even when either address is null.
				yield return this.IP;
				yield return this.CobranetDeviceIP;
			}
		}

		[Hidden]
		public override IEnumerable<IPAddress> AllTypedIpAddresses
		{
			get
			{
				yield return this.TypedIP;
				yield return this.TypedCobranetDeviceIP;
			}
		}

		[Hidden]
		public Boolean PushTakesAndConfig
			=> (this.ParentSystem?.LocalSystem != null) && (this.ParentSystem.LocalSystem.LifelineSystem == this);

		[Hidden]
		protected override AnnouncementControllerType ControllerType
			=> AnnouncementControllerType.VacsLifeline;

		[Hidden]
		public string SoundCardIP
		{
			get
			{
				// Of both sound card kinds with owner -2, the one with the lowest ID wins. The
				// result is null if there is none or if this is not the local lifeline.
				return this.IsLocalLifeline
					? this.ParentSystem.DeviceList
						.OrderBy(dev => dev.ID)
						.Where(dev => ((dev.Type == DeviceTypes.EvvofenSoundCard) ||
						               (dev.Type == DeviceTypes.XarSoundCard)) &&
						              (dev.OwnerDeviceID == LocalLifelineOwnerId))
						.FirstOrDefault()?.IP
					: null;
			}
		}

		[Hidden]
		public string SoundCardIP2
		{
			get
			{
				if (this.IsLocalLifeline)
				{
					// For example, matching cards with IDs 7 and 3 give SoundCardIP the address of
					// 3 and SoundCardIP2 the address of 7; with only one card this stays null.
					var Count = this.ParentSystem.DeviceList
						.Count(dev => ((dev.Type == DeviceTypes.EvvofenSoundCard) ||
									   (dev.Type == DeviceTypes.XarSoundCard)) &&
									  (dev.OwnerDeviceID == LocalLifelineOwnerId));

					if (Count > 1)
					{
						var CurrentDevice = this.ParentSystem.DeviceList
							.Where(dev => ((dev.Type == DeviceTypes.EvvofenSoundCard) ||
										   (dev.Type == DeviceTypes.XarSoundCard)) &&
										  (dev.OwnerDeviceID == LocalLifelineOwnerId))
							.OrderBy(dev => dev.ID)
							.ElementAt(1);

						if (CurrentDevice?.IP != null)
							return CurrentDevice.IP;
					}
				}

				return null;
			}
		}

		public override void ApplyToModel(VacsController model)
		{
			base.ApplyToModel(model);

			// With IsCobranet, the one address fills both IP2 and SoundCardIP, and SoundCardIP2 is
			// left as the base call set it.
			if (this.IsCobranet)
			{
				model.IP2 = this.CobranetDeviceIP;
				model.SoundCardIP = this.CobranetDeviceIP;
			}
			else
			{
				model.SoundCardIP = this.SoundCardIP;
				model.SoundCardIP2 = this.SoundCardIP2;
			}

			// Both flags take the same value, so the model pushes takes and config together or not
			// at all.
			model.PushConfig = this.PushTakesAndConfig;
			model.PushTakes = this.PushTakesAndConfig;
		}

		public override void ParseModel(VacsController model)
		{
			base.ParseModel(model);

			// Only IP2 is read back, because the sound card fields are recomputed from the device
			// list.
			this.CobranetDeviceIP = model.IP2;
		}

		public override void BeginEdit()
		{
			// Only the first BeginEdit takes a snapshot, so nested calls keep the state from
			// before the outermost edit.
			if (this.beforeEdit == null)
			{
				// MemberwiseClone is shallow, which is enough here because only the
				// CobranetDeviceIP string is restored.
				this.beforeEdit = this.MemberwiseClone() as VacsLifeline;
			}

			base.BeginEdit();
		}

		public override void CancelEdit()
		{
			if (this.beforeEdit != null)
			{
				this.CobranetDeviceIP = this.beforeEdit.CobranetDeviceIP;
			}

			// Clearing the snapshot lets the next BeginEdit capture fresh state.
			this.beforeEdit = null;

			base.CancelEdit();
		}

		public override void EndEdit()
		{
			// Commits by discarding the snapshot without restoring anything.
			this.beforeEdit = null;
			base.EndEdit();
		}


	}
}
