#region Using References
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
#endregion

namespace Evvofen.ObvoRa.Services.Contracts.Snmp
{
#pragma warning disable 1591
    #region ManagedObject Classes

    /// <summary>
    /// Each closed generic table type has to be listed for polymorphic serialization, so tables
    /// wider than ten columns, or new row types, need new entries.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/SnmpAgentLibrary")]
    [KnownType(typeof(SingleManagedObject))]
    [KnownType(typeof(UnboundTableManagedObject))]
    [KnownType(typeof(TableManagedObject<OneColumnRow>))]
    [KnownType(typeof(TableManagedObject<TwoColumnRow>))]
    [KnownType(typeof(TableManagedObject<ThreeColumnRow>))]
    [KnownType(typeof(TableManagedObject<FourColumnRow>))]
    [KnownType(typeof(TableManagedObject<FiveColumnRow>))]
    [KnownType(typeof(TableManagedObject<SixColumnRow>))]
    [KnownType(typeof(TableManagedObject<SevenColumnRow>))]
    [KnownType(typeof(TableManagedObject<EightColumnRow>))]
    [KnownType(typeof(TableManagedObject<NineColumnRow>))]
    [KnownType(typeof(TableManagedObject<TenColumnRow>))]
    public abstract class ManagedObject
    {
        /// <summary>
        /// ID of the Managed Object.
        /// <remarks>Must be a numeric object ID in the format of "Id-#.#.#.#..."</remarks>
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Id { get; set; }
        /// <summary>
        /// Access permission level of the Managed Object
        /// </summary>
        [DataMember]
        public AccessLevels Access { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class SingleManagedObject : ManagedObject
    {
        /// <summary>
        /// Data type of the Value
        /// </summary>
        [DataMember(IsRequired = true)]
        public ManagedDataTypes Type { get; set; }
        /// <summary>
        /// Value of this Managed Object
        /// </summary>
        [DataMember(IsRequired = true)]
        public String Value { get; set; }
    }

    /// <summary>
    /// A Class for a Managed Object representing a Table
    /// </summary>
    /// <typeparam name="T">The Row Type of the Table</typeparam>
    [DataContract(Name = "{0}TableManagedObject", Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class TableManagedObject<T> : ManagedObject
    {
        /// <summary>
        /// The Rows of the Table
        /// </summary>
        [DataMember]
        public List<T> Rows { get; set; }

        /// <summary>
        /// Constructor.  Used to assist with instantiaion.
        /// </summary>
        public TableManagedObject()
        {
            // The list created here exists only for objects built in code; deserialization skips
            // the constructor.
            this.Rows = new List<T>();
        }
    }

    #region Row Classes

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class OneColumnRow
    {
        /// <summary>
        /// Column 1 in the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column1 { get; set; }
    }

    /// <summary>
    /// Each wider row derives from the row one column narrower, so a ten-column row carries Column1
    /// through Column10, each required.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class TwoColumnRow : OneColumnRow
    {
        /// <summary>
        /// Column 2 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column2 { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class ThreeColumnRow : TwoColumnRow
    {
        /// <summary>
        /// Column 3 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column3 { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class FourColumnRow : ThreeColumnRow
    {
        /// <summary>
        /// Column 4 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column4 { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class FiveColumnRow : FourColumnRow
    {
        /// <summary>
        /// Column 5 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column5 { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class SixColumnRow : FiveColumnRow
    {
        /// <summary>
        /// Column 6 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column6 { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class SevenColumnRow : SixColumnRow
    {
        /// <summary>
        /// Column 7 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column7 { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class EightColumnRow : SevenColumnRow
    {
        /// <summary>
        /// Column 8 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column8 { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class NineColumnRow : EightColumnRow
    {
        /// <summary>
        /// Column 9 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column9 { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class TenColumnRow : NineColumnRow
    {
        /// <summary>
        /// Column 10 of the Table
        /// </summary>
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column10 { get; set; }
    }

    #endregion

    #endregion

    #region Trap endpoint
    /// <summary>
    /// All three members are required, so a message missing any of them fails deserialization.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class TrapEndpoint
    {
        /// <summary>
        /// The IP Address of the Trap Listener
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Ip { get; set; }
        /// <summary>
        /// The SNMP Community of the Trap Listener
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Community { get; set; }
        /// <summary>
        /// The Port of the Trap Litener
        /// </summary>
        [DataMember(IsRequired = true)]
        public int Port { get; set; }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ip">The IP of the Trap Listener</param>
        /// <param name="port">The Port of of the Trap Listener</param>
        /// <param name="community">The SNMP Community of the Trap Listener</param>
        public TrapEndpoint(string ip, int port, string community)
        {
            this.Ip = ip;
            this.Port = port;
            this.Community = community;
        }

    }
    #endregion

    /// <summary>
    /// Only JaggedValue is serialized, under the name "Value"; the rectangular array is rebuilt
    /// from it on read.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class UnboundTableManagedObject : ManagedObject
    {
        [DataMember(Name = "Value", IsRequired = true)]
        SingleManagedObject[][] JaggedValue
        {
            get
            {
                // Throws NullReferenceException when Value is null at serialization time. A 2x3
                // matrix becomes two arrays of three.
                int rowCount = Value.GetLength(0);
                int columnCount = Value.GetLength(1);
                SingleManagedObject[][] toReturn = new SingleManagedObject[rowCount][];

                for (int row = 0; row < rowCount; row++)
                {
                    toReturn[row] = new SingleManagedObject[columnCount];
                    for (int col = 0; col < columnCount; col++)
                    {
                        toReturn[row][col] = Value[row, col];
                    }
                }
                return toReturn;
            }
            set
            {
                int rowCount = value.Length;
                // An empty outer array leaves Value unchanged, which after deserialization means
                // null.
                if (rowCount > 0)
                {
                    // The first row sets the width; shorter later rows throw
                    // IndexOutOfRangeException, and longer rows lose their extra cells.
                    int columnCount = value[0].Length;

                    Value = new SingleManagedObject[rowCount, columnCount];
                    try
                    {
                        for (int col = 0; col < columnCount; col++)
                        {
                            for (int row = 0; row < rowCount; row++)
                            {
                                Value[row, col] = value[row][col];
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                        Value = new SingleManagedObject[rowCount, columnCount];
                    }
                }
            }
        }

        /// <summary>
        /// The Matrix of Single Managed Objects that represents the Unbound Table Rows and Columns
        /// </summary>
        public SingleManagedObject[,] Value { get; set; }
    }

#pragma warning restore 1591
    /// <summary>
    /// Represents an SNMP VariableBind used by Traps
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/SnmpAgent/Library/Contracts")]
    public class VariableBind
    {
        /// <summary>
        /// OID of the Variable
        /// </summary>
        [DataMember]
        public String ObjectId;
        /// <summary>
        /// Value of the Variable as a string
        /// </summary>
        [DataMember]
        public String Value;
        /// <summary>
        /// Data size of the Variable
        /// </summary>
        [DataMember]
        public ManagedDataTypes Type;
    }
}
