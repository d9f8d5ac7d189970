/*
 * Declares four noise sensor groups with consecutive handles from 0x0000EA61 to 0x0000EA64 and
 * registers each one in the inherited Objects registry keyed by its handle.
 */
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan.Subunits;

namespace Evvofen.ObvoRa.Devices.TitanSubunits.NSCard
{
    public sealed class NSCardObjects : Devices.Configuration.I24.I24ObjectSet<TitanNscManager>
    {
        #region Sensor Group

        /// <summary>
        /// The same handle values appear in other cards' object sets, so these handles are distinct
        /// only within this set, not across cards.
        /// </summary>
        public NoiseSensorGroup SensorGroup1 = new NoiseSensorGroup(0x0000EA61);
        public NoiseSensorGroup SensorGroup2 = new NoiseSensorGroup(0x0000EA62);
        public NoiseSensorGroup SensorGroup3 = new NoiseSensorGroup(0x0000EA63);
        public NoiseSensorGroup SensorGroup4 = new NoiseSensorGroup(0x0000EA64);

        #endregion

        public NSCardObjects()
        {
            #region Sensor Group

            Objects.Add(SensorGroup1.Handle, SensorGroup1);
            Objects.Add(SensorGroup2.Handle, SensorGroup2);
            Objects.Add(SensorGroup3.Handle, SensorGroup3);
            Objects.Add(SensorGroup4.Handle, SensorGroup4);

            #endregion
        }
    }
}
