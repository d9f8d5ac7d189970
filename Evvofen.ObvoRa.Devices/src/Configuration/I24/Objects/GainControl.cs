/*
 * Adds gain, polarity and gain-coefficient members at MemberID 4,0 to 4,2 on top of
 * InlineAudioProcessing. Each is read through InstantiateProperty by its own name.
 */
using System;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    public class GainControl : InlineAudioProcessing
    {
        /// <summary>
        /// It overrides no ID, unlike the other object classes here, so ID comes from
        /// InlineAudioProcessing.
        /// </summary>
        public GainControl(UInt16 handle) : base(handle) { }

        [MemberID(4,0,MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> Gain
        {
            get { return this.InstantiateProperty<evvofenDB1>("Gain"); }
        }

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> Polarity
        {
            // A new property wrapper is requested on each read.
            get { return this.InstantiateProperty<BOOLEAN>("Polarity"); }
        }

        /// <summary>
        /// GainCoefficient carries the gain as a coefficient next to the Gain value in evvofenDB1.
        /// </summary>
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<evvofenCOEFFICIENT> GainCoefficient
        {
            get { return this.InstantiateProperty<evvofenCOEFFICIENT>("GainCoefficient"); }
        }
    }

}
