namespace NetworkHandler.SettingHandler
{
    /// <summary>
    /// Numbers select tabs on the remote side, so reordering changes which tab opens.
    /// </summary>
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
    }
}
