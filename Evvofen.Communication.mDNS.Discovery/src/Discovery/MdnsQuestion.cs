/*
 * Holds one mDNS query name split into labels; MdnsDiscoveryServer encodes these labels into
 * queries and checks them to avoid duplicate questions.
 */
using System;
using System.Linq;

namespace Evvofen.Communication.mDNS.Discovery.Discovery {
    public class MdnsQuestion {
        public string[] Sections { get; }
        public string QueryString { get; }
        public MdnsQuestion(string serviceName, string transport="_udp", string scope = "local") {
            // Blank parts are dropped: ("_x", "", "local") gives Sections {"_x", "local"}.
            this.Sections = new[] {serviceName, transport, scope}.Where(s => !string.IsNullOrWhiteSpace(s)).ToArray();
            this.QueryString = string.Join(".", this.Sections);
        }

        public bool ContainsSection(string netAudioName) => this.Sections?.Any(c=>string.Equals(c,netAudioName)) == true;
    }
}
