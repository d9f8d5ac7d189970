using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Pipeline;

namespace SnmpAgentLibrary.Management
{
    /// <summary>
    /// The scalar type object.
    /// </summary>
    public class GenericScalarObject<T> : ScalarObject
    {
        private T _Data;

        public override ISnmpData Data
        {
            get
            {
                // The stored value is returned through a cast, so T must itself implement
                // ISnmpData or reading Data throws InvalidCastException.
                return (ISnmpData)_Data;
            }
            set
            {
                // Casting through object turns a generic conversion the compiler rejects into a
                // runtime check; a value that is not a T throws InvalidCastException.
                _Data = (T)(object)value; // Un "explicit" cast was not allowed at compile time.
            }
        }

        public GenericScalarObject(ObjectIdentifier objectId, T value)
            : base(objectId)
        {
            // The id is already passed to the base constructor, so setting it here is repeated.
            this.ObjectId = objectId;
            this._Data = value;
        }

        public GenericScalarObject(string objectId, T value)
            : this(new ObjectIdentifier(objectId), value)
        { }

        /// <summary>
        /// Intented to be used to generate GenericScalar objects of any type.
        /// </summary>
        private static GenericScalarObject<U> Create<U>(ObjectIdentifier oId, U value)
        { return new GenericScalarObject<U>(oId, value); }

        /// <summary>
        /// Generates a GenericScalarObject of appropiate type given an ISnmpData.
        /// </summary>
        public static ScalarObject Create(ObjectIdentifier objectId, ISnmpData value)
        {
            // The closed type GenericScalarObject<object> only serves to reach the private generic
            // Create. Its type argument is set from the value's runtime type, so the Data cast
            // succeeds. A null value throws NullReferenceException before any object is built.
            return typeof(GenericScalarObject<object>).GetMethod("Create",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(value.GetType()).Invoke(null, new object[] { objectId, value }) as ScalarObject;
        }
    }
}
