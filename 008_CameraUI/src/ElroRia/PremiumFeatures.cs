/*
 * Lists ten feature names as an enum, numbered from 0 in listed order, with no behavior attached.
 */
namespace ElroRia
{
    public enum PremiumFeatures
    {
        CUSTOM_BACKGROUND,

        STREAMING_EFFECTS,

        ENTIRE_POWER_POINT,

        REMOVE_WATERMARK,

        CUSTOM_LOGO,

        TWITCH_EVENTS,

        MAX_BLUR_LEVEL,

        MAX_FPS_LEVEL,

        ENTIRE_VIDEO,

        CUSTOM_AVATAR
    }
}
