/*
 * Declares enumerations only, with no behavior; each member's number is either set explicitly or
 * follows from its position.
 */
namespace CameraUI
{
    /// <summary>
    /// Numbers follow position from 0. After REMOVED at 3 come IMPORTED 4, LOCAL 5, DisabledNoSpace
    /// 6, IMPORTING 7 and SYNCING 8, so inserting a member shifts every later value.
    /// </summary>
    public enum CreatorAvatarStatus
    {
        NONE,   //0
        CREATED, //1
        SYNCED, //2
        REMOVED, //3
        IMPORTED,
        /// <summary>
        /// An avatar kept only on this computer, not a creator avatar.
        /// </summary>
        LOCAL,
        /// <summary>
        /// Not a creator avatar slot; the default of a ThemeButton.
        /// </summary>
        DisabledNoSpace,
        IMPORTING,
        SYNCING
    }
    /// <summary>
    /// Values are explicit and leave gaps, such as nothing between 1 and 8.
    /// </summary>
    public enum AvatarBlendShapeStates
    {
        None = 0,
        Neutral = 1,
        Joy = 8,
        Angry = 9,
        Sad = 10,
        Happy = 11,
        Surprised = 18
    }

}


namespace ElroRia
{
    /// <summary>
    /// GREY is 2 and WHITE 3; DRK_PINK, PINK and LIGHT_PINK follow as 4, 5 and 6, and so on in
    /// listed order.
    /// </summary>
    public enum Filter
    {
        NONE,
        BLUR,

        GREY,
        WHITE,
        DRK_PINK, PINK, LIGHT_PINK,
        DRK_MAGENTA, MAGENTA, LIGHT_MAGENTA,
        DRK_PURPLE, PURPLE, LIGHT_PURPLE,
        DRK_BLUE, BLUE, LIGHT_BLUE,
        DRK_LIGHTBLUE, LIGHTBLUE, LIGHT_LIGHTBLUE,
        DRK_CYAN, CYAN, LIGHT_CYAN,
        DRK_BLUEGRN, BLUEGRN, LIGHT_BLUEGRN,
        DRK_GREEN, GREEN, LIGHT_GREEN,
        DRK_YELLOWGRN, YELLOWGRN, LIGHT_YELLOWGRN,
        DRK_BROWN, BROWN, LIGHT_BROWN,
        DRK_ORANGE, ORANGE, LIGHT_ORANGE,
        DRK_RED, RED, LIGHT_RED,
        DRK_BLACK,
        DRK_GRAY,
        NRM_GRAY,
        DRK_YELLOW, YELLOW, LIGHT_YELLOW

    }

    /// <summary>
    /// Each value is its angle in degrees, so casting ANGLE_90_DEGREE gives 90.
    /// </summary>
    public enum RotateAngle
    {
        ANGLE_0_DEGREE = 0,
        ANGLE_90_DEGREE = 90,
        ANGLE_180_DEGREE = 180,
        ANGLE_270_DEGREE = 270
    }

    public enum WatermarkLocation
    {
        TOP_RIGHT,
        TOP_LEFT,
        BOTTOM_RIGHT,
        BOTTOM_LEFT,
        TOP_CENTER,
        BOTTOM_CENTER
    }
    public enum WindDirection
    {
        RANDOM, LEFT, RIGHT
    }
    public enum WindFrequency
    {
        SLOW, MEDIUM, HIGH
    }
}
