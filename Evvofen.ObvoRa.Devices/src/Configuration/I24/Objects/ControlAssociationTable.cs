/*
 * Models a control association table as a BlobTable of ControlAssociationEntry rows, with
 * table-level properties and six method accessors. The properties take MemberID pairs 4,0 to 4,7
 * and the methods reuse 4,0 to 4,5 with MemberTypes.Method, so the member type alone tells the two
 * sets apart. Each entry exposes its eight fields through Members in one fixed order that matches
 * the property list.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;
using System;
using System.Collections.Generic;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Objects
{
    public class ControlAssociationTable : BlobTable<ControlAssociationTable.ControlAssociationEntry> 
    {
        public override ClassIDs ID
        {
            get { return ClassIDs.ControlAssociationTable; }
        }

        public ControlAssociationTable(UInt16 handle) : base(handle) { }

        [MemberID(4, 0, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> ReferenceNumber
        {
            get { return this.InstantiateProperty<UWORD>("ReferenceNumber"); }
        }


        [MemberID(4, 1, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> MasterReferenceNumber
        {
            get { return this.InstantiateProperty<UWORD>("MasterReferenceNumber"); }
        }

        /// <summary>
        /// DeviceID, ObjectID and PropertyID together identify one member of another object, using
        /// the handle and member-ID types.
        /// </summary>
        [MemberID(4, 2, MemberID.MemberTypes.Property)]
        public I24Property<aesDEV_HANDLE> DeviceID
        {
            get { return this.InstantiateProperty<aesDEV_HANDLE>("DeviceID"); }
        }

        [MemberID(4, 3, MemberID.MemberTypes.Property)]
        public I24Property<aesOBJ_HANDLE> ObjectID
        {
            get { return this.InstantiateProperty<aesOBJ_HANDLE>("ObjectID"); }
        }

        [MemberID(4, 4, MemberID.MemberTypes.Property)]
        public I24Property<aesMEMBER_ID> PropertyID
        {
            get { return this.InstantiateProperty<aesMEMBER_ID>("PropertyID"); }
        }

        [MemberID(4, 5, MemberID.MemberTypes.Property)]
        public I24Property<BOOLEAN> ChangeNotifyFlag
        {
            get { return this.InstantiateProperty<BOOLEAN>("ChangeNotifyFlag"); }
        }

        [MemberID(4, 6, MemberID.MemberTypes.Property)]
        public I24Property<SDWORD> ScaleParmM
        {
            get { return this.InstantiateProperty<SDWORD>("ScaleParmM"); }
        }

        [MemberID(4, 7, MemberID.MemberTypes.Property)]
        public I24Property<SWORD> ScaleParmB
        {
            get { return this.InstantiateProperty<SWORD>("ScaleParmB"); }
        }

        #region methods

        /// <summary>
        /// ConfirmReferenceMethod and ReferenceNumber share the indices 4,0, and only
        /// MemberTypes.Method versus Property separates them. Changing a member type here would
        /// make the two entries clash.
        /// </summary>
        [MemberID(4, 0, MemberID.MemberTypes.Method)]
        public ConfirmReference ConfirmReferenceMethod
        {
            // Built through InstantiateMethod under the accessor's own name, just as properties go
            // through InstantiateProperty.
            get { return this.InstantiateMethod<ConfirmReference>("ConfirmReferenceMethod"); }
        }

        [MemberID(4, 1, MemberID.MemberTypes.Method)]
        public DeleteReference DeleteReferenceMethod
        {
            get { return this.InstantiateMethod<DeleteReference>("DeleteReferenceMethod"); }
        }

        [MemberID(4, 2, MemberID.MemberTypes.Method)]
        public SelectReference SelectReferenceMethod
        {
            get { return this.InstantiateMethod<SelectReference>("SelectReferenceMethod"); }
        }

        [MemberID(4, 3, MemberID.MemberTypes.Method)]
        public GetReferenceValue GetReferenceValueMethod
        {
            get { return this.InstantiateMethod<GetReferenceValue>("GetReferenceValueMethod"); }
        }

        [MemberID(4, 4, MemberID.MemberTypes.Method)]
        public SetReferenceValue SetReferenceValueMethod
        {
            get { return this.InstantiateMethod<SetReferenceValue>("SetReferenceValueMethod"); }
        }

        [MemberID(4, 5, MemberID.MemberTypes.Method)]
        public SetMasterReference SetMasterReferenceMethod
        {
            get { return this.InstantiateMethod<SetMasterReference>("SetMasterReferenceMethod"); }
        }
        #endregion

        /// <summary>
        /// One row of the table, carrying the same eight fields as the table-level properties. Here
        /// the second field is named MasterRefNumber.
        /// </summary>
        public class ControlAssociationEntry : BlobEntry
        {
            /// <summary>
            /// Unlike the table's read-only property accessors, the row fields have public setters
            /// and are filled directly by the caller.
            /// </summary>
            public UWORD ReferenceNumber { get; set; }
            public UWORD MasterRefNumber { get; set; }
            public aesDEV_HANDLE DeviceID { get; set; }
            public aesOBJ_HANDLE ObjectID { get; set; }
            public aesMEMBER_ID PropertyID { get; set; }
            public BOOLEAN ChangeNotifyFlag { get; set; }
            public SDWORD ScaleParmM { get; set; }
            public SWORD ScaleParmB { get; set; }

            /// <summary>
            /// Members is an iterator, so the fields are read only when it is enumerated, and a
            /// fresh enumeration sees later assignments. The order ReferenceNumber,
            /// MasterRefNumber, DeviceID, ObjectID, PropertyID, ChangeNotifyFlag, ScaleParmM,
            /// ScaleParmB is the order every consumer gets.
            /// </summary>
            public override IEnumerable<I24DataType> Members
            {
                get {
                    yield return this.ReferenceNumber;
                    yield return this.MasterRefNumber;
                    yield return this.DeviceID;
                    yield return this.ObjectID;
                    yield return this.PropertyID;
                    yield return this.ChangeNotifyFlag;
                    yield return this.ScaleParmM;
                    yield return this.ScaleParmB;
                }
            }
        }
    }
}
