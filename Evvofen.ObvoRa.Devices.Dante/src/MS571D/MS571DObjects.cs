/*
 * Builds the object set for MS571D stations, with Digital571DCSMicStationManager as the device
 * manager type. Four objects are created at the same fixed handles as in CS5400Objects, and each
 * is registered in Objects under its own Handle.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;

namespace Evvofen.ObvoRa.Devices.Dante.MS571D
{
    public class MS571DObjects : I24ObjectSet<Digital571DCSMicStationManager>
    {
        public MS571DIOConnector         IOConnector       = new MS571DIOConnector(60000);
        public Digital571DCSQueryManager QueryManager      = new Digital571DCSQueryManager(60100);
        public SigmaDspStandardGain      AuxOutGain        = new SigmaDspStandardGain(104);
        public SigmaDspStandardGain      AuxInGain         = new SigmaDspStandardGain(105);

        /// <summary>
        /// Field initializers have already run, so each Handle is set before it is added.
        /// </summary>
        public MS571DObjects()
        {
            Objects.Add(IOConnector.Handle        , IOConnector);
            Objects.Add(AuxOutGain.Handle         , AuxOutGain);
            Objects.Add(AuxInGain.Handle          , AuxInGain);
            Objects.Add(QueryManager.Handle       , QueryManager);
        }
    }
}
