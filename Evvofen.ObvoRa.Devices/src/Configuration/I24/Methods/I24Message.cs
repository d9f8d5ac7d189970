/*
 * Defines request classes for I24 methods. Each class declares its parameter layout with
 * addSendParameter and, when replies are parsed, addReplyParameter. It then builds a collection of
 * typed values in the same order and passes it to the inherited ExecuteAsync. Classes with a fixed
 * layout declare it once in the constructor. Classes with variable-length or property-dependent
 * payloads clear the type list and rebuild it on every call, so the order of the add calls must
 * match the order of the values. UploadProperties derives from the generic base and turns the
 * reply into records by overriding InterpretResponse.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection.Emit;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using DevType = Evvofen.Garrinor.I24.Types.I24DataType;
namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class StopTestMethod : I24Method
    {
        public StopTestMethod() : base()
        {
            addSendParameter("Test Seq Number", UWORD.TypeID, false, true);
        }

        /// <summary>
        /// When no sequence number is given, null is passed instead of a parameter collection. The
        /// method requests ALWAYS_ACK status and returns the resulting message.
        /// </summary>
        public async Task<i24Message> ExecuteAsync(ushort? testSeqNumber = null)
        {
            return await ExecuteAsync(testSeqNumber != null ? new Collection<I24DataType> { (UWORD)testSeqNumber.Value } : null, default, i24MessageStatus.mstat_ALWAYS_ACK);
        }
    }

    public class VoltageSensorReport : I24Method
    {
        /// <summary>
        /// Rebuilds the layout per call: unit number, sensor count, then a number and voltage pair
        /// for each dictionary entry, with labels numbered from 1. For example, unit 2 with {3:
        /// 12.1, 5: 11.8} sends 2, 2, 3, 12.1, 5, 11.8.
        /// </summary>
        public async Task ExecuteAsync(byte unitNumber, Dictionary<byte, double> sensorVoltageReadings)
        {
            sendTypeList.Clear();
            Collection<DevType> sendParameters = new Collection<DevType>();
            addSendParameter("Unit Number");
            sendParameters.Add((UBYTE)unitNumber);

            addSendParameter("Number of Sensors Reporting");
            // The count is sent as a single byte.
            sendParameters.Add((UBYTE)sensorVoltageReadings.Count);

            int cnt = 1;
            foreach (var rpt in sensorVoltageReadings)
            {
                addSendParameter($"Sensor {cnt.ToString()} Number");
                sendParameters.Add((UBYTE)rpt.Key);

                addSendParameter($"Sensor {cnt.ToString()} Voltage", evvofenVOLT2.TypeID);
                sendParameters.Add((evvofenVOLT2)rpt.Value);
                cnt++;
            }

            await ExecuteAsync(sendParameters);
        }
    }

    /// <summary>
    /// Sets the primary and secondary masters
    /// </summary>
    public class SetMasterReference : I24Method
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetMasterReference" /> class.
        /// </summary>
        public SetMasterReference() : base()
        {
            addSendParameter("Reference Number", UWORD.TypeID);
            addSendParameter("Master Reference Number", UWORD.TypeID);
        }

        /// <summary>
        /// Executes the method.
        /// </summary>
        /// <param name="referenceNumber">The reference number.</param>
        /// <param name="masterReferenceNumber">The master reference number.</param>
        /// <returns></returns>
        public async Task ExecuteAsync(ushort referenceNumber, ushort masterReferenceNumber)
        {
            await ExecuteAsync(new Collection<DevType> { (UWORD)referenceNumber, (UWORD)masterReferenceNumber });
        }
    }
    public class SetOutputConnection : I24Method
    {
        /// <summary>
        /// Rebuilds the layout per call and sends one transmitter number and sub-channel pair for
        /// each sub-channel in each group. For example, transmitter 1 with sub-channels 2 and 3,
        /// plus transmitter 4 with sub-channel 1, sends bus, 3, 1, 2, 1, 3, 4, 1.
        /// </summary>
        public async Task<i24Message> ExecuteAsync(UBYTE sourceAudioBus, ILookup<UBYTE, UBYTE> transmitterNumberAndSubChannels)
        {
            Collection<DevType> ret = new Collection<DevType>();
            SendTypeList.Clear();

            addSendParameter("SourceAudioBus");
            ret.Add(sourceAudioBus);

            addSendParameter("NumberofDestinations");

            // The count is the total of sub-channels across all transmitters, matching the loop
            // below, which writes one pair per sub-channel.
            ret.Add((UBYTE)transmitterNumberAndSubChannels.Sum(g => g.Count()));

            int cntr = 0;
            foreach (var d in transmitterNumberAndSubChannels)
            {
                foreach (var c in d)
                {
                    // The pre-increment makes the labels start at 1.
                    addSendParameter($"Transmitter Number {++cntr}");
                    ret.Add(d.Key);

                    addSendParameter($"Transmitter Sub-Channel {cntr}");
                    ret.Add(c);
                }
            }

            return await ExecuteAsync(ret);
        }
    }
    public class WriteMemory : I24Method
    {

        public WriteMemory() : base()
        {
            addSendParameter("Address Space Code", UBYTE.TypeID); // UBYTE
            addSendParameter("Address Offset", UDWORD.TypeID); // UDWORD
            addSendParameter("Length (bytes)", UWORD.TypeID); // UWORD
            addSendParameter("Data Byte", UBYTE.TypeID, false, false, 2);
        }

        /// <summary>
        /// Execute the method.
        /// </summary>
        /// <param name="addressSpaceCode"></param>
        /// <param name="addressOffset"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public async Task ExecuteAsync(byte addressSpaceCode, uint addressOffset, byte[] data)
        {
            var parameterSet = new Collection<DevType>
            {
                (UBYTE)addressSpaceCode, // UBYTE
                (UDWORD)addressOffset, // UDWORD
                (UWORD)data.Length,
            };
            data.ToList().ForEach(a => parameterSet.Add((UBYTE)a));

            await ExecuteAsync(parameterSet).ConfigureAwait(continueOnCapturedContext: false);
        }
    }

    public class SetOutputs : I24Method
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetOutputs" /> class.
        /// </summary>
        public SetOutputs() : base()
        {
            addSendParameter("Clear Outputs Vector", evvofenByteArray.TypeID);
            addSendParameter("Report Types", evvofenByteArray.TypeID);
        }

        /// <summary>
        /// Executes the method.
        /// </summary>
        /// <param name="setOutputs">if set to <c>true</c> [set outputs].</param>
        /// <param name="clearOutputs">if set to <c>true</c> [clear outputs].</param>
        /// <returns></returns>
        public async Task ExecuteAsync(bool[] clearOutputs, bool[] setOutputs)
        {
            await ExecuteAsync(new Collection<DevType> { new evvofenBitSet(clearOutputs), new evvofenBitSet(setOutputs) });
        }
    }
    public class SetProperty : I24Method
    {
        /// <summary>
        /// The value's wire type comes from the property's declared PropertyType, and ALWAYS_ACK is
        /// requested.
        /// </summary>
        internal async Task ExecuteAsync(II24Property property, DevType value)
        {
            SendTypeList.Clear();
            ReplyTypeList.Clear();
            addSendParameter("Property ID", aesPROPERTY_ID.TypeID, true);
            addSendParameter("Value", DevType.GetTypeID(property.PropertyType));

            await ExecuteAsync(new Collection<DevType> { property.PropertyID, value }, default, i24MessageStatus.mstat_ALWAYS_ACK).ConfigureAwait(false);
            // The cached value is updated only after the send completes without throwing. If the
            // send fails, PropValue keeps its previous value.
            property.PropValue = value;
        }
    }
    public class SetProperties : I24Method
    {
        /// <summary>
        /// The layout is a property count followed by an ID and value pair for each property. Each
        /// value's type comes from the current PropValue's runtime type.
        /// </summary>
        internal async Task ExecuteAsync(Collection<II24Property> properties)
        {
            Collection<DevType> parameters = new();

            SendTypeList.Clear();

            addSendParameter("Number of Properties", UWORD.TypeID);
            parameters.Add(new UWORD((ushort)properties.Count));
            int indx = 0;
            foreach (var p in properties)
            {
                addSendParameter($"Property ID {indx}", aesPROPERTY_ID.TypeID);
                addSendParameter("Value", DevType.GetTypeID(p.PropValue.GetType()));
                parameters.Add(p.PropertyID);
                parameters.Add(p.PropValue);
            }

            await ExecuteAsync(parameters).ConfigureAwait(false);

            // The parameters are laid out as [count, id0, val0, id1, val1, …], so values sit at
            // even indexes from 2 on. Adding 2 before each read gives indexes 2, 4, … for the
            // first, second, … property. With two properties, indexes 2 and 4 are read back.
            indx = 0;
            foreach (var p in properties)
            {
                indx += 2;
                p.PropValue = parameters[indx];
            }
        }
    }

    public class SetReferenceValue : I24Method
    {
        public SetReferenceValue() : base()
        {
            addSendParameter("Reference Number", UWORD.TypeID);
            addSendParameter("Reference Value Data Length");
            addSendParameter("Reference Value Data", evvofenByteArray.TypeID);
        }
        public async Task ExecuteAsync(ushort referenceNumber, byte[] referenceData)
        {
            // Sends the reference number, the data length as a byte, and the data in the third
            // slot.
            await ExecuteAsync(new Collection<DevType> { (UWORD)referenceNumber, (UBYTE)(byte)referenceData.Length, new evvofenBitSet(referenceData) });

        }
    }

    public class SetTransportAddr : I24Method
    {
        public SetTransportAddr() : base()
        {
            addSendParameter("Transport Channel");
            addSendParameter("Transport Port ID");
            addSendParameter("Transport Address", aesTRANSPORT_ADDR.TypeID);
            addSendParameter("Transport Mask", aesTRANSPORT_ADDR.TypeID);
            addSendParameter("Default Router Address", aesTRANSPORT_ADDR.TypeID);
            addSendParameter("Receive IP Port", UWORD.TypeID);
            addSendParameter("Send IP Port", UWORD.TypeID);
        }

        /// <summary>
        /// Pauses 250 ms before and after the exchange and returns the reply. This overload relies
        /// on the inherited ExecuteAsync with no explicit device address.
        /// </summary>
        internal async Task<i24Message> ExecuteAsync(UBYTE Channel, UBYTE PortId, aesTRANSPORT_ADDR TransportAddress, aesTRANSPORT_ADDR TransportMask, aesTRANSPORT_ADDR RoutingMask, UWORD ReceiveIpPort, UWORD SendIpPort)
        {
            await Task.Delay(250).ConfigureAwait(false);
            var ret = await ExecuteAsync(new Collection<DevType> { Channel, PortId, TransportAddress, TransportMask, RoutingMask, ReceiveIpPort, SendIpPort }).ConfigureAwait(false);
            await Task.Delay(250).ConfigureAwait(false);

            return ret;
        }

        /// <summary>
        /// Overrides the method ID with a fixed value; the protected setter still writes through to
        /// the base.
        /// </summary>
        public override aesMETHOD_ID MethodID { get => "2m1"; protected set => base.MethodID = value; }

        /// <summary>
        /// Same payload and pauses as the internal overload, but addressed to deviceIP together
        /// with fixed numeric arguments.
        /// </summary>
        public async Task<i24Message> ExecuteAsync(System.Net.IPAddress deviceIP, UBYTE transportChannel, UBYTE transportPortID, aesTRANSPORT_ADDR transportAddress, aesTRANSPORT_ADDR transportMask, aesTRANSPORT_ADDR defaultRouterAddress, UWORD receiverPort, UWORD sendPort)
        {
            await Task.Delay(250).ConfigureAwait(false);
            var ret = await ExecuteAsync(deviceIP, 32752, 0, new Collection<DevType> { transportChannel, transportPortID, transportAddress, transportMask, defaultRouterAddress, receiverPort, sendPort }).ConfigureAwait(false);
            await Task.Delay(250).ConfigureAwait(false);

            return ret;
        }
    }
    /// <summary>
    /// Immutable result of one reply entry: an object handle, a property ID and a value of whatever
    /// type the reply carried.
    /// </summary>
    public class UploadPropertiesRecord
    {
        public UploadPropertiesRecord(aesOBJ_HANDLE objectHandle, aesPROPERTY_ID propertyId, DevType value)
        {
            ObjectHandle = objectHandle;
            PropertyId = propertyId;
            Value = value;
        }

        public aesOBJ_HANDLE ObjectHandle { get; }
        public aesPROPERTY_ID PropertyId { get; }
        public DevType Value { get; }
    }

    public class UploadProperties : I24Method<List<UploadPropertiesRecord>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UploadProperties" /> class.
        /// Defines a message to upload properties from the I24 device.
        /// </summary>
        public UploadProperties() : base()
        {
            // The reply layout is a count followed by repeated handle, ID and value triples. The
            // value type is declared unknown, so each entry keeps its own type.
            addSendParameter("Selection Criteria", UWORD.TypeID);
            addSendParameter("Item Offset", UWORD.TypeID, false, true);

            addReplyParameter("Number of Properties", UWORD.TypeID);
            addReplyParameter("Object Handle", aesOBJ_HANDLE.TypeID, false, false, 0);
            addReplyParameter("Property ID", aesPROPERTY_ID.TypeID, true, false, 0);
            addReplyParameter("Value", evvofenUNKNOWN.TypeID, false, false, 0);
        }

        /// <summary>
        /// Executes the message. Uploads all properties in the I24 performance configuration.
        /// </summary>
        /// <param name="selectionCriteria">The selection criteria.</param>
        /// <returns></returns>
        public async Task<List<UploadPropertiesRecord>> ExecuteAsync(ushort selectionCriteria)
        {
            // Sends only the selection criteria, without an item offset.
            return await ExecuteAsync(new[] { (UWORD)selectionCriteria });
        }

        /// <summary>
        /// Executes the method.
        /// </summary>
        /// <param name="selectionCriteria">The selection criteria.</param>
        /// <param name="offset">The offset.</param>
        /// <returns></returns>
        public async Task<List<UploadPropertiesRecord>> ExecuteAsync(ushort selectionCriteria, ushort offset)
        {
            return await ExecuteAsync(new[] { (UWORD)selectionCriteria, (UWORD)offset });
        }

        /// <summary>
        /// Interprets the response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        protected override List<UploadPropertiesRecord> InterpretResponse(i24Message response)
        {
            // The first reply parameter is the property count. Record i is read from indexes 3i+1,
            // 3i+2 and 3i+3, so the second record (i = 1) comes from indexes 4, 5 and 6. A count
            // of zero yields an empty list.
            ushort numberOfProperties = ((UWORD)response.Parameters[0]).Value;

            var ret = new List<UploadPropertiesRecord>();
            for (int i = 0; i < numberOfProperties; i++)
            {
                ret.Add(new UploadPropertiesRecord((aesOBJ_HANDLE)response.Parameters[i * 3 + 1], (aesPROPERTY_ID)response.Parameters[i * 3 + 2], response.Parameters[i * 3 + 3]));
            }

            return ret;
        }
    }
    public class UnlockObject : I24Method
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UnlockObject" /> class.
        /// </summary>
        public UnlockObject() : base()
        {
            addSendParameter("Key", STRING.TypeID);
        }

        /// <summary>
        /// Executes the method.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public async Task ExecuteAsync(string key)
        {
            await ExecuteAsync(new Collection<DevType> { (STRING)key });
        }
    }

    public class SetUpperLimit : I24Method
    {
        /// <summary>
        /// The value's type ID comes from TDataType at compile time rather than from the property's
        /// runtime type. Unlike SetProperty, this method leaves the property's cached value
        /// untouched.
        /// </summary>
        public async Task ExecuteAsync<TDataType>(I24Property<TDataType> property, TDataType upperlimit) where TDataType : DevType
        {
            SendTypeList.Clear();
            ReplyTypeList.Clear();
            addSendParameter("Property ID", aesPROPERTY_ID.TypeID, true);
            addSendParameter("Value", DevType.GetTypeID<TDataType>());

            await ExecuteAsync(new Collection<DevType> { property.PropertyID, upperlimit });
        }
    }

    public class SoftResetMethod : I24Method
    {
        public SoftResetMethod() : base()
        {
            addSendParameter("Validity Stamp", UWORD.TypeID);
            addSendParameter("Boot Loader Flag", UWORD.TypeID);
        }

        /// <summary>
        /// Sends a single UWORD value and requests NEVER_ACK status, then returns the resulting
        /// message.
        /// </summary>
        internal async Task<i24Message> ExecuteAsync()
        {
            return await ExecuteAsync(new Collection<DevType>(
                new[]
                {
                    (UWORD)0x5AA5,
                }), default, i24MessageStatus.mstat_NEVER_ACK);
        }
    }
}
