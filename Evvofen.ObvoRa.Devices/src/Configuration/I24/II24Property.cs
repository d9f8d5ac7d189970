/*
 * Contracts for one property of an I24Object, identified by an aesPROPERTY_ID. It holds a cached
 * PropValue, reads and writes the device asynchronously, and parses text into a value.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.I24
{
    using Evvofen.Garrinor.I24.Types;
    using System;
    using System.Threading.Tasks;

    public interface II24Property
    {
        I24Object ParentObject { get; }

        Evvofen.Garrinor.I24.Types.aesPROPERTY_ID PropertyID { get; }
        I24DataType PropValue { get; set; }

        Type PropertyType { get; }

        Task<I24DataType> GetAsync();
        I24DataType Parse(string value);

        Task SetAsync(I24DataType value);
    }

    /// <summary>
    /// Typed counterpart. It derives from II24Property, so implementers expose the untyped
    /// members too.
    /// </summary>
    public interface II24Property<TDataType> : II24Property
        where TDataType : I24DataType
    {
        /// <summary>
        /// These redeclare the base members without new, so they hide them. An implementer must
        /// satisfy both the I24DataType and the TDataType signatures, and where only the return
        /// type differs, such as PropValue, one of the two needs an explicit implementation.
        /// </summary>
        I24Object ParentObject { get; }
        Evvofen.Garrinor.I24.Types.aesPROPERTY_ID PropertyID { get; }
        TDataType PropValue { get; set; }

        Task<TDataType> GetAsync();
        TDataType Parse(string value);

        Task SetAsync(TDataType value);

        event EventHandler<PropertyChangedArgs<TDataType>> PropertyChanged;
    }
}
