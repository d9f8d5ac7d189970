/*
 * Declares an I24Object with three properties at MemberID 3,0 to 3,2, each built by
 * InstantiateProperty, and reports the TitanMTPointSelector class ID.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits
{
	public class TitanMTPointSelector : I24Object
	{
		public TitanMTPointSelector(ushort handle) : base(handle) { }

		[MemberID(3, 0, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> GroupNumber
		{
			get { return InstantiateProperty<UBYTE>(); }
		}

		[MemberID(3, 1, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> SelectedInput
		{
			get { return InstantiateProperty<UBYTE>(); }
		}

		/// <summary>
		/// CurrentGain uses the evvofenDB1 type, while the group and input numbers are UBYTE.
		/// </summary>
		[MemberID(3, 2, MemberID.MemberTypes.Property)]
		public I24Property<evvofenDB1> CurrentGain
		{
			get { return InstantiateProperty<evvofenDB1>(); }
		}

		public override ClassIDs ID { get { return ClassIDs.TitanMTPointSelector; } }
	}
}
