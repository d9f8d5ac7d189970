/*
 * Error statuses. Only NoError has an explicit value, so the rest count up from it: TooBig is 1,
 * NoSuchName is 2, and so on up to InconsistentName at 18, which matches the SNMP error-status
 * numbering. Unknown comes last at 19.
 */
namespace Evvofen.ObvoRa.Devices.Helpers
{
    public enum ErrorCode
    {
        NoError = 0,
        TooBig,
        NoSuchName,
        BadValue,
        ReadOnly,
        GenError,
        NoAccess,
        WrongType,
        WrongLength,
        WrongEncoding,
        WrongValue,
        NoCreation,
        InconsistentValue,
        ResourceUnavailable,
        CommitFailed,
        UndoFailed,
        AuthorizationError,
        NotWritable,
        InconsistentName,
        Unknown
    }
}
