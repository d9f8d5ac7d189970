/*
 * Describes an RMS level sensor input audio object with four level-4 properties. One is a
 * read-only current level in evvofenDB2; the other three are a writable continuous-processing
 * flag, a reference offset and a shaping-filter output node. Each getter requests its property
 * from the base by its own name.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class RmsLevelSensor : AudioObjectInput
    {
        public RmsLevelSensor(ushort handle) : base(handle)
        {

        }

        /// <summary>
        /// Only this property is fetched through InstantiateReadOnlyProperty; the other three use
        /// InstantiateProperty and are writable.
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<evvofenDB2> CurrentLevel
        {
            get => InstantiateReadOnlyProperty<evvofenDB2>(nameof(CurrentLevel));
        }

        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> ContinuousProcessing
        {
            get => InstantiateProperty<BOOLEAN>(nameof(ContinuousProcessing));
        }

        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDB2> DBReferenceOffset
        {
            get => InstantiateProperty<evvofenDB2>(nameof(DBReferenceOffset));
        }

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ShapingFilterOutputNode
        {
            get => InstantiateProperty<UWORD>(nameof(ShapingFilterOutputNode));
        }
    }
}
