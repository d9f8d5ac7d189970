/*
 * Decrements a typed device property by an amount and returns the resulting value in the same I24
 * type. There is no constructor: each call clears and re-registers the parameters, because the
 * amount and reply types follow TDataType.
 */
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;
using System;
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{
    public class Decrement : I24Method
    {
        public async Task<TDataType> ExecuteAsync<TDataType>(I24Property<TDataType> property, TDataType amount)
            where TDataType : I24DataType
        {
            this.SendTypeList.Clear();
            this.ReplyTypeList.Clear();

            addSendParameter("Property ID", 78, propFollows: true);
            addSendParameter("Amount", I24DataType.GetTypeID<TDataType>());

            addReplyParameter("Value", I24DataType.GetTypeID<TDataType>());

            // A reply is requested, and its first parameter is the new value cast to TDataType.
            var reply = await this.ExecuteAsync(new[] { (I24DataType)property.PropertyID, amount }, i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_ALWAYS_ACK).ConfigureAwait(false);

            // This runs after an await with ConfigureAwait(false), so it does not return to the
            // caller's captured context.
            return (TDataType)reply.Parameters[0];
        }
    }
}
