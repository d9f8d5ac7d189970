/*
 * Has no members; Local12xxSettings holds one in its LIR property.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class LIR
    {
    }
}
