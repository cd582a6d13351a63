/*
 * Codes for host setup problems: certificate, port, IP address, host type and version errors. The
 * later names are aliases that share earlier values.
 */
namespace NetworkHandler.RemoteHandler
{
    public enum NotifyMessageType
    {
        None = 0,
        CertError = 1,
        /// <summary>
        /// InvalidPort has no alias; RemoteControlPortInUse maps to InvalidPortAvailable instead.
        /// </summary>
        InvalidPort = 2,
        InvalidPortAvailable = 3,
        InvalidIPAddress = 4,
        InvalidHostType = 5,
        AppVersionMismatched = 6,

        // Names the control panel uses.
        RemoteControlServerNotTrusted = CertError,
        RemoteControlPortInUse = InvalidPortAvailable,
        IPAddressInvalid = InvalidIPAddress,
        HostTypeInvalid = InvalidHostType,
        MismatchedAppVersion = AppVersionMismatched,
    }
}
