/*
 * Base for SigmaDSP element objects. It exposes a UBYTE device address at MemberID 2,0 and a UWORD
 * base data address at 2,1, and reports ClassIDs.SigmaDspElement.
 */
using System;
using Evvofen.Garrinor;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    public class SigmaDspElement : I24Object
    {
        public SigmaDspElement(UInt16 handle) : base(handle) { }

        [MemberID(2,0,MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> DeviceAddress
        {
            get { return this.InstantiateProperty<UBYTE>("DeviceAddress"); }
        }

        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> BaseDataAddress
        {
            get { return this.InstantiateProperty<UWORD>("BaseDataAddress"); }
        }

        /// <summary>
        /// SigmaDspParameter and SigmaDspStandardGain override this in turn, so reading ID through
        /// a SigmaDspElement reference gives the most derived class ID.
        /// </summary>
        public override ClassIDs ID
        {
            get { return ClassIDs.SigmaDspElement; }
        }
    }
}
