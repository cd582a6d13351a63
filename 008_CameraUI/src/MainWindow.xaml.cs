using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Management;
using CameraUI.LocalText;
using Infralution.Localization.Wpf;
using System.Globalization;
using System.Timers;
using System.Xml.Serialization;
using System.Collections.Concurrent;
using HtmlAgilityPack;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for TrialPanel.xaml
    /// </summary>
    public partial class TrialPanel : Window
    {
        /// <summary>
        /// Current instance of the settings interface displayed
        /// </summary>
        internal SettingsInterface SettingsInterface;

        private System.Windows.Forms.NotifyIcon _NotifyIcon;

        private System.Windows.Forms.MenuItem _NotifyCloseItem;

        private System.Windows.Forms.MenuItem _NotifyOpenItem;

        /// <summary>
        /// Event to track changes to window data for WPF
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A copy of the delegate is taken so that a handler removed on another thread between the
        /// check and the call cannot cause a null reference.
        /// </summary>
        protected virtual void OnPropertyChanged( string name )
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null )
            {
                handler( this, new PropertyChangedEventArgs( name ) );
            }
        }

        /// <summary>
        /// Constructor to initialize this panel for the trial expire window 
        /// This window opens when a license has expired
        /// </summary>
        public TrialPanel()
        {
            //Configure language
            InitLanguage();

            this.SettingsInterface = new SettingsInterface();

            InitializeComponent();

            // Initialize notification tray icon
            InitTrayIcon();

            // Watch for changes in the cultureManger
            CultureManager.UICultureChanged += CultureManager_UICultureChanged;
        }

        /// <summary>
        /// Method to update the tray menu text when the UI culture changes
        /// </summary>
        private void CultureManager_UICultureChanged( object sender, EventArgs e )
        {
            // make sure the tray icon text is correct
            _NotifyOpenItem.Text = LocalText.ControlPanel.Open;
            // These items are created in InitTrayIcon, which runs in the constructor before this
            // handler is subscribed, so they are never null here.
            _NotifyCloseItem.Text = LocalText.ControlPanel.Quit;
        }

        private void InitLanguage()
        {
            var Locale = Properties.Settings.Default.Culture;
            if ( string.IsNullOrEmpty( Locale ) )
            {
                Locale = CultureInfo.CurrentUICulture.Name;
                // Windows reports Hong Kong as zh-HK; it is mapped to zh-TW, so only a zh-TW
                // resource set is needed for both.
                if ( Locale.Equals( "zh-HK" ) ) Locale = "zh-TW"; // TW and HK are pretty similar

                // there's a bool bit to explicitly check this, but don't for language settings
                //  in the event the settings file gets corrupted, we dunno what we'll get
                Properties.Settings.Default.Culture = Locale;
                // The detected locale is saved on first run, so later starts use the saved value
                // and skip detection even if the system language changes.
                Properties.Settings.Default.Save();
            }

            // Must run before InitializeComponent in the constructor, so localized XAML resolves
            // against this culture rather than the default one.
            CultureManager.UICulture = new CultureInfo( Locale );
        }


        // Handles Creation of tray icon.
        private void InitTrayIcon()
        {
            // get tray icon image and tray icon
            _NotifyIcon = new System.Windows.Forms.NotifyIcon();

            // The stream is disposed only after the Icon has been built from it.
            using (var iconStream = System.Windows.Application.GetResourceStream(new System.Uri("pack://application:,,,/Milerel.ico")).Stream)
            {
                _NotifyIcon.Icon = new System.Drawing.Icon(iconStream);                
            }
    
            // The icon stays hidden here; nothing in this class makes it visible.
            _NotifyIcon.Visible = false;
            _NotifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(NotifyIconOpenClick);
            _NotifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu();

            // setup open and quit menu commands
            _NotifyOpenItem = new System.Windows.Forms.MenuItem(LocalText.ControlPanel.Open, new System.EventHandler(NotifyIconOpenClick));
            // Quit reuses Window_Closed, so it only closes the settings window and disposes the
            // tray icon; it does not close this window or shut down the app.
            _NotifyCloseItem = new System.Windows.Forms.MenuItem(LocalText.ControlPanel.Quit, new System.EventHandler(Window_Closed));
            _NotifyIcon.ContextMenu.MenuItems.Add(_NotifyOpenItem);
            _NotifyIcon.ContextMenu.MenuItems.Add(_NotifyCloseItem);
        }

        /// <summary>
        /// Handler for when the user drags the window by its header
        /// </summary>
        private void DragWindow( object sender, MouseButtonEventArgs e )
        {
            DragMove();
        }

        /// <summary>
        /// When minimized to the tray, bring back panel
        /// </summary>
        private void NotifyIconOpenClick( object sender, EventArgs e )
        {
            WindowState = WindowState.Normal;
            Activate();
        }

        private void Window_Loaded( object sender, EventArgs e )
        {
            App app = System.Windows.Application.Current as App;
            // When the app starts minimized the current window state is left as it is.
            if ( !app.m_startMinimized )
            {
                WindowState = System.Windows.WindowState.Normal;
            }
        }

        private void Window_Closed( object sender, EventArgs e )
        {
            // close settings
            if ( SettingsInterface != null )
            {
                SettingsInterface.Close();
            }

            // Checked because disposing twice is avoided if the window closes more than once
            // through the tray menu path.
            if (_NotifyIcon != null)
            {
                _NotifyIcon.Dispose();
            }


        }

        #region Control Buttons Handlers

        private void SettingsClick( object sender, RoutedEventArgs e )
        {
            // Activate after Show brings the settings window to the front if it was already open
            // behind others.
            SettingsInterface.Show();
            // Make capture service settings winow active
            SettingsInterface.Activate();
        }

        private void MinimizeWindow( object sender, RoutedEventArgs e )
        {
            WindowState = WindowState.Minimized;
        }

        private void CloseWindow( object sender, RoutedEventArgs e )
        {
            Close();
            // Close alone would leave the app running if other windows are open; Shutdown ends the
            // whole application.
            System.Windows.Application.Current.Shutdown();

        }
        #endregion

        private void Buy_License_Click(object sender, RoutedEventArgs e)
        {
            App app = System.Windows.Application.Current as App;
            app.PostMetric("ChromaCam buy click", null);
            // Construct the order URL
            string OrderUrl = Properties.Settings.Default.CloudServerPrefix + "get/chromacam/order";
            // Opens the order URL in the user's default browser as a separate process.
            System.Diagnostics.Process.Start(new ProcessStartInfo(OrderUrl));

        }

        private void Login_ChromaCam_Click(object sender, RoutedEventArgs e)
        {
            App app = System.Windows.Application.Current as App;
            // Create the MSI updater so that check for updates will do something
            app.mUpdater = new Updater(App.UPDATE_URL, app.GetCurrentLanguage());
            // The updater has to exist before the login panel loads, so the update check starts
            // before this window closes.
            app.mUpdater.CheckForUpdates();
            app.LoadLoginPanel();
            // Closing raises Window_Closed, which closes the settings window and disposes the tray
            // icon.
            this.Close();
        }

    }
    /// <summary>
    /// Class to describe the allowable time in a license
    /// </summary>
    public class Valid
    {
        /// <summary>
        /// Indicator of the time remaining on a trial
        /// </summary>
        public int time_remaining { get; set; }
        /// <summary>
        /// Flag to state if the trial is timed out or not
        /// </summary>
        public bool trial_valid { get; set; }
    }
    /// <summary>
    /// Class to describe trialvalid
    /// </summary>
    public class Invalid
    {
        /// <summary>
        /// Flag to state if the trial is timed out or not
        /// </summary>
        public bool trial_valid { get; set; }

    }
}
