/*
 * Declares a record type with no data and only an empty constructor.
 */
namespace Evvofen.Communication.mDNS.Discovery.Discovery
{
    public class PelneTorDeviceRecord
    {
        public PelneTorDeviceRecord()
        {
            
        }
    }
}
