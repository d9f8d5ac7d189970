using System;
using System.Linq;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Methods;
using Evvofen.Garrinor.I24.Types;
using Xunit;

namespace Evvofen.Garrinor.I24.Tests
{
    public class I24MessageTests
    {
        private static i24Message NewMessage(aesMETHOD_ID method) =>
            new i24Message(method, new aesMESSAGE_ID(7), i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NORMAL_ACK,
                new aesOBJECT_ADDR(0, 0x0012, 0x0034), new aesOBJECT_ADDR(0, i24Methods.GetComputerDevHandle("127.0.0.1", 5), 0));

        [Fact]
        public void GetPropRequest_BuiltToBytesAndReadBack()
        {
            var property = new aesPROPERTY_ID(0x0405, aesPROPERTY_ID.PropertySizes.psTwoBytes);

            var bytes = i24Methods.GetProp.buildSend(NewMessage(i24Methods.GetProp.MethodID), property);
            var read = i24Methods.GetProp.interpretSend(bytes);

            Assert.Equal("IED", System.Text.Encoding.ASCII.GetString(bytes, 0, 3));
            Assert.Equal(0x0001, read.MethodID.Value);
            Assert.Equal(7, read.MessageID.Value);
            Assert.Equal(0x0012, read.Destination.Value.DevHandle.Value);
            Assert.Equal(0x0034, read.Destination.Value.ObjHandle.Value);
            Assert.Equal(0x8015, read.Reply.Value.DevHandle.Value);
            // The send side declares the property as type 75 (aesMEMBER_ID): same two bytes.
            Assert.Equal(property.Data, Assert.IsType<aesMEMBER_ID>(Assert.Single(read.Parameters)).Data);
        }

        [Fact]
        public void GetPropReply_ValueIsReadAtThePropertySize()
        {
            var reply = NewMessage(i24Methods.GetProp.MethodID);
            reply.Parameters.Add(new aesPROPERTY_ID(0x0405, aesPROPERTY_ID.PropertySizes.psTwoBytes));
            reply.Parameters.Add(new UWORD(1234));
            reply.Parameters.Add(new UBYTE(9)); // trailing byte beyond the two-byte value

            var read = i24Methods.GetProp.interpretResponse(reply.Message);

            Assert.Equal(2, read.Parameters.Count);
            Assert.Equal(1234, Assert.IsType<UWORD>(read.Parameters[1]).Value);
        }

        [Fact]
        public void SetMultiProp_InterleavesIdsAndValuesAfterTheCount()
        {
            var bytes = i24Methods.SetMultiProp.buildSend(NewMessage(i24Methods.SetMultiProp.MethodID), new UWORD(2),
                new[] { new aesPROPERTY_ID(1, aesPROPERTY_ID.PropertySizes.psOneByte), new aesPROPERTY_ID(2, aesPROPERTY_ID.PropertySizes.psOneByte) },
                new I24DataType[] { new UBYTE(10), new UBYTE(20) });

            Assert.Equal(new byte[] { 2, 0, 1, 0, 10, 2, 0, 20 }, bytes.Skip(23).ToArray());
            Assert.Throws<Exception>(() => i24Methods.SetMultiProp.buildSend(NewMessage(i24Methods.SetMultiProp.MethodID), new UWORD(2),
                new[] { new aesPROPERTY_ID(1) }, new I24DataType[] { new UBYTE(10), new UBYTE(20) }));
        }

        [Fact]
        public void XmlDefinedMethod_GroupFollowedByAParameter_IsBuiltAndReadBack()
        {
            var defs = new i24Defs();
            defs.Load(@"<defs><methods>
  <method id=""1m2"" name=""Demo"">
    <sendparameters>
      <parameter name=""Count"" type=""1"" />
      <!-- repeated per count -->
      <parameter name=""Item"" type=""2"" repeatcontroller=""0"" />
      <parameter name=""Tail"" type=""1"" />
    </sendparameters>
    <replyparameters>
      <parameter name=""Count"" type=""1"" />
      <parameter name=""Item"" type=""2"" repeatcontroller=""0"" />
      <parameter name=""Tail"" type=""1"" />
    </replyparameters>
  </method>
  <!-- end of methods -->
</methods></defs>");
            var method = defs.matchMethod("1m2");
            var msg = NewMessage(method.MethodID);
            msg.Parameters.AddRange(new I24DataType[] { new UBYTE(2), new UWORD(10), new UWORD(20), new UBYTE(9) });

            var bytes = method.buildMessage(msg);

            Assert.Equal(msg.Message, bytes);
            var expected = msg.Parameters.SelectMany(p => p.Data).ToArray();
            Assert.Equal(expected, method.interpretSend(bytes).Parameters.SelectMany(p => p.Data).ToArray());
            Assert.Equal(expected, method.interpretResponse(bytes).Parameters.SelectMany(p => p.Data).ToArray());
        }

        [Fact]
        public void DspValues_AreStoredAtTheNearestStepAndInTheirOwnType()
        {
            // 125 Hz lies between byte 71 (122.3 Hz) and byte 72 (125.9 Hz).
            Assert.Equal(72, ((UBYTE)new evvofenDECADE1(125)).Value);
            Assert.Equal(31761, ((UWORD)new evvofenDECADE2(150)).Value);
            Assert.Equal(new byte[] { 16 }, Assert.IsType<evvofenRATIO1>(I24DataType.GetI24Data(typeof(evvofenRATIO1), "2")).Data);
        }

        [Fact]
        public void DspScaler_UnityKeepsItsSign()
        {
            Assert.Equal(127 / 128d, new evvofenSCALER1(1.0).Value);
            Assert.Equal(32767 / 32768d, new evvofenSCALER2(1.0).Value);
        }

        [Fact]
        public void ShortBuffer_IsRefused()
        {
            var error = Assert.Throws<Exception>(() => new i24Message(new byte[22]));
            Assert.Equal("I24 Message Buffer too small.", error.Message);
        }

        [Fact]
        public void ComputerDevHandle_TakesTheLastOctetAndExeNumber()
        {
            Assert.Equal(0x8000 + (20 << 4) + 5, i24Methods.GetComputerDevHandle("10.0.0.20", 5));
            Assert.Equal(0x8000 + (255 << 4) + 0x0F, i24Methods.GetComputerDevHandle("not an ip", 0x1F));
        }
    }
}
