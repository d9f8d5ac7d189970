/*
 * Extends AudioElement with three writable properties numbered from MemberID (3, 0): a BOOLEAN
 * bypass state and two UWORD node values. It does not override ID, so whatever ID returns is
 * inherited.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{

	public class InlineAudioProcessing : AudioElement
	{
		public InlineAudioProcessing(ushort handle) : base(handle)
		{ }

		#region Properties

		[MemberID(3, 0, MemberID.MemberTypes.Property)]
		public I24Property<BOOLEAN> BypassState => InstantiateProperty<BOOLEAN>("BypassState");

		[MemberID(3, 1, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> AudioInputNode => InstantiateProperty<UWORD>("AudioInputNode");

		[MemberID(3, 2, MemberID.MemberTypes.Property)]
		public I24Property<UWORD> AudioOutputNode => InstantiateProperty<UWORD>("AudioOutputNode");

		#endregion Properties
	}
}
