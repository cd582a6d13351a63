/*
 * Shows a popup over the app's main window that hosts an interstitial ad, and closes it when the
 * ad goes away or, after three seconds, through the CloseWindow command. The constructor starts a
 * one-shot timer that sets mCanClosePopup, asks the ad to show, and subscribes to the ad's
 * visibility changes. The visibility handler tracks whether the ad has appeared, so only a hide
 * that follows a show closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AdsJumboWinForm;
using Timer = System.Timers.Timer;

namespace CameraUI
{
    public partial class AdsJumboPopup : ChromaCamPopup
    {
        /// <summary>
        /// Set on the first visible change and cleared on the next hide, so a hide with no show
        /// before it leaves the window open.
        /// </summary>
        private bool mAdsHasShown;
        /// <summary>
        /// Stays false until the timer elapses, and DoCloseWindow ignores requests until then.
        /// </summary>
        private bool mCanClosePopup;
        private Timer mCanClosePopupTimer;

        #region View specific properties.

        // For Logging.
        private psy.WLogger mLogger;
        // The ad is a keyed resource, so it is looked up by its key.
        private InterstitialAd interstitialAd
        {
            get { return (InterstitialAd)Resources["interstitialAd"]; }
        }
        public ICommand CloseWindow
        {
            get
            {
                // Built on first read and reused afterwards, so every binding gets the same
                // command instance.
                if (_closeWindow == null)
                    _closeWindow = new RelayCommand((param) => this.DoCloseWindow());

                return _closeWindow;
            }
        }
        private ICommand _closeWindow = null;
        #endregion

        #region Constructor.
        public AdsJumboPopup()
        {
            InitializeComponent();
            App application = Application.Current as App;
            mLogger = application.mLogger;
            Window parWindow = Application.Current.MainWindow;
            if(parWindow != null)
            {
                Owner = parWindow;
                Loaded += (sender, evt) =>
                {
                    // Centers on the main window, e.g. parent Top 100 and Height 800 with popup
                    // Height 400 gives Top 100 + 200 = 300.
                    Top = parWindow.Top + (parWindow.Height - this.Height) / 2;
                    Left = parWindow.Left + (parWindow.Width - this.Width) / 2;
                };
            }
            ShowInTaskbar = false;

            // Allow closing the popup after 3 seconds.
            mCanClosePopupTimer = new Timer();
            mCanClosePopupTimer.Interval = 3000;
            // With AutoReset off the timer fires once, so the flag is set a single time and never
            // cleared.
            mCanClosePopupTimer.AutoReset = false;
            mCanClosePopupTimer.Elapsed += CanClosePopupTimer_Elapsed;
            mCanClosePopupTimer.Start();

            mLogger.Log(psy.Severity.Info, "AdsJumboPopup ShowInterstitialAd");
            interstitialAd.ShowInterstitialAd("YOUR_ADSJUMBO_APP_ID");
            interstitialAd.VisibleChanged += InterstitialAd_VisibleChanged;
        }

        private void CanClosePopupTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            mCanClosePopup = true;
        }
        private void InterstitialAd_VisibleChanged(object sender, EventArgs e)
        {
            if(interstitialAd.Visible)
            {
                if(mAdsHasShown == false)
                {
                    mLogger.Log(psy.Severity.Info, "AdsJumboPopup InterstitialAd Visible");
                    mAdsHasShown = true;
                }
            }
            else if(mAdsHasShown == true)
            {
                mLogger.Log(psy.Severity.Info, "AdsJumboPopup InterstitialAd Closed");
                mAdsHasShown = false;
                Close();
            }
        }
        private void DoCloseWindow()
        {
            if(mCanClosePopup)
            {
                mLogger.Log(psy.Severity.Info, "AdsJumboPopup DoCloseWindow");
                Close();
            }
        }
        #endregion
    }
}
