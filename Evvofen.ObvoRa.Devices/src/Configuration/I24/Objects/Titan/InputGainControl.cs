/*
 * Adds gain, polarity and gain-coefficient properties to AudioObjectInput under first MemberID
 * number 4. DuckableObjectInput derives from it and puts its own members under 5, so each level of
 * the hierarchy keeps its own number.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class InputGainControl : AudioObjectInput
    {
        public InputGainControl(ushort handle) : base(handle)
        {
        }

        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB1> Gain => InstantiateProperty<evvofenDB1>();

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> Polarity => InstantiateProperty<BOOLEAN>();
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<evvofenCOEFFICIENT> GainCoefficient => InstantiateProperty<evvofenCOEFFICIENT>();
    }
}
