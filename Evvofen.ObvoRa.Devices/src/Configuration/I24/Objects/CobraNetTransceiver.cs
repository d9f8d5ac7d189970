/*
 * Exposes a CobraNet transceiver's BundleNumber as a UWORD property at MemberID 3,1 and reports
 * ClassIDs.CobranetTranceiver as its class ID.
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
    public class CobraNetTransceiver : I24Object
    {
        public CobraNetTransceiver(UInt16 handle) : base(handle) { }

        [MemberID(3,1,MemberID.MemberTypes.Property)]
        public I24Property<UWORD> BundleNumber
        {
            // The value is requested through InstantiateProperty on every read, keyed by the name
            // BundleNumber.
            get { return this.InstantiateProperty<UWORD>("BundleNumber"); }
        }

        public override ClassIDs ID
        {
            get { return ClassIDs.CobranetTranceiver; }
        }
    }
}
