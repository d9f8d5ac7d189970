using System.Threading.Tasks;
using Evvofen.ObvoRa.Devices;

namespace Evvofen.Discover
{
    /// <summary>
    /// ResetAuthorizationAsync, which the callers expect on IAuthorizable (missing from the first
    /// commit): the session made with the old credentials is closed and a new one is opened with
    /// the device object's current Username and Password.
    /// </summary>
    public static class AuthorizableExtensions
    {
        public static async Task<bool> ResetAuthorizationAsync(this IAuthorizable device)
        {
            await device.LogOutAsync().ConfigureAwait(false);
            return await device.LogInAsync().ConfigureAwait(false);
        }
    }
}
