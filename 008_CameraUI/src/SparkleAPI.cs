/*
 * Declares entry points of the native WinSparkle.dll with the cdecl calling convention, which has
 * to match the DLL's exports or the stack is left unbalanced after each call. The DLL is located
 * and loaded only at the first call into it. A missing or unloadable file therefore surfaces there
 * as a DllNotFoundException, not when the program starts.
 */
using System.Runtime.InteropServices;

namespace CameraUI
{
    /// <summary>
    /// P/Invoke declarations of the WinSparkle update library (WinSparkle.dll) that Updater calls.
    /// </summary>
    public static class SparkleAPI
    {
        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void win_sparkle_init();

        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void win_sparkle_cleanup();

        /// <summary>
        /// CharSet.Ansi marshals the managed string as a narrow, zero-terminated char* in the
        /// system ANSI code page, so characters outside that code page do not survive the call.
        /// </summary>
        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void win_sparkle_set_appcast_url(string url);

        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern void win_sparkle_set_lang(string lang);

        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void win_sparkle_set_automatic_check_for_updates(int state);

        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void win_sparkle_check_update_with_ui();

        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void win_sparkle_check_update_with_ui_and_install();

        [DllImport("WinSparkle.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void win_sparkle_check_update_without_ui();
    }
}
