/*
 * Adds nothing to Channel; T9116Zop lists these as its input channels.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class InputChannel : Channel
    {

    }
}
