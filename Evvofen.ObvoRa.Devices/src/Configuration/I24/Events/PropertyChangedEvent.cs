/*
 * Describes the change event for one typed property, whose reply is a property ID followed by a
 * value of the property's own data type.
 */
using System.Threading.Tasks;
using Evvofen.Garrinor.I24.Types;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Events
{
	public class PropertyChangedEvent<TDataType> : I24Event<I24EventArgs> where TDataType : I24DataType
	{

		public PropertyChangedEvent()
		{
			addReplyParameter( "Prop ID", 0x4e );
			addReplyParameter( "Value", I24DataType.GetTypeID<TDataType>() );
		}

		internal Task RegisterForAsync( ushort netHandle, double responsePeriodSeconds, aesMEMBER_ID propertyID, UWORD detectionWindow, evvofenDATA_TYPE dataType,
			UBYTE paramsLength, evvofenBitSet parameters )
		{
			// This event's ID goes between the data type and the parameter length.
			return RegisterForAsync( netHandle, responsePeriodSeconds, 0, propertyID, detectionWindow, dataType, EventID, paramsLength, parameters );
		}

	}
}
