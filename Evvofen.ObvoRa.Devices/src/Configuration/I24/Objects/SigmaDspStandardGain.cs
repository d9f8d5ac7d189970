/*
 * Adds mute, gain and polarity members at MemberID 4,0 to 4,2 to a SigmaDSP parameter. A
 * standard-gain object thus carries the members of both base classes plus these three, and it
 * reports ClassIDs.SigmaDspStandardGain.
 */
using System;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    public class SigmaDspStandardGain : SigmaDspParameter
    {
        public SigmaDspStandardGain(UInt16 handle) : base(handle) { }

        /// <summary>
        /// Type names are fully qualified because this file imports only System.
        /// </summary>
        [MemberID(4,0,MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> MuteState
        {
            get { return this.InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>("MuteState"); }
        }

        /// <summary>
        /// Gain is held as evvofenDB1, not the raw coefficient from TypedValue in the base class.
        /// </summary>
        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.evvofenDB1> Gain
        {
            get { return this.InstantiateProperty<Evvofen.Garrinor.I24.Types.evvofenDB1>("Gain"); }
        }

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<Evvofen.Garrinor.I24.Types.BOOLEAN> Polarity
        {
            // Fetched through InstantiateProperty on each read under the name Polarity, like the
            // other members.
            get { return this.InstantiateProperty<Evvofen.Garrinor.I24.Types.BOOLEAN>("Polarity"); }
        }

        public override ClassIDs ID
        {
            get { return ClassIDs.SigmaDspStandardGain; }
        }
    }
}
