/*
 * A generic continuous control whose Setting property takes its type from TDataType, which must
 * derive from I24DataType. SettingInternal and SpecifiedDataType keep fixed types. The class ID is
 * ContinuousControl whatever TDataType is.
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
    public class ContinuousControl<TDataType> : UserInterface where TDataType : Evvofen.Garrinor.I24.Types.I24DataType
    {
        public override ClassIDs ID
        {
            get { return ClassIDs.ContinuousControl; }
        }

        public ContinuousControl(UInt16 handle) : base(handle) { }

        [MemberID(2,0,MemberID.MemberTypes.Property)]
        public I24Property<UBYTE>  SettingInternal  { get
            {
                return this.InstantiateProperty<UBYTE>("SettingInternal");
            } }

        [MemberID(2, 1, MemberID.MemberTypes.Property)]
        public I24Property<evvofenDATA_TYPE> SpecifiedDataType
        {
            get { return this.InstantiateProperty<evvofenDATA_TYPE>("SpecifiedDataType"); }
        }

        /// <summary>
        /// TDataType is fixed when the class is constructed and applies only to Setting. Nothing
        /// here compares it with the SpecifiedDataType the object reports.
        /// </summary>
        [MemberID(2, 2, MemberID.MemberTypes.Property)]
        public I24Property<TDataType> Setting
        {
            get { return this.InstantiateProperty<TDataType>("Setting"); }
        }
    }
}
