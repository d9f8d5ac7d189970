/*
 * Maps the defaultSettings configuration section. It holds an engine collection of key/value
 * entries and a collection of trap destinations, each with an ip, a port and a community. The
 * section and the trap elements both report themselves as writable, so the trap list can be
 * rewritten and saved while the program runs.
 */
using System.Configuration;

namespace SnmpAgentLibrary
{
    public class DefaultSettingsSection : ConfigurationSection
    {
        /// <summary>
        /// Only read, never assigned; engine entries are fetched by key through the collection
        /// indexer.
        /// </summary>
        [ConfigurationProperty("engine")]
        public EngineElementCollection Engine
        {
            get
            {
                return (EngineElementCollection)this["engine"];
            }
        }

        [ConfigurationProperty("trapDestinations")]
        public TrapElementCollection TrapDestinations
        {
            get
            {
                return ((TrapElementCollection)(this["trapDestinations"]));
            }
            set
            {
                this["trapDestinations"] = value;
            }
        }

        /// <summary>
        /// Returning false lets the loaded section be changed: the service clears TrapDestinations,
        /// refills it and then saves the file.
        /// </summary>
        override public bool IsReadOnly()
        {
            return false;
        }
    }

    public class EngineElement : ConfigurationElement
    {
        /// <summary>
        /// Required attribute that identifies the entry; the service looks entries up by this key,
        /// such as GetCommunity or ListeningPort.
        /// </summary>
        [ConfigurationProperty("key", IsKey = true, IsRequired = true)]
        public string Key
        {
            get
            {
                return (string)this["key"];
            }
        }

        [ConfigurationProperty("value", DefaultValue = "")]
        public string Value
        {
            get
            {
                return (string)this["value"];
            }
        }
    }

    public class TrapElement : ConfigurationElement
    {
        [ConfigurationProperty("ip", IsKey = true, IsRequired = true)]
        public string Ip
        {
            get
            {
                return ((string)(this["ip"]));
            }
            set
            {
                this["ip"] = value;
            }
        }

        [ConfigurationProperty("port")]
        public int Port
        {
            get
            {
                return ((int)(this["port"]));
            }
            set
            {
                this["port"] = value;
            }
        }

        [ConfigurationProperty("community")]
        public string Community
        {
            get
            {
                return ((string)(this["community"]));
            }
            set
            {
                this["community"] = value;
            }
        }

        /// <summary>
        /// Writable so a new trap element can have Ip, Port and Community set in an initializer
        /// before it is added to the section.
        /// </summary>
        override public bool IsReadOnly()
        {
            return false;
        }
    }
}
