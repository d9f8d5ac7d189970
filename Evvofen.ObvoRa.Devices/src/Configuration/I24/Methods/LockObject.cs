/*
 * Sends an owner object address and a string key, converted to STRING, with tstat_ACK and
 * mstat_NEVER_ACK; no reply slots are registered, so the task returns nothing.
 */
using System.Threading.Tasks;
using Evvofen.Garrinor.I24;
using Evvofen.Garrinor.I24.Types;

namespace Evvofen.ObvoRa.Devices.Configuration.I24.Methods
{

	public class LockObject : I24Method
	{
		public LockObject()
		{
			addSendParameter("Owner Object", aesOBJECT_ADDR.TypeID);
			addSendParameter("Key", STRING.TypeID);
		}

		public Task ExecuteAsync(aesOBJECT_ADDR ownerobjecta, string key)
			=> ExecuteAsync([ownerobjecta, (STRING)key], i24TransportStatus.tstat_ACK, i24MessageStatus.mstat_NEVER_ACK);
	}
}
