using System;
using Evvofen.Garrinor;
using Evvofen.Garrinor.Messages;
using Evvofen.Garrinor.Messages.Objects.AudioController;
using Evvofen.Garrinor.Messages.Objects.I24;
using Evvofen.Garrinor.Messages.Objects.NodeMonitor;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.AnnouncementActivity;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.ButtonActivity;
using Xunit;

namespace Evvofen.Garrinor.Messages.Tests
{
    public class InterpretResponseTests
    {
        [Fact]
        public void NetworkStatusResponse_IsInterpretedFromItsBytes()
        {
            // status 0, system type 2, initialized, version 1.2.3.4, name "NODE7" padded with NULs
            var fields = new byte[] { 0, 2, 0, 1, 0x34, 0x12, 7, (byte)'N', (byte)'O', (byte)'D', (byte)'E', (byte)'7', 0, 0 };

            var message = new ResponseMessage(0x0100, 0x8001, 0x0C05, fields).InterpretResponse();

            var status = Assert.IsType<RequestNetworkStatusResponse>(message);
            Assert.Equal(0x0C05, status.MessageNum);
            Assert.Equal((SystemTypes)2, status.SystemType);
            Assert.True(status.HasBeenInitialized);
            Assert.Equal(new Version(1, 2, 3, 4), status.SoftwareVersion);
            Assert.Equal("NODE7", status.ComputerName);
        }

        [Fact]
        public void ButtonReport_IsInterpretedByItsReportType()
        {
            // length, report type 8 (button activity), flag 'P', button 4, device 0x0102
            var fields = new byte[] { 5, 8, (byte)'P', 4, 0x02, 0x01 };

            var message = new ResponseMessage(0x4200, 0x0001, 1, fields).InterpretResponse();

            var report = Assert.IsType<ReportMessage<ButtonActivity>>(message).Report;
            Assert.Equal(ButtonAction.Press, report.Action);
            Assert.Equal(4, report.ButtonID);
            Assert.Equal(0x0102, report.DeviceID);
        }

        [Fact]
        public void MessageTypes_FollowObjectAndMessageID()
        {
            Assert.IsType<Objects.AudioController.Initialize>(new ResponseMessage(0x1100, 0x0001, 1, new byte[0]).InterpretResponse());
            var busUsage = Assert.IsType<RequestAudioNetworkBusUsageResponse>(new ResponseMessage(0x1100, 0x8004, 1, new byte[] { 0 }).InterpretResponse());
            Assert.Equal(0x8004, busUsage.MessageID);
            Assert.Equal(new byte[] { 1, 2 }, Assert.IsType<GenericI24Message>(new ResponseMessage(0xFF00, 0x0C01, 1, new byte[] { 1, 2 }).InterpretResponse()).RawFields);

            // Unmatched: a response keeps its status byte, anything else its raw fields.
            var generic = Assert.IsType<GenericResponse>(new ResponseMessage(0x0100, 0x8063, 1, new byte[] { 6 }).InterpretResponse());
            Assert.Equal(6, generic.StatusCode);
            var unknown = Assert.IsType<UnknownGarrinorMessage>(new ResponseMessage(0x0100, 0x0063, 1, new byte[] { 6, 7 }).InterpretResponse());
            Assert.Equal(new byte[] { 6, 7 }, unknown.GetFields());
        }

        [Fact]
        public void AudioLevelsReply_ShorterThanItsCount_IsLeftUnread()
        {
            // status 0, count 2, but only one and a half pairs follow
            var message = new ResponseMessage(0x1100, 0x8116, 1, new byte[] { 0, 2, 1, 0x11, 2 }).InterpretResponse();

            Assert.Empty(Assert.IsType<GetDeviceAudioLevlesResponse>(message).AudioLevels);
        }

        [Fact]
        public void DoNotRespond_SendsNoReply()
        {
            var request = new RequestNetworkStatus { ResponseBehavior = ResponseBehaviors.DoNotRespond };

            Assert.Null(request.RespondAsRequested("127.0.0.1", new RequestNetworkStatusResponse(), 1));
        }

        [Fact]
        public void DeviceRepliesAndReports_ReadBackTheirData()
        {
            // Direct command reply: status 0, length 3, data 7 8 9.
            var direct = new ResponseMessage(0x1100, 0x8002, 1, new byte[] { 0, 3, 0, 7, 8, 9 }).InterpretResponse();
            Assert.Equal(new byte[] { 7, 8, 9 }, Assert.IsType<DirectCommandResponse>(direct).Data);

            // Levels with one counted pair and a stray byte after it.
            var levels = new ResponseMessage(0x1100, 0x0115, 1, new byte[] { 1, 2, 0x30, 9 }).InterpretResponse();
            Assert.Equal(0x30, Assert.Single(Assert.IsType<SetDeviceAudioLevels>(levels).AudioLevels).Value);

            // Announcement 5 on zones 1 and 9, reported as a zone bitmap.
            var activity = new ReportMessage<AnnouncementActivity>();
            activity.SetFields(new byte[] { 11, 4, (byte)'S', 1, (5 << 2) | 1, 2, 3, 4, 0, 0x82, 0x01, 0x01 });
            Assert.Equal(5, activity.Report.AnnouncementID);
            Assert.Equal(new byte[] { 1, 9 }, activity.Report.Zones);

            var sent = new ReportMessage<AnnouncementActivity> { Report = { AnnouncementID = 5, AnnouncementClass = 2, IsEmergency = true, Zones = new byte[0] } };
            var received = new ReportMessage<AnnouncementActivity>();
            received.SetFields(sent.GetFields());
            Assert.Equal(5, received.Report.AnnouncementID);
            Assert.Equal(2, received.Report.AnnouncementClass);
        }
    }
}
