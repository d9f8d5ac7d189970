/*
 * Declares two relay groups with handles 0x0000EA61 and 0x0000EA62, and the constructor registers
 * both in the inherited Objects registry under those handles.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.RYCard
{
    public class RYCardObjects : Configuration.I24.I24ObjectSet<TitanRYManager>
    {
        public RelayGroup RelayGroup1 = new RelayGroup(0x0000EA61);
        public RelayGroup RelayGroup2 = new RelayGroup(0x0000EA62);

        public RYCardObjects()
        {
            Objects.Add(RelayGroup1.Handle, RelayGroup1);
            Objects.Add(RelayGroup2.Handle, RelayGroup2);
        }
    }
}
