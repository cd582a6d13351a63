/*
 * Connects remote-control messages to this control panel: each SettingType gets a handler,
 * registered through remoteController.InitUpdateAction, that applies an incoming value to the
 * window. Every handler first pattern-matches the payload against the one data class it expects
 * (integer, double, boolean, string, byte array, file, keyboard or tab) and does nothing when the
 * type differs. A matched value is then either written to a property or control, or replayed
 * through the same click handler the UI uses, usually with null event arguments. Index-based
 * handlers check the index against their collection first and silently skip bad values, while a
 * few handlers throw an exception when they cannot apply the value.
 */
using CameraUI.Properties;
using Microsoft.Win32;
using Newtonsoft.Json;
using NetworkHandler.SettingHandler;
using PPTExportLib;
using ElroRia;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Shapes;
using Xceed.Wpf.Toolkit;

namespace CameraUI
{
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : Window, INotifyPropertyChanged, IComponentConnector, IStyleConnector
    {
        /// <summary>
        /// Registers all handlers in one pass; each call pairs one SettingType with a lambda that
        /// runs when a matching remote update arrives, and every registration passes true as the
        /// third argument.
        /// </summary>
        void InitRemoteControlUpdateAction()
        {
            remoteController.InitUpdateAction(SettingType.SelectedBackgroundIndex, (data) => {
                if (data is SettingIntegerData temp)
                {
                    // The backgrounds list is switched on before the bounds check, so an
                    // out-of-range index still switches the list without applying a theme; for
                    // example, index 5 with three themes only sets IsSelectedMyBackgrounds.
                    IsSelectedMyBackgrounds = true;
                    if (temp.Value >= 0 && temp.Value < ThemesCollection.Count)
                    {
                        ThemeSelect_Click(ThemesCollection[temp.Value], null);
                    }
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SelectedSplashscreenIndex, (data) => {
                // Negative or too-large indexes are dropped with no error; for example, -1 or
                // Count leaves the current splash screen unchanged.
                if (data is SettingIntegerData temp && temp.Value >= 0 && temp.Value < SplashScreenCollection.Count)
                {
                    btnSplashScreenSelect_Click(SplashScreenCollection[temp.Value], null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.BackgroundPresenterX, (data) => {
                if (data is SettingDoubleData temp)
                {
                    // The double is taken as it arrives, with no range check here.
                    BackgroundPresenterOffset = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.BackgroundPresenterZ, (data) => {
                if (data is SettingDoubleData temp)
                {
                    BackgroundPresenterScale = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SelectedCameraLanguage, (data) => {
                if (data is SettingIntegerData temp)
                {
                    // Unlike the collection-based handlers, the index goes to the combo box
                    // without a bounds check.
                    cboLanguage.SelectedIndex = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SelectedSourceIndex, (data) => {
                if (data is SettingIntegerData temp)
                {
                    cboCameras.SelectedIndex = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SegmentationQLevel, (data) => {
                if (data is SettingIntegerData temp)
                {
                    // Slider is a RangeBase, so WPF coerces the value into the slider's Minimum to
                    // Maximum range.
                    slSegmentationQuality.Value = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.ModuleFPS, (data) => {
                if (data is SettingIntegerData temp)
                {
                    slFps.Value = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.EnableMultiplePersonas, (data) => {
                if (data is SettingBooleanData temp)
                {
                    this.IsEnableMultiplePersonas = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.BackLightCorrectionEnabled, (data) => {
                if (data is SettingBooleanData temp)
                {
                    this.IsBacklightCorrection = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.ChairRemoval, (data) => {
                if (data is SettingBooleanData temp)
                {
                    this.IsDisableChair = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SendBasicUsage, (data) => {
                if (data is SettingBooleanData temp)
                {
                    // The persisted setting and the privacy window singleton are both updated so
                    // the two stay in step; nothing is saved to disk here.
                    Settings.Default.SendBasicUsage = temp.Value;
                    PrivacyWindow.Instance.SendBasicUsage = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SendCrashReport, (data) => {
                if (data is SettingBooleanData temp)
                {
                    Settings.Default.SendCrashReport = temp.Value;
                    PrivacyWindow.Instance.SendCrashReport = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.IsSubscribe, (data) => {
                if (data is SettingBooleanData temp)
                {
                    bool isSubscribeValue = temp.Value;
                    string errorInfo;
                    // When the subscription call fails, the opposite value is sent back so the
                    // remote side can return its toggle to the old state, and the throw then skips
                    // the assignment to PrivacyWindow.Instance.IsSubscribe.
                    if (!PrivacyWindow.SetIsSubscribeValue(temp.Value, out errorInfo))
                    {
                        isSubscribeValue = !temp.Value;
                        remoteController.SendUpdateSettingMessage(SettingType.IsSubscribe, isSubscribeValue);
                        throw new Exception("Subscribe email set value occured error: " + errorInfo);
                    }
                    PrivacyWindow.Instance.IsSubscribe = isSubscribeValue;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.EnablePreview, (data) => {
                if (data is SettingBooleanData temp)
                {
                    // The property is set before the click handler runs, because calling the
                    // handler directly is not a real click and does not change any state by
                    // itself.
                    this.EnablePreview = temp.Value;
                    btnEnablePreview_Click(btnEnablePreview, null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.BackgroundToggle, (data) => {
                if (data is SettingBooleanData temp)
                {
                    // IsChecked is set first so that the click handler, called directly rather
                    // than through a click, reads the requested state instead of toggling it.
                    btnBackgroundToggle.IsChecked = temp.Value;
                    btnBackgroundToggle_Click(btnBackgroundToggle, null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.MirrorBackground, (data) => {
                if (data is SettingBooleanData temp)
                {
                    // Same order as the background toggle: set the check state, then run the
                    // handler that applies it.
                    btnMirorBackground.IsChecked = temp.Value;
                    btnMirorBackground_Click(btnMirorBackground, null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.StartControlPanelWhenBoot, (data) => {
                if (data is SettingBooleanData temp)
                {
                    this.AutoStartControlPanel = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.ShowPanelAfterRecordingEachTime, (data) => {
                if (data is SettingBooleanData temp)
                {
                    // The ShowPanelAfterRecordingEachTime value is copied into AutoClosePanel as
                    // it arrives, without inverting it.
                    this.AutoClosePanel = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.BlurLevel, (data) => {
                if (data is SettingIntegerData temp)
                {
                    slBlurLevel.Value = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.RotateVideoAction, (data) => {
                // This is an action rather than a state, so only true triggers it; each true
                // message rotates once and false is ignored.
                if (data is SettingBooleanData temp && temp.Value)
                {
                    btnRotateVideo_Click(btnRotateVideo, null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SearchImageRequest, (data) => {
                // Null or empty search strings are ignored.
                if (data is SettingStringData temp && !string.IsNullOrEmpty(temp.Value))
                {
                    // The query goes into tbxSearchBox before the search click handler runs with a
                    // null sender and null arguments.
                    tbxSearchBox.Text = temp.Value;
                    btnUnsplashSearch_Click(null, null);
                    // Clears keyboard focus from whatever element currently holds it after the
                    // search starts.
                    Keyboard.ClearFocus();
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SelectedFilterstIndex, (data) => {
                if (data is SettingIntegerData temp && temp.Value >= 0 && temp.Value < FiltersCollection.Count)
                {
                    FilterSelect_Click(FiltersCollection[temp.Value], null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SetBackgroundFromRemote, (data) => {
                if (data is SettingByteArrayData temp)
                {
                    // The folder is created on first use, so the clean-up and write below always
                    // have a directory to work in.
                    if (!System.IO.Directory.Exists(this._customLogosRemoteControlPath))
                    {
                        System.IO.Directory.CreateDirectory(this._customLogosRemoteControlPath);
                    }

                    // The {0} placeholder is filled with an index below to build the output file
                    // name.
                    string filenameFormat = "remote_control_logo_{0}.png";
                    string file_Path = System.IO.Path.Combine(this._customLogosRemoteControlPath, filenameFormat);
                    // Delete spare files in folder
                    System.IO.DirectoryInfo directory = new System.IO.DirectoryInfo(this._customLogosRemoteControlPath);
                    // Every file in the folder is deleted before a new logo is written; a file
                    // that cannot be deleted is skipped without error and stays in place.
                    foreach (System.IO.FileInfo file in directory.GetFiles())
                    {
                        try
                        {
                            file.Delete();
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Create new files in folder
                    if (temp.Value != null && temp.Value.Length > 0)
                    {
                        // Because a deletion may have failed, the loop moves past existing names;
                        // for example, if remote_control_logo_0.png could not be removed, the new
                        // logo is written as remote_control_logo_1.png.
                        int file_index = 0;
                        string file_path = String.Format(file_Path, file_index);
                        while (System.IO.File.Exists(file_path))
                        {
                            file_index++;
                            file_path = String.Format(file_Path, file_index);
                        }
                        System.IO.File.WriteAllBytes(file_path, temp.Value);
                        WatermarkOpen(file_path);
                    }
                    else
                    {
                        // A null or empty payload throws only after the folder has already been
                        // emptied.
                        throw new Exception($"ChangeWatermark set value occured error: received value is empty");
                    }
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.ChangeWatermark, (data) => {
                if (data is SettingBooleanData temp)
                {
                    // Same pattern as the other toggles: set the button state first, then replay
                    // its click handler.
                    btnWatermarkEnable.IsChecked = temp.Value;
                    btnWatermarkEnable_Click(btnWatermarkEnable, null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.WatermarkFreemiumLauncher, (data) => {
                // Only true opens the freemium watermark flow; false is ignored.
                if (data is SettingBooleanData temp && temp.Value)
                {
                    btnWatermarkEnableFreemium_Click(btnWatermarkEnableFreemium, null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SelectedWatermarkLocation, (data) => {
                if (data is SettingIntegerData temp)
                {
                    // The valid range is the number of names in WatermarkLocation; for example,
                    // with four names an incoming 7 or -1 selects index 0.
                    int count = Enum.GetNames(typeof(WatermarkLocation)).Length;
                    cboWatermarkLocation.SelectedIndex = temp.Value >= 0 && temp.Value < count ? temp.Value : 0;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.WatermarkSizeZ, (data) => {
                if (data is SettingDoubleData temp)
                {
                    // The scale goes straight to the slider, which clamps it to its own range.
                    sldWatermarkScale.Value = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SelectedTabItem, (data) => {
                if (data is SettingTabItemSelectedData temp)
                {
                    // Tabs guarded by a visibility check switch only when that tab is visible, so
                    // a request for a hidden tab does nothing. MyBackgrounds, CustomYourLogo and
                    // Settings switch without a check, and values not listed here are ignored.
                    switch (temp.Value)
                    {
                        case SelectedTabType.MyBackgrounds:
                            // This tab request sets IsSelectedBackgrounds, which is a different
                            // property from the IsSelectedMyBackgrounds set by the background
                            // index handler.
                            IsSelectedBackgrounds = true;
                            break;
                        case SelectedTabType.SplashScreen:
                            if (tiSplashScreen.Visibility == Visibility.Visible)
                            {
                                IsSelectedSplashScreen = true;
                            }
                            break;
                        case SelectedTabType.Filters:
                            if (tiFilters.Visibility == Visibility.Visible)
                            {
                                IsSelectedFilters = true;
                            }
                            break;
                        case SelectedTabType.Presentation:
                            if (tiSlides.Visibility == Visibility.Visible)
                            {
                                IsSelectedPresentation = true;
                            }
                            break;
                        case SelectedTabType.CustomYourLogo:
                            IsSelectedLogo = true;
                            break;
                        case SelectedTabType.Settings:
                            IsSelectedSettings = true;
                            break;
                        case SelectedTabType.AboutUs:
                            if (tiAbout.Visibility == Visibility.Visible)
                            {
                                IsSelectedAbout = true;
                            }
                            break;
                    }
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.NotShowSlideScreen, (data) => {
                // Only true shows the no-slide screen; false does nothing.
                if (data is SettingBooleanData temp && temp.Value)
                {
                    ShowNoSlideScreen();
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.SelectedPowerpointslideIndex, (data) => {
                // Out-of-range slide indexes are skipped without an error, unlike slide removal
                // below.
                if (data is SettingIntegerData temp && temp.Value >= 0 && temp.Value < PresentationCollection.Count)
                {
                    PresentationSelect_Click(PresentationCollection[temp.Value], null);
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.ImportPPT, (data) => {
                if (data is SettingFileData temp)
                {
                    // Both a non-blank name and non-empty bytes are required; otherwise the else
                    // branch throws with the received values.
                    if (!string.IsNullOrWhiteSpace(temp.FileName) && temp.RawData != null && temp.RawData.Length > 0)
                    {
                        try
                        {
                            // Each import gets a new randomly named folder under the temp path, so
                            // files from different imports do not collide.
                            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                            System.IO.Directory.CreateDirectory(dir);
                            // GetFileName keeps only the final segment of the remote name,
                            // dropping any directory part, and the "." and ".." cases are rejected
                            // before the write.
                            string fileName = System.IO.Path.GetFileName(temp.FileName);
                            if (string.IsNullOrWhiteSpace(fileName) || fileName == "." || fileName == "..")
                            {
                                throw new Exception($"invalid file name: {temp.FileName}");
                            }
                            string path = System.IO.Path.Combine(dir, fileName);
                            System.IO.File.WriteAllBytes(path, temp.RawData);
                            // The premium flag for ENTIRE_POWER_POINT is passed to the import, so
                            // the same file may be handled differently depending on enabled
                            // features.
                            ImportPowerPoint(path, IsFeatureEnabled(PremiumFeatures.ENTIRE_POWER_POINT));
                        }
                        catch (Exception ex)
                        {
                            // Any failure in the block, including the invalid-name exception, is
                            // rethrown as a new exception that carries only the message text and,
                            // when present, the inner exception's message.
                            throw new Exception("Import Slide from remote occured error: " + ex.Message + ": " + ex.InnerException?.Message);
                        }
                    }
                    else
                    {
                        throw new Exception($"Import Slide from remote occured error: FileName is empty or data is null: {temp.FileName}, {temp.RawData}");
                    }
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.RemoveSelectedSlide, (data) => {
                if (data is SettingIntegerData temp)
                {
                    int index = temp.Value;
                    // Removal is strict: for example, index 3 with three slides throws instead of
                    // being ignored.
                    if (index >= 0 && index < PresentationCollection.Count)
                    {
                        PresentationDelete_Click(PresentationCollection[index], null);
                    }
                    else
                    {
                        throw new Exception($"Delte slide from remote occured error: index out of range: index = {temp.Value}, SlideCount = {PresentationCollection.Count}");
                    }
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.KeyDownMsg, (data) => {
                if (data is SettingKeyboardData temp)
                {
                    Key key = temp.Value;
                    // A KeyEventArgs needs a PresentationSource, so a placeholder HwndSource is
                    // built here to carry the remote key. The source is created for each key press
                    // and is disposed once the key has been handled.
                    using (HwndSource source = new HwndSource(0, 0, 0, 0, 0, "", IntPtr.Zero))
                    {
                        // A timestamp of 0 is used because the key does not come from a real input
                        // event; the handler is called with a null sender.
                        KeyEventArgs args = new KeyEventArgs(Keyboard.PrimaryDevice, source, 0, key);
                        Presentation_KeyDown(null, args);
                    }
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.ShowSlidePreview, (data) => {
                if (data is SettingBooleanData temp)
                {
                    // True opens the slide preview; false closes it through the close handler with
                    // null arguments.
                    if (temp.Value)
                    {
                        ShowSlidePreview(true);
                    }
                    else
                    {
                        CloseSlidePreview(null, null);
                    }
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.IsShowSplashScreen, (data) => {
                if (data is SettingBooleanData temp)
                {
                    this.IsShowSplashScreen = temp.Value;
                }
            }, true);
            remoteController.InitUpdateAction(SettingType.NeverShowUnveilDialog, (data) => {
                if (data is SettingBooleanData temp)
                {
                    // Only true is written to the settings and saved at once; false leaves the
                    // stored value as it is.
                    if (temp.Value)
                    {
                        Properties.Settings.Default.IsNotShowMessageAgain = true;
                        Properties.Settings.Default.Save();
                    }
                    // The unveil curtain is closed for both true and false.
                    ChromacamCurtain.CloseUnique();
                }
            }, true);
        }
    }
}
