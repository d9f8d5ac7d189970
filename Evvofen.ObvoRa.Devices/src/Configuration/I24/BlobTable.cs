/*
 * Reads and writes a device table of fixed-size records as raw bytes, splitting each transfer into
 * requests that fit the device's message size. GetEntireTableAsync reads MaxElements and
 * ElementSize, pulls records in chunks through GetBinaryData and decodes each slice into a new
 * TBlobEntryType. SaveEntireTableAsync may recreate the object with more capacity, zero-fills the
 * slots after the list's end, then writes the entries' member bytes in chunks through
 * SetBinaryData. Both address data by byte offset, computed as record index times ElementSize.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.ObvoRa.Logging;
using Evvofen.Garrinor.I24.Types;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    public abstract class BlobTable<TBlobEntryType> : I24Object where TBlobEntryType : BlobEntry, new()
    {
        protected BlobTable(ushort handle) : base(handle)
        {
        }

        [MemberID(3, 2, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> CurrentElements => this.InstantiateProperty<UWORD>();

        [MemberID(3, 1, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> ElementSize => this.InstantiateReadOnlyProperty<UWORD>();

        /// <summary>
        /// Methods and properties are numbered separately, so this member is 3m0 while MaxElements
        /// below is 3p0.
        /// </summary>
        [MemberID(3, 0, MemberID.MemberTypes.Method)]
        public GetBinaryData GetBinaryDataMethod => InstantiateMethod<GetBinaryData>();

        [MemberID(3, 0, MemberID.MemberTypes.Property)]
        public ReadOnlyI24Property<UWORD> MaxElements => this.InstantiateReadOnlyProperty<UWORD>();

        [MemberID(3, 3, MemberID.MemberTypes.Property)]
        public I24Property<UWORD> SelectedElement => this.InstantiateProperty<UWORD>();

        [MemberID(3, 4, MemberID.MemberTypes.Property)]
        public I24Property<evvofenBitSet> SelectedElementData => this.InstantiateProperty<evvofenBitSet>();

        [MemberID(3, 1, MemberID.MemberTypes.Method)]
        public SetBinaryData SetBinaryDataMethod => InstantiateMethod<SetBinaryData>();

        public async Task<Collection<TBlobEntryType>> GetEntireTableAsync()
        {
            Collection<TBlobEntryType> rettable = new Collection<TBlobEntryType>();
            // Usable payload per request is MaxMsgParmSize less 14. The cast fails if Device is
            // not an II24Device, unlike the check in SaveEntireTableAsync.
            ushort maxmessagesize = (ushort)((await ((II24Device)Device).DeviceManager.MaxMsgParmSize.GetAsync().ConfigureAwait(false)).Value - 14);
            ushort maxelements = (await MaxElements.GetAsync().ConfigureAwait(false)).Value;
            ushort elemsize = (await ElementSize.GetAsync().ConfigureAwait(false)).Value;
            int currentrecord = 0;
            // Reads the full MaxElements capacity, not CurrentElements. Example: MaxMsgParmSize
            // 114, ElementSize 8 and MaxElements 30 give 100-byte requests. These fetch 12, 12 and
            // 6 records at byte offsets 0, 96 and 192.
            while (maxelements > 0)
            {
                ushort numrecordstoget = Math.Min((ushort)(maxmessagesize / elemsize), maxelements);
                maxelements -= numrecordstoget;
                byte[] binarydata = await GetBinaryDataMethod.ExecuteAsync((UWORD)((ushort)(currentrecord * elemsize)), (UWORD)((ushort)(numrecordstoget * elemsize))).ConfigureAwait(false);
                currentrecord += numrecordstoget;
                for (int i = 0; i < numrecordstoget; ++i)
                {
                    byte[] subdata = new byte[elemsize];
                    Array.Copy(binarydata, i * elemsize, subdata, 0, elemsize);
                    TBlobEntryType e = new TBlobEntryType();
                    e.FromBytes(subdata);
                    rettable.Add(e);
                }
            }

            return rettable;
        }

        public async Task SaveEntireTableAsync(Collection<TBlobEntryType> table)
        {
            // Writes nothing when Device is not an II24Device.
            if (!(Device is II24Device device))
                return;
            ushort maxmessagesize = (ushort)((await device.DeviceManager.MaxMsgParmSize.GetAsync().ConfigureAwait(false)).Value - 14);
            ushort maxelements = (await MaxElements.GetAsync().ConfigureAwait(false)).Value;
            ushort elemsize = (await ElementSize.GetAsync().ConfigureAwait(false)).Value;

            // When the list outgrows capacity, the object is deleted and re-added under the same
            // handle with capacity equal to the list count. That makes the zero-fill below skip.
            if (table.Count > maxelements)
            {
                maxelements = (ushort)table.Count;
                // Class ID and owner handle are fetched while the object still exists, because
                // AddObject below takes them from PropValue.
                await ClassID.GetAsync().ConfigureAwait(false);
                await ObjectOwnerHandle.GetAsync().ConfigureAwait(false);

                await device.DeviceManager.DeleteObjectMethod.ExecuteAsync(Handle).ConfigureAwait(false);
                await device.DeviceManager.AddObjectMethod.ExecuteAsync(ClassID.PropValue, Handle, ObjectOwnerHandle.PropValue, maxelements).ConfigureAwait(false);
            }
            ushort numbytestoset;
            // Clears the slots after the new entries with zero bytes in message-size chunks. With
            // 5 entries, 30 slots of 8 bytes and 100-byte messages, it writes 100 bytes at offset
            // 40 and 100 at 140.
            if (table.Count < maxelements)
            {
                int currentelement = table.Count * elemsize;
                do
                {
                    numbytestoset = Math.Min(maxmessagesize, (ushort)(maxelements * elemsize - currentelement));
                    await SetBinaryDataMethod.ExecuteAsync(
                            (UWORD)((ushort)(currentelement)),
                            (UWORD)numbytestoset,
                            new evvofenBitSet(new byte[numbytestoset])
                        ).ConfigureAwait(false);
                    currentelement += numbytestoset;
                }
                while ((ushort)(maxelements * elemsize - currentelement) > 0);
            }


            int currentrecord = 0;
            while (table.Count > currentrecord)
            {
                // Here numbytestoset counts records, not bytes: at most as many as fit in one
                // message.
                numbytestoset = Math.Min((ushort)(maxmessagesize / elemsize), (ushort)(table.Count - currentrecord));
                List<byte> data = new List<byte>();
                // Concatenates each entry's member Data in order, so the payload matches the
                // stated length only if the members total ElementSize bytes.
                for (int i = 0; i < numbytestoset; i++)
                {
                    var table1 = table[i + currentrecord];
                    for (int j = 0; j < table[i + currentrecord].Members.Count(); j++)
                    {
                        var table2 = table1[j];
                        data.AddRange(table2.Data);
                    }
                }
                await SetBinaryDataMethod.ExecuteAsync(
                    (UWORD)((ushort)(currentrecord * elemsize)),
                    (UWORD)((ushort)(numbytestoset * elemsize)),
                    new evvofenBitSet(data.ToArray())
                    ).ConfigureAwait(false);
                currentrecord += numbytestoset;
            }
        }
    }
}
