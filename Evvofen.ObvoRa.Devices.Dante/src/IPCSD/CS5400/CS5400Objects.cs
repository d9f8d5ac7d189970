/*
 * Builds the object set for CS5400-family stations, with Digital5400CSMicStationManager as the
 * device manager type. Four objects are created at fixed handles, and each is registered in the
 * base Objects collection under its own Handle.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;

namespace Evvofen.ObvoRa.Devices.Dante.IPCSD.CS5400
{
    public class CS5400Objects : I24ObjectSet<Digital5400CSMicStationManager>
    {
        public CS5400IOConnector         IOConnector       = new CS5400IOConnector(60000);
        public Digital54xxCSQueryManager QueryManager      = new Digital54xxCSQueryManager(60100);
        public SigmaDspStandardGain      AuxOutGain        = new SigmaDspStandardGain(104);
        public SigmaDspStandardGain      AuxInGain         = new SigmaDspStandardGain(105);

        /// <summary>
        /// Field initializers run before this body, so every Handle is already set when it is
        /// added.
        /// </summary>
        public CS5400Objects()
        {
            Objects.Add(IOConnector.Handle        , IOConnector);
            Objects.Add(AuxOutGain.Handle         , AuxOutGain);
            Objects.Add(AuxInGain.Handle          , AuxInGain);
            Objects.Add(QueryManager.Handle       , QueryManager);
        }
    }
}
