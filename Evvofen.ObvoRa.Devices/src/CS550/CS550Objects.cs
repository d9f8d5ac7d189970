/*
 * Builds the CS550's object set: the IO connector, the query manager and two SigmaDSP gain blocks,
 * each created at a fixed handle and registered by the constructor in Objects under that handle.
 */
namespace Evvofen.ObvoRa.Devices.CS550
{
    using Configuration.I24;
    using Configuration.I24.Objects;

    public class CS550Objects : I24ObjectSet<Digital550CSMicStationManager>
    {
        public CS550IOConnector IOConnector = new CS550IOConnector(60000);
        public Digital550CSQueryManager QueryManager = new Digital550CSQueryManager(60100);

        public SigmaDspStandardGain AuxOutGain = new SigmaDspStandardGain(104);
        public SigmaDspStandardGain AuxInGain = new SigmaDspStandardGain(105);

        public CS550Objects()
        {
            Objects.Add(IOConnector.Handle, IOConnector);
            Objects.Add(AuxOutGain.Handle, AuxOutGain);
            Objects.Add(AuxInGain.Handle, AuxInGain);

            Objects.Add(QueryManager.Handle, QueryManager);
        }
    }
}
