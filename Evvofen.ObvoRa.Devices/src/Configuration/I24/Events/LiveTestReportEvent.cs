/*
 * Parses a live test report reply into eight typed fields, and listens to the shared service
 * talker's message stream only while something is subscribed. The reply layout declared in the
 * constructor sets the order in which Init reads the values back. The custom Received accessors
 * count subscribers under a lock, so the talker hook is added once and removed once.
 */
using System;
using System.Collections.ObjectModel;
using Evvofen.Garrinor;
using Evvofen.Garrinor.I24.Types;
// ReSharper disable InconsistentNaming

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class LiveTestReportEvent : I24Event<LiveTestReportEvent.LiveTestReportReportEventArgs>
	{
		/// <summary>
		/// Guards received and BeenRegisteredFor, so concurrent add and remove calls keep the
		/// talker hook and the subscriber list in step.
		/// </summary>
		private readonly object _locker = new object();

		public LiveTestReportEvent()
		{
			addReplyParameter( "TestSerialNumber", 2 );
			addReplyParameter( "TestSequenceNumber", 2 );
			addReplyParameter( "DeltaTestTime", 2 );
			addReplyParameter( "TestPointID", 2 );
			addReplyParameter( "TestSettingCode", 2 );
			addReplyParameter( "SetLevel", 0x84 );
			addReplyParameter( "TestReading", 0x84 );
			addReplyParameter( "TestResult", 1 );
		}


		public override event EventHandler<LiveTestReportReportEventArgs> Received
		{
			add
			{
				lock ( _locker )
				{
					// Only the first subscriber, when the list is null or empty, hooks the talker.
					if ( ( received?.GetInvocationList().Length ?? 0 ) == 0 )
					{
						var instance = GarriNorServiceTalker.Instance;
						instance.MessageReceived += IBaseMessageReceived;
						BeenRegisteredFor = true;
					}
					received += value;
				}
			}
			remove
			{
				lock ( _locker )
				{
					received -= value;
					// The handler is removed before the check, so the talker is unhooked when the
					// last subscriber leaves.
					if ( ( received?.GetInvocationList().Length ?? 0 ) == 0 )
					{
						BeenRegisteredFor = false;
						var instance = GarriNorServiceTalker.Instance;
						instance.MessageReceived -= IBaseMessageReceived;
					}
				}
			}
		}

		public class LiveTestReportReportEventArgs : I24EventArgs
		{

			/// <summary>
			/// Indexes follow the constructor's order. A wrong element type throws
			/// InvalidCastException, and fewer than eight values throws
			/// ArgumentOutOfRangeException.
			/// </summary>
			public override void Init( Collection<I24DataType> values )
			{
				TestSerialNumber = ( (UWORD)values[0] ).Value;
				TestSequenceNumber = ( (UWORD)values[1] ).Value;
				DeltaTestTime = ( (UWORD)values[2] ).Value;
				TestPointID = ( (UWORD)values[3] ).Value;
				TestSetting = ( (UWORD)values[4] ).Value;
				SetLevel = ( (evvofenDB2)values[5] ).Value;
				TestReading = ( (evvofenDB2)values[6] ).Value;
				TestResult = ( (UBYTE)values[7] ).Value;
			}

			public ushort TestSerialNumber { get; private set; }

			public ushort TestSequenceNumber { get; private set; }

			public ushort DeltaTestTime { get; private set; }

			public ushort TestPointID { get; private set; }

			public ushort TestSetting { get; private set; }

			public double SetLevel { get; private set; }

			public double TestReading { get; private set; }

			public byte TestResult { get; private set; }
		}
	}

}
