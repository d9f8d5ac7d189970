using System.Net;
using System.Reflection;
using Evvofen.Garrinor;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver;
using Evvofen.Garrinor.Messages.Objects.ReportReceiver.Reports.ButtonActivity;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    /// <summary>
    /// A logic input module turns the button activity reports that reach the report receiver into
    /// its inputs' states. The report goes straight to the handler that LI1516 hooks on the GarriNor
    /// talker's message feed: the talker is one per process, and I24Tests' fixture closes it.
    /// </summary>
    public class LogicInputReportTests
    {
        private static void Deliver(LI1516 module, string ip, ButtonAction action, byte input)
        {
            // The report as the device sends it: length, report type, flag, input, device ID.
            var report = new ReportMessage<ButtonActivity> { Report = { Action = action, ButtonID = input, DeviceID = 0x0102 } };
            var message = new ResponseMessage(report.ObjectID, report.MessageID, 1, report.GetFields());
            typeof(LI1516).GetMethod("IBase_MessageReceived", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(module, new object[] { ip, message });
        }

        [Fact]
        public void A_report_from_the_module_sets_the_state_of_its_input()
        {
            var module = new LI1516 { IP = IPAddress.Parse("127.0.0.7") };

            Deliver(module, "127.0.0.8", ButtonAction.Press, 3);
            Assert.False(module[3].State);

            Deliver(module, "127.0.0.7", ButtonAction.Press, 3);
            Assert.True(module[3].State);
            Assert.False(module[4].State);
        }
    }
}
