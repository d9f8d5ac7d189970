using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.LiveFeed.Messages;
using Flurl.Http;
using Xunit;

namespace Evvofen.ObvoRa.LiveFeed.Tests
{
    /// <summary>
    /// LiveDataFeed against the stand-in feed server, which relays each POSTed message to the
    /// hub of its kind.
    /// </summary>
    public class LiveDataFeedTests : IClassFixture<LiveFeedServerFixture>
    {
        private readonly LiveFeedServerFixture _server;

        public LiveDataFeedTests(LiveFeedServerFixture server)
        {
            _server = server;
        }

        private static TArgs SendAndReceive<TArgs>(Action<EventHandler<TArgs>> add, Action<EventHandler<TArgs>> remove,
            Func<Task> send)
        {
            var received = new TaskCompletionSource<TArgs>();
            EventHandler<TArgs> handler = (s, e) => received.TrySetResult(e);
            add(handler);
            try
            {
                send().GetAwaiter().GetResult();
                Assert.True(received.Task.Wait(TimeSpan.FromSeconds(20)), typeof(TArgs).Name + " not raised");
                return received.Task.Result;
            }
            finally
            {
                remove(handler);
            }
        }

        [Fact]
        public void EachKindIsPostedAndRaisedFromItsHub()
        {
            using (var feed = new LiveDataFeed { Host = _server.Host })
            {
                var ambient = SendAndReceive<AmbientMessageReceivedEventArgs>(h => feed.AmbientReceived += h,
                    h => feed.AmbientReceived -= h,
                    () => feed.SendAmbientMessageAsync(new AmbientMessage { DeviceID = 3, ZoneID = 4, AmbientLevel = -20 }));
                Assert.Equal(4, ambient.Message.Message.ZoneID);
                Assert.Equal(-20, ambient.Message.Message.AmbientLevel);

                var announcement = SendAndReceive<AnnouncementMessageReceiveEventArgs>(h => feed.AnnouncementReceived += h,
                    h => feed.AnnouncementReceived -= h,
                    () => feed.SendAnnouncementMessageAsync(new AnnouncementMessage
                    {
                        AnnouncementID = 17, Status = AnnouncementStatus.Finished, ZoneList = { 1, 5 }
                    }));
                Assert.Equal(17, announcement.Message.Message.AnnouncementID);
                Assert.Equal(AnnouncementStatus.Finished, announcement.Message.Message.Status);
                Assert.Equal(new[] { 1, 5 }, announcement.Message.Message.ZoneList);

                var device = SendAndReceive<DeviceMessageReceivedEventArgs>(h => feed.DeviceReceived += h,
                    h => feed.DeviceReceived -= h,
                    () => feed.SendDeviceMessageAsync(new DeviceMessage { MACAddress = "00:11:22:33:44:55", IsOnline = true }));
                Assert.Equal("00:11:22:33:44:55", device.Message.Message.MACAddress);
                Assert.True(device.Message.Message.IsOnline);

                var fault = SendAndReceive<FaultMessageReceivedEventArgs>(h => feed.FaultReceived += h,
                    h => feed.FaultReceived -= h,
                    () => feed.SendFaultMessageAsync(new FaultMessage { FaultID = 9, Description = "Amp fault", Faulted = true }));
                Assert.Equal(9u, fault.Message.Message.FaultID);
                Assert.Equal("Amp fault", fault.Message.Message.Description);

                var lifeline = SendAndReceive<LifelineMessageReceivedEventArgs>(h => feed.LifelineReceived += h,
                    h => feed.LifelineReceived -= h,
                    () => feed.SendLifelineMessageAsync(new LifelineMessage { SystemNumber = 2, VacsActive = true }));
                Assert.Equal(2, lifeline.Message.Message.SystemNumber);
                Assert.True(lifeline.Message.Message.VacsActive);

                var meter = SendAndReceive<MeterMessageReceivedEventArgs>(h => feed.MeterReceived += h,
                    h => feed.MeterReceived -= h,
                    () => feed.SendMeterMessageAsync(new MeterMessage { IP = "127.0.0.1", ZoneID = 6, Point = "Tx", Value = -125 }));
                Assert.Equal("Tx", meter.Message.Point);
                Assert.Equal(-125, meter.Message.Value);

                var monTest = SendAndReceive<MonTestMessageReceivedEventArgs>(h => feed.MonTestReceived += h,
                    h => feed.MonTestReceived -= h,
                    () => feed.SendMonTestMessageAsync(new MonTestMessage { PointName = "Spk1", TestValue = 1.5 }));
                Assert.Equal("Spk1", monTest.Message.Message.PointName);
                Assert.Equal(1.5, monTest.Message.Message.TestValue);

                var tone = SendAndReceive<ScheduledToneMessageReceivedEventArgs>(h => feed.ScheduledToneReceived += h,
                    h => feed.ScheduledToneReceived -= h,
                    () => feed.SendScheduledToneMessageAsync(new ScheduledToneMessage { ToneID = 8, Status = BellStatus.Played }));
                Assert.Equal(8, tone.Message.Message.ToneID);
                Assert.Equal(BellStatus.Played, tone.Message.Message.Status);

                var activity = SendAndReceive<EventActivityMessageReceivedEventArgs>(h => feed.EventActivityReceived += h,
                    h => feed.EventActivityReceived -= h,
                    () => feed.SendEventActivityMessageAsync(new EventActivityMessage { EventId = 12, EventState = "Active" }));
                Assert.Equal(12, activity.Message.Message.EventId);
                Assert.Equal("Active", activity.Message.Message.EventState);
            }
        }

        [Fact]
        public void AHandlerAddedAfterAFailedStartOpensTheHub()
        {
            using (var feed = new LiveDataFeed { Host = "127.0.0.1:" + LiveFeedServerFixture.FreePort() })
            {
                EventHandler<FaultMessageReceivedEventArgs> first = (s, e) => { };
                feed.FaultReceived += first;

                feed.Host = _server.Host;
                var fault = SendAndReceive<FaultMessageReceivedEventArgs>(h => feed.FaultReceived += h,
                    h => feed.FaultReceived -= h,
                    () => feed.SendFaultMessageAsync(new FaultMessage { FaultID = 4, Description = "Late" }));
                Assert.Equal(4u, fault.Message.Message.FaultID);
                feed.FaultReceived -= first;
            }
        }

        [Fact]
        public void WithNoServerSubscribingDoesNotThrowAndSendingFails()
        {
            using (var feed = new LiveDataFeed { Host = "127.0.0.1:" + LiveFeedServerFixture.FreePort() })
            {
                EventHandler<FaultMessageReceivedEventArgs> handler = (s, e) => { };
                feed.FaultReceived += handler;
                feed.FaultReceived -= handler;

                Assert.ThrowsAny<FlurlHttpException>(() =>
                    feed.SendFaultMessageAsync(new FaultMessage()).GetAwaiter().GetResult());
            }
        }
    }
}
