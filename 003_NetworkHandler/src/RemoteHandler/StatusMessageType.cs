/*
 * Status codes for connection, reconnection and setting-sync progress, with None as zero.
 */
namespace NetworkHandler.RemoteHandler
{
    public enum StatusMessageType
    {
        None = 0,
        ConnectRefusedMismatchedVersion = 1,
        CantConnect = 2,
        ConnectionEstablished = 3,
        ConnectionDisconnected = 4,
        ReconnectSuccess = 5,
        ReconnectUnsuccess = 6,
        ReconnectRepeat = 7,
        SyncCompleted = 8,
        SyncWait = 9,
        RefusedConnectMismatchedVersion = 10,

        // Names the control panel uses.
        ClientMismached = ConnectRefusedMismatchedVersion,
        ConnectionFailed = CantConnect,
        /// <summary>
        /// Connecting has the same value as ConnectionEstablished, so code cannot tell the two
        /// apart.
        /// </summary>
        Connecting = ConnectionEstablished,
        Disconnected = ConnectionDisconnected,
        RetryConnectSuccess = ReconnectSuccess,
        RetryConnectFailed = ReconnectUnsuccess,
        RetryToConnect = ReconnectRepeat,
        SyncSuccess = SyncCompleted,
        WaitingForSetting = SyncWait,
        RefusedClientMismached = RefusedConnectMismatchedVersion,
    }
}
