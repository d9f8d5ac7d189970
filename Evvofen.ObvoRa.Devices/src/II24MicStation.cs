using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
    /// <summary>
    /// A digital microphone station addressed over I24: its mic and group numbers, locate,
    /// firmware and logs.
    /// </summary>
    public interface II24MicStation : II24Device, IFirmwareFileUpdatable, ILogDevice, ILocatable, IControllerGroupMember
    {
        #region Properties

        ushort MicNumber { get; set; }

        #endregion

        #region Accessors

        Task<ushort> GetMicNumberAsync();
        Task SetMicNumberAsync(ushort micNumber);

        #endregion
    }
}
