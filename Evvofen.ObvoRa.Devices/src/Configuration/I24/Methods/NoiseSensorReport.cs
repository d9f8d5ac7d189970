using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

/// <summary>
/// This has the same layout as LogicSensorReport, except that each reading is a DB2 level instead
/// of a byte.
/// </summary>
public class NoiseSensorReport : I24Method
{
    public Task ExecuteAsync(
        byte unitNumber,
        Dictionary<byte, double> sensorNoiseReadings)
    {
        // Clear the send type list and add a parameter for the unit number
        sendTypeList.Clear();
        var parameters = new Collection<I24DataType>();
        addSendParameter("Unit Number", UBYTE.TypeID);
        parameters.Add((UBYTE)unitNumber);

        // Add a parameter indicating the number of sensors reading
        addSendParameter("Number of Sensors Reporting", UBYTE.TypeID);
        // The count is a single byte, so the dictionary size must fit in 0 to 255.
        parameters.Add((UBYTE)(byte)sensorNoiseReadings.Count);

        // For each sensor add a num and a reading
        int sensorCount = 1;
        // Each sensor adds two slots, a number and a level, in dictionary enumeration order. With
        // three sensors, 8 values are sent in all.
        foreach (var sensor in sensorNoiseReadings)
        {
            addSendParameter("Sensor " + sensorCount.ToString() + " Number", UBYTE.TypeID);
            parameters.Add((UBYTE)sensor.Key);
            addSendParameter("Sensor " + sensorCount.ToString() + " Level", evvofenDB2.TypeID);
            // Each double reading is converted to evvofenDB2 to match the UD_DB2 slot.
            parameters.Add((evvofenDB2)sensor.Value);

            sensorCount++;
        }

        // Send this command
        return ExecuteAsync(parameters, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);

    }

}
