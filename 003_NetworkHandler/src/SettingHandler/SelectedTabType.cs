/*
 * Identifies which settings tab is selected; None is zero.
 */
namespace NetworkHandler.SettingHandler
{
    public enum SelectedTabType
    {
        None = 0,
        Backgrounds = 1,
        Avatars = 2,
        SplashScreen = 3,
        Filters = 4,
        Slides = 5,
        Logo = 6,
        Effects = 7,
        Settings = 8,
        About = 9,

        // Names the control panel uses.
        MyBackgrounds = Backgrounds,
        Presentation = Slides,
        CustomYourLogo = Logo,
        AboutUs = About,
        SELECTEDTAB_NONE_TAB_HAS_BEEN_SELECTED = None,
        SELECTEDTAB_BACKGROUNDS = Backgrounds,
        SELECTEDTAB_SPLASHSCREEN = SplashScreen,
        SELECTEDTAB_FILTERS = Filters,
        SELECTEDTAB_PRESENTATION = Slides,
        SELECTEDTAB_WATERMARK = Logo,
        SELECTEDTAB_SETTINGS = Settings,
        SELECTEDTAB_ABOUT = About,
    }
}
