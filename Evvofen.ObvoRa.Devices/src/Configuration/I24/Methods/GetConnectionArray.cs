/*
 * Requests rows of a connection matrix from a given row offset and returns the raw reply. The
 * reply starts with the output and input counts, the number of rows and the bytes per row,
 * followed by the row data. GetAllRowsAsync makes one request from row zero and keeps only the
 * rows in that reply. GetConnectionArrayResponse holds the two counts and a list of rows.
 */
using System.Collections.ObjectModel;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

public class GetConnectionArray : I24Method
{
    public GetConnectionArray()
    {
        addSendParameter("Row Offset", 2);

        addReplyParameter("Number of Matrix Outputs", 1);
        addReplyParameter("Number of Matrix Inputs", 1);
        addReplyParameter("Number of Rows in message", 1);
        addReplyParameter("Number bytes/row", 1, false, false, -1, true);
        addReplyParameter("Row Data", 174, false, false, 2, false, true);
    }

    public Task<i24Message> ExecuteAsync(ushort rowOffset)
    {
        // A zero offset is sent in the request like any other offset.
        Collection<I24DataType> sendParameters = new Collection<I24DataType> { (UWORD)rowOffset };

        return ExecuteAsync(sendParameters, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK);
    }

    public async Task<byte[][]> GetAllRowsAsync()
    {
        var rows = new List<byte[]>();
        var response = await ExecuteAsync(0).ConfigureAwait(false);
        // Indexes 0 to 3 hold the four header values, so every parameter from index 4 on is taken
        // as one row.
        for (var i = 4; i < response.Parameters.Count; i++)
        {
            rows.Add(response.Parameters[i].Data);
        }

        return rows.ToArray();
    }
}

public class GetConnectionArrayResponse(UBYTE numberOfMatrixOutputs, UBYTE numberOfMatrixInputs, List<byte[]> rows)
{
    public UBYTE NumberOfMatrixOutputs { get; } = numberOfMatrixOutputs;
    public UBYTE NumberOfMatrixInputs { get; } = numberOfMatrixInputs;
    public List<byte[]> Rows { get; } = rows;
}
