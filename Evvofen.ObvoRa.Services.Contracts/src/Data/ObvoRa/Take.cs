/*
 * Has no members; LocalSettings uses it for the calibration take.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class Take
    {
    }
}
