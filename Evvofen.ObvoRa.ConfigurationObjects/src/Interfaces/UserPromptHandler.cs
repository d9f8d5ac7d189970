using System.Threading.Tasks;

namespace Evvofen.ObvoRa.ConfigurationObjects.Interfaces
{
    /// <summary>
    /// A question or message for the user: with <paramref name="confirmOption"/> the answer is the
    /// user's yes/no; <paramref name="generateMessage"/> also logs it as a status message and
    /// <paramref name="canCancel"/> offers a cancel choice.
    /// </summary>
    public delegate Task<bool> UserPromptHandler(string message, bool generateMessage = true, bool confirmOption = true, bool canCancel = true);
}
