namespace NetworkHandler.Common
{
    /// <summary>
    /// The numeric values must stay equal to the gRPC Command values, because messages cross the
    /// wire by number.
    /// </summary>
    public enum NetworkCommand
    {
        None = -1,
        Message = 0,
        Error = 1,
        AddRemoteHost = 2,
        RemoveRemoteHost = 3,
        UpdateSetting = 4,
        SyncSetting = 5,
        StopHost = 6,
        ShowDisconnectMessage = 7,
        SyncSettingCompleted = 8,
        SyncSettingCanStart = 9,
        UpdateCulture = 10,
    }
}
