/*
 * Extends TitanSubunitManager with a read-only channel count, read-only output states and four
 * radio groups. Each group pairs a UBYTE mode with an evvofenBitSet of channels. A SetOutputs
 * method is obtained through InstantiateMethod. Member numbers here start with 4, while
 * TitanSubunitManager uses 3, and the class declares no constructor or ID override.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits
{
    public class TitanRYManager: TitanSubunitManager
    {
        [MemberID(4, 0, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<UBYTE> NumberOfChannels
		{
			get { return InstantiateReadOnlyProperty<UBYTE>(); }
		}

		/// <summary>
		/// Numbering jumps from 4,0 to 4,10 here, then runs without gaps to 4,18.
		/// </summary>
		[MemberID(4, 10, MemberID.MemberTypes.Property)]
		public ReadOnlyI24Property<evvofenBitSet> LogicOutputStates
		{
			get { return InstantiateReadOnlyProperty<evvofenBitSet>(); }
		}

		/// <summary>
		/// Each group's Mode sits at an odd number and its Chans at the next even one; for example,
		/// group 1 uses 11 and 12, and group 4 uses 17 and 18.
		/// </summary>
		[MemberID(4, 11, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> RadioGroup1Mode
		{
			get { return InstantiateProperty<UBYTE>(); }
		}

		[MemberID(4, 12, MemberID.MemberTypes.Property)]
		public I24Property<evvofenBitSet> RadioGroup1Chans
		{
			get { return InstantiateProperty<evvofenBitSet>(); }
		}

		[MemberID(4, 13, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> RadioGroup2Mode
		{
			get { return InstantiateProperty<UBYTE>(); }
		}

		[MemberID(4, 14, MemberID.MemberTypes.Property)]
		public I24Property<evvofenBitSet> RadioGroup2Chans
		{
			get { return InstantiateProperty<evvofenBitSet>(); }
		}

		[MemberID(4, 15, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> RadioGroup3Mode
		{
			get { return InstantiateProperty<UBYTE>(); }
		}

		[MemberID(4, 16, MemberID.MemberTypes.Property)]
		public I24Property<evvofenBitSet> RadioGroup3Chans
		{
			get { return InstantiateProperty<evvofenBitSet>(); }
		}

		[MemberID(4, 17, MemberID.MemberTypes.Property)]
		public I24Property<UBYTE> RadioGroup4Mode
		{
			get { return InstantiateProperty<UBYTE>(); }
		}

		[MemberID(4, 18, MemberID.MemberTypes.Property)]
		public I24Property<evvofenBitSet> RadioGroup4Chans
		{
			get { return InstantiateProperty<evvofenBitSet>(); }
		}

		/// <summary>
		/// The method is numbered 4,107, well above the property numbers, and carries
		/// MemberTypes.Method.
		/// </summary>
		[MemberID(4, 107, MemberID.MemberTypes.Method)]
		public SetOutputs SetOutputsMethod
		{
			get { return InstantiateMethod<SetOutputs>(); }
		}
	}
}
