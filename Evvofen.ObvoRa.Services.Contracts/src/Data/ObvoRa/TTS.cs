/*
 * Has no members; LocalSettings holds one as its TTS setting.
 */
namespace Evvofen.ObvoRa.Services.Contracts.Data.ObvoRa
{
    internal class TTS
    {
    }
}
