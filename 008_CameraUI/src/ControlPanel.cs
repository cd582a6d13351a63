/*
 * Sets up a control-panel window: the folders it uses, the preview collections for filters,
 * videos, splash screens, org logos and themes, avatars and animations, and the settings that
 * record the current choice in each. It also keeps a background service connection alive through
 * one timer. The timer first retries connecting, then switches to pinging once connected. Service
 * calls go through ErrorHandledClientCall, which serializes them on thriftConnectionLock and
 * retries or reconnects on failure. Most loaders both read and repair Properties.Settings.Default,
 * dropping entries whose files no longer load, so the order they run in decides what the service
 * is told is selected.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using NetworkHandler;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ElroRia;
using PPTExportLib;
using PsyLandmarksDisplayHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;
using System.Management;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Thrift.Protocol;
using System.IO;
using psy;
using Newtonsoft.Json.Serialization;
using System.ServiceProcess;
using System.Reflection;
using System.Windows.Controls.Primitives;
using System.Web.Script.Serialization;
using System.Net.NetworkInformation;
using System.Linq;
using System.Windows.Forms;
using HtmlAgilityPack;
using QRCoder;
using Point = System.Windows.Point;
using Application = System.Windows.Application;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using System.Web.UI;
using Microsoft.Win32;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        #region Unsplash

        /// <summary>
        /// Builds the temp folder for downloaded theme images, plus an "imported" subfolder,
        /// creating both if absent. Directory.CreateDirectory does nothing when the folder already
        /// exists.
        /// </summary>
        private void DetermineUnsplashThemePath()
        {
            _unsplashThemePath = Path.GetTempPath() + @"\UnsplashTemp\";
            if (_unsplashThemePath != null)
            {
                if (!Directory.Exists(_unsplashThemePath))
                {
                    Directory.CreateDirectory(_unsplashThemePath);
                }
                string imported = _unsplashThemePath + @"\imported\";
                if (!Directory.Exists(imported))
                {
                    Directory.CreateDirectory(imported);
                }
            }
        }

        /// <summary>
        /// Points the org logo and theme paths under the roaming AppData folder and creates both
        /// folders. LoadAvatarDataAndSettings builds file names by appending directly to these
        /// paths, so each must keep its trailing backslash.
        /// </summary>
        public void DetermineOrgSettingPath()
        {
            _orgLogosPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Personify\ChromaCam\OrgSettings\Logos\";
            _orgThemesPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Personify\ChromaCam\OrgSettings\Themes\";
            if (!Directory.Exists(_orgLogosPath))
            {
                Directory.CreateDirectory(_orgLogosPath);
            }
            if (!Directory.Exists(_orgThemesPath))
            {
                Directory.CreateDirectory(_orgThemesPath);
            }
        }
        #endregion

        /// <summary>
        /// Prepares the temp folder that snapshots are written to, creating it on first use.
        /// </summary>
        public void DetermineSnapshotPath()
        {
            _snapshotTempFolderPath = Path.GetTempPath() + @"\chromacam_snapshot\";
            if (!Directory.Exists(_snapshotTempFolderPath))
            {
                Directory.CreateDirectory(_snapshotTempFolderPath);
            }
        }

        /// <summary>
        /// Rebuilds the filter previews. The first entry comes from fil1.png on a light gray brush,
        /// and one entry follows for each solid color brush.
        /// </summary>
        private void InitFiltersCollection()
        {
            FiltersCollection.Clear();
            IsSelectedFilters = true;
            // Create none image preview
            string fpath = GetAbsolutePath("fil1.png");
            FiltersImagePreview(fpath, Brushes.LightGray);
            foreach (var solid in SOLID_COLOR_BRUSH_LIST)
            {
                // Freezing makes each shared brush immutable, so it can be used by many previews
                // and across threads. Once frozen, it can no longer be changed in place.
                if (solid.CanFreeze)
                {
                    solid.Freeze();
                }
                FiltersImagePreview(null, solid);
            }
        }

        /// <summary>
        /// Loads custom video thumbnails into VideosCollection. The thumbnail and video settings
        /// lists are parallel: the entry at index i in one belongs with the entry at index i in the
        /// other.
        /// </summary>
        private void InitVideosCollection()
        {
            VideosCollection.Clear();

            // When the videos folder is gone or the two lists differ in length, the pairing can't
            // be trusted, so both lists are cleared and the index reset rather than partly
            // repaired.
            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\personify\ChromaCam\Videos") || Properties.Settings.Default.CustomVideoThumbnails.Count != Properties.Settings.Default.CustomVideos.Count)
            {
                //There is no media folder found or videos and thumbnails don't match
                // Reset the values for image preview and remove media from property collections
                Properties.Settings.Default.CurrentVideoIndex = 0;
                Properties.Settings.Default.CustomVideos.Clear();
                Properties.Settings.Default.CustomVideoThumbnails.Clear();
                Properties.Settings.Default.Save();
                return;
            }

            // Iterating from the end lets RemoveAt drop a bad pair without shifting the indices
            // still to be visited. For example, with 3 pairs where index 1 fails, indices 2, 1, 0
            // are still visited correctly.
            for (int idx = Properties.Settings.Default.CustomVideoThumbnails.Count - 1; idx >= 0; idx--)
            {
                string imgPath = GetAbsolutePath(Properties.Settings.Default.CustomVideoThumbnails[idx]);
                //check for video associated with the thumb
                string vidPath = SearchVideoFromThumbnail(imgPath);
                // A pair is dropped when its thumbnail fails to load or when no video file is
                // found for it. Both lists lose the same index so they stay aligned.
                if (DisplayImagePreview(imgPath, true, 0, VideosCollection, SupportFeature.VIDEO) != ImageStatus.ImageLoaded || string.IsNullOrEmpty(vidPath))
                {
                    Properties.Settings.Default.CustomVideoThumbnails.RemoveAt(idx);
                    Properties.Settings.Default.CustomVideos.RemoveAt(idx);
                    Properties.Settings.Default.Save();
                }
            }

            if (VideosCollection.Count > 0)
            {
                IsShowVideoCollection = true;
            }
            // Logs both list sizes after cleanup; they should be equal here.
            mLogger.Log(Severity.Informational, $"Video and thumbnail size: {Properties.Settings.Default.CustomVideoThumbnails.Count} {Properties.Settings.Default.CustomVideos.Count}");
        }

        // Check if the settings contain the updated imagers or not
        private void ValidateDefaultAvatars()
        {
            // Sets UseFactoryAvatars when the stored default list doesn't look current. To count
            // as current it needs at least 4 entries, the first 3 equal to the package avatar
            // paths, and a 4th ending in ".rvrm". For example, a stored list with exactly the 3
            // package paths fails the Count > 3 test and triggers a factory rebuild.
            bool useTrueList = false;
            if ((Properties.Settings.Default.DefaultAvatars.Count - 1) >= 2 &&
                Properties.Settings.Default.DefaultAvatars[0].FilePath == _packageAvatars[0] &&
                Properties.Settings.Default.DefaultAvatars[1].FilePath == _packageAvatars[1] &&
                Properties.Settings.Default.DefaultAvatars[2].FilePath == _packageAvatars[2])
            {
                if (Properties.Settings.Default.DefaultAvatars.Count > 3 && Properties.Settings.Default.DefaultAvatars[3].FilePath.EndsWith(".rvrm"))
                {
                    useTrueList = true;
                }
            }

            if (!useTrueList)
            {
                Properties.Settings.Default.UseFactoryAvatars = true;
            }
        }

        // Use this side to control what's in the list
        private void InitDefaultAvatars(bool validate = false)
        {
            // Optionally validates first, so a stale stored list is replaced on this same call.
            if (validate)
            {
                ValidateDefaultAvatars();
            }

            // Rebuilds the default avatar list from _packageAvatars in package order, since Insert
            // at Count appends. It then clears the flag and saves, so the rebuild happens once
            // until something sets the flag again.
            if (Properties.Settings.Default.UseFactoryAvatars)
            {
                List<CustomAvatar> tempCustomAvatars = new List<CustomAvatar>();
                for (int i = 0; i < _packageAvatars.Length; i++)
                {
                    tempCustomAvatars.Insert(tempCustomAvatars.Count, new CustomAvatar(GetDefaultAvatarAbsolutePath(_packageAvatars[i])));
                }

                Properties.Settings.Default.DefaultAvatars = tempCustomAvatars;
                Properties.Settings.Default.UseFactoryAvatars = false;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Replaces the stored default animation paths with the package animations, resolved to
        /// absolute paths, whenever UseFactoryAnimations is set. It then clears the flag and saves.
        /// </summary>
        private void InitDefaultAnimations(bool validate = false)
        {
            if (Properties.Settings.Default.UseFactoryAnimations)
            {

                System.Collections.Specialized.StringCollection tempCustomAnimations = new System.Collections.Specialized.StringCollection();
                for (int i = 0; i < _packageAnimations.Length; i++)
                {
                    tempCustomAnimations.Insert(tempCustomAnimations.Count, GetDefaultAnimationAbsolutePath(_packageAnimations[i]));
                }

                Properties.Settings.Default.DefaultAnimations = tempCustomAnimations;
                Properties.Settings.Default.UseFactoryAnimations = false;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Rebuilds the splash screen picker and applies the saved choice. It must run on the UI
        /// thread, so calls from other threads are re-posted through the dispatcher and return at
        /// once.
        /// </summary>
        public void InitSplashScreenSettingsData()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(InitSplashScreenSettingsData));
                return;
            }
            try
            {

                int indexSplash = 0;
                // Defaults go in first and custom screens after them. indexSplash counts the
                // inserted buttons, so the list order is defaults, then customs.
                SplashScreenCollection.Clear();
                //Insert theme setting
                if (Properties.Settings.Default.DefaultSplashScreen.Count == 0)
                {
                    // Both inserts go at position 0, so the final order is OffSplashScreen at 0
                    // and NoCameraFrame at 1. Index 1 is the fallback used further down.
                    Properties.Settings.Default.DefaultSplashScreen.Insert(0, "Assets//NoCameraFrame.png");
                    Properties.Settings.Default.DefaultSplashScreen.Insert(0, "Assets//OffSplashScreen.png");
                }

                for (int idx = 0; idx < Properties.Settings.Default.DefaultSplashScreen.Count; idx++)
                {
                    BitmapImage img = new BitmapImage();
                    string imgPath = GetAbsolutePath(Properties.Settings.Default.DefaultSplashScreen[idx]);
                    // Only images that load get a button. If one fails, the later buttons shift
                    // down and stored indices no longer line up with the settings list.
                    if (GetImageStatus(imgPath, ref img, SplashScreenCollection, false) == ImageStatus.ImageLoaded)
                    {
                        ThemeButton tb = new ThemeButton();
                        tb.Thumbnail = img;
                        tb.Margin = _themeButtonMargin;
                        tb.URL = imgPath;
                        tb.Width = 130;
                        tb.Height = 80;
                        tb.EnableDelete = false;
                        tb.MouseLeftButtonDown += new MouseButtonEventHandler(btnSplashScreenSelect_Click);
                        // The NoCameraFrame screen is the only free default. Every other default
                        // is locked unless premium content is enabled.
                        tb.FreeItem = imgPath.Contains("NoCameraFrame");
                        tb.IsLocked = !tb.FreeItem && !PremiumContentEnabled;
                        SplashScreenCollection.Insert(indexSplash, tb);
                        indexSplash++;
                    }
                }

                if (PremiumContentEnabled)
                {
                    // Custom screens that fail to load are gathered first and removed after the
                    // loop, because removing inside the index loop would skip the next entry.
                    List<string> invalidCustomSplashScreens = new List<string>();
                    for (int idx = 0; idx < Properties.Settings.Default.CustomSplashScreen.Count; idx++)
                    {
                        BitmapImage img = new BitmapImage();
                        string imgPath = GetAbsolutePath(Properties.Settings.Default.CustomSplashScreen[idx]);
                        if (GetImageStatus(imgPath, ref img, SplashScreenCollection, false) == ImageStatus.ImageLoaded)
                        {
                            ThemeButton tb = new ThemeButton();
                            tb.Thumbnail = img;
                            tb.Margin = _themeButtonMargin;
                            tb.URL = imgPath;
                            tb.Width = 130;
                            tb.Height = 80;
                            tb.EnableDelete = true;
                            tb.MouseLeftButtonDown += new MouseButtonEventHandler(btnSplashScreenSelect_Click);
                            tb.DeleteButton.Click += new RoutedEventHandler(btnSplashScreenDelete_Click);
                            tb.FreeItem = false;
                            tb.IsLocked = false;
                            SplashScreenCollection.Insert(indexSplash, tb);
                            indexSplash++;
                        }
                        else
                        {
                            invalidCustomSplashScreens.Add(Properties.Settings.Default.CustomSplashScreen[idx]);
                        }
                    }

                    foreach (string invalidScreen in invalidCustomSplashScreens)
                    {
                        Properties.Settings.Default.CustomSplashScreen.Remove(invalidScreen);
                    }
                }
                else
                {
                    // Without premium content, custom screens are deleted from disk one by one. A
                    // failure is logged and the loop goes on, and the list is then emptied.
                    if (Properties.Settings.Default.CustomSplashScreen.Count > 0)
                    {
                        for (int i = 0; i < Properties.Settings.Default.CustomSplashScreen.Count; i++)
                        {
                            try
                            {
                                File.Delete(Properties.Settings.Default.CustomSplashScreen[i]);
                            }
                            catch (Exception)
                            {
                                App curApp = (App)Application.Current;
                                if (curApp.mLogger != null)
                                {
                                    curApp.mLogger.Log(Severity.Error, "Failed to delete previous splash screen: " + Properties.Settings.Default.CustomSplashScreen[i]);
                                }
                            }
                        }
                    }

                    Properties.Settings.Default.CustomSplashScreen.Clear();
                    // A selected index past 1 would point at a custom screen that no longer
                    // exists, so the selection falls back to index 1 and the path is cleared.
                    if (Properties.Settings.Default.CurrentSplashScreenIndex > 1)
                    {
                        Properties.Settings.Default.CurrentSplashScreenIndex = 1;
                        Properties.Settings.Default.CurrentSplashScreenPath = string.Empty;
                    }
                    Properties.Settings.Default.Save();
                }

                // Falls back to the second default when no path is stored or the index is beyond
                // the buttons built. For example, with 3 buttons a stored index of 3 fails the
                // Count - 1 = 2 test and becomes 1.
                if (Properties.Settings.Default.CurrentSplashScreenPath == string.Empty ||
                    Properties.Settings.Default.CurrentSplashScreenIndex > (SplashScreenCollection.Count - 1))
                {
                    Properties.Settings.Default.CurrentSplashScreenPath = GetAbsolutePath(Properties.Settings.Default.DefaultSplashScreen[1]);
                    Properties.Settings.Default.CurrentSplashScreenIndex = 1;
                }

                // Applies the selection through the same handler a click uses, with null event
                // args. If fewer than 2 buttons exist this throws and is logged by the catch
                // below.
                this.btnSplashScreenSelect_Click(SplashScreenCollection[Properties.Settings.Default.CurrentSplashScreenIndex], null);
                Properties.Settings.Default.Save();
            }
            catch (Exception e)
            {
                App curApp = (App)Application.Current;
                if (curApp.mLogger != null)
                {
                    curApp.mLogger.Log(Severity.Error, "Initalize splash screen failed: " + e.Message);
                }
            }
        }

        #region INotifyPropertyChanged

        #region Profile

        /// <summary>
        /// Login state. Setting the same value does nothing; a real change is sent to the service
        /// as SetLogout with the inverted value.
        /// </summary>
        public bool IsLoggedIn
        {
            get
            {
                return mIsLoggedIn;
            }
            set
            {
                if (mIsLoggedIn == value)
                {
                    return;
                }
                else
                {
                    mIsLoggedIn = value;
                }
                ErrorHandledClientCall(() => client.SetLogout(!mIsLoggedIn));
            }
        }
        #endregion

        #region Remove file
        /// <summary>
        /// Deletes a file if it exists. A missing file and a failed delete are both only logged, so
        /// callers never see an exception from here.
        /// </summary>
        private void DeleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception ex)
                {
                    mLogger?.Log(Severity.Error, $"Fail to delete file: {filePath}. Because of: {ex.Message}");
                }
            }
            else
            {
                mLogger?.Log(Severity.Error, $"Fail to delete file: {filePath} is not found");
            }
        }
        #endregion

        /// <summary>
        /// Loads org logos and themes, then the default avatars, and restores the avatar the user
        /// had showing. After that it applies avatar visibility, animations and avatar mode.
        /// </summary>
        private async void LoadAvatarDataAndSettings()
        {
            // A missing org setting or list yields no items. Each name is joined straight onto the
            // org folder paths set up by DetermineOrgSettingPath.
            var icons = (_orgSetting?.OrgLogos ?? new List<RalbeRex.OrgLogo>()).Select(x => $"{_orgLogosPath}{x.Name}");
            var themes = (_orgSetting?.OrgBackgrounds ?? new List<RalbeRex.OrgBackground>()).Select(x => $"{_orgThemesPath}{x.Name}");
            foreach (var icon in icons)
            {
                if (File.Exists(icon))
                {
                    DisplayImagePreview(icon, false, 0, IconCollection, SupportFeature.ICONS);
                }
            }
            foreach (var theme in themes)
            {
                if (File.Exists(theme))
                {
                    DisplayImagePreview(theme, false, 0, ThemesCollection, SupportFeature.BACKGROUNDS);
                }
            }

            // Validates and, if needed, rebuilds the default avatar list before the previews are
            // built from it.
            InitDefaultAvatars(true);
            foreach (string avatarPath in Properties.Settings.Default.DefaultAvatars.Select(x => x.FilePath))
            {
                AddAvatarImagePreview(new CreatorAvatar("", avatarPath, CreatorAvatarStatus.NONE), 0, true);
            }

            // Avatar models part 1.  Previously this was set to -1.  Set to 0 just for initial selection.
            string savedAvatarPath = Properties.Settings.Default.CurrentAvatarPath;
            // Selection is cleared up front, so only a successful match below restores it.
            // Otherwise the fallback or the hidden branch applies.
            Properties.Settings.Default.CurrentAvatarIndex = 0;
            Properties.Settings.Default.CurrentAvatarPath = "";

            bool showAvatarAfterAllSettingsSuccess = false;

            if (Properties.Settings.Default.IsShowingAvatar)
            {
                try
                {
                    // Looks for the button whose URL is the saved avatar path. A direct match on
                    // ShowingAvatarPath, or a blank avatar, is selected without asking.
                    foreach (ThemeButton tb in AvatarsCollection)
                    {
                        if (savedAvatarPath == tb.URL)
                        {
                            // Try to recognize the correct item
                            if (Properties.Settings.Default.ShowingAvatarPath == tb.URL)
                            {
                                Properties.Settings.Default.CurrentAvatarIndex = AvatarsCollection.IndexOf(tb);
                                Properties.Settings.Default.CurrentAvatarPath = tb.URL;
                                showAvatarAfterAllSettingsSuccess = true;
                                break;
                            }

                            MessageBoxResult popupAnswer = MessageBoxResult.Yes;

                            // if it's a blank avatar, we want to load it anyway
                            if (CustomAvatar.IsBlankAvatar(Properties.Settings.Default.ShowingAvatarPath) == true)
                            {
                                Properties.Settings.Default.CurrentAvatarIndex = AvatarsCollection.IndexOf(tb);
                                Properties.Settings.Default.CurrentAvatarPath = tb.URL;
                                showAvatarAfterAllSettingsSuccess = true;
                                break;
                            }

                            string avatarFile = new FileInfo(Properties.Settings.Default.ShowingAvatarPath).Name;

                            // The warning is shown only once per ShowingAvatarPath, which
                            // ShowingPopupForAvatarPath remembers. On later loads of the same path
                            // popupAnswer keeps its Yes default, so the avatar is selected without
                            // asking again.
                            if (Properties.Settings.Default.ShowingPopupForAvatarPath != Properties.Settings.Default.ShowingAvatarPath)
                            {
                                Properties.Settings.Default.ShowingPopupForAvatarPath = Properties.Settings.Default.ShowingAvatarPath;

                                // Ask the user's permission to load other avatar
                                popupAnswer = System.Windows.MessageBox.Show("Do you want to load the avatar -" + avatarFile + "- while there are issues loading it?" +
                                    "\n\nOne possible reason is that the avatar is being used in another software and the file is locked.", "Warning  - ChromaCam ", MessageBoxButton.YesNo);
                            }

                            // Yes selects the avatar and marks it to be shown. No leaves the
                            // selection empty, so the fallback below picks the first avatar but
                            // the service is told not to show it.
                            if (popupAnswer == MessageBoxResult.Yes)
                            {
                                Properties.Settings.Default.CurrentAvatarIndex = AvatarsCollection.IndexOf(tb);
                                Properties.Settings.Default.CurrentAvatarPath = tb.URL;
                                showAvatarAfterAllSettingsSuccess = true;
                                break;
                            }

                            //otherwise, let's leave avatar index alone so we don't change the user's preference...
                        }
                    }

                    // Avatar models part 2.
                    // What if it's still -1, or what if it's not in the list?  Just set it to the first...
                    if ((-1 == Properties.Settings.Default.CurrentAvatarIndex || "" == Properties.Settings.Default.CurrentAvatarPath) && AvatarsCollection.Count > 0)
                    {
                        Properties.Settings.Default.CurrentAvatarIndex = 0;
                        Properties.Settings.Default.CurrentAvatarPath = AvatarsCollection[0].URL;
                    }
                }
                catch (NullReferenceException) { }
            }

            // The avatar views are shown only if the feature is supported and a non-empty path was
            // selected. When IsShowingAvatar was false the path stays empty, so the else branch
            // hides them.
            if (IsFeatureSupported(SupportFeature.AVATARS))
            {
                if (Properties.Settings.Default.CurrentAvatarIndex >= 0 && Properties.Settings.Default.CurrentAvatarPath.Length > 0)
                {
                    // The task is discarded, so the code below runs without waiting for the
                    // selection to finish.
                    _ = AvatarSelect_Click(AvatarsCollection[Properties.Settings.Default.CurrentAvatarIndex], null);

                    // Without premium content, the service gets the last custom avatar path and
                    // only free animations stay unlocked.
                    if (!PremiumContentEnabled)
                    {
                        ErrorHandledClientCall(() => client.SetCustomAvatarPath(Properties.Settings.Default.LastCustomAvatarPath));
                        //show free animations only
                        foreach (ThemeButton animOption in AnimationsCollection)
                        {
                            animOption.IsLocked = !animOption.FreeItem;
                        }
                    }

                    LoadAnimations();
                    // Scrolling is posted at ContextIdle so the list has generated its item
                    // containers before ScrollIntoView runs.
                    anim_view.Dispatcher.BeginInvoke(
                        DispatcherPriority.ContextIdle,
                        new Action(delegate ()
                        {
                            anim_view.ScrollIntoView(AnimationsCollection[Properties.Settings.Default.CurrentAnimationIndex]);
                        }));

                    // The service is told to show the avatar only if the saved one was restored.
                    // Otherwise it receives false.
                    if (showAvatarAfterAllSettingsSuccess == true)
                    {
                        // Start the boolean setting of "show avatar"
                        ErrorHandledClientCall(() => client.SetShowAvatar(Properties.Settings.Default.IsShowingAvatar));
                    }
                    else
                    {
                        ErrorHandledClientCall(() => client.SetShowAvatar(false));
                    }

                    avatar_view.Visibility = Visibility.Visible;
                    anim_view.Visibility = Visibility.Visible;

                    SetAvatarMode(Properties.Settings.Default.AvatarMode);
                }
                else
                {
                    avatar_view.Visibility = Visibility.Hidden;
                    anim_view.Visibility = Visibility.Hidden;

                    if (!PremiumContentEnabled)
                    {
                        ErrorHandledClientCall(() => client.SetCustomAvatarPath(Properties.Settings.Default.LastCustomAvatarPath));
                        //show free animations only
                        foreach (ThemeButton animOption in AnimationsCollection)
                        {
                            animOption.IsLocked = !animOption.FreeItem;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the animation list on the UI thread from the default animation paths. Entries
        /// that fail to build are removed from settings, walking backward so removals don't disturb
        /// later indices.
        /// </summary>
        private void LoadAnimations()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(LoadAnimations));
                return;
            }

            AnimationsCollection.Clear();
            InitDefaultAnimations(true);

            for (int idx = Properties.Settings.Default.DefaultAnimations.Count - 1; idx >= 0; idx--)
            {
                if (!AddAnimationImagePreview(Properties.Settings.Default.DefaultAnimations[idx], 0, true))
                {
                    Properties.Settings.Default.DefaultAnimations.RemoveAt(idx);
                }
            }

            if (AnimationsCollection.Count > 0)
            {
                // An out-of-range saved index is reset to 0 before it is used. For example, index
                // 5 with 3 animations becomes 0.
                if (Properties.Settings.Default.CurrentAnimationIndex >= AnimationsCollection.Count)
                {
                    Properties.Settings.Default.CurrentAnimationIndex = 0;
                }
                // The animation is applied only when an avatar index is set.
                if (Properties.Settings.Default.CurrentAvatarIndex >= 0)
                {
                    AnimationSelect_Click(AnimationsCollection[Properties.Settings.Default.CurrentAnimationIndex], null);
                }
            }
            if (!string.IsNullOrEmpty(Properties.Settings.Default.DefaultIdleAnimation))
            {
                // Every animation whose state equals the stored idle name is flagged DefaultIdle.
                // If several match, DefaultIdleAnimation ends up as the last one.
                for (int i = 0; i < AnimationsCollection.Count; i++)
                {
                    if (AnimationsCollection[i].AnimationState == Properties.Settings.Default.DefaultIdleAnimation)
                    {
                        DefaultIdleAnimation = AnimationsCollection[i];
                        DefaultIdleAnimation.DefaultIdle = true;
                    }
                }
            }
        }


        /// <summary>
        /// Turns the avatar off on the UI thread. Settings are updated and saved before the service
        /// is told, so the stored state already reads off even if the call fails.
        /// </summary>
        private void TurnOffAvatar()
            {
            if (!Dispatcher.CheckAccess())
            {
                // Invoke the same function in UI thread
                Dispatcher.BeginInvoke(new Action(TurnOffAvatar));
                return;
            }

            // Update shared object first        
            Properties.Settings.Default.CurrentAvatarIndex = 0;
            Properties.Settings.Default.CurrentAvatarPath = "";
            Properties.Settings.Default.IsShowingAvatar = false;
            Properties.Settings.Default.Save();

            ErrorHandledClientCall(() =>
            {
                this.client.SetShowAvatar(false);
                mLogger.Log(Severity.Informational, "Avatar OFF");
            });
        }

        #endregion

        /// <summary>
        /// Restores the saved window position. App.ResolvePanelPosition may adjust top and left for
        /// the window size before they are applied.
        /// </summary>
        private void SetPanelPosition()
        {
            App curApp = (App)Application.Current;
            double top = CameraUI.Properties.Settings.Default.Top;
            double left = CameraUI.Properties.Settings.Default.Left;
            curApp.ResolvePanelPosition(ref top, ref left, Width, Height);
            Top = top;
            Left = left;
        }

        /// <summary>
        /// Finishes setup once the window has loaded: state, position, version and watermark text,
        /// build labels, login name, the embedded browser, the permission popup and power events.
        /// </summary>
        private void Window_Loaded(object sender, EventArgs e)
        {
            App curApp = (App)Application.Current;

            if (curApp.m_startMinimized == false)
            {
                WindowState = WindowState.Normal;
            }

            SetPanelPosition();

            this.VersionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            ResourceManager CopyrightString = new ResourceManager("CameraUI.MidaVik", Assembly.GetExecutingAssembly());
            // The resource string is a format string; the current year is passed as its single
            // argument.
            this.CompanyWatermark = string.Format(CopyrightString.GetString("company_watermark"), DateTime.Now.Year.ToString());
            // The first matching branch sets the build label. Offline activation wins over
            // enterprise when both are enabled.
            if (curApp.IsLMIVersion())
            {
                BuildVersion = "GoToMeeting";
                IsLMI = true;
            }
            else if (IsOfflineActivationEnabled)
            {
                BuildVersion = "Offline";
                ProductOffer = "Enterprise";
            }
            else if (IsEnterpriseEnabled)
            {
                BuildVersion = ProductOffer = "Enterprise";
            }

            Username = string.IsNullOrEmpty(curApp.m_login) ? "" : curApp.m_login;

            FrameworkElement uielement = OAuthLoginPanel;
            mTransparentWebBrowserTwitch.TargetElement = uielement;
            mTransparentWebBrowserTwitch.DocumentCompleted += mTransparentWebBrowserTwitch_OnDocumentCompleted;

            // Posted to the dispatcher so the modal popup opens after loading finishes instead of
            // blocking inside this handler. It is placed at fixed offsets from the main window.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Properties.Settings.Default.ShowPermissionPopup && this.IsPublicVersion == true)
                {
                    PermissionPopup permissionPopup = new PermissionPopup();
                    permissionPopup.Owner = this;
                    permissionPopup.Top = System.Windows.Application.Current.MainWindow.Top + 123;
                    permissionPopup.Left = System.Windows.Application.Current.MainWindow.Left + 175;
                    permissionPopup.ShowDialog();
                }
            }));

            // SystemEvents is static and holds a reference to this handler, so Window_Closed
            // removes it. A new delegate for the same method and target compares equal, so that
            // removal works.
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
        }

        /// <summary>
        /// Resume re-enables the control panel. The other power modes are only logged.
        /// </summary>
        void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    mLogger.Log(Severity.Warning, "Machine is resume from sleep/hibernate state");
                    EnableControlPanel();
                    break;
                case PowerModes.StatusChange:
                    mLogger.Log(Severity.Warning, "Machine is changing power state");
                    break;
                case PowerModes.Suspend:
                    mLogger.Log(Severity.Warning, "Machine is sleep/hibernate");
                    break;
            }
        }

        /// <summary>
        /// The popup check runs in a thread-pool continuation after the delay. ShowAdsJumboPopup
        /// marshals itself to the UI thread.
        /// </summary>
        private void ShowAdsJumboPopupWithDelay(int ms)
        {
            Task.Delay(ms).ContinueWith(t =>
            {
                ShowAdsJumboPopup();
            });
        }

        /// <summary>
        /// Shows the ad dialog only when premium content is off, ads are on, enough time has
        /// passed, and no ad dialog is already open.
        /// </summary>
        private void ShowAdsJumboPopup()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowAdsJumboPopup();
                }));
                return;
            }
            if (mPremiumContentEnabled || !mAdsJumboEnabled)
            {
                return;
            }

            // Elapsed time is in seconds and is compared against k_showAdsMinimumInterval.
            // mLastShowAdsTime changes only when a dialog was actually shown, so a skipped attempt
            // doesn't restart the wait.
            var timeSinceLastShownAdsInSeconds = (DateTime.Now - mLastShowAdsTime).TotalSeconds;
            if (timeSinceLastShownAdsInSeconds < k_showAdsMinimumInterval)
            {
                mLogger.Log(Severity.Informational, $"AdsJumbo Not shown, Time since last show ads: {timeSinceLastShownAdsInSeconds}s < {k_showAdsMinimumInterval}s");
                return;
            }

            // ShowDialog pumps messages while it blocks, so another queued call could re-enter
            // here. The flag stops a second dialog from opening, and it is cleared only after the
            // dialog closes.
            if (mIsAdsJumboShowing == false)
            {
                mIsAdsJumboShowing = true;
                if (WindowState != WindowState.Minimized)
                {
                    mLogger.Log(Severity.Informational, "AdsJumbo ShowDialog");
                    AdsJumboPopup adsJumbo = new AdsJumboPopup();
                    adsJumbo.ShowDialog();
                    mLastShowAdsTime = DateTime.Now;
                }
                else
                {
                    mLogger.Log(Severity.Informational, $"AdsJumbo Not shown: IsActive={this.IsActive}; WindowState={this.WindowState}");
                }

                mIsAdsJumboShowing = false;
            }
        }

        /// <summary>
        /// Removes the power handler, hands the remote-control packets to a background task, stops
        /// the reconnect timer and shuts the application down.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            SystemEvents.PowerModeChanged -= new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            if (remoteController.IsConnectionAlive)
            {
                // Runs in the background. A short wait gives pending packets time to arrive, then
                // each pending list is copied under its own lock so the send works on a fixed
                // snapshot.
                Task.Run(async () =>
                {
                    if (remoteControlPacketPendingCount > 0)
                    {
                        await Task.Delay(75);
                    }

                    var slides = new List<JObject>();
                    var connections = new List<JObject>();
                    var signals = new List<RemoteControlSignalPacket>();

                    lock (pendingPresentationPacketsLock)
                    {
                        slides.AddRange(pendingSlidePackets);
                        connections.AddRange(pendingConnectionPackets);
                    }
                    lock (remoteSignalPacketsLock)
                    {
                        signals.AddRange(pendingSignalPackets);
                    }
                    // A final signal packet with the connection state, last error and current
                    // packet id is added to the connection packets before sending.
                    JObject presentationSignal = new JObject();
                    presentationSignal.Add("IsConnectionAlive", remoteController.IsConnectionAlive);
                    presentationSignal.Add("LastError", remoteController.LastError);
                    presentationSignal.Add("Action", RemoteControlAction.Signal.ToString());
                    presentationSignal.Add("packetId", remoteControlPacketId);
                    connections.Add(presentationSignal);
                    await remoteController.SendPresentationPackets(false, slides, connections, signals);
                });
            }
            if (remoteRetryConnectTimer != null)
            {
                remoteRetryConnectTimer.Elapsed -= RemoteRetryConnectTimerEslapsed;
                remoteRetryConnectTimer.Stop();
                remoteRetryConnectTimer.Dispose();
            }
            // Shutdown is requested right away; it does not wait for the background send above.
            Application.Current.Shutdown();
        }

        #region Thrift communication

        #region Error Handled Calls

        /// <summary>
        /// call thrift method via <code>client</code> obj, with error handled
        /// </summary>
        /// <param name="method">a method to be wrapped with error handling logic</param>
        private void ErrorHandledClientCall(Action method)
        {
            // Makes up to 5 attempts, each holding thriftConnectionLock for the whole call, with a
            // 200 ms pause after each failure except the last. A call that keeps failing blocks
            // for about 800 ms plus the call times. Failure is not returned, so callers can't tell
            // it happened.
            bool callSucceeded = false;
            int retryTimes = 0;
            while (!callSucceeded && retryTimes < 5)
            {
                lock (thriftConnectionLock)
                {
                    try
                    {
                        // A null client counts as a failed attempt and is retried without
                        // reconnecting.
                        if (client != null)
                        {
                            method();
                            callSucceeded = true;
                        }
                        else
                        {
                            mLogger.Log(Severity.Error, "Send setting messing when client is null");
                        }
                    }
                    catch (System.IO.IOException e)
                    {
                        // An IOException whose cause is not a socket error triggers no reconnect,
                        // but the loop still retries.
                        if (e.InnerException is System.Net.Sockets.SocketException)
                        {
                            this.ActionWithThriftException(e, retryTimes);
                        }
                    }
                    catch (Thrift.Transport.TTransportException ex)
                    {
                        this.ActionWithThriftException(ex, retryTimes);
                    }
                    catch (Thrift.TApplicationException taEx)
                    {
                        this.ActionWithThriftException(taEx, retryTimes);
                    }
                    catch (Exception ex)
                    {
                        this.ActionWithThriftException(ex, retryTimes);
                    }
                }
                retryTimes++;
                if (retryTimes < 5 && !callSucceeded) { Thread.Sleep(200); } //pause for 200ms before trying again
            }
        }

        /// <summary>
        /// Logs the error. On the first failure it disconnects; on later failures it marks the
        /// connection down under connectedLock and reconnects. Either way the next attempt runs on
        /// a fresh connection.
        /// </summary>
        private void ActionWithThriftException(Exception ex, int retryTimes)
        {
            mLogger.Log(Severity.Error, ex.Message);
            if (retryTimes == 0)
            {
                // This would disconnect client after service not responding in the first time when change settings
                // After that it would set isConnected to false, so next setting change would need to reconnect
                Disconnect();
            }
            else
            {
                lock (connectedLock)
                {
                    this.isConnected = false;
                }
                this.Connect();
            }
        }

        /// <summary>
        /// Modal error box shown through Windows Forms when a setting can't be applied.
        /// </summary>
        private void ShowThriftSettingError()
        {
            System.Windows.Forms.MessageBox.Show("There is a problem applying the new setting, please try again.\n\nIf the problem persists, please contact our support team at support@vendor.example.", "ChromaCam", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        #endregion

        #region Channel connection management

        /// <summary>
        /// Puts the shared timer into connect mode: stop it, set the interval, make it repeat and
        /// attach tryConnecting.
        /// </summary>
        private void establishConnection(int interval)
        {
            stopTimer();

            // start the connection process
            isConnecting = true;
            thriftTimer.Interval = interval;
            thriftTimer.AutoReset = true;
            thriftTimer.Elapsed += tryConnecting;
            thriftTimer.Start();
        }

        /// <summary>
        /// Timer tick while connecting. TryEnter skips a tick instead of queuing it while an
        /// earlier tick still holds the lock. The finally releases the lock on every path,
        /// including the early return when Connect fails.
        /// </summary>
        private void tryConnecting(object sender, ElapsedEventArgs e)
        {
            if (Monitor.TryEnter(thriftTimerSyncLock))
            {
                if (!isConnecting) { Monitor.Exit(thriftTimerSyncLock); return; }
                // get a new transport channel
                try
                {
                    // in case the server process is not up, return immediately and try again on the next tick
                    if (!Connect()) { return; }
                    // connected to the server process
                    PostConnect();
                    // startPing reuses the same timer, switching it from connecting to pinging
                    // once a channel exists.
                    startPing(1000);
                    mStartTime = secondsSinceEpoch();
                    StartMetricsTimer();

                    // The first ColorConfiguration call to service before service started the camera
                    // Force to retrieving camera status after connected to service
                    PickCameraDuetoUpdatedEvent(0, "", true, 5);
                }
                finally
                {
                    Monitor.Exit(thriftTimerSyncLock);
                }
            }
        }

		/// <summary>
		/// Returns true if any of four listed product IDs under the shared vendor ID is connected
		/// over USB.
		/// </summary>
		public bool IsSpecialDeviceWithoutWatermark()
		{
			if (UsbNotification.IsDeviceConnected(LOGITECH_VID, C922_PID) ||
				UsbNotification.IsDeviceConnected(LOGITECH_VID, C922_PID_2) ||
				UsbNotification.IsDeviceConnected(LOGITECH_VID, BRIO_STREAM_PID) ||
				UsbNotification.IsDeviceConnected(LOGITECH_VID, BRIO_PID))
			{
				return true;
			}

			return false;
		}

        /// <summary>
        /// Rebuilds the feature table from the premium state and the connected camera, then sends
        /// it to the service.
        /// </summary>
        public void SetTierFeatures()
        {
			IsFeatureEnabled(PremiumFeatures.CUSTOM_BACKGROUND);
			// The Twitch answer is read before the table is rebuilt, so the check at the end can
			// see it change from enabled to disabled.
			bool twitchFeatureSupported = IsFeatureEnabled(PremiumFeatures.TWITCH_EVENTS);
            // Clear comes first because Dictionary.Add throws on a key that is already present.
            _tierFeatures.Clear();

            if (PremiumContentEnabled)
            {
                _tierFeatures.Add(PremiumFeatures.CUSTOM_BACKGROUND, true);
                _tierFeatures.Add(PremiumFeatures.CUSTOM_LOGO, true);
                _tierFeatures.Add(PremiumFeatures.ENTIRE_POWER_POINT, true);
                _tierFeatures.Add(PremiumFeatures.REMOVE_WATERMARK, true);
                _tierFeatures.Add(PremiumFeatures.STREAMING_EFFECTS, true);
                _tierFeatures.Add(PremiumFeatures.TWITCH_EVENTS, true);
                _tierFeatures.Add(PremiumFeatures.MAX_BLUR_LEVEL, true);
				_tierFeatures.Add(PremiumFeatures.MAX_FPS_LEVEL, true);
				_tierFeatures.Add(PremiumFeatures.ENTIRE_VIDEO, true);
                _tierFeatures.Add(PremiumFeatures.CUSTOM_AVATAR, true);
            }
            else
            {
                _tierFeatures.Add(PremiumFeatures.CUSTOM_BACKGROUND, false);
                _tierFeatures.Add(PremiumFeatures.CUSTOM_LOGO, false);
                _tierFeatures.Add(PremiumFeatures.ENTIRE_POWER_POINT, false);
                _tierFeatures.Add(PremiumFeatures.REMOVE_WATERMARK, false);
                _tierFeatures.Add(PremiumFeatures.STREAMING_EFFECTS, false);
                _tierFeatures.Add(PremiumFeatures.TWITCH_EVENTS, false);
                _tierFeatures.Add(PremiumFeatures.MAX_BLUR_LEVEL, false);
				_tierFeatures.Add(PremiumFeatures.MAX_FPS_LEVEL, false);
				_tierFeatures.Add(PremiumFeatures.ENTIRE_VIDEO, false);
                _tierFeatures.Add(PremiumFeatures.CUSTOM_AVATAR, false); 

                // Camera grants are an else-if chain, so only the first matching group applies.
                // For example, with only BRIO_STREAM_PID connected, watermark removal, streaming
                // effects and Twitch events are granted and the rest stay false.
                if (UsbNotification.IsDeviceConnected(LOGITECH_VID, C922_PID) ||
                    UsbNotification.IsDeviceConnected(LOGITECH_VID, C922_PID_2))
                {
                    _tierFeatures[PremiumFeatures.CUSTOM_BACKGROUND] = true;
                    _tierFeatures[PremiumFeatures.REMOVE_WATERMARK] = true;
                }
                else if (UsbNotification.IsDeviceConnected(LOGITECH_VID, BRIO_STREAM_PID))
                {
                    _tierFeatures[PremiumFeatures.REMOVE_WATERMARK] = true;
                    _tierFeatures[PremiumFeatures.STREAMING_EFFECTS] = true;
                    _tierFeatures[PremiumFeatures.TWITCH_EVENTS] = true;
                }
                else if (UsbNotification.IsDeviceConnected(LOGITECH_VID, BRIO_PID))
                {
                    _tierFeatures[PremiumFeatures.REMOVE_WATERMARK] = true;
                }

                // A temporary custom watermark grants the custom logo feature even without premium
                // content.
                if (_tempCustomWatermark) { _tierFeatures[PremiumFeatures.CUSTOM_LOGO] = true; }
            }

            // When Twitch events were available before this rebuild and aren't now, the bot is
            // switched off before the new features are sent.
            if (twitchFeatureSupported && !IsFeatureEnabled(PremiumFeatures.TWITCH_EVENTS))
            {
                ErrorHandledClientCall(() => client.SetTwitchBotActive(false));
            }
            ErrorHandledClientCall(() => client.SetTierFeatures(_tierFeatures));
        }

        /// <summary>
        /// Puts the shared timer into ping mode with the given interval, replacing the connect
        /// handler set up by establishConnection.
        /// </summary>
        private void startPing(int interval)
        {
            stopTimer();
            isPinging = true;
            thriftTimer.Interval = interval;
            thriftTimer.AutoReset = true;
            thriftTimer.Elapsed += pingServer;
            thriftTimer.Start();
        }

        /// <summary>
        /// Timer tick while connected. It asks whether to disconnect, reads feedback flags,
        /// refreshes camera status and the hardware auto flag, and checks the last segmentation
        /// error.
        /// </summary>
        private void pingServer(object sender, ElapsedEventArgs e)
        {
            if (Monitor.TryEnter(thriftTimerSyncLock))
            {
                if (!isPinging) { Monitor.Exit(thriftTimerSyncLock); return; }
                try
                {
                    bool shouldDisconnect = false;
                    int ueFeedback = 0;
                    // The client calls run on the UI thread, where ErrorHandledClientCall
                    // may block for up to its retry budget.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        ErrorHandledClientCall(() =>
                        {
                            shouldDisconnect = this.client.shouldDisconnect();
                            ueFeedback = this.client.GetUeFeedbackFlags();
                        });
                    }));
                    if (shouldDisconnect)
                    {
                        // Monitor locks are re-entrant, so Disconnect can take
                        // thriftConnectionLock again from here. The finally still releases the
                        // timer lock after the return.
                        lock (thriftConnectionLock)
                        {
                            // the server process is down
                            this.Disconnect();
                            return;
                        }
                    }
                    this.GetCameraStatus();
                    Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    {
                        mUeNotifier.UpdateFeedbackFlags(ueFeedback);
                    }));

					// Posted without waiting. The flag is true only when a camera has been opened
					// and the service reports support.
					Dispatcher.BeginInvoke(new Action(() =>
					{
						ErrorHandledClientCall(() =>
						{
							this.IsHardwareAutoGeEnabled = wasCameraOpened && client.GetHardwareAutoGESupported();
						});
					}));

					CheckPsySegLastError();
                }
                finally
                {
                    Monitor.Exit(thriftTimerSyncLock);
                }
            }
        }

        /// <summary>
        /// Reads the last segmentation error and decides which warning to show. A failed read
        /// leaves the success default, so nothing is shown.
        /// </summary>
        private void CheckPsySegLastError()
        {
            PsySegCode lastErr = PsySegCode.PSYSEG_SUCCESS;
            ErrorHandledClientCall(() => {
                lastErr = (PsySegCode)client.GetLastPsySegError();
            });

            // Any error other than the CPU fallback offers a service reset when
            // ShowResetServiceMessage is set. The CPU fallback gets its own warning when
            // ShowCPUWarning is set.
            if (lastErr != PsySegCode.PSYSEG_SUCCESS && lastErr != PsySegCode.PSYSEG_IS_USING_CPU && Properties.Settings.Default.ShowResetServiceMessage)
            {
                ShowPsySegErrorMsg(lastErr);
            }
            if (lastErr == PsySegCode.PSYSEG_IS_USING_CPU && Properties.Settings.Default.ShowCPUWarning)
            {
                ShowCPUWarning();
            }
		}

		#endregion
        /// <summary>
        /// Marshals to the UI thread and shows the CPU warning through ShowUnique.
        /// </summary>
        private void ShowCPUWarning()
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowCPUWarning();
                }));
                return;
            }

            ChromaCamCPUWarningMessageBox.ShowUnique();
        }

        /// <summary>
        /// On the UI thread, logs the error code and shows the reset prompt through ShowUnique.
        /// Answering Yes resets the service.
        /// </summary>
        private void ShowPsySegErrorMsg(PsySegCode errCode)
        {
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowPsySegErrorMsg(errCode);
                }));
                return;
            }
            App curApp = (App)Application.Current;
            if (curApp.mLogger != null)
            {
                curApp.mLogger.Log(Severity.Error, "Psyseg return init code error: " + errCode);
            }
            System.Windows.Forms.DialogResult answer = ChromaCamResetServiceMessageBox.ShowUnique();
            if (answer == System.Windows.Forms.DialogResult.Yes)
            {
                Reset(true);
                if (curApp.mLogger != null)
                {
                    curApp.mLogger.Log(Severity.Informational, $"User has reset service due to hardware changed.");
                }
            }
        }

        #endregion
    }
}
