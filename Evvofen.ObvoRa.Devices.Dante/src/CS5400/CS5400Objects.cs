/*
 * Builds the object set for CS5400-family stations by creating the I/O connector, template query
 * manager and two gain blocks on fixed handles, then adding each to Objects under its own Handle.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Mics;

namespace Evvofen.ObvoRa.Devices.Dante.CS5400
{
    public class CS5400Objects : I24ObjectSet<Digital5400CSMicStationManager>
    {
        public CS5400IOConnector IOConnector = new CS5400IOConnector(60000);
        public Digital54xxCSQueryManager QueryManager = new Digital54xxCSQueryManager(60100);
        public SigmaDspStandardGain AuxOutGain = new SigmaDspStandardGain(104);
        public SigmaDspStandardGain AuxInGain = new SigmaDspStandardGain(105);


        public CS5400Objects()
        {
            // Keying by Handle means each object is found under the handle passed in its field
            // initializer.
            Objects.Add(IOConnector.Handle, IOConnector);
            Objects.Add(AuxOutGain.Handle, AuxOutGain);
            Objects.Add(AuxInGain.Handle, AuxInGain);
            
            Objects.Add(QueryManager.Handle, QueryManager);
        }
    }
}
