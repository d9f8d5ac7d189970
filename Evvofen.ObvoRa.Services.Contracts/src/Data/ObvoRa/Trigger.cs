/*
 * Links a Device to a fault; the fault number and both fault types are kept as strings.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Trigger
    {
        #region Public Properties

        public Device Device { get; set; }

        public string FaultNumber { get; set; }

        public string FaultType { get; set; }

        public string DeviceFaultType { get; set; }

        #endregion
    }
}
