/*
 * Models a peak audiometer as an audio input object with a read-only level property and a writable
 * boolean continuous-processing property, each obtained through base-class helpers whenever its
 * getter is read.
 */
using Evvofen.Garrinor.I24.Types;
using System;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class PeakAudiometer : AudioObjectInput
    {
        /// <summary>
        /// The handle is passed unchanged to the base class.
        /// </summary>
        public PeakAudiometer(UInt16 handle) : base(handle) { }

        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CurrentLevel { get => InstantiateReadOnlyProperty<evvofenDB2>(); }

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> ContinuousProcessing { get => InstantiateProperty<BOOLEAN>(); }
    }
}
