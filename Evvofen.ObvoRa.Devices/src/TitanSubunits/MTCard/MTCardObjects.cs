/*
 * Declares two test point selectors with consecutive handles and registers both in the inherited
 * Objects registry under those handles, which repeat values used by other card sets.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.MTCard
{
    public class MTCardObjects : Evvofen.ObvoRa.Devices.Configuration.I24.I24ObjectSet<TitanSubunitManager>
    {
        public TitanMTPointSelector TestPointSelector1 = new TitanMTPointSelector(0x0000EA61);
        public TitanMTPointSelector TestPointSelector2 = new TitanMTPointSelector(0x0000EA62);

        public MTCardObjects()
        {
            Objects.Add(TestPointSelector1.Handle, TestPointSelector1);
            Objects.Add(TestPointSelector2.Handle, TestPointSelector2);
        }
    }
}
