/*
 * Parses a noise sensor report reply into a unit number, a reported sensor count, and a list of
 * sensor number and level pairs.
 */
using System.Collections.ObjectModel;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class NoiseSensorReportEvent : I24Event<NoiseSensorReportEvent.NoiseSensorReportEventArgs>
	{
		public class NoiseSensorReportEventArgs : I24EventArgs
		{
			public struct SensorNumberAndLevel
			{
				public byte SensorNumber { get; set; }
				public double SensorLevel { get; set; }
			}

			public byte UnitNumber { get; set; }

			public byte NumberOfSensorsReporting { get; set; }

			public Collection<SensorNumberAndLevel> SensorData { get; set; }


			public override void Init( Collection<I24DataType> values )
			{
				UnitNumber = ( (UBYTE)values[0] ).Value;
				NumberOfSensorsReporting = ( (UBYTE)values[1] ).Value;
				SensorData = new Collection<SensorNumberAndLevel>();
				// Pairs start at index 2, and the loop is bounded by values.Count, not by
				// NumberOfSensorsReporting. With six values, i takes 2 and then 4, giving two
				// entries. An odd count makes values[i + 1] throw.
				for ( int i = 2; i < values.Count; i += 2 )
					SensorData.Add(
						new SensorNumberAndLevel {
							SensorNumber = ( (UBYTE)values[i] ).Value,
							SensorLevel = ( (evvofenDB2)values[i + 1] ).Value,
						} );
			}
		}

		public NoiseSensorReportEvent()
		{
			addReplyParameter( "Unit Number", 1 );
			addReplyParameter( "Number of Sensors Reporting", 1 );
			addReplyParameter( "Sensor Number", 1, false, false, 1 );
			addReplyParameter( "Sensor Level", 0x84, false, false, 1 );
		}
	}
}
