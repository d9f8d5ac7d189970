/*
 * Wraps one typed property of an owning object. Reads and writes go through the owner's get and
 * set property methods, and the value is cached in PropValue. The first PropertyChanged subscriber
 * registers a change event with the device, using a fresh ID from the owner's counter. Each
 * reported change updates PropValue before it is passed on to subscribers.
 */
using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.ObvoRa.Devices.Configuration.I24.Methods;
using Evvofen.Garrinor.I24.Types;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
	public class I24Property<TDataType> : II24Property<TDataType> where TDataType : I24DataType
	{
		private PropertyChangedEvent<TDataType> _propertyChangedEvent;
		private ushort _propertyChangedID;
		private EventHandler<PropertyChangedArgs<TDataType>> _propertyChangedMember;

		/// <summary>
		/// Both defaults are sent with the change registration, so changing them affects only
		/// registrations made afterwards.
		/// </summary>
		public ushort DetectionWindow { get; set; } = 1;
		public double ResponseWindow { get; set; } = 0.0625;

		public I24Property( I24Object owner, int level, int property, string description )
		{
			ParentObject = owner;
			Description = description;
			// The ID text joins level and property with p, so level 2 and property 5 give 2p5.
			PropertyID = new aesPROPERTY_ID( level + "p" + property, I24DataType.GetDataLength<TDataType>() );
		}

		public string Description { get; set; }

		public PropertyChangedEvent<TDataType> PropertyChangedEvent =>
			_propertyChangedEvent ?? ( _propertyChangedEvent = new PropertyChangedEvent<TDataType>
			{
				ID = "0e0",
				ParentObject = ParentObject,
				Description = Description + " property changed"
			} );

		I24DataType II24Property.PropValue {
			get => PropValue;
			set => PropValue = (TDataType)value;
		}

		async Task<I24DataType> II24Property.GetAsync() => await GetAsync().ConfigureAwait( false );

		I24DataType II24Property.Parse( string value ) => Parse( value );

		Type II24Property.PropertyType => typeof(TDataType);

		Task II24Property.SetAsync( I24DataType value ) => SetAsync( (TDataType)value );

		public aesPROPERTY_ID PropertyID { get; protected set; }

		public I24Object ParentObject { get; protected set; }

		public async Task<TDataType> GetAsync()
		{
			GetPropertyResponse response = await ParentObject.GetPropertyMethod.ExecuteAsync<TDataType>( PropertyID ).ConfigureAwait( false );
			// A null response sets PropValue to null instead of throwing.
			PropValue = (TDataType)response?.Value;
			return PropValue;
		}

		public Task SetAsync( TDataType value )
		{
			// The cached value changes before the write is sent, so it holds the new value even if
			// the write fails.
			PropValue = value;
			return ParentObject.SetPropertyMethod.ExecuteAsync( this, value );
		}

		public TDataType PropValue { get; set; }

		public event EventHandler<PropertyChangedArgs<TDataType>> PropertyChanged
		{
			add
			{
				if ( _propertyChangedMember == null )
				{
					// Only the first subscriber takes a new ID from the owner's counter.
					ParentObject.EventRegistrationUniqueID++;
					_propertyChangedID = ParentObject.EventRegistrationUniqueID;
					// run it asynchronously without awaiting, because awaiting blocks the calling thread
					Task.Run( async () =>
					{
						// Received is hooked only after registration completes, so changes
						// reported before then are not passed on.
						await PropertyChangedEvent.RegisterForAsync( _propertyChangedID, ResponseWindow, PropertyID.Value, DetectionWindow,
							new evvofenDATA_TYPE( I24DataType.GetTypeID<TDataType>() ), 2, new evvofenBitSet( PropertyID.Data ) ).ConfigureAwait( false );
						PropertyChangedEvent.Received += PropertyChangedEventReceived;
					} ).Forget();
				}
				_propertyChangedMember += value;
			}
			remove
			{
				_propertyChangedMember -= value;
				if ( _propertyChangedMember == null )
				{
					PropertyChangedEvent.Received -= PropertyChangedEventReceived;

				}
			}
		}

		public TDataType Parse( string value ) => (TDataType)I24DataType.GetI24Data( typeof(TDataType), value );

		private void PropertyChangedEventReceived( object sender, I24EventArgs e )
		{
			var oldVal = PropValue;
			// Index 1 is the Value entry of the change reply; Prop ID is at index 0.
			PropValue = (TDataType)e.Parameters[1];
			_propertyChangedMember?.Invoke( this, new PropertyChangedArgs<TDataType>( this, oldVal, (TDataType)e.Parameters[1] ) );
		}
	}
}
