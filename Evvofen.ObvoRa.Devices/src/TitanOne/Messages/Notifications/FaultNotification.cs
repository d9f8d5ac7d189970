/*
 * Turns the "faults" object of a notification body into two lists of TitanOneFault, one for faults
 * that occurred and one for faults that cleared. TryBuild fails only on a null object. A missing
 * or wrongly shaped list leaves that property null instead of failing the build.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications
{
    public class FaultNotification
    {
        public List<TitanOneFault> Occurred { get; private set; }
        public List<TitanOneFault> Cleared { get; private set; }

        internal static bool TryBuild(IDictionary<string, object> json, out FaultNotification notification)
        {
            notification = null;
            if (json == null) return false;

            // Reads from the captured json. It returns null when the key is absent or its value is
            // not a sequence of dictionaries. Entries that TitanOneFault.TryBuild rejects are
            // skipped, so the list can be shorter than the input or empty.
            Func<string, IDictionary<string, object>, List<TitanOneFault>> getList = (property, self) =>
            {
                if (json.TryGetValue(property, out var value))
                {
                    if (value is IEnumerable<IDictionary<string, object>> jsonList)
                    {
                        var outList = jsonList.Aggregate(new List<TitanOneFault>(), (list, item) =>
                        {
                            if (TitanOneFault.TryBuild(item, out var fault))
                            {
                                list.Add(fault);
                            }
                            return list;
                        });
                        return outList;
                    }
                }

                return null;
            };

            notification = new FaultNotification()
            {
                Occurred = getList("occurred", json),
                Cleared = getList("cleared", json)
            };
            return true;
        }
    }
}
