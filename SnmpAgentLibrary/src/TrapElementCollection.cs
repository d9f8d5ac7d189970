/*
 * Editable configuration collection of TrapElement entries keyed by Ip, with indexers plus Add,
 * Remove and Clear that change it at runtime.
 */
using System.Configuration;

namespace SnmpAgentLibrary
{
    [ConfigurationCollection(typeof(TrapElement))]
    public class TrapElementCollection : ConfigurationElementCollection
    {
       
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Ip is the key, so two traps with the same Ip count as one entry.
            return ((TrapElement)element).Ip;
        }

        public new TrapElement this[int index]
        {
            get
            {
                return (TrapElement)BaseGet(index);
            }
           

        }
        public new TrapElement this[string name]
        {
            get
            {
                return (TrapElement)BaseGet(name);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new TrapElement();
        }

      
        /// <summary>
        /// Returning false keeps Add, Remove and Clear usable after configuration has loaded.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }
        public void Add(TrapElement element)
        {
            if (BaseIndexOf(element) < 0)
            {
                // False means an entry already stored under this Ip raises no exception.
                BaseAdd(element, false);
            }
        }

        public void Remove(TrapElement element)
        {
            if (BaseIndexOf(element) >= 0)
            {
                // Removal goes by the Ip key, dropping whichever entry holds that Ip.
                BaseRemove(element.Ip );
            }
        }

        public void Clear()
        {
            BaseClear();
        }
    }
}
