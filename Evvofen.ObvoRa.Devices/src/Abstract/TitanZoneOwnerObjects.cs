/*
 * Object set shared by zone devices. It creates nine configuration and test objects, each with its
 * own fixed handle, and its constructor adds all nine to the inherited Objects collection keyed by
 * that handle. The CobraNet and per-channel collections are abstract and are left to derived
 * classes to supply.
 */
using System.Collections.Generic;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects;
using Evvofen.ObvoRa.Devices.Configuration.I24.Objects.Titan;
using Evvofen.ObvoRa.Devices.TitanSubunits;

namespace Evvofen.ObvoRa.Devices.Abstract
{
    public abstract class TitanZoneOwnerObjects : TitanBridgeObjects<TitanIpauManager>
    {
        #region Specialized Config Queue objects

        public ControlOutputTable          ControlOutputTable { get; } = new ControlOutputTable(0xFFD7);
        public MatrixRouter                InputRouter        { get; } = new MatrixRouter(0xEEAC);
        /// <summary>
        /// Transmitters and Receivers must hold at least 2 and 16 items, because TitanZoneDevice
        /// reads those positions.
        /// </summary>
        public abstract IEnumerable<Transmitter>           Transmitters       { get; }

        public abstract IEnumerable<Receiver>              Receivers          { get; }

        /// <summary>
        /// These three collections, TestInserts and Meters are ordered by channel: position 0 is
        /// channel 1, as TitanChannelObjects reads them.
        /// </summary>
        public abstract IEnumerable<DuckableObjectInput>   PageBusInputs      { get; }
        public abstract IEnumerable<OutputGainControl>     MixerOutputs      { get; }
        public abstract IEnumerable<DuckableObjectInput>   BgmInputs         { get; }

        public CobranetInterface           CobranetInterface  { get; } = new CobranetInterface(0xEA92);

        public TestManager                 TestManager        { get; } = new TestManager(0xFFDD);
        public AutoTestScheduleTable       AutoTestSchedules  { get; } = new AutoTestScheduleTable(0xFFD2);
        public TestCriteriaTable           TestCriteria       { get; } = new TestCriteriaTable(0xFFD3);
        public TestSettingTable            TestSettings       { get; } = new TestSettingTable(0xFFD4);
        public TestPointDataTable          TestPointData      { get; } = new TestPointDataTable(0xFFD5);
        public CircuitChainDataTable       CircuitChainData   { get; } = new CircuitChainDataTable(0xFFD6);

        public abstract IEnumerable<TestInsert> TestInserts { get; }

        public abstract IEnumerable<PeakAudiometer> Meters { get; }
        #endregion
        #region Specialized Queue objects
        /// <summary>
        /// Property initializers run before this body, so every object already exists when it is
        /// added. The nine handles all differ, so no key repeats.
        /// </summary>
        protected TitanZoneOwnerObjects()
        {
            this.Objects.Add(InputRouter.Handle, this.InputRouter);
            this.Objects.Add(CobranetInterface.Handle, this.CobranetInterface);
            this.Objects.Add(ControlOutputTable.Handle, this.ControlOutputTable);
            this.Objects.Add(AutoTestSchedules.Handle, this.AutoTestSchedules );
            this.Objects.Add(TestCriteria.Handle, this.TestCriteria      );
            this.Objects.Add(TestSettings.Handle, this.TestSettings      );
            this.Objects.Add(TestPointData.Handle, this.TestPointData     );
            this.Objects.Add(CircuitChainData.Handle, this.CircuitChainData  );
            this.Objects.Add(TestManager.Handle, this.TestManager       );
        }

        #endregion
    }
}
