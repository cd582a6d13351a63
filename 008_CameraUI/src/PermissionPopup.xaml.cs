/*
 * Runs a consent popup. The usage and crash report checkboxes are written to the application
 * settings when the window closes, and ShowPermissionPopup is cleared at the same time. The
 * subscribe checkbox mirrors a server-side user setting: Loaded reads it and Click writes it, each
 * through a BackgroundWorker that calls the app's m_nxCloud object off the UI thread and reports
 * back through success or failure callbacks. The box is disabled while a request is pending and is
 * re-enabled when the request ends, except that a failed read leaves it disabled.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Reflection;
using System.Windows;
using CameraUI.Properties;
using Newtonsoft.Json.Linq;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for PermissionPopup.xaml
    /// </summary>
    public partial class PermissionPopup : ChromaCamPopup
    {
        private bool _streamerEdition = false;

        /// <summary>
        /// Raises a change notification on every set, including one that repeats the current value.
        /// </summary>
        public bool StreamerEdition
        {
            get
            {
                return _streamerEdition;
            }
            set
            {
                _streamerEdition = value;
                OnPropertyChanged("StreamerEdition");
            }
        }

        public PermissionPopup()
        {
            InitializeComponent();
            var app = System.Windows.Application.Current as App;

            // Set visibility of StreamerEdition License Only controls
            var controlPanel = app.getControlPanel();
            // Without a control panel, StreamerEdition stays false and the background keeps its
            // default.
            if (controlPanel != null)
            {
                StreamerEdition = controlPanel.StreamerEdition;
                var converter = new BooleanToPopupBackgroundConverter();
                // The as cast leaves ContentBackground null if the converter returns anything
                // other than a SolidColorBrush.
                ContentBackground = converter.Convert(controlPanel.StreamerEdition, null, null, null) as System.Windows.Media.SolidColorBrush;
            }

            ShowInTaskbar = false;

        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void PermissionPopup_Closing(object sender, CancelEventArgs e)
        {
            // Runs on every close, whether by Confirm or otherwise, so the choices are saved
            // either way. An unchecked or indeterminate box is saved as false.
            CameraUI.Properties.Settings.Default.SendBasicUsage = cbx_BasicUsage.IsChecked == true;
            CameraUI.Properties.Settings.Default.SendCrashReport = cbx_CrashReport.IsChecked == true;
            CameraUI.Properties.Settings.Default.ShowPermissionPopup = false;
            CameraUI.Properties.Settings.Default.Save();
        }

        private void PermissionPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // The box stays disabled until the read succeeds. Because no error handler is given, a
            // failed read leaves it disabled and unchanged.
            cbx_Subscribe.IsEnabled = false;
            GetUserSetting("subscribe",
                (value) =>
                {
                    // The value is the boxed bool that GetUserSetting's worker stores as its
                    // result.
                    cbx_Subscribe.IsChecked = (bool)value;
                    cbx_Subscribe.IsEnabled = true;
                },
                null
            );
        }

        private void cbx_Subscribe_Click(object sender, RoutedEventArgs e)
        {
            cbx_Subscribe.IsEnabled = false;
            // The click has already toggled IsChecked, so the new state is the value that is sent.
            SetUserSetting("subscribe", cbx_Subscribe.IsChecked == true,
                () =>
                {
                    (System.Windows.Application.Current as App).Dispatcher.BeginInvoke(new Action(() =>
                    {
                        cbx_Subscribe.IsEnabled = true;
                    }));
                },
                () =>
                {

                    (System.Windows.Application.Current as App).Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ChromaCamMessageBox.Show(this,
                                                new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly()).GetString("ProblemConnectingToServer"),
                                                "ChromaCam",
                                                MessageBoxButton.OK,
                                                MessageBoxImage.Error
                                            );
                        // Flips the box back to its state before the click, because the write
                        // failed.
                        cbx_Subscribe.IsChecked = !cbx_Subscribe.IsChecked;

                        cbx_Subscribe.IsEnabled = true;
                    }));


                }
            );
        }

        /// <summary>
        /// isSuccess is written on the worker thread and read in RunWorkerCompleted after DoWork
        /// ends. A missing m_nxCloud leaves it false, and an exception in DoWork arrives as
        /// ew.Error, so both cases go to errorHandler. Either handler may be null.
        /// </summary>
        public void SetUserSetting(string key, bool newValue, Action completeHandler, Action errorHandler)
        {
            bool isSuccess = false;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                var app = (System.Windows.Application.Current as App);
                if (app.m_nxCloud != null)
                {
                    isSuccess = app.m_nxCloud.SetUserSetting(key, newValue);
                }
            };
            worker.RunWorkerCompleted +=
            (obj, ew) =>
            {
                if (ew.Error != null || ew.Cancelled || !isSuccess)
                {
                    if (errorHandler != null)
                        errorHandler();
                }
                else if (completeHandler != null)
                    completeHandler();
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Follows the same pattern as SetUserSetting and passes the read value as ew.Result. If
        /// m_nxCloud is missing, Result stays null, but isSuccess is also false, so completeHandler
        /// is never called with null.
        /// </summary>
        public void GetUserSetting(string key, Action<object> completeHandler, Action errorHandler)
        {
            bool isSuccess = false;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                var app = (System.Windows.Application.Current as App);
                if (app.m_nxCloud != null)
                {
                    bool isActive = false;
                    isSuccess = app.m_nxCloud.GetUserSetting(key, out isActive);
                    e.Result = isActive;
                }
            };
            worker.RunWorkerCompleted +=
            (obj, ew) =>
            {
                if (ew.Error != null || ew.Cancelled || !isSuccess)
                {
                    if (errorHandler != null)
                        errorHandler();
                }
                else if (completeHandler != null)
                    completeHandler(ew.Result);
            };
            worker.RunWorkerAsync();
        }
    }
}
