/*
 * Holds three const bool flags, all false, so checks on them are fixed at build time.
 */
namespace CameraUI
{
    internal static class EnterpriseEnable
    {
        public const bool ENTERPRISE_ENABLED = false;
        public const bool ENTERPRISE_WITH_OFFLINE_ACTIVATION_ENABLED = false;
    }

    internal static class SteamEnable
    {
        public const bool CHROMACAM_STEAM_ENABLED = false;
    }
}
