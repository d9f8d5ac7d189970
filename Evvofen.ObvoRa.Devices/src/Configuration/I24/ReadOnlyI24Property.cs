/*
 * Read-only counterpart of the typed property wrapper. It reads through the owner's get property
 * method, caches the value and passes on device change reports, but both set paths return a
 * faulted task. Change reporting is registered once, with the first subscriber, and each report
 * replaces PropValue before subscribers are called.
 */
using System;
using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices.Configuration.I24.Events;
using Evvofen.Garrinor.I24.Types;
using Microsoft.VisualStudio.Threading;

namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
	public class ReadOnlyI24Property<TDataType> : II24Property<TDataType> where TDataType : I24DataType
	{
		public ushort DetectionWindow { get; set; } = 1;
		public double ResponseWindow { get; set; } = 0.0625;

		public ReadOnlyI24Property( I24Object owner, int level, int property, string description )
		{
			_level = level;
			_property = property;
			ParentObject = owner;
			Description = description;
		}

		public string Description { get; set; }

		/// <summary>
		/// A new ID object is built on every access from the stored level and property; for
		/// example, level 3 and property 1 give 3p1.
		/// </summary>
		public aesPROPERTY_ID PropertyID => new aesPROPERTY_ID( _level + "p" + _property, I24DataType.GetDataLength<TDataType>() );

		public I24Object ParentObject { get; protected set; }

		public async Task<TDataType> GetAsync()
		{
			var response = await ParentObject.GetPropertyMethod.ExecuteAsync<TDataType>( PropertyID ).ConfigureAwait( false );
			PropValue = (TDataType)response.Value;
			return PropValue;
		}

		I24DataType II24Property.Parse( string value ) => Parse( value );

		Type II24Property.PropertyType => typeof(TDataType);

		public TDataType Parse( string value ) => (TDataType)I24DataType.GetI24Data( typeof(TDataType), value );

		/// <summary>
		/// The exception comes back through the returned task, so a caller sees
		/// NotSupportedException when awaiting, not at the call itself.
		/// </summary>
		Task II24Property<TDataType>.SetAsync( TDataType value )
		{
			return Task.FromException( new NotSupportedException( "Property is read only" ) );
		}

		public TDataType PropValue { get; set; }

		I24DataType II24Property.PropValue {
			get => PropValue;
			set => PropValue = (TDataType)value;
		}

		private readonly int _level;
		private readonly int _property;

		private PropertyChangedEvent<TDataType> _propertyChangedEvent;

		/// <summary>
		/// Created on first use and shared by every later subscription.
		/// </summary>
		private PropertyChangedEvent<TDataType> PropertyChangedEvent =>
			_propertyChangedEvent ?? ( _propertyChangedEvent = new PropertyChangedEvent<TDataType>
			{
				ID = "0e0",
				ParentObject = ParentObject,
				Description = Description + " property changed"
			} );

		private ushort _propertyChangedID;

		private EventHandler<PropertyChangedArgs<TDataType>> _propertyChangedMember;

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
						// The add accessor returns before this runs, and Received is hooked only
						// after registration completes.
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
				// When the last subscriber leaves, only the local Received handler is unhooked.
				if ( _propertyChangedMember == null )
				{
					PropertyChangedEvent.Received -= PropertyChangedEventReceived;

				}
			}
		}

		private void PropertyChangedEventReceived( object sender, I24EventArgs e )
		{
			var oldVal = PropValue;
			// Index 1 holds the reply's Value entry; index 0 is the Prop ID.
			PropValue = (TDataType)e.Parameters[1];
			_propertyChangedMember?.Invoke( this, new PropertyChangedArgs<TDataType>( this, oldVal, (TDataType)e.Parameters[1] ) );
		}

		async Task<I24DataType> II24Property.GetAsync() => await GetAsync().ConfigureAwait( false );

		Task II24Property.SetAsync( I24DataType value ) => Task.FromException( new NotSupportedException( "Property is read only" ) );
	}
}
