using System;
using System.Collections.Generic;
using System.Net;
using Xunit;

namespace Evvofen.En54.Common.Tests
{
    public class HelperRulesTests
    {
        private static IPAddress Ip(string value) => IPAddress.Parse(value);

        [Fact]
        public void IpHelpersWorkOutBroadcastNetworkAndSubnetMembership()
        {
            var mask = Ip("255.255.240.0");

            Assert.Equal(Ip("10.1.31.255"), Ip("10.1.17.5").GetBroadcastAddress(mask));
            Assert.Equal(Ip("10.1.16.0"), Ip("10.1.17.5").GetNetworkAddress(mask));
            Assert.True(Ip("10.1.30.1").IsInSameSubnet(Ip("10.1.17.5"), mask));
            Assert.False(Ip("10.1.32.1").IsInSameSubnet(Ip("10.1.17.5"), mask));
            Assert.Throws<ArgumentException>(() => Ip("fe80::1").GetBroadcastAddress(mask));
        }

        [Fact]
        public void SubscriptionTrackerFindsSubscribersThroughTheCatalogComparer()
        {
            var tracker = new BasicSubscriptionTracker<string, string>(StringComparer.OrdinalIgnoreCase);
            tracker.Subscribe("panel", new[] { "Zone1", "Zone2" });
            tracker.Subscribe("amp", new[] { "zone2" });

            Assert.Equal(new[] { "panel", "amp" }, tracker.FindSubscribersOf("ZONE2"));
            Assert.Throws<InvalidOperationException>(() => tracker.Subscribe("amp", new[] { "Zone3" }));

            tracker.Unsubscribe("panel");

            Assert.False(tracker.ContainsSubscriptionFor("panel"));
            Assert.Empty(tracker.FindCatalogsOf("panel"));
            Assert.Equal(new[] { "amp" }, tracker.FindSubscribersOf("zone2"));
        }

        [Fact]
        public void LookupHoldsOnlyTheKeysGivenAndIsReadonly()
        {
            var lookup = new ReadonlyLookup<int>(new[] { new KeyValuePair<int, int>(2, 20), new KeyValuePair<int, int>(5, 50) });

            Assert.Equal(50, lookup[5]);
            Assert.Equal(new[] { 2, 5 }, lookup.Keys);
            Assert.False(lookup.ContainsKey(3));
            Assert.False(lookup.TryGetValue(9, out _));
            Assert.Throws<KeyNotFoundException>(() => lookup[3]);
            Assert.Throws<NotSupportedException>(() => lookup[2] = 1);
        }

        [Fact]
        public void CopyingALookupGivesOnlyItsEntries()
        {
            var lookup = new ReadonlyLookup<int>(new[] { new KeyValuePair<int, int>(2, 20), new KeyValuePair<int, int>(5, 50) });

            Assert.Equal(new[] { new KeyValuePair<int, int>(2, 20), new KeyValuePair<int, int>(5, 50) }, new List<KeyValuePair<int, int>>(lookup));
        }
    }
}
