/*
 * Wraps a complex object by handle. It exposes its owned-object count as a UWORD at MemberID 1,0
 * and reports ClassIDs.ComplexObject.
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
    public class ComplexObject : I24Object
    {
        public ComplexObject(UInt16 handle) : base(handle) { }

        [MemberID(1, 0, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> NumberOfOwnedObjects
        {
            // Read through InstantiateProperty each time, under the same name as the property.
            get { return this.InstantiateProperty<UWORD>("NumberOfOwnedObjects"); }
        }

        public override ClassIDs ID
        {
            get { return ClassIDs.ComplexObject; }
        }
    }
}
