/*
 * Keys that name each side's app type, version and name, and unsupported setting items, for error
 * data.
 */
namespace NetworkHandler.Common
{
    public enum RemoteErrorDataKey
    {
        LocalAppType,
        LocalAppVersion,
        RemoteAppType,
        RemoteAppVersion,

        RemoteName,
        LocalName,

        RemoteSettingUnsupportedItems,
    }
}
