using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods;

/// <summary>
/// The send layout is built again on each call because the number of sensor slots depends on the
/// dictionary size.
/// </summary>
public class LogicSensorReport : I24Method
{
    public Task ExecuteAsync(
        byte unitNumber,
        Dictionary<byte, byte> sensorVoltageReadings)
    {
        // Clear the send type list and add a parameter for the unit number
        sendTypeList.Clear();
        var parameters = new Collection<I24DataType>();
        addSendParameter("Unit Number", UBYTE.TypeID);
        // Each type added to the send list is paired with one value in parameters, so the two stay
        // the same length and in the same order.
        parameters.Add((UBYTE)unitNumber);

        // Add a parameter indicating the number of sensors reading
        addSendParameter("Number of Sensors Reporting", UBYTE.TypeID);
        // The count is sent as one byte, so the dictionary size must fit in 0 to 255.
        parameters.Add((UBYTE)(byte)sensorVoltageReadings.Count);

        // For each sensor add a num and a reading
        int sensorCount = 1;
        // Sensors are sent in dictionary enumeration order, as a number byte followed by a voltage
        // byte. An empty dictionary sends only the unit and a count of 0.
        foreach (var sensor in sensorVoltageReadings)
        {
            addSendParameter("Sensor " + sensorCount.ToString() + " Number", UBYTE.TypeID);
            parameters.Add((UBYTE)sensor.Key);
            addSendParameter("Sensor " + sensorCount.ToString() + " Voltage", UBYTE.TypeID);
            parameters.Add((UBYTE)sensor.Value);

            sensorCount++;
        }

        // Send this command
        return ExecuteAsync(parameters, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);

    }
}
