namespace CameraUI
{
    /// <summary>
    /// Windows message, system command and access-right values used by the window hooks.
    /// </summary>
    public static class Constants
    {
        public const int WM_SYSCOMMAND = 0x0112;
        public const int WM_HOTKEY = 0x0312;
        public const int SC_RESTORE = 0xF120;
        public const int SC_CLOSE = 0xF060;
        public const uint EVENT_MODIFY_STATE = 0x0002;
    }
}
