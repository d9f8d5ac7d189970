/*
 * Registers for change reports on several properties at once by building one flat argument list.
 * Deregistration goes through its own call to the parent object's deregister method.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24.Types;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using System.Collections.Generic;
using System.Linq;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class MultiPropertyChanged : I24Event<I24EventArgs>
	{

		public MultiPropertyChanged()
		{
			addReplyParameter( "Number of Properties", 2 );
			addReplyParameter( "Object Handle", 0x45, false, false, 0 );
			addReplyParameter( "Prop ID", 0x4e, true, false, 0 );
			addReplyParameter( "Value", 0, false, false, 0 );
		}

		internal Task RegisterForAsync( ushort netHandle, double responsePeriodSeconds, UWORD detectionWindow, evvofenBitSet responseParameters,
			Collection<II24Property> properties )
		{
			// The header order is detection window, event ID, parameter length byte and parameter
			// bits, followed by the property count.
			var data = new List<I24DataType>
			{
				detectionWindow,
				EventID,
				new UBYTE( (byte)responseParameters.Data.Length ),
				responseParameters
			};
			// The value added here is the number of properties.
			data.Add( (UWORD)properties.Count );
			// Each property adds its handle and then its ID, so two properties give nine elements:
			// four header items, the count, and four property entries.
			foreach ( var property in properties )
			{
				data.Add( new aesOBJ_HANDLE( property.ParentObject.Handle ) );
				data.Add( new aesMEMBER_ID( property.PropertyID ) );
			}
			return RegisterForAsync( netHandle, responsePeriodSeconds, 0, data.ToArray() );
		}

		internal override Task DeregisterForAsync( ushort responseID )
		{
			return ParentObject.DeregisterEventMethod.ExecuteAsync( 1023, responseID );
		}
	}
}
