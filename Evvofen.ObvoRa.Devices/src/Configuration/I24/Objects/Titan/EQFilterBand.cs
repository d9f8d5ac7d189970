/*
 * Models one equalizer band as an I24 object. Each property is declared with a MemberID attribute
 * and built by InstantiateProperty, and ClassIDs.EQFilterBand identifies the class.
 * ParametricEQBand derives from it and adds its own members under first MemberID number 4.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class EQFilterBand : I24Object
    {
        public EQFilterBand(ushort handle) : base(handle)
        {
        }

        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> EQGain => InstantiateProperty<evvofenDB1>();

        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> Polarity => InstantiateProperty<BOOLEAN>();
        /// <summary>
        /// Member number 2 is not used in this group. The MemberID numbers, not the order of the
        /// properties, identify each member.
        /// </summary>
        [MemberID(3, 3, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDECADE2> CenterFrequency => InstantiateProperty<evvofenDECADE2>();

        [MemberID(3, 4, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBANDWIDTH2> Bandwidth => InstantiateProperty<evvofenBANDWIDTH2>();

        [MemberID(3, 5, MemberID.MemberTypes.Property)]
        public I24Property<evvofenRATIO2> Q => InstantiateProperty<evvofenRATIO2>();

        public override ClassIDs ID => ClassIDs.EQFilterBand;
    }
}
