/*
 * Wraps the SparkleAPI update functions for the application. The constructor and GetUpdates queue
 * their calls on the UI dispatcher without waiting, CheckForUpdates waits for its call to finish,
 * and the two remaining methods call straight through on the calling thread.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace CameraUI
{
    public class Updater
    {

        public static void DownloadAndInstallUpdate()
        {
            SparkleAPI.win_sparkle_check_update_with_ui_and_install();
        }

        /// <summary>
        /// The URL and the optional language are set before win_sparkle_init, and automatic checks
        /// are set afterwards. An empty language skips set_lang entirely. The work runs later on
        /// the dispatcher, not inside the constructor.
        /// </summary>
        public Updater(string url, string language)
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                (Action)(() =>
                {                
                    SparkleAPI.win_sparkle_set_appcast_url(url);
                    if (language != "")
                    {
                        SparkleAPI.win_sparkle_set_lang(language);
                    }
                    SparkleAPI.win_sparkle_init();
                    SparkleAPI.win_sparkle_set_automatic_check_for_updates(0);
                }));
        }

        public void GetUpdates()
        {
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
               (Action)(() =>
               {
                   SparkleAPI.win_sparkle_check_update_with_ui();
               }));
        }

        public void CheckForUpdates()
        {
            // Invoke blocks the caller until the silent check has run on the dispatcher thread.
            // GetUpdates, by contrast, returns at once.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
               (Action)(() =>
               {
                   SparkleAPI.win_sparkle_check_update_without_ui();
               }));
        }

        public void ClearUpdater()
        {
            SparkleAPI.win_sparkle_cleanup();
        }
    }
}
