/*
 * Parses one fault entry from a notification into an id, number, description and category list.
 * Entries without a usable id or number are rejected.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.TitanOne.Model.Extensions;

// ReSharper disable once CheckNamespace - extension of primary namespace
namespace Evvofen.ObvoRa.Devices.TitanOne.Messages.Notifications
{
    public class TitanOneFault
    {
        public int Id { get; private set; }
        public string Description { get; private set; }
        public int Number { get; private set; }
        public List<string> Categories { get; private set; }

        internal static bool TryBuild(IDictionary<string, object> json, out TitanOneFault fault)
        {
            fault = null;
            if (json == null) return false;

            // int.MinValue is the default passed to GetInt, so it marks an id or number that could
            // not be read. Such an entry fails TryBuild, and FaultNotification drops it.
            var id = json.GetInt("id", int.MinValue);
            var number = json.GetInt("number", int.MinValue);

            if (id == int.MinValue || number == int.MinValue) return false;

            fault = new TitanOneFault()
            {
                Id = id,
                Description = json["description"].ToString(),
                Number = number,
                Categories = json.GetStringList("categories")
            };
            return true;
        }
    }
}
