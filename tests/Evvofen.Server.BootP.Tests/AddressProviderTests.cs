using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using Xunit;

namespace Evvofen.Server.BootP.Tests
{
    public class AddressProviderTests
    {
        private static readonly PhysicalAddress M0 = PhysicalAddress.Parse("020000000000");
        private static readonly PhysicalAddress M1 = PhysicalAddress.Parse("020000000001");
        private static readonly PhysicalAddress M2 = PhysicalAddress.Parse("020000000002");
        private static readonly PhysicalAddress M3 = PhysicalAddress.Parse("020000000003");

        private static IPAddress Ip(string value) => IPAddress.Parse(value);

        [Fact]
        public void PoolHandsOutEachAddressOnceAndNothingWhenFull()
        {
            IAddressQueryProvider pool = new AddressProvider(Ip("10.0.0.10"), Ip("10.0.0.11"),
                new[] { new KeyValuePair<PhysicalAddress, IPAddress>(M0, Ip("10.0.0.30")) });

            Assert.Equal(Ip("10.0.0.10"), pool.Request(M1));
            Assert.Equal(Ip("10.0.0.10"), pool.Request(M1));
            Assert.Equal(Ip("10.0.0.11"), pool.Request(M2));
            Assert.Null(pool.Request(M3));
            Assert.Null(pool.Request(M0)); // its fixed entry lay outside the range and was dropped
            Assert.True(pool.Release(M1));
            Assert.Equal(Ip("10.0.0.10"), pool.Request(M3));
        }

        [Fact]
        public void FixedEntryForAnAddressAlreadyTakenIsSkipped()
        {
            IAddressQueryProvider pool = new AddressProvider(Ip("10.0.0.10"), Ip("10.0.0.11"),
                new[] { new KeyValuePair<PhysicalAddress, IPAddress>(M0, Ip("10.0.0.10")), new KeyValuePair<PhysicalAddress, IPAddress>(M1, Ip("10.0.0.10")) });

            Assert.Equal(M0, pool.Lookup(Ip("10.0.0.10")));
            Assert.Null(pool.Lookup(M1));
            Assert.Equal(Ip("10.0.0.11"), pool.Request(M1));
        }

        [Fact]
        public void ResetKeepsOnlyEntriesInsideTheNewRange()
        {
            var provider = new AddressProvider(Ip("10.0.0.10"), Ip("10.0.0.11"));
            IAddressQueryProvider pool = provider;
            pool.Request(M1);
            pool.Request(M2);

            provider.Reset(Ip("10.0.0.11"), Ip("10.0.0.12"));

            Assert.Null(pool.Lookup(M1));
            Assert.Equal(Ip("10.0.0.11"), pool.Lookup(M2));
            Assert.Equal(Ip("10.0.0.12"), pool.Request(M3));
        }
    }
}
