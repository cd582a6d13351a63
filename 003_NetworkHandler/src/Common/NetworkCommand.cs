/*
 * Commands carried in network messages. Values 0 to 10 match the gRPC Command enum by number,
 * while None (-1), ShowConnections and ShowRemoteConnections have no counterpart there.
 */
namespace NetworkHandler.Common
{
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
        ShowConnections = 11,
        ShowRemoteConnections = 12,

        // Names the control panel uses.
        Info = Message,
        /// <summary>
        /// Each alias takes the value of the member it names, so the two names compare equal.
        /// </summary>
        REMOTE_CONNECTION_STARTED = AddRemoteHost,
        Disconnected = RemoveRemoteHost,
        Sync = UpdateSetting,
        RequestHostSetting = SyncSetting,
        Refused = StopHost,
        ConnectionRefused = ShowDisconnectMessage,
        OnStop = SyncSettingCompleted,
        OnConnect = ShowConnections,
    }
}
