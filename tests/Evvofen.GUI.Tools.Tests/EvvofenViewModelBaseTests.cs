using System.Collections.Generic;
using Evvofen.GUI.Interfaces;
using Evvofen.GUI.Tools;
using Xunit;

namespace Evvofen.GUI.Tools.Tests
{
    public class EvvofenViewModelBaseTests
    {
        private sealed class Trunk : EvvofenViewModelBase
        {
            public Trunk()
            {
                Proxy = new IpLocation(true, 5060);
            }

            public IpLocation Proxy { get; }

            public override string DisplayString => "Trunk";

            protected override IEnumerable<IEvvofenViewModelBase> OwnedObjects
            {
                get { yield return Proxy; }
            }
        }

        [Fact]
        public void CancelEditRestoresOwnedObjectsAndEndEditKeepsTheChange()
        {
            var trunk = new Trunk();
            trunk.Proxy.HostName = "127.0.0.1";

            trunk.BeginEdit();
            Assert.True(trunk.IsEditing);
            Assert.True(trunk.Proxy.IsEditing);
            trunk.Proxy.HostName = "127.0.0.2";
            trunk.Proxy.Port = 5070;
            trunk.CancelEdit();

            Assert.False(trunk.IsEditing);
            Assert.False(trunk.Proxy.IsEditing);
            Assert.Equal("127.0.0.1", trunk.Proxy.ToString());

            trunk.BeginEdit();
            trunk.Proxy.Port = 5070;
            trunk.EndEdit();
            trunk.BeginEdit();
            trunk.CancelEdit();

            Assert.Equal("127.0.0.1:5070", trunk.Proxy.ToString());
        }

        [Fact]
        public void IpLocationParseSplitsThePortOnlyWhenItIsANumber()
        {
            var withPort = IpLocation.Parse("pbx.local:5080", true, 5060);
            Assert.Equal("pbx.local", withPort.HostName);
            Assert.Equal(5080, withPort.Port);

            var ipv6 = IpLocation.Parse("::1", false, null);
            Assert.Equal("::1", ipv6.HostName);
            Assert.Null(ipv6.Port);

            Assert.Null(IpLocation.Parse(" ", false, 5060).HostName);
        }
    }
}
