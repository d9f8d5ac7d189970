/*
 * Extends SigmaDspElement with a parameter's value members at MemberID 3,0 to 3,3: DataValue as an
 * evvofenBitSet, TypedValue as an evvofenCOEFFICIENT, and UBYTE DataType and DataSize. It inherits
 * DeviceAddress and BaseDataAddress at 2,0 and 2,1.
 */
using System;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    public class SigmaDspParameter : SigmaDspElement
    {
        public SigmaDspParameter(UInt16 handle) : base(handle) { }

        [MemberID(3,0,MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> DataValue
        {
            get { return this.InstantiateProperty<evvofenBitSet>("DataValue"); }
        }

        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public I24Property<evvofenCOEFFICIENT> TypedValue
        {
            get { return this.InstantiateProperty<evvofenCOEFFICIENT>("TypedValue"); }
        }

        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> DataType
        {
            get { return this.InstantiateProperty<UBYTE>("DataType"); }
        }

        [MemberID(3, 3, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> DataSize
        {
            get { return this.InstantiateProperty<UBYTE>("DataSize"); }
        }

        /// <summary>
        /// Replaces the SigmaDspElement ID and is itself overridden by SigmaDspStandardGain.
        /// </summary>
        public override ClassIDs ID
        {
            get { return ClassIDs.SigmaDspParameter; }
        }
    }

}
