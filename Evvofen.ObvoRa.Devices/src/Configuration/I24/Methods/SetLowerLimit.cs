/*
 * Sets a property's lower limit. Each call rebuilds the send list so that the value entry, which
 * follows the property ID entry, carries the type ID of the property's data type.
 */
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class SetLowerLimit : I24Method
    {
        public Task ExecuteAsync<TDataType>(I24Property<TDataType> property, TDataType lowerlimit) where TDataType : I24DataType
        {
            SendTypeList.Clear();
            ReplyTypeList.Clear();

            addSendParameter("Property ID", 78, propFollows: true);
            addSendParameter("Value", I24DataType.GetTypeID<TDataType>());

            return ExecuteAsync(new Collection<I24DataType>() { property.PropertyID, lowerlimit });
        }
    }
}
