/*
 * Holds two noise sensor groups and two contact groups in one set, sharing a single handle run
 * from 0x0000EA61 to 0x0000EA64, with each registered in the inherited Objects registry by handle.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.NLCard
{
    public sealed class NLCardObjects : Configuration.I24.I24ObjectSet<TitanNscManager>
    {
        #region Sensor Group

        public NoiseSensorGroup SensorGroup1 = new NoiseSensorGroup(0x0000EA61);
        public NoiseSensorGroup SensorGroup2 = new NoiseSensorGroup(0x0000EA62);

        #endregion

        #region Contact Group

        /// <summary>
        /// Contact group handles continue after the sensor groups' handles, which keeps all four
        /// handles in this set distinct.
        /// </summary>
        public TitanLvioContactGroup ContactGroup1 = new TitanLvioContactGroup(0x0000EA63);
        public TitanLvioContactGroup ContactGroup2 = new TitanLvioContactGroup(0x0000EA64);
        #endregion

        public NLCardObjects()
        {
            #region Sensor Group

            Objects.Add(SensorGroup1.Handle, SensorGroup1);
            Objects.Add(SensorGroup2.Handle, SensorGroup2);

            #endregion

            #region #Contact Group

            Objects.Add(ContactGroup1.Handle, ContactGroup1);
            Objects.Add(ContactGroup2.Handle, ContactGroup2);
            
            #endregion
        }
    }
}
