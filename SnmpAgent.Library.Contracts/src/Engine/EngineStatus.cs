/*
 * Engine result codes, numbered Failure 0, Success 1, BadDestinationIp 200.
 */
using System.Linq.Expressions;
using System.ServiceModel;

namespace SnmpAgent.Library.Contracts.Engine
{
    public enum EngineStatus
    {
        Failure,
        Success,

        // Failure error codes
        BadDestinationIp = 200
    }
}
