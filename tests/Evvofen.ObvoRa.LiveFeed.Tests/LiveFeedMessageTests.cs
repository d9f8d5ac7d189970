using System;
using System.Linq;
using Evvofen.ObvoRa.LiveFeed.FeedMessages;
using Evvofen.ObvoRa.LiveFeed.Messages;
using Xunit;

namespace Evvofen.ObvoRa.LiveFeed.Tests
{
    /// <summary>
    /// The STX code[attributes] ETX text codec of FeedMessages.LiveFeedMessage.
    /// </summary>
    public class LiveFeedMessageTests
    {
        private const char Stx = '\x02', Etx = '\x03';

        [Fact]
        public void MessagesWrittenAsTextAreReadBack()
        {
            var fault = new LiveFaultMessage(new FaultMessage
            {
                FaultNumber = 12, FaultType = 3, FaultID = 40000, DeviceID = 7,
                Description = "Amp; slot [2]", Faulted = true, Optional = -5,
                FirstOccurrence = new DateTime(2024, 5, 6, 7, 8, 9), LastOccurrence = new DateTime(2024, 5, 6, 8, 0, 0)
            });
            var meter = new LiveMeterMessage(new MeterMessage { IP = "127.0.0.1", ZoneID = 2, Point = "Pg", Value = -30 });

            var read = LiveFeedMessage.CreateEVVOFENLiveFeedMessages(fault.MessageString + meter.MessageString).ToList();

            Assert.Equal(2, read.Count);
            var f = Assert.IsType<LiveFaultMessage>(read[0]);
            Assert.Equal("Amp; slot [2]", f.Description);
            Assert.Equal(12, f.FaultNumber);
            Assert.Equal(40000u, f.FaultID);
            Assert.Equal((short)-5, f.Optional);
            Assert.True(f.Faulted);
            Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), f.FirstOccurrence);
            var m = Assert.IsType<LiveMeterMessage>(read[1]);
            Assert.True(m.Equals(meter));
            Assert.Equal(-30, m.Value);
            Assert.Equal(meter.MessageString, m.MessageString);
        }

        [Fact]
        public void PiecesWithoutCodeOrWithUnknownCodeAreSkipped()
        {
            var read = LiveFeedMessage.CreateEVVOFENLiveFeedMessages($"{Stx}no brackets{Etx}{Stx}Q[A1]{Etx}{Stx}L[#3;MTrue]{Etx}").ToList();

            var lifeline = Assert.IsType<LiveLifelineMessage>(Assert.Single(read));
            Assert.Equal(3, lifeline.SystemNumber);
        }

        [Fact]
        public void MissingRequiredAttributeOrClosingBracketIsRefused()
        {
            var missing = Assert.Throws<LiveFeedMissingAttributesException>(() =>
                LiveFeedMessage.CreateEVVOFENLiveFeedMessage($"{Stx}R[D127.0.0.1;Z2;V5]{Etx}"));
            Assert.Equal("P", missing.Message);

            Assert.Throws<LiveFeedBadFormatException>(() =>
                LiveFeedMessage.CreateEVVOFENLiveFeedMessage($"{Stx}R[D127.0.0.1;Z2{Etx}"));
        }
    }
}
