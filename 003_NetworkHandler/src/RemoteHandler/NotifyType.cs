/*
 * Internal notification kinds for cloud connection-info lookup, set, delete and update results,
 * and for host start, stop and initialization outcomes. Values run from zero in declaration order.
 */
namespace NetworkHandler.RemoteHandler
{
    internal enum NotifyType
    {
        CloudConnectInfoExist,
        CloudConnectInfoNotExist,
        CloudSetConnectInfoError,
        CloudSetConnectInfoSuccess,
        CloudDeleteConnectInfoError,
        CloudDeleteConnectInfoSuccess,
        CloudDeleteConnectInfoNotExist,
        CloudConnectInfoUpdate,
        CloudConnectInfoDelete,
        StartHostError, StartHostSuccess, StopHostError, StopHostSuccess, InitializingConnection
    }
}
