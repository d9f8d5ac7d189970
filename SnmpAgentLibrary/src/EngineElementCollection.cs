/*
 * Typed configuration collection of EngineElement entries indexed by each element's Key: the
 * configuration system calls CreateNewElement for every child element it reads and GetElementKey
 * to index it.
 */
using System;
using System.Configuration;

namespace SnmpAgentLibrary
{
    [ConfigurationCollection(typeof(EngineElement))]
    public class EngineElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new EngineElement();
        }

        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((EngineElement)element).Key;
        }

        // indexers
        public new EngineElement this[int index]
        {
            get
            {
                return (EngineElement)BaseGet(index);
            }
        }

        /// <summary>
        /// Looks up by the value GetElementKey returns, the element's Key, and yields null when
        /// absent.
        /// </summary>
        public new EngineElement this[string name]
        {
            get
            {
                return (EngineElement)BaseGet(name);
            }
        }
    }
}
