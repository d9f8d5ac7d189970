/*
 * Defines the WCF data contracts for managed objects: an abstract base holding Id and Access, a
 * scalar form with a typed text value, fixed-width tables of one to ten columns built from chained
 * row classes, and a free-size grid. The KnownType list on the base lets the serializer resolve
 * each concrete form when a value is typed as ManagedObject, so only the listed table widths can
 * travel that way. Trap endpoints and agent status codes sit here too.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.ServiceModel;
using SnmpAgent.Library.Contracts.Management;


namespace SnmpAgent.Library.Contracts
{
    /// <summary>
    /// Base class with common managed object properties
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/SnmpAgentLibrary")]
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
        /// IsRequired makes DataContractSerializer reject an incoming object that lacks an Id
        /// instead of leaving it null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public String Id { get; set; }

        /// <summary>
        /// This member is optional on the wire; when it is absent it keeps the enum default,
        /// ReadOnly, since that member has the value 0.
        /// </summary>
        [DataMember]
        public AccessLevels Access { get; set; }
    }

    /// <summary>
    /// A managed object with a scalar value (like SysLoc)
    /// </summary>
    [DataContract(Namespace="http://vendor.example/SnmpAgent/Library/Contracts")]
    public class SingleManagedObject : ManagedObject
    {
        [DataMember(IsRequired=true)]
        public ManagedDataTypes Type { get; set; }

        /// <summary>
        /// This is required together with Type; the value travels as a string whatever type Type
        /// declares.
        /// </summary>
        [DataMember(IsRequired=true)]
        public String Value { get; set; }
    }

    /// <summary>
    /// A managed object with one-dimensional, array-type values
    /// </summary>
    /// <typeparam name="T">The type of values contained in this object</typeparam>
    [DataContract(Name="{0}TableManagedObject", Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class TableManagedObject<T> : ManagedObject
    {
        /// <summary>
        /// DataContractSerializer skips constructors, so this empty list only helps objects built
        /// in code, and a payload without Rows deserializes with Rows null. The {0} in the contract
        /// name becomes the row type name, so TableManagedObject&lt;TwoColumnRow&gt; is named
        /// TwoColumnRowTableManagedObject on the wire.
        /// </summary>
        public TableManagedObject()
        {
            Rows = new List<T>();
        }

        [DataMember]
        public List<T> Rows { get; set; }
    }

    /// <summary>
    /// Rows widen by inheritance: each class below adds one required column, so a ThreeColumnRow
    /// carries Column1, Column2 and Column3, and a missing column makes deserialization fail.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class OneColumnRow
    {
        [DataMember(IsRequired=true)]
        public SingleManagedObject Column1 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class TwoColumnRow : OneColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column2 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class ThreeColumnRow : TwoColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column3 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class FourColumnRow : ThreeColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column4 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class FiveColumnRow : FourColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column5 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class SixColumnRow : FiveColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column6 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class SevenColumnRow : SixColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column7 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class EightColumnRow : SevenColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column8 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class NineColumnRow : EightColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column9 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class TenColumnRow : NineColumnRow
    {
        [DataMember(IsRequired = true)]
        public SingleManagedObject Column10 { get; set; }
    }

    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class TrapEndpoint
    {

        public TrapEndpoint(string ip, int port, string community)
        {
            Ip = ip;
            Port = port;
            Community = community;
        }

        [DataMember(IsRequired=true)]
        public String Ip { get; set; }

        [DataMember(IsRequired=true)]
        public String Community { get; set; }

        [DataMember(IsRequired=true)]
        public int Port { get; set; }
    }

    /// <summary>
    /// A managed object with general-purpose, multi-dimensional, array-type values
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/SnmpAgent/Library/Contracts")]
    public class UnboundTableManagedObject : ManagedObject
    {
        /// <summary>
        /// DataContractSerializer cannot handle multidimensional arrays, so this private jagged
        /// view stands in for the public grid and is written under the name Value.
        /// </summary>
        [DataMember(Name="Value", IsRequired=true)]
        private SingleManagedObject[][] JaggedValue
        {
            get
            {
                // Dimension 0 counts rows and dimension 1 columns; a 2 by 3 grid becomes two
                // arrays of three, sharing the cell references rather than cloning them.
                var rows = Value.GetLength(0);
                var columns = Value.GetLength(1);

                var newValue = new SingleManagedObject[rows][];

                for(int i = 0; i < rows; i++)
                {
                    newValue[i] = new SingleManagedObject[columns];
                    for(int j = 0; j < columns; j++)
                    {
                        newValue[i][j] = Value[i, j];
                    }
                }

                return newValue;
            }
            set
            {
                // An empty array leaves Value untouched, so after deserialization it stays null.
                var rows = value.Length;
                if (rows > 0)
                {
                    // The width comes from the first row alone: with rows of lengths 3 and 5, only
                    // the first three cells of the second row are kept.
                    var columns = value[0].Length;
                    Value = new SingleManagedObject[rows, columns];
                    try
                    {
                        for (int j = 0; j < columns; j++)
                        {
                            for (int i = 0; i < rows; i++)
                            {
                                Value[i, j] = value[i][j];
                            }
                        }
                    }
                    catch (NullReferenceException)
                    {
                        // A null row after the first stops the copy and replaces the partly filled
                        // grid with an all-null grid of the same rows and columns.
                        Value = new SingleManagedObject[rows, columns];
                    }
                }
            }
        }

        /// <summary>
        /// This is not a data member itself; it reaches the wire only through JaggedValue.
        /// </summary>
        public SingleManagedObject[,] Value { get; set; }
    }

    /// <summary>
    /// Status codes for the agent contract, with errors grouped in numbered ranges by source.
    /// </summary>
    [DataContract(Namespace = "http://vendor.example/SnmpAgentLibrary")]
    public enum SnmpAgentStatus
    {
        [EnumMember]
        Failure = 0,

        [EnumMember]
        Success = 1,

        /// <summary>
        /// The codes 100 to 102 share their numbers with RepositoryStatus, and
        /// EngineBadDestinationIp at 200 matches EngineStatus.BadDestinationIp.
        /// </summary>
        [EnumMember]
        RepositoryObjectIdTaken = 100,

        [EnumMember]
        RepositoryObjectNotFound = 101,

        [EnumMember]
        RepositoryTypeMismatch = 102,

        // Engine error codes
        [EnumMember]
        EngineBadDestinationIp = 200
    }
}
