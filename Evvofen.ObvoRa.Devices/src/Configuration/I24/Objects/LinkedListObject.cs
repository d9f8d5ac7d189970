/*
 * Exposes a list-style object that derives straight from I24Object, reports
 * ClassIDs.LinkedListObject and forwards its handle to the base. Its members use 3 as the first
 * MemberID number, and properties and methods each count from 0. Every getter calls a base factory
 * with its own property name and keeps nothing in this class.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{

	public class LinkedListObject : I24Object
	{
        public override ClassIDs ID => ClassIDs.LinkedListObject;

        public LinkedListObject(ushort handle) : base(handle)
        { }

        #region Properties

        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> MaxTotalSize => InstantiateReadOnlyProperty<UWORD>("MaxTotalSize");

        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> CurrentElements => InstantiateReadOnlyProperty<UWORD>("CurrentElements");

        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> SelectedElementSize => InstantiateReadOnlyProperty<UWORD>("SelectedElementSize");

        /// <summary>
        /// SelectedElementID and SelectedElementData are the only writable properties here. The
        /// total size, element count, selected size and selected offset are read-only.
        /// </summary>
        [MemberID(3, 3, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> SelectedElementID => InstantiateProperty<UWORD>("SelectedElementID");

        [MemberID(3, 4, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> SelectedElementData => InstantiateProperty<evvofenBitSet>("SelectedElementData");

        [MemberID(3, 5, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> SelectedElementOffset => InstantiateReadOnlyProperty<UWORD>("SelectedElementOffset");

        #endregion Properties

        #region Methods

        /// <summary>
        /// The four methods occupy indices 0 to 3 without gaps, numbered independently of the
        /// property indices.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Method)]
        public GetBinaryData GetBinaryDataMethod => InstantiateMethod<GetBinaryData>("GetBinaryDataMethod");

        [MemberID(3, 1, MemberID.MemberTypes.Method)]
        public SetBinaryData SetBinaryDataMethod => InstantiateMethod<SetBinaryData>("SetBinaryDataMethod");

        [MemberID(3, 2, MemberID.MemberTypes.Method)]
        public AddModifyElement AddModifyElementMethod => InstantiateMethod<AddModifyElement>("AddModifyElementMethod");

        [MemberID(3, 3, MemberID.MemberTypes.Method)]
        public DeleteElements DeleteElementsMethod => InstantiateMethod<DeleteElements>("DeleteElementsMethod");

        #endregion Methods
    }
}
