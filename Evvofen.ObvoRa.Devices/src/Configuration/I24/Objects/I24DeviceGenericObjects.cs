/*
 * Declares I24 object classes whose members are typed property handles rather than stored values.
 * Each tagged getter pairs a MemberID attribute with a call to InstantiateProperty or
 * InstantiateReadOnlyProperty. The attribute holds a numeric level, a property ID cast to byte and
 * the Property member type. The string passed to the instantiate call always equals the getter's
 * own name, so a rename has to change both. Transmitter extends CobraNetTransceiver with transmit
 * settings, read-only counters and two lazy sequences over its eight per-subchannel properties.
 * UserInterface derives from I24Object and overrides ID to report its class.
 */
using Evvofen.Garrinor.Messages;
using System;
using System.Collections.Generic;
using Evvofen.Garrinor.I24.Types;
using Evvofen.Garrinor.I24;
using static Evvofen.ObvoRa.Devices.Configuration.I24.Objects.GeneratedObjectLevels;


namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
#pragma warning disable 1591     // Disable missing XML comment warning for entire file.

    /// <summary>
    /// Represents the ClassID for most transceiver devices.
    /// </summary>
    /// <returns></returns>
    public class Transmitter : CobraNetTransceiver
    {
        /// <summary>
        /// Constructor. Not required by the I24DeviceGenerator, but useful if hand entering config files.
        /// </summary>
        /// <param name="handle"></param>
        public Transmitter(UInt16 handle) : base(handle) { }

        /// <summary>
        /// Returns I24Property SubChannelCount
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannelCount, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannelCount { get { return this.InstantiateProperty<UBYTE>("SubChannelCount"); } }
        
        /// <summary>
        /// Returns I24Property [UnicastMode]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.UnicastMode, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> UnicastMode { get { return this.InstantiateProperty<UBYTE>("UnicastMode"); } }

        /// <summary>
        /// Returns I24Property [MaxUnicast]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.MaxUnicast, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> MaxUnicast { get { return this.InstantiateProperty<UBYTE>("MaxUnicast"); } }

        /// <summary>
        /// Returns I24Property [TransmitEnable]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.TransmitEnable, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> TransmitEnable { get { return this.InstantiateProperty<UBYTE>("TransmitEnable"); } }

        /// <summary>
        /// Returns ReadOnlyI24Property [Dropouts]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.Dropouts, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> Dropouts { get { return this.InstantiateReadOnlyProperty<ULWORD>("Dropouts"); } }

        /// <summary>
        /// Returns ReadOnlyI24Property [TransmissionPosition]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.TransmissionPosition, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> TransmissionPosition { get { return this.InstantiateReadOnlyProperty<ULWORD>("TransmissionPosition"); } }

        /// <summary>
        /// Returns ReadOnlyI24Property [RequestedReceivers]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.RequestedReceivers, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<ULWORD> RequestedReceivers { get { return this.InstantiateReadOnlyProperty<ULWORD>("RequestedReceivers"); } }

        /// <summary>
        /// Returns I24Property [EmergencyBundleNumber]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.EmergencyBundleNumber, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> EmergencyBundleNumber { get { return this.InstantiateProperty<UWORD>("EmergencyBundleNumber"); } }


        /// <summary>
        /// Returns I24Property [EmergencyPriority]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.EmergencyPriority, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> EmergencyPriority { get { return this.InstantiateProperty<UWORD>("EmergencyPriority"); } }


        /// <summary>
        /// Returns I24Property[] SubChannelRoutingSource
        /// </summary>
        /// <returns></returns>
        public IEnumerable<I24Property<UBYTE>> SubChannelRouteSources
        {
            // Iterator getter, so no route source property is instantiated until the caller
            // enumerates. Each new enumeration runs all eight getters again, so whether repeated
            // passes return the same objects depends on InstantiateProperty. Unlike the properties
            // it wraps, this member has no MemberID attribute.
            get
            {
                // Position 0 of the sequence, and position i holds subchannel i+1. For example,
                // ElementAt(2) runs the getters for subchannels 1, 2 and 3 and returns
                // SubChannel3RouteSource.
                yield return SubChannel1RouteSource;
                yield return SubChannel2RouteSource;
                yield return SubChannel3RouteSource;
                // Enumeration can stop early, so a caller that takes only four items never invokes
                // the getters for subchannels 5 to 8.
                yield return SubChannel4RouteSource;
                yield return SubChannel5RouteSource;
                yield return SubChannel6RouteSource;
                yield return SubChannel7RouteSource;
                // Final item, so the sequence always has exactly eight elements. The length is
                // fixed by these yield lines and does not consult SubChannelCount.
                yield return SubChannel8RouteSource;
            }
        }

        /// <summary>
        /// Returns I24Property [SubChannel1RouteSource]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel1RouteSource, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannel1RouteSource { get { return this.InstantiateProperty<UBYTE>("SubChannel1RouteSource"); } }

        /// <summary>
        /// Returns I24Property [SubChannel2RouteSource]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel2RouteSource, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannel2RouteSource { get { return this.InstantiateProperty<UBYTE>("SubChannel2RouteSource"); } }

        /// <summary>
        /// Returns I24Property [SubChannel3RouteSource]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel3RouteSource, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannel3RouteSource { get { return this.InstantiateProperty<UBYTE>("SubChannel3RouteSource"); } }

        /// <summary>
        /// Returns I24Property [SubChannel4RouteSource]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel4RouteSource, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannel4RouteSource { get { return this.InstantiateProperty<UBYTE>("SubChannel4RouteSource"); } }

        /// <summary>
        /// Returns I24Property [SubChannel5RouteSource]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel5RouteSource, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannel5RouteSource { get { return this.InstantiateProperty<UBYTE>("SubChannel5RouteSource"); } }

        /// <summary>
        /// Returns I24Property [SubChannel6RouteSource]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel6RouteSource, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannel6RouteSource { get { return this.InstantiateProperty<UBYTE>("SubChannel6RouteSource"); } }

        /// <summary>
        /// Returns I24Property [SubChannel7RouteSource]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel7RouteSource, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannel7RouteSource { get { return this.InstantiateProperty<UBYTE>("SubChannel7RouteSource"); } }

        /// <summary>
        /// Returns I24Property [SubChannel8RouteSource]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel8RouteSource, MemberID.MemberTypes.Property)]
        public I24Property<UBYTE> SubChannel8RouteSource { get { return this.InstantiateProperty<UBYTE>("SubChannel8RouteSource"); } }


        /// <summary>
        /// Returns I24Property[SubChannelTransmitFormat].
        /// </summary>
        /// <returns></returns>
        public IEnumerable<I24Property<ULWORD>> SubChannelTransmitFormats
        {
            // Uses the same lazy pattern as SubChannelRouteSources, but yields the ULWORD transmit
            // format properties. SubChannelDefaultFormat is not included, so callers that need it
            // must read it separately.
            get
            {
                // Position 0 maps to subchannel 1, as in SubChannelRouteSources. Zipping the two
                // sequences therefore pairs each subchannel's route source with its transmit
                // format by index, e.g. the fifth pair is SubChannel5RouteSource with
                // SubChannel5TransmitFormat.
                yield return SubChannel1TransmitFormat;
                yield return SubChannel2TransmitFormat;
                yield return SubChannel3TransmitFormat;
                yield return SubChannel4TransmitFormat;
                yield return SubChannel5TransmitFormat;
                yield return SubChannel6TransmitFormat;
                yield return SubChannel7TransmitFormat;
                // Eighth and final format. Supporting another subchannel means adding a tagged
                // property and a yield here, and the same in SubChannelRouteSources, to keep the
                // two sequences the same length.
                yield return SubChannel8TransmitFormat;
            }
        }

        /// <summary>
        /// Returns I24Property [SubChannel1TransmitFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel1TransmitFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannel1TransmitFormat { get { return this.InstantiateProperty<ULWORD>("SubChannel1TransmitFormat"); } }

        /// <summary>
        /// Returns I24Property [SubChannel2TransmitFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel2TransmitFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannel2TransmitFormat { get { return this.InstantiateProperty<ULWORD>("SubChannel2TransmitFormat"); } }

        /// <summary>
        /// Returns I24Property [SubChannel3TransmitFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel3TransmitFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannel3TransmitFormat { get { return this.InstantiateProperty<ULWORD>("SubChannel3TransmitFormat"); } }

        /// <summary>
        /// Returns I24Property [SubChannel4TransmitFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel4TransmitFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannel4TransmitFormat { get { return this.InstantiateProperty<ULWORD>("SubChannel4TransmitFormat"); } }

        /// <summary>
        /// Returns I24Property [SubChannel5TransmitFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel5TransmitFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannel5TransmitFormat { get { return this.InstantiateProperty<ULWORD>("SubChannel5TransmitFormat"); } }

        /// <summary>
        /// Returns I24Property [SubChannel6TransmitFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel6TransmitFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannel6TransmitFormat { get { return this.InstantiateProperty<ULWORD>("SubChannel6TransmitFormat"); } }

        /// <summary>
        /// Returns I24Property [SubChannel7TransmitFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel7TransmitFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannel7TransmitFormat { get { return this.InstantiateProperty<ULWORD>("SubChannel7TransmitFormat"); } }

        /// <summary>
        /// Returns I24Property [SubChannel8TransmitFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannel8TransmitFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannel8TransmitFormat { get { return this.InstantiateProperty<ULWORD>("SubChannel8TransmitFormat"); } }

        /// <summary>
        /// Returns I24Property [SubChannelDefaultFormat]
        /// </summary>
        /// <returns></returns>
        [MemberID(4, (byte)CobraNetTransmitPropertyIDs.SubChannelDefaultFormat, MemberID.MemberTypes.Property)]
        public I24Property<ULWORD> SubChannelDefaultFormat { get { return this.InstantiateProperty<ULWORD>("SubChannelDefaultFormat"); } }

    } //Transmitter


    /// <summary>
    /// I24 object with two BOOLEAN properties, Enable and Visible. Their MemberID level is the
    /// CID_OBJ1USER_INTERFACE constant from the statically imported GeneratedObjectLevels rather
    /// than a numeric literal. Unlike Transmitter, which inherits its ID, this class derives
    /// straight from I24Object and supplies its own ID override.
    /// </summary>
    public class UserInterface : I24Object
    {
        /// <summary>
        /// Return the I24 ClassID for User Interface (General). Required by the I24DeviceGenerator
        /// </summary>
        /// <returns></returns>
        public override ClassIDs ID
        {
            // Returns a constant, so every UserInterface instance reports the same class whatever
            // handle it was built with.
            get { return ClassIDs.UserInterface; }
        }      

        /// <summary>
        /// Constructor. Required if you want to hand enter config data.
        /// </summary>
        /// <param name="handle"></param>
        public UserInterface(UInt16 handle) : base(handle) { }

        /// <summary>
        /// Returns I24Property [Enable]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ1USER_INTERFACE, (byte)UserInterfacePropertyIDs.Enable, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> Enable { get { return this.InstantiateProperty<BOOLEAN>("Enable"); } }

        /// <summary>
        /// Returns I24Property [Visible]
        /// </summary>
        /// <returns></returns>
        [MemberID(CID_OBJ1USER_INTERFACE, (byte)UserInterfacePropertyIDs.Visible, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> Visible { get { return this.InstantiateProperty<BOOLEAN>("Visible"); } }

    }

#pragma warning restore 1591     // Resume missing XML comment warning for entire file.
}
