namespace NetworkHandler.Common
{
    /// <summary>
    /// Success is last, so the default value is UnknowError and not success.
    /// </summary>
    public enum RemoteResultType
    {
        UnknowError,
        UnknowCheckCriteriaError,
        OverMaxConnectedHostNumError,
        AppTypeMismatchError,
        AppVersionMismatchError,
        Success
    }
}
