using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;
using SnmpAgent.Library.Contracts;
using SnmpAgentLibrary.Management;
using SnmpAgentLibrary.Management.Extensions;
using Xunit;

namespace SnmpAgentLibrary.Tests
{
    public class StatusAndTableTests
    {
        [Fact]
        public void EngineBadDestinationIpSerializes()
        {
            var serializer = new DataContractSerializer(typeof(SnmpAgentStatus));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, SnmpAgentStatus.EngineBadDestinationIp);
                stream.Position = 0;
                Assert.Equal(SnmpAgentStatus.EngineBadDestinationIp, serializer.ReadObject(stream));
            }
        }

        [Fact]
        public void TableBuiltFromManagedRowsReadsRawData()
        {
            var table = new TableManagedObject<TwoColumnRow> { Id = "1.3.6.1.4.1.45002.1" };
            for (int i = 0; i < 3; i++)
            {
                table.Rows.Add(new TwoColumnRow
                {
                    Column1 = new SingleManagedObject { Type = ManagedDataTypes.Integer32, Value = i.ToString() },
                    Column2 = new SingleManagedObject { Type = ManagedDataTypes.OctetString, Value = "r" + i }
                });
            }

            ISnmpData[,] raw = table.ToTableObject(2).RawData;

            Assert.Equal(3, raw.GetLength(0));
            Assert.Equal(2, raw.GetLength(1));
            Assert.Equal("2", raw[2, 0].ToString());
            Assert.Equal("r1", raw[1, 1].ToString());
        }
    }
}
