/*
 * Source of the theme, with Default as zero.
 */
namespace NetworkHandler.SettingHandler
{
    public enum ThemeType
    {
        Default = 0,
        Custom = 1,
        OrgSettings = 2,

        // Names the control panel uses.
        DEFAULT = Default,
        CUSTOM = Custom,
        /// <summary>
        /// CUSTOM and THEME both alias Custom, so they compare equal.
        /// </summary>
        THEME = Custom,
        ORGANIZATION = OrgSettings,
    }
}
