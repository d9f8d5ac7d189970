/*
 * Describes a receiver object in the I24 configuration model, built on CobraNetTransceiver. Each
 * of its members is a property tagged with a member ID in group 4. Each getter passes its own
 * property name to InstantiateProperty or InstantiateReadOnlyProperty, so renaming a property
 * changes the key handed to those calls. Settings such as the minimum delay, the retry count and
 * the eight sub channel destinations are writable I24Property members. Dropouts, status, current
 * delay, priority and the eight receive formats use the read-only variant. The class declares no
 * ID override, so it reports the ID it inherits. SubChannelDestinations gathers the eight
 * destination properties into one sequence for callers that handle them together.
 */
using Evvofen.Garrinor.I24.Types;

using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    /// <summary>
    /// Abstraction for an I24 Receiver
    /// </summary>
    public class Receiver : CobraNetTransceiver
    {
        /// <summary>
        /// Constructor accepting an I24 Receiver Object's handle
        /// </summary>
        public Receiver(ushort handle) : base(handle)
        { }

        #region Member attributes
        /// <summary>
        /// Minimum receiver delay
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> MinDelay => InstantiateProperty<UWORD>(nameof(MinDelay));
        /// <summary>
        /// Number of audio dropouts
        /// </summary>
        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> Dropouts => InstantiateReadOnlyProperty<ULWORD>(nameof(Dropouts));
        /// <summary>
        /// Receiver Status
        /// </summary>
        [MemberID(4, 6, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> Status => InstantiateReadOnlyProperty<ULWORD>(nameof(Status));
        /// <summary>
        /// Current Delay
        /// </summary>
        [MemberID(4, 7, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> Delay => InstantiateReadOnlyProperty<UWORD>(nameof(Delay));
        /// <summary>
        /// Max number of reservation retries if there are none available
        /// </summary>
        [MemberID(4, 8, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> MaxReservationRetries => InstantiateProperty<UBYTE>(nameof(MaxReservationRetries));
        /// <summary>
        /// Current Priority
        /// </summary>
        [MemberID(4, 9, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> CurrentPriority => InstantiateReadOnlyProperty<UWORD>(nameof(CurrentPriority));
        /// <summary>
        /// All eight subchannel destinations
        /// </summary>
        public IEnumerable<II24Property<UBYTE>> SubChannelDestinations
        {
            // This is an iterator, so none of the body runs when the property is read. Each
            // SubChanNRouteDest getter is called only when enumeration reaches its yield, and
            // every new enumeration calls them again. Each I24Property<UBYTE> is handed out
            // through the II24Property<UBYTE> interface, so callers see only what that interface
            // offers.
            get
            {
                // Callers that index the sequence depend on this order. Position 0 is sub channel
                // 1, and position i holds sub channel i+1 at member ID 4, 11+i. For example,
                // position 2 is sub channel 3 at member ID 4,13.
                yield return SubChan1RouteDest;
                yield return SubChan2RouteDest;
                yield return SubChan3RouteDest;
                yield return SubChan4RouteDest;
                yield return SubChan5RouteDest;
                yield return SubChan6RouteDest;
                yield return SubChan7RouteDest;
                // The sequence ends after these eight items. The receive formats, at member IDs
                // 4,21 to 4,28 (sub channel n at 20+n), are not part of it and are reached only
                // through their own properties.
                yield return SubChan8RouteDest;
            }
        }
        /// <summary>Sub channel 1 destination</summary>
        [MemberID(4, 11, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChan1RouteDest => InstantiateProperty<UBYTE>(nameof(SubChan1RouteDest));
        /// <summary>Sub channel 2 destination</summary>
        [MemberID(4, 12, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChan2RouteDest => InstantiateProperty<UBYTE>(nameof(SubChan2RouteDest));
        /// <summary>Sub channel 3 destination</summary>
        [MemberID(4, 13, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChan3RouteDest => InstantiateProperty<UBYTE>(nameof(SubChan3RouteDest));
        /// <summary>Sub channel 4 destination</summary>
        [MemberID(4, 14, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChan4RouteDest => InstantiateProperty<UBYTE>(nameof(SubChan4RouteDest));
        /// <summary>Sub channel 5 destination</summary>
        [MemberID(4, 15, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChan5RouteDest => InstantiateProperty<UBYTE>(nameof(SubChan5RouteDest));
        /// <summary>Sub channel 6 destination</summary>
        [MemberID(4, 16, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChan6RouteDest => InstantiateProperty<UBYTE>(nameof(SubChan6RouteDest));
        /// <summary>Sub channel 7 destination</summary>
        [MemberID(4, 17, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChan7RouteDest => InstantiateProperty<UBYTE>(nameof(SubChan7RouteDest));
        /// <summary>Sub channel 8 destination</summary>
        [MemberID(4, 18, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChan8RouteDest => InstantiateProperty<UBYTE>(nameof(SubChan8RouteDest));
        /// <summary>Sub channel 1 receive format</summary>
        [MemberID(4, 21, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> SubChan1ReceiveFormat => InstantiateReadOnlyProperty<ULWORD>(nameof(SubChan1ReceiveFormat));
        /// <summary>Sub channel 2 receive format</summary>
        [MemberID(4, 22, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> SubChan2ReceiveFormat => InstantiateReadOnlyProperty<ULWORD>(nameof(SubChan2ReceiveFormat));
        /// <summary>Sub channel 3 receive format</summary>
        [MemberID(4, 23, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> SubChan3ReceiveFormat => InstantiateReadOnlyProperty<ULWORD>(nameof(SubChan3ReceiveFormat));
        /// <summary>Sub channel 4 receive format</summary>
        [MemberID(4, 24, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> SubChan4ReceiveFormat => InstantiateReadOnlyProperty<ULWORD>(nameof(SubChan4ReceiveFormat));
        /// <summary>Sub channel 5 receive format</summary>
        [MemberID(4, 25, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> SubChan5ReceiveFormat => InstantiateReadOnlyProperty<ULWORD>(nameof(SubChan5ReceiveFormat));
        /// <summary>Sub channel 6 receive format</summary>
        [MemberID(4, 26, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> SubChan6ReceiveFormat => InstantiateReadOnlyProperty<ULWORD>(nameof(SubChan6ReceiveFormat));
        /// <summary>Sub channel 7 receive format</summary>
        [MemberID(4, 27, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> SubChan7ReceiveFormat => InstantiateReadOnlyProperty<ULWORD>(nameof(SubChan7ReceiveFormat));
        /// <summary>Sub channel 8 receive format</summary>
        [MemberID(4, 28, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> SubChan8ReceiveFormat => InstantiateReadOnlyProperty<ULWORD>(nameof(SubChan8ReceiveFormat));
        #endregion
    }
}
