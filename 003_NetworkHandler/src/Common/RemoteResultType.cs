namespace NetworkHandler.Common
{
    /// <summary>
    /// UnknowError is first, so the default value is not success.
    /// </summary>
    public enum RemoteResultType
    {
        UnknowError,
        UnknowCheckCriteriaError,
        OverMaxConnectedHostNumError,
        AppTypeMismatchError,
        AppVersionMismatchError,
        Success,
        SyncSettingDataFailed
    }
}
