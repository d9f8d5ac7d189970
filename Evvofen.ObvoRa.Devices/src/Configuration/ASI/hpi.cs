/*
 * Converts HPI error codes into logged warnings and readable text: IsErrored is the yes/no check
 * callers use after a native call, and it uses HPI_GetErrorText to fill the text.
 */
namespace Evvofen.ObvoRa.Devices.Configuration.ASI
{
    using System.Runtime.CompilerServices;
    using System.Text;
    using Logging;

    public sealed class Hpi
    {
        /// <summary>
        /// Returns true when errorCode is nonzero. The caller's file, member and line are passed
        /// through so the warning points at the failing call site.
        /// </summary>
        public static bool IsErrored(string operation, ushort errorCode,
            [CallerFilePath] string filePath = null, [CallerMemberName] string memberName = null, [CallerLineNumber] int lineNumber = 0 )
        {
            if (errorCode == 0)
            {
                return false;
            }

            var error = HPI_GetErrorText(errorCode);
            Logger.Warning("Error while {operation}. Error = {error}", Logger.LogParams(operation, error), filePath, memberName, lineNumber);
            return true;
        }

        public static string HPI_GetErrorText(ushort error)
        {
            // A zero code means success, so the native text lookup is skipped and null is
            // returned.
            if (error == 0)
            {
                return null;
            }
            // The native call writes the message into this 256-character buffer.
            var sb = new StringBuilder(256);

            Hpi_Pinvoke.HPI_GetErrorText(error, sb);
            Logger.Verbose("error = {Error}, errText = {ErrorText}", Logger.LogParams(error, sb?.ToString()));

            return sb.ToString();
        }
    }
}
