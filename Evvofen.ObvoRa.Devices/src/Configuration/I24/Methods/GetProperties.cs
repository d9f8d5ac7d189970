/*
 * Reads several property values in one request, sent as a 16-bit count followed by the property
 * IDs. The reply is a count followed by ID and value pairs, which InterpretResponse turns into
 * GetPropertiesRecord entries. The overload taking II24Property objects also stores each returned
 * value in the matching properties. The overload taking bare IDs only returns the records.
 */
using System.Linq;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetProperties : I24Method<List<GetPropertiesRecord>>
{
    public GetProperties()
    {
        addSendParameter("Number of properties", 2);
        addSendParameter("Property ID", 75);

        addReplyParameter("Number of properties", 2);
        addReplyParameter("Property ID", 78, true, false, 0);
        addReplyParameter("Value", 0, false, false, 0);
    }

    public async Task<List<GetPropertiesRecord>> ExecuteAsync(IList<II24Property> properties)
    {
        var propertiesCount = properties.Count;
        // Properties are matched to records by ID value, so a property listed twice gets the same
        // value and a record that matches no property changes nothing.
        var records = await base.ExecuteAsync([(UWORD)(ushort)propertiesCount, ..properties.Select(p => p.PropertyID)]).ConfigureAwait(false);
        // Each value read is handed to the property it was asked for, in that property's own type.
        foreach (var record in records)
            foreach (var property in properties.Where(p => p.PropertyID.Value == record.PropertyID.Value))
                property.PropValue = I24DataType.GetI24Data(record.Value.Data, I24DataType.GetTypeID(property.PropertyType));
        return records;
    }

    public Task<List<GetPropertiesRecord>> ExecuteAsync(IList<aesPROPERTY_ID> propertyIDs)
    {
        var propertiesCount = propertyIDs.Count;
        return base.ExecuteAsync([(UWORD)(ushort)propertiesCount, ..propertyIDs]);
    }

    protected override List<GetPropertiesRecord> InterpretResponse(i24Message response)
    {
        var propterties = new List<GetPropertiesRecord>();
        var propertiesCount = (UWORD)response.Parameters[0];
        for (var i = 0; i < propertiesCount.Value; i++)
        {
            // Record i sits at parameters 2i + 1 and 2i + 2, so the second record reads parameters
            // 3 and 4.
            propterties.Add(new GetPropertiesRecord((aesPROPERTY_ID)response.Parameters[(i * 2) + 1],
                response.Parameters[(i * 2) + 2]));
        }

        return propterties;
    }
}

public class GetPropertiesRecord(aesPROPERTY_ID propertyID, I24DataType value)
{
    public aesPROPERTY_ID PropertyID { get; } = propertyID;
    public I24DataType Value { get; } = value;
}
