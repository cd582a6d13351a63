/*
 * Connection state of a host; Inactive is an alias with Offline's value.
 */
namespace NetworkHandler.Common
{
    public enum HostStatus
    {
        Offline = 0,
        Online = 1,
        Inactive = Offline,
    }
}
