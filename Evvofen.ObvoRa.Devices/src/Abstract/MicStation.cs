using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Abstract
{
	/// <summary>
	/// Mic station object
	/// </summary>
	public abstract class MicStation<TObjectSet> : I24CobranetDevice<TObjectSet>, IMicStation, IControllerGroupMember
		where TObjectSet : II24ObjectSet<DigitalMicStationManager>, new()
	{

		/// <summary>
		/// Get/Set the Mic Number
		/// </summary>
		public ushort MicNumber { get; set; }

		/// <summary>
		/// Get the Mic Number
		/// </summary>
		public virtual async Task<ushort> GetMicNumberAsync()
		{
			// The cached MicNumber is only updated after the device read succeeds, so a failed
			// call leaves the previous value in place.
			UWORD micNumber = await ObjectSet.DeviceManager.MicNumber.GetAsync().ConfigureAwait(false);
			MicNumber = micNumber.Value;
			return MicNumber;
		}

		/// <summary>
		/// Set the Mic Number
		/// </summary>
		public virtual async Task SetMicNumberAsync(ushort micNumber)
		{
			// The device is written first and the local value changed only on success, so an
			// exception leaves MicNumber matching the last confirmed state.
			await ObjectSet.DeviceManager.MicNumber.SetAsync(micNumber).ConfigureAwait(false);
			MicNumber = micNumber;
		}

		/// <summary>
		/// Get the Group Number
		/// </summary>
		public virtual async Task<byte> GetGroupNumberAsync()
		{
			UBYTE groupNumber = await ObjectSet.DeviceManager.GroupNumber.GetAsync().ConfigureAwait(false);
			GroupNumber = groupNumber.Value;
			return GroupNumber;
		}

		/// <summary>
		/// Set the Group Number
		/// </summary>
		public virtual async Task SetGroupNumberAsync(byte groupNumber)
		{
			// GroupNumber is set only after the device accepts the write; an exception leaves the
			// cached group unchanged.
			await ObjectSet.DeviceManager.GroupNumber.SetAsync(groupNumber).ConfigureAwait(false);
			GroupNumber = groupNumber;
		}
	}
}
