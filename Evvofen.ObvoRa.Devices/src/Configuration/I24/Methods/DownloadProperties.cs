/*
 * Writes property values to the device, splitting them over several messages when needed. The
 * limit is the device's maximum message parameter size minus 23 bytes. The first parameter is a
 * property count that is rewritten on each pass, and every property then adds its object handle,
 * property ID and value. Once the data gathered so far passes the limit, a fresh instance takes
 * the remaining properties, and it is awaited before this instance sends its own message.
 */
using System.Collections.ObjectModel;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class DownloadProperties : I24Method
    {
        public async Task ExecuteAsync(IEnumerable<II24Property> properties)
        {
            var maxDataLength = (await ((II24Device)ParentObject.Device).DeviceManager.MaxMsgParmSize.GetAsync()
                                    .ConfigureAwait(false)).Value - 23;
            sendTypeList.Clear();
            var parameters = new Collection<I24DataType>();

            addSendParameter("Number of properties", 2);
            parameters.Add((UWORD)0);

            var index = 1;
            var propList = properties as IList<II24Property> ?? properties.ToList();
            foreach (var property in propList)
            {
                if (parameters.Sum(a => a.Data.Length) > maxDataLength)
                {
                    // Skip(index - 1) starts the remainder at the current property, which has not
                    // been added here.
                    await new DownloadProperties { MethodID = MethodID, ParentObject = ParentObject }.ExecuteAsync(
                        propList.Skip(index - 1)).ConfigureAwait(false);
                    break;
                }

                // Because index starts at 1, the count matches the number of properties once this
                // one is added, and an empty list sends a count of 0.
                parameters[0] = (UWORD)(ushort)index;

                addSendParameter("Object Handle ", 69);
                parameters.Add((aesOBJ_HANDLE)property.ParentObject.Handle);

                addSendParameter("Property ID " + index, 78, true);
                parameters.Add(property.PropertyID);

                addSendParameter("Value " + index, property.PropValue.GetTypeID());
                parameters.Add(property.PropValue);

                index++;
            }

            await ExecuteAsync(parameters, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK)
                .ConfigureAwait(false);
        }
    }
}
