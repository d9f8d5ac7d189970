namespace Evvofen.ObvoRa.Devices.Configuration.Cobranet.Mibs;

using System;
using System.Linq;
using SNMP;
using SNMP.Types;

/// <summary>
/// Represents a device state cobranet MIB, holds and instantiates all the device states MIB members.
/// The CoBRAnet MIB is partitioned into six logical groups of information:
/// • Network device information
/// • User defined tables
/// • Receiver configuration
/// • Transmitter configuration
/// • Receiver status
/// • Transmitter status
/// </summary>
public class CobranetMib : SnmpMib
{
    /// <summary>
    /// Each receiver and transmitter bundle carries 8 sub-channels; this sets the second dimension
    /// of the sub-channel tables.
    /// </summary>
    public const int ChannelsPerBundle = 8;
    
    /// <summary>
    /// Tables are built lazily on first access and kept; the row counts are fixed at that moment.
    /// </summary>
    private SnmpTable<UserIntegerEntry> userEntryTable;
    private SnmpTable<RxTableEntry> receiverTable;
    private SnmpTable<RxSubChannelTableEntry> receiverSubChannelTable;
    private SnmpTable<TxTableEntry> transmitterTable;
    private SnmpTable<TxSubChannelTableEntry> transmitterSubChannelTable;

    /// <inheritdoc />
    protected new ICobranetDevice Owner => base.Owner as ICobranetDevice;
    /// <summary>
    /// Scalar members end in ".0", the SNMP instance suffix for a single-valued object.
    /// </summary>
    public SnmpProperty<Integer32> ManufacturerID => InstantiateProperty<Integer32>("1.3.6.1.4.1.2680.1.1.1.5.0");
    public SnmpProperty<Integer32> ProductID => InstantiateProperty<Integer32>("1.3.6.1.4.1.2680.1.1.1.6.0");
    public SnmpProperty<Integer32> Reset => InstantiateProperty<Integer32>("1.3.6.1.4.1.2680.1.1.1.8.0");
    public SnmpProperty<IP> StaticIP => InstantiateProperty<IP>("1.3.6.1.4.1.2680.1.1.9.2.1.0");
    public SnmpProperty<IP> CurrentIP => InstantiateProperty<IP>("1.3.6.1.4.1.2680.1.1.9.2.2.0");
    public SnmpProperty<IP> StaticSubnetMask => InstantiateProperty<IP>("1.3.6.1.4.1.2680.1.1.9.2.3.0");
    public SnmpProperty<IP> CurrentSubnetMask => InstantiateProperty<IP>("1.3.6.1.4.1.2680.1.1.9.2.4.0");
    /// <summary>
    /// Persist and PersistAcknowledge are separate OIDs, so a write to one is not read back through
    /// the other.
    /// </summary>
    public SnmpProperty<Integer32> Persist => InstantiateProperty<Integer32>("1.3.6.1.4.1.2680.1.1.2.7.0");
    public SnmpProperty<Integer32> PersistAcknowledge => InstantiateProperty<Integer32>("1.3.6.1.4.1.2680.1.1.2.8.0");
    /// <summary>
    /// The major revision number for the CoBRAnet User Definable Tables.
    /// Consumers of this MIB should not use CoBRAnet User Defined Table entries
    /// if the major revision read does not match the expected one. This value is
    /// passed to any CobraNet Discovery responses from the device so that host
    /// software can determine if the correct SNMP data is available before using
    /// any information from this MIB.
    /// Type (unsigned int) INTEGER
    /// Change Read-only
    /// OID 1.3.6.1.4.1.2680.1.3.3.1.1
    /// </summary>
    public SnmpProperty<Integer32> UserVersionMajor => InstantiateProperty<Integer32>("1.3.6.1.4.1.2680.1.3.3.1.1.0");

    /// <summary>
    /// The minor revision number for the CoBRAnet User Definable Tables.
    /// Consumers of this MIB should not use CoBRAnet User Defined Table entries
    /// if the major revision read does not match the expected one. The minor
    /// revision does not need to be checked or read to determine if custom data
    /// is valid. This value is passed to any CobraNet Discovery responses
    /// from the device so that host software can determine if the correct SNMP
    /// data is available before using any information from this MIB.
    /// Type (unsigned char) INTEGER
    /// Change Read-only
    /// OID 1.3.6.1.4.1.2680.1.3.3.1.2
    /// </summary>
    public SnmpProperty<Integer32> UserVersionMinor => InstantiateProperty<Integer32>("1.3.6.1.4.1.2680.1.3.3.1.2.0");

    /// <summary>
    /// User defined Integer32 tables
    /// OID 1.3.6.1.4.1.2680.1.3.3.3.1
    /// </summary>
    public SnmpTable<UserIntegerEntry> UserEntryTable => 
        userEntryTable ?? (userEntryTable = new SnmpTable<UserIntegerEntry>(this, "1.3.6.1.4.1.2680.1.3.3.3.1", new[] {100}));

    /// <summary>
    /// A list of individual CoBRAnet receivers in this device starting with receiver 1.
    /// If the device does not have as many receivers as specified here the device
    /// SHALL return noSuchName(2) when the length of the rxConnections table is
    /// read. Each receiver object is replicated for every available CoBRAnet
    /// receiver.
    /// Type SEQUENCE OF RxTableEntry
    /// OID 1.3.6.1.4.1.2680.1.1.6.1.1
    /// </summary>
    public SnmpTable<RxTableEntry> RxTable => 
        receiverTable ?? (receiverTable = new SnmpTable<RxTableEntry>(this, "1.3.6.1.4.1.2680.1.1.6.1.1", new[] {Owner.Receivers.Count()}));

    /// <summary>
    /// A list of byte levels for individual CoBRAnet receiver sub-channels in
    /// this device starting with receiver 1, sub-channel 1the sub-channel index
    /// The first sub-channel index is 1. sub-channel indexes are not necessarily
    /// equal to the entry number. Each sub-channel entry object is replicated
    /// 'num-rx-bundles' times for each receiver. The first index
    /// is the receiver index, and the second index is the sub-channel index.
    /// If the device does not have as many receivers, or sub-channels as
    /// specified here the device SHALL return noSuchName(2) when the length
    /// of the rxConnectionCfg table is read.
    /// Type SEQUENCE OF RxSubChannelTableEntry
    /// OID 1.3.6.1.4.1.2680.1.1.6.2.1
    /// </summary>
    public SnmpTable<RxSubChannelTableEntry> RxSubChannelTable => 
        receiverSubChannelTable ?? (receiverSubChannelTable = new SnmpTable<RxSubChannelTableEntry>(this, "1.3.6.1.4.1.2680.1.1.6.2.1",
            new[] {Owner.Receivers.Count(), ChannelsPerBundle}));

    /// <summary>
    /// A list of individual CoBRAnet transmitters in this device starting with
    /// transmitter 1. If the device does not have as many transmitters as
    /// specified here the device SHALL return noSuchName(2) when the length of
    /// the table is read. Each transmitter object in this table is replicated for
    /// every available CoBRAnet transmitter.
    /// Type SEQUENCE OF TxTableEntry
    /// OID 1.3.6.1.4.1.2680.1.1.7.1.1
    /// </summary>
    public SnmpTable<TxTableEntry> TxTable => 
        transmitterTable ?? (transmitterTable = new SnmpTable<TxTableEntry>(this, "1.3.6.1.4.1.2680.1.1.7.1.1", new[] {Owner.Transmitters.Count()}));

    /// <summary>
    /// A list of byte levels for individual CoBRAnet transmitters sub-channels in
    /// this device starting with transmitter 1, sub-channel 1The sub-channel index
    /// is not necessarily equal to the entry number.
    /// Each sub-channel object contained in this table is replicated 'num-tx-bundles'
    /// times for each transmitter. The first index is the
    /// transmitter index, and the second index is the sub-channel index.
    /// If the device does not have as many transmitters, or sub-channels as
    /// specified here the device SHALL return noSuchName(2) when the length
    /// of the txConnectionCfg table is read.
    /// Type SEQUENCE OF TxSubChannelTableEntry
    /// OID 1.3.6.1.4.1.2680.1.1.7.2.1
    /// </summary>
    public SnmpTable<TxSubChannelTableEntry> TxSubChannelTable =>
        transmitterSubChannelTable ??
        (transmitterSubChannelTable = new SnmpTable<TxSubChannelTableEntry>(this, "1.3.6.1.4.1.2680.1.1.7.2.1",
            new[] {Owner.Transmitters.Count(), ChannelsPerBundle}));
}
