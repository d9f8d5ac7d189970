/*
 * Contract for a device that belongs to a numbered controller group, exposed as a byte property
 * with async get and set methods.
 */
using System.Threading.Tasks;

namespace Evvofen.ObvoRa.Devices
{
    public interface IControllerGroupMember
    {
        #region Properties

        byte GroupNumber { get; set; }

        #endregion

        #region Accessors

        System.Threading.Tasks.Task<byte> GetGroupNumberAsync();
        System.Threading.Tasks.Task       SetGroupNumberAsync( byte groupNumber );

        #endregion
    }
}
