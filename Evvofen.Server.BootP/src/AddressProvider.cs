/*
 * Hands out IPv4 addresses from an inclusive range and keeps a one-to-one binding between each MAC
 * and its address. The bindings live in a DualKeyedCollection. The methods that touch it after
 * construction take AccessLock, so the BootP receive callback and callers of Reset, Mapping or
 * ToString can share one instance. Addresses are compared as 32-bit numbers through ToNumber, so
 * range checks and the allocation scan work on plain integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;

namespace Evvofen.Server.BootP
{
    public class AddressProvider : IAddressProvider, IAddressQueryProvider
    {
        private IPAddress StartRange;
        private IPAddress StopRange;

        private DualKeyedCollection Mapping;

        private object AccessLock;

        public AddressProvider(IPAddress startRange, IPAddress stopRange)
        {
            if (startRange == null || stopRange == null)
                throw new System.ArgumentException("Invalid Ranges");

            // Calling InRange on startRange itself reduces to start <= stop, so an inverted range
            // is rejected and equal ends give a one-address pool.
            if (!startRange.InRange(startRange, stopRange))
                throw new System.ArgumentException("startRange must be >= stopRange");
            StartRange = startRange;
            StopRange = stopRange;

            Mapping = new DualKeyedCollection();
            AccessLock = new object();
        }

        public AddressProvider(IPAddress startRange, IPAddress stopRange, IEnumerable<KeyValuePair<PhysicalAddress,IPAddress>> mapping): this(startRange, stopRange)
        {
            // A null or empty seed list leaves the pool with no bindings. Count() enumerates the
            // sequence once before the loop enumerates it again.
            if (mapping == null || mapping.Count() == 0)
                return;

            var start = startRange.ToNumber();
            var stop = stopRange.ToNumber();

            foreach(var pair in mapping)
            {
                // Seed entries whose address lies outside the inclusive range are dropped without
                // error. When a MAC or address is already bound, Add returns false and the entry
                // is skipped, so the first occurrence wins.
                if (start <= pair.Value.ToNumber() && pair.Value.ToNumber() <= stop)
                    Mapping.Add(pair.Key, pair.Value);
            }
        }

        public override string ToString()
        {
            lock(AccessLock)
            {
                StringBuilder builder = new StringBuilder();
                foreach(var ip in Mapping.IPAddresses)
                {
                    // Writes one line per binding: the address first, then the MAC bound to it.
                    builder.AppendLine(string.Format("{0} - {1}", ip, Mapping[ip]));
                }
                return builder.ToString();
            }
            
        }

        public void Reset(IPAddress startRange, IPAddress stopRange)
        {
            if (startRange == null || stopRange == null)
                throw new System.ArgumentException("Invalid Ranges");

            if (!startRange.InRange(startRange, stopRange))
                throw new System.ArgumentException("startRange must be >= stopRange");

            var start = startRange.ToNumber();
            var stop = stopRange.ToNumber();
            lock(AccessLock)
            {
                // The keys are copied to a list first because removing from the dictionary while
                // enumerating its live key collection would throw. Bindings inside the new range
                // survive, so clients keep their addresses across a resize.
                var removing = Mapping.IPAddresses.ToList();

                foreach (var ip in removing)
                {
                    if (ip.ToNumber() < start || ip.ToNumber() > stop)
                        Mapping.Remove(ip);
                }
            }
            StartRange = startRange;
            StopRange = stopRange;
        }

        #region IAddressProvider Implementation

        IEnumerable<KeyValuePair<PhysicalAddress, IPAddress>> IAddressProvider.Mapping
        {
            get
            {
                lock(AccessLock)
                    return Mapping.MAC2IP;
            }
        }
        #endregion


        #region IAddressQueryProvider Implemenation

        IPAddress IAddressQueryProvider.Lookup(PhysicalAddress mac)
        {
            if (mac == null)
                throw new System.ArgumentNullException();
            lock(AccessLock)
            {
                return Mapping[mac];
            }
        }
        PhysicalAddress IAddressQueryProvider.Lookup(IPAddress ip)
        {
            if (ip == null)
                throw new System.ArgumentNullException();

            lock(AccessLock)
            {
                return Mapping[ip];
            }
        }

        IPAddress IAddressQueryProvider.Request(PhysicalAddress mac)
        {
            if (mac == null)
                throw new System.ArgumentNullException();

            lock (AccessLock)
            {
                var ip = Mapping[mac];
                if (ip != null)
                    return ip;

                uint start = StartRange.ToNumber();
                uint stop = StopRange.ToNumber();

                for (uint i = start; i <= stop; ++i)
                {
                    var iq = i.ToIPAddress();
                    if (Mapping[iq] == null)
                    {
                        bool added = Mapping.Add(iq, mac);
                        if (added)
                            return iq;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Drops the MAC's binding so its address becomes free for the next Request scan, and
        /// returns false when the MAC had none.
        /// </summary>
        bool IAddressQueryProvider.Release(PhysicalAddress mac)
        {
            lock(AccessLock)
            {
                return Mapping.Remove(mac);
            }
        }
        #endregion
    }
}
