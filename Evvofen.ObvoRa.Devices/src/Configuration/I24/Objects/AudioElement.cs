/*
 * Typed accessors for audio element objects. Each property is tagged with a MemberID and fetched
 * through InstantiateProperty under its own name. The two subclasses inherit MuteState and
 * DspNumber, override ID with their own class ID, and each add one node property.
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
    public class AudioElement : I24Object
    {
        public AudioElement(UInt16 handle) : base(handle) { }

        [MemberID(2,0,MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> MuteState
        {
            // The string passed matches the property name, and a new instance is requested on each
            // get.
            get { return this.InstantiateProperty<BOOLEAN>("MuteState"); }
        }

        [MemberID(2,20,MemberID.MemberTypes.Property)]
        public  I24Property<UBYTE> DspNumber { get
            {
                return this.InstantiateProperty<UBYTE>("DspNumber");
            } }
        public override ClassIDs ID
        {
            get { return ClassIDs.AudioElement; }
        }
    }


    /// <summary>
    /// This class overrides ID, so it reports its own class ID.
    /// </summary>
    public class AudioObjectInput : AudioElement
    {
        public override ClassIDs ID
        {
            get { return ClassIDs.AudioObjectInput; }
        }

        public AudioObjectInput(UInt16 handle) : base(handle) { }

        /// <summary>
        /// The input uses the pair 3,1 and the output uses 3,2 for its node, while both share the
        /// base members at 2,0 and 2,20.
        /// </summary>
        [MemberID(3,1,MemberID.MemberTypes.Property)]
        public I24Property<UWORD> AudioInputNode
        {
            get { return this.InstantiateProperty<UWORD>("AudioInputNode"); }
        }
    }

    public class AudioObjectOutput : AudioElement
    {
        public override ClassIDs ID
        {
            get
            {
                return ClassIDs.AudioObjectOutput;
            }
        }

        public AudioObjectOutput(UInt16 handle) : base(handle) { }

        [MemberID(3,2,MemberID.MemberTypes.Property)]
        public I24Property<UWORD> AudioOutputNode
        {
            get { return this.InstantiateProperty<UWORD>("AudioOutputNode"); }
        }
    }
}
