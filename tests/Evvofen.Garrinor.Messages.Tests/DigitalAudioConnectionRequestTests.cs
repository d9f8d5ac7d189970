using System.Linq;
using Evvofen.Garrinor.Messages.Objects.AnnouncementManager;
using Xunit;

namespace Evvofen.Garrinor.Messages.Tests
{
    public class DigitalAudioConnectionRequestTests
    {
        [Fact]
        public void ClassroomBundleConnect_IsLaidOutAsTheDeviceReadsIt()
        {
            // As a classroom CobraNet receiver sends it: receiver 2 takes bundle 0x0123, sub-map 1,
            // to input 4, on every device.
            var request = new DigitalAudioConnectionRequest
            {
                ConnectionType = DigitalAudioConnectionTypes.CnctDestToRx,
                ConnectionID = 0xFFFD,
                ChannelNumber = 2,
                BundleOrPortNumber = 0x0123,
                CobranetChannelOrRtpPayload = 1,
                IONumber = 4,
                IsAllCall = true,
                ResponseBehavior = ResponseBehaviors.ImmediateResponse
            };

            var fields = request.GetFields();

            Assert.Equal(45, fields.Length);
            Assert.Equal(new byte[] { 0x11, 0xFD, 0xFF, 0xFF }, fields.Skip(1).Take(4));
            Assert.All(fields.Skip(5).Take(32), b => Assert.Equal(0, b));
            Assert.Equal(new byte[] { 2, 0x23, 0x01, 1, 4 }, fields.Skip(37).Take(5));

            var read = new DigitalAudioConnectionRequest();
            read.SetFields(fields);
            Assert.Equal(DigitalAudioConnectionTypes.CnctDestToRx, read.ConnectionType);
            Assert.True(read.IsAllCall);
            Assert.Empty(read.DeviceIDs);
            Assert.Equal(0x0123, read.BundleOrPortNumber);
            Assert.False(read.UseAlternateIP);
        }

        [Fact]
        public void AlternateAddressConnectToListedDevices_WithoutText_ReadsBackAsSent()
        {
            var request = new DigitalAudioConnectionRequest
            {
                ConnectionType = DigitalAudioConnectionTypes.CnctDestToRx,
                ConnectionID = 7,
                NodeIdOffset = 1,
                DeviceIDs = new ushort[] { 0x0105, 0x0120 },
                UseAlternateIP = true,
                AlternateIP = "239.1.2.3",
                AlternatePort = 5004
            };

            var read = new DigitalAudioConnectionRequest();
            read.SetFields(request.GetFields());

            Assert.Equal(new ushort[] { 0x0105, 0x0120 }, read.DeviceIDs);
            Assert.True(read.UseAlternateIP);
            Assert.Equal("239.1.2.3", read.AlternateIP);
            Assert.Equal(5004, read.AlternatePort);
            Assert.Null(read.AnnouncementText);
        }
    }
}
