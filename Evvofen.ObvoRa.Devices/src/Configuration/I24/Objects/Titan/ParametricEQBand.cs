/*
 * Extends EQFilterBand with filter type, class and order as raw UBYTE properties, and declares two
 * byte-backed enums, FilterTypes and FilterClasses. The properties stay typed as UBYTE, so callers
 * convert to and from the enums themselves.
 */
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan
{
    public class ParametricEQBand : EQFilterBand
    {
        public ParametricEQBand(ushort handle) : base(handle)
        {
        }

        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> FilterType => InstantiateProperty<UBYTE>();
        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> FilterClass => InstantiateProperty<UBYTE>();
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> FilterOrder => InstantiateProperty<UBYTE>();
        /// <summary>
        /// Indicated the filter type for bypassed parametrics.
        /// </summary>
        public enum FilterTypes : byte
        {
            Disabled = 0,
            Peaking = 1,
            Notch = 2,
            /// <summary>
            /// The values are not contiguous: AllPass is 10, and LowPass and HighPass are 101 and
            /// 102. Casting an arbitrary byte such as 5 gives a value with no name.
            /// </summary>
            AllPass = 10,
            LowPass = 101,
            HighPass = 102
        }
        /// <summary>
        /// Indicates the filtering method.
        /// </summary>
        public enum FilterClasses : byte
        {
            Butterworth = 1,
            Bessel = 2,
            LinkwitzRiely = 3
        }
    }
}
