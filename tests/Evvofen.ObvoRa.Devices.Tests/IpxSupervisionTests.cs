using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.IPX;
using Evvofen.ObvoRa.Devices.IPX.Components;
using Xunit;

namespace Evvofen.ObvoRa.Devices.Tests
{
    /// <summary>
    /// An IPX amplifier's fault supervision (subscription and fault poll) against the stand-in
    /// of its WebSocket API on 127.0.0.1.
    /// </summary>
    public class IpxSupervisionTests
    {
        [Fact]
        public async Task IPX_subscribes_to_faults_and_reads_the_fault_list()
        {
            using var amplifier = await StartStandInAsync();
            amplifier.Api = request =>
                request == "POST /authentication" ? "{\"token\":\"" + Guid.NewGuid() + "\"}" :
                request == "POST /subscription" ? "{\"id\":7}" :
                request == "GET /faults" ? "[{\"id\":3,\"number\":12,\"description\":\"Over temperature\",\"categories\":[\"amplifier\"]},{\"description\":\"no id\"}]" :
                null;
            using var connection = new IPXConnection(IPAddress.Loopback, 7436);
            await connection.ConnectAsync(TimeSpan.FromSeconds(5));
            var authentication = new IPXAuthentication(connection);
            var subscription = new IPXSubscription(connection);
            var supervision = new IPXSupervision(connection, subscription);
            FaultedEventArgs faulted = null;
            supervision.Faulted += (_, e) => faulted = e;

            Assert.True(await authentication.LoginAsync(null, null, null, "aabbcc"));
            Assert.True(await subscription.SynchronizeAsync(SynchronizationType.Push, authentication));
            Assert.True(await supervision.PollFaultsAsync(authentication));

            Assert.Equal(7, subscription.SubscriptionId);
            Assert.Contains("[\"faults\"]", amplifier.Requests.Single(r => r.RequestLine == "POST /subscription").Text);
            Assert.True(faulted.Comprehensive);
            // The entry without id and number is dropped.
            var fault = Assert.Single(faulted.Faults);
            Assert.Equal(12, fault.Number);
            Assert.Equal("Over temperature", fault.Description);
        }

        [Fact]
        public async Task IPX_subscription_is_made_on_a_later_synchronize_after_a_refused_or_idless_answer()
        {
            using var amplifier = await StartStandInAsync();
            var answers = new System.Collections.Generic.Queue<string>(new[] { null, "{}", "{\"id\":7}" });
            amplifier.Api = request =>
                request == "POST /authentication" ? "{\"token\":\"" + Guid.NewGuid() + "\"}" :
                request == "POST /subscription" ? answers.Dequeue() :
                null;
            using var connection = new IPXConnection(IPAddress.Loopback, 7436);
            await connection.ConnectAsync(TimeSpan.FromSeconds(5));
            var authentication = new IPXAuthentication(connection);
            var subscription = new IPXSubscription(connection);
            subscription.Subscriptions.Add("faults");

            Assert.True(await authentication.LoginAsync(null, null, null, "aabbcc"));
            // Refused (404), then answered without an id: neither leaves the subscription stuck.
            Assert.False(await subscription.SynchronizeAsync(SynchronizationType.Push, authentication));
            Assert.True(await subscription.SynchronizeAsync(SynchronizationType.Push, authentication));
            Assert.Null(subscription.SubscriptionId);
            Assert.True(await subscription.SynchronizeAsync(SynchronizationType.Push, authentication));
            Assert.Equal(7, subscription.SubscriptionId);
        }

        /// <summary>Other worktrees' tests may hold the stand-in's port: wait for it.</summary>
        private static async Task<IpxStandIn> StartStandInAsync()
        {
            for (int attempt = 0; ; attempt++)
            {
                try { return new IpxStandIn(); }
                catch (SocketException) when (attempt < 60) { await Task.Delay(1000); }
            }
        }
    }
}
