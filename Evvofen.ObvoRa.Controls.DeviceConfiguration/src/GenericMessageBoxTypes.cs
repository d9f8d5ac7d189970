namespace Evvofen.ObvoRa.Controls.DeviceConfiguration
{
    /// <summary>
    /// The button sets GenericMessageBox offers (missing from the first commit; named by its callers).
    /// </summary>
    public enum GenericMessageBoxButtons
    {
        Ok,
        OkCancel,
        Cancel,
        YesNo,
        YesNoCancel,
        RetryAbort,
        RetryAbortIgnore,
        None
    }

    /// <summary>
    /// The answer GenericMessageBox gives; None until a button or key answers it.
    /// </summary>
    public enum GenericMessageBoxResult
    {
        None,
        Ok,
        Cancel,
        Yes,
        No,
        Retry,
        Abort,
        Ignore
    }
}
