/*
 * Role of a host; Server is the zero default.
 */
namespace NetworkHandler.Common
{
    public enum HostType
    {
        Server = 0,
        Client = 1,
    }
}
