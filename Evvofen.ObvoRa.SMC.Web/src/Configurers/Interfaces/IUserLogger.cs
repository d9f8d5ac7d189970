using Evvofen.ObvoRa.SMC.Web.Entities;

namespace Evvofen.ObvoRa.SMC.Web.Configurers.Interfaces
{
    /// <summary>
    /// Logs user actions and system faults
    /// </summary>
    public interface IUserLogger
    {
        GenericResponse SaveUserLogAction(string user, string message);
        /// <summary>
        /// Every fault identifier is nullable, so a suppression may be logged without a specific
        /// device or fault.
        /// </summary>
        GenericResponse LogFaultSuppression(bool isSuppressed, int? deviceId, int? faultType, int? faultNumber, string description);
    }
}
