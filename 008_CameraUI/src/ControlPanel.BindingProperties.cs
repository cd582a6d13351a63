/*
 * Holds the window's bindable state for settings, import progress, background and mirror options,
 * tab selection and the streaming-effect editor, with most setters raising PropertyChanged so
 * bindings refresh. Properties backed by Settings.Default read and write the stored setting
 * directly and save it on change. Many setters also push the new value to the camera service
 * through client calls wrapped in ErrorHandledClientCall, or send a setting update through
 * remoteController. The effect-editor properties reshape the newEffect object being edited and
 * then call UpdateEffectAnimation to redraw its preview. Tab flags become category key strings
 * that refresh the effect and animation collection views, and several setters set other
 * properties, so the order of steps inside them matters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using CameraUI.Properties;
using HtmlAgilityPack;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalbeRex;
using RalbeRexProxy;
using QRCoder;
using RestSharp;
using Thrift.Transport;
using UeFeedback;
using Xceed.Wpf.Toolkit;
using NH = NetworkHandler;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        #region Settings

        /// <summary>
        /// Reads and writes the stored setting, with no backing field. The setter also copies the
        /// current wind speed, direction and frequency into the settings, pushes all four to the
        /// client and then saves. The direction and frequency getters are built from those same
        /// settings, so their values are written back unchanged.
        /// </summary>
        public bool EnableWindEffect
        {
            get => Settings.Default.EnableWindEffect;
            set
            {
                Settings.Default.EnableWindEffect = value;
                Settings.Default.WindSpeed = EffectWindSpeed;
                Settings.Default.WindDirection = EffectWindDirectionSelected.Value;
                Settings.Default.WindFrequency = EffectWindFrequencySelected.Value;
                // The client gets the enabled flag together with the current wind parameters, so
                // one call both switches the effect and configures it.
                ErrorHandledClientCall(() => client.SetWindEffect(value, EffectWindDirection, EffectWindFrequency, EffectWindSpeed));
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// The setter saves before calling the client, and the client is given the value read back
        /// from the settings, which at that point equals the value just assigned.
        /// </summary>
        public bool AutoClosePanel
        {
            get => Settings.Default.AutoClosePanel;
            set
            {
                Settings.Default.AutoClosePanel = value;
                Settings.Default.Save();
                ErrorHandledClientCall(() => client.SetTurnOffPanelAfterEndSession(Settings.Default.AutoClosePanel));
                OnPropertyChanged(nameof(AutoClosePanel));
            }
        }

        /// <summary>
        /// Recomputed from the application object on every read and never raises PropertyChanged,
        /// so bindings see only the value that was current when they first read it.
        /// </summary>
        public bool IsPublicVersion => !((App)Application.Current).IsLMIVersion();

        /// <summary>
        /// The guard in the setter skips notification when the value is unchanged. Unlike
        /// IsBacklightCorrection, this flag is local state only and makes no client call.
        /// </summary>
        private bool mIsHardwareAutoGeEnabled;
        public bool IsHardwareAutoGeEnabled
        {
            get => mIsHardwareAutoGeEnabled;
            set
            {
                if (value == mIsHardwareAutoGeEnabled) return;
                mIsHardwareAutoGeEnabled = value;
                OnPropertyChanged(nameof(IsHardwareAutoGeEnabled));
            }
        }

        /// <summary>
        /// Read-only and returns false on every read, so any UI bound to it stays in its disabled
        /// state.
        /// </summary>
        public bool IsEnterpriseEnabled => false;

        /// <summary>
        /// Auto-property with no change notification, so bindings do not pick up later assignments.
        /// </summary>
        public bool IsAllowLocalBg { get; set; } = false;

        public bool IsOfflineActivationEnabled => false;

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged, because
        /// there is no equality guard.
        /// </summary>
        private bool _isLMI;
        public bool IsLMI
        {
            get => _isLMI;
            set
            {
                _isLMI = value;
                OnPropertyChanged(nameof(IsLMI));
            }
        }

        public bool IsEnterpriseWithOfflineActivationEnabled => false;

        private bool _isAttentionIconEnabled = false;
        public bool IsAttentionIconEnabled
        {
            get => _isAttentionIconEnabled;
            set
            {
                _isAttentionIconEnabled = value;
                OnPropertyChanged(nameof(IsAttentionIconEnabled));
            }
        }

        /// <summary>
        /// Setting this notifies the remote side with the ShowNoSlideUploadedMessage setting type
        /// and a null payload. The same pattern of a setting type with a null payload is used by
        /// the next two flags and by LockWatermark.
        /// </summary>
        private bool _isShowNoSlideUploadedMessage = false;
        public bool IsShowNoSlideUploadedMessage
        {
            get => _isShowNoSlideUploadedMessage;
            set
            {
                _isShowNoSlideUploadedMessage = value;
                OnPropertyChanged(nameof(IsShowNoSlideUploadedMessage));
                remoteController.SendUpdateSettingMessage(NH.SettingHandler.SettingType.ShowNoSlideUploadedMessage, null);
            }
        }

        private bool _isShowDeletePresentationButton = false;
        public bool IsShowDeletePresentationButton
        {
            get => _isShowDeletePresentationButton;
            set
            {
                _isShowDeletePresentationButton = value;
                OnPropertyChanged(nameof(IsShowDeletePresentationButton));
                remoteController.SendUpdateSettingMessage(NH.SettingHandler.SettingType.ShowDeletePresentationButton, null);
            }
        }

        private bool _isShowFreemiumWhyFewSlides = false;
        public bool IsShowFreemiumWhyFewSlides
        {
            get => _isShowFreemiumWhyFewSlides;
            set
            {
                _isShowFreemiumWhyFewSlides = value;
                OnPropertyChanged(nameof(IsShowFreemiumWhyFewSlides));
                remoteController.SendUpdateSettingMessage(NH.SettingHandler.SettingType.ShowFreemiumWhyFewSlides, null);
            }
        }

        /// <summary>
        /// May be set from a background import thread. The control updates go through
        /// Dispatcher.Invoke, which runs them on the UI thread and blocks the caller until they
        /// finish, and PropertyChanged is raised after that. At 100 or more the cancel button is
        /// disabled, and nothing here enables it again. The text truncates rather than rounds, so
        /// 99.7 shows as "99 %".
        /// </summary>
        private double _slideImportPercentage;
        public double SlideImportPercentage
        {
            get => _slideImportPercentage;
            set
            {
                _slideImportPercentage = value;
                this.Dispatcher.Invoke(() =>
                {
                    // Both named controls are null-checked before use, so a progress value that
                    // arrives while either one is null is stored without touching that control.
                    if (_slideImportPercentage >= 100d && btnCancelImportSlide != null)
                    {
                        btnCancelImportSlide.IsEnabled = false;
                    }
                    if (tblPercentage != null)
                    {
                        tblPercentage.Text = $"{(int)value} %";
                    }
                });

                OnPropertyChanged(nameof(SlideImportPercentage));
            }
        }

        /// <summary>
        /// Works the same way as SlideImportPercentage, but for theme imports and their own cancel
        /// button and percentage text.
        /// </summary>
        private double _themeImportPercentage;
        public double ThemeImportPercentage
        {
            get => _themeImportPercentage;
            set
            {
                _themeImportPercentage = value;
                this.Dispatcher.Invoke(() =>
                {
                    if (_themeImportPercentage >= 100d && btnCancelImportTheme != null)
                    {
                        btnCancelImportTheme.IsEnabled = false;
                    }
                    if (tblThemesPercentage != null)
                    {
                        tblThemesPercentage.Text = $"{(int)value} %";
                    }
                });

                OnPropertyChanged(nameof(ThemeImportPercentage));
            }
        }

        /// <summary>
        /// Unlike the slide and theme progress, this writes the text block directly with no
        /// dispatcher, so it must be set on the UI thread. It has no cancel button to disable, and
        /// 42.9 displays as "42 %".
        /// </summary>
        private double _customBgDownloadPercentage;
        public double CustomBgDownloadPercentage
        {
            get => _customBgDownloadPercentage;
            set
            {
                _customBgDownloadPercentage = value;
                if (tblBgDownloadPercentage != null)
                {
                    tblBgDownloadPercentage.Text = $"{(int)value} %";
                }
                OnPropertyChanged(nameof(CustomBgDownloadPercentage));
            }
        }

        private bool _isDownloadCustomBgVisible = false;
        public bool IsDownloadCustomBgVisible
        {
            get => _isDownloadCustomBgVisible;
            set
            {
                _isDownloadCustomBgVisible = value;
                OnPropertyChanged(nameof(IsDownloadCustomBgVisible));
            }
        }

        /// <summary>
        /// Also writes controls directly with no dispatcher, so callers must already be on the UI
        /// thread. At 100 or more the avatar cancel button is disabled, in the same way as the
        /// slide import.
        /// </summary>
        private double _avatarImportPercentage;
        public double AvatarImportPercentage
        {
            get => _avatarImportPercentage;
            set
            {
                _avatarImportPercentage = value;
                if (_avatarImportPercentage >= 100d && btnCancelImportAvatar != null)
                {
                    btnCancelImportAvatar.IsEnabled = false;
                }
                if (tblAvatarImportPercentage != null)
                {
                    tblAvatarImportPercentage.Text = $"{(int)value} %";
                }
                OnPropertyChanged(nameof(AvatarImportPercentage));
            }
        }

        /// <summary>
        /// The three importing flags are plain notifying state. They do not start, stop or cancel
        /// an import themselves.
        /// </summary>
        private bool _importingTheme = false;
        public bool ImportingTheme
        {
            get => _importingTheme;
            set
            {
                _importingTheme = value;
                OnPropertyChanged(nameof(ImportingTheme));
            }
        }

        private bool _importingSlide = false;
        public bool ImportingSlide
        {
            get => _importingSlide;
            set
            {
                _importingSlide = value;
                OnPropertyChanged(nameof(ImportingSlide));
            }
        }

        private bool _importingAvatar = false;
        public bool ImportingAvatar
        {
            get => _importingAvatar;
            set
            {
                _importingAvatar = value;
                OnPropertyChanged(nameof(ImportingAvatar));
            }
        }

        /// <summary>
        /// Hiding or showing the background also recalculates blur, the presenter scale and offset
        /// options, and the mirror option. IsEnableBlur is assigned first because the calculation
        /// below reads it.
        /// </summary>
        private bool _isShowBackground = true;
        public bool IsShowBackground
        {
            get => _isShowBackground;
            set
            {
                _isShowBackground = value;
                OnPropertyChanged(nameof(IsShowBackground));

                IsEnableBlur = IsBlurBackground();

                // Presenter options appear only when the background is hidden, presentation mode
                // is on and blur is off. For example, value=false,
                // IsBackgroundPresentationMode=true and IsEnableBlur=false gives true, and any of
                // those three conditions failing gives false.
                var showPresenterOptions = !value && IsBackgroundPresentationMode && !IsEnableBlur;
                IsEnablePresenterScale = IsEnablePresenterOffset = showPresenterOptions;
                // Mirror additionally needs at least one of four cases: a theme other than
                // no-background, background selection off, an Unsplash theme chosen, or a video
                // playing. Assigning IsShowMirror runs its setter, which updates the client flip
                // state.
                IsShowMirror = showPresenterOptions && (!SelectedNoBackgroundTheme() || !IsSelectedBackgrounds || CurrentSelecteUnsplashTheme() || IsVideoPlaying);
            }
        }

        /// <summary>
        /// Each assignment re-sends the flip state, whether or not the value changed. When shown,
        /// the saved FlipHorizontal preference is applied. When hidden, flipping is forced off, so
        /// the stored preference survives but has no effect on the output.
        /// </summary>
        private bool _IsShowMirror = false;
        public bool IsShowMirror
        {
            get => _IsShowMirror;
            set
            {
                _IsShowMirror = value;
                OnPropertyChanged(nameof(IsShowMirror));

                if (_IsShowMirror)
                {
                    ErrorHandledClientCall(() => client.SetFlipBackground(Settings.Default.FlipHorizontal));
                }
                else
                {
                    ErrorHandledClientCall(() => client.SetFlipBackground(false));
                }
                // Unlike the null-payload flags above, this sends the actual boolean to the remote
                // side.
                remoteController.SendUpdateSettingMessage(NH.SettingHandler.SettingType.ShowMirror, IsShowMirror);
            }
        }

        private bool _lockWatermark = false;
        public bool LockWatermark
        {
            get => _lockWatermark;
            set
            {
                _lockWatermark = value;
                OnPropertyChanged(nameof(LockWatermark));
                remoteController.SendUpdateSettingMessage(NH.SettingHandler.SettingType.LockWatermark, null);
            }
        }

        private bool _isTransparentBackgroundNotSupport = false;
        public bool IsTransparentBackgroundNotSupport
        {
            get => _isTransparentBackgroundNotSupport;
            set
            {
                _isTransparentBackgroundNotSupport = value;
                OnPropertyChanged(nameof(IsTransparentBackgroundNotSupport));
            }
        }

        private string _transparentBackgroundNotSupportMessage = string.Empty;
        public string TransparentBackgroundNotSupportMessage
        {
            get => _transparentBackgroundNotSupportMessage;
            set
            {
                _transparentBackgroundNotSupportMessage = value;
                OnPropertyChanged(nameof(TransparentBackgroundNotSupportMessage));
            }
        }

        private string _clickHereToLearnMore = string.Empty;
        public string ClickHereToLearnMore
        {
            get => _clickHereToLearnMore;
            set
            {
                _clickHereToLearnMore = value;
                OnPropertyChanged(nameof(ClickHereToLearnMore));
            }
        }

        /// <summary>
        /// Nullable, so it holds three states: unset (null, the initial value), true or false.
        /// Consumers must handle null separately from false.
        /// </summary>
        private bool? _isNotSupportTranparentDontAskAgain = null;

        public bool? IsNotSupportTranparentDontAskAgain
        {
            get => _isNotSupportTranparentDontAskAgain;
            set
            {
                _isNotSupportTranparentDontAskAgain = value;
                OnPropertyChanged(nameof(IsNotSupportTranparentDontAskAgain));
            }
        }

        private bool _isUnsplashResultNotFound = false;
        public bool IsUnsplashResultNotFound
        {
            get => _isUnsplashResultNotFound;
            set
            {
                _isUnsplashResultNotFound = value;
                OnPropertyChanged(nameof(IsUnsplashResultNotFound));
            }
        }

        private bool _isShowUnspashNotice = false;
        public bool IsShowUnspashNotice
        {
            get => _isShowUnspashNotice;
            set
            {
                _isShowUnspashNotice = value;
                OnPropertyChanged(nameof(IsShowUnspashNotice));
            }
        }

        private bool _isUnsplashDontAskAgain = false;
        public bool IsUnsplashDontAskAgain
        {
            get => _isUnsplashDontAskAgain;
            set
            {
                _isUnsplashDontAskAgain = value;
                OnPropertyChanged(nameof(IsUnsplashDontAskAgain));
            }
        }

        /// <summary>
        /// Any change, including deselection, makes mActiveCollection point at AvatarsCollection.
        /// When the tab becomes selected and the RealId tab had shrunk the avatar control, the
        /// double-click handler is replayed with null sender and args, and the flag is cleared so
        /// this happens once.
        /// </summary>
        private bool mIsSelectedAvatarsTab = false;
        public bool IsSelectedAvatarsTab
        {
            get => mIsSelectedAvatarsTab;
            set
            {
                if (value == mIsSelectedAvatarsTab) return;
                mIsSelectedAvatarsTab = value;
                mActiveCollection = AvatarsCollection;

                if (value && _needRestoreAvatarControl)
                {
                    GrdSlrAvatarControl_DoubleClick(null, null);
                    _needRestoreAvatarControl = false;
                }

                OnPropertyChanged(nameof(IsSelectedAvatarsTab));
            }
        }

        /// <summary>
        /// Mirrors IsSelectedAvatarsTab but points mActiveCollection at AnimationsCollection. It
        /// checks and clears the same _needRestoreAvatarControl flag, so whichever of the two tabs
        /// is selected first consumes the restore.
        /// </summary>
        private bool mIsSelectedAnimationsTab = false;
        public bool IsSelectedAnimationsTab
        {
            get => mIsSelectedAnimationsTab;
            set
            {
                if (value == mIsSelectedAnimationsTab) return;
                mIsSelectedAnimationsTab = value;
                mActiveCollection = AnimationsCollection;

                if (value && _needRestoreAvatarControl)
                {
                    GrdSlrAvatarControl_DoubleClick(null, null);
                    _needRestoreAvatarControl = false;
                }

                OnPropertyChanged(nameof(IsSelectedAnimationsTab));
            }
        }

        /// <summary>
        /// Compares against the old value first, because the side effects below run before the
        /// field is updated. Deselecting only stores the value and raises PropertyChanged.
        /// </summary>
        private bool _IsSelectedRealIdSettingsTab = false;
        public bool IsSelectedRealIdSettingsTab
        {
            get => _IsSelectedRealIdSettingsTab;
            set
            {
                if (value == _IsSelectedRealIdSettingsTab) return;

                if (value)
                {
                    //Restore avatar control to top if maximized
                    if (grdAvatarAndControls.RowDefinitions[2].Height.Value > grdAvatarAndControls.RowDefinitions[2].MinHeight)
                    {
                        // Row 0 takes the remaining space as a star row, row 1 goes to its maximum
                        // pixel height and row 2 collapses to its minimum. The control is
                        // rearranged this way only when row 2 was taller than its minimum.
                        grdAvatarAndControls.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                        grdAvatarAndControls.RowDefinitions[1].Height = new GridLength(grdAvatarAndControls.RowDefinitions[1].MaxHeight, GridUnitType.Pixel);
                        grdAvatarAndControls.RowDefinitions[2].Height = new GridLength(grdAvatarAndControls.RowDefinitions[2].MinHeight, GridUnitType.Pixel);

                        AvatarControlExtraSpaceHeight = 0;
                        // Records that the layout was changed here, so the avatars or animations
                        // tab setter can replay the double-click to restore it later.
                        _needRestoreAvatarControl = true;
                    }

                    // The saved hex string is parsed into a Color and matched by value against the
                    // color options. For example, a saved white picks the list entry whose Color
                    // is white. If nothing matches, the list selection is left unchanged.
                    Color savedColor = (Color)ColorConverter.ConvertFromString(Settings.Default.RealIdTextColorHex);
                    var existingColorOption = RealIdTextColorList.Where(x => x.Color.Equals(savedColor)).FirstOrDefault();
                    if (existingColorOption != null)
                    {
                        lbxRealIdTextColor.SelectedItem = existingColorOption;
                    }
                }
                _IsSelectedRealIdSettingsTab = value;
                OnPropertyChanged(nameof(IsSelectedRealIdSettingsTab));
            }
        }

        /// <summary>
        /// The order is: client call, then save the setting, then post a usage metric, then notify.
        /// The same order is used by IsBacklightCorrection and IsDisableChair.
        /// </summary>
        public bool IsEnableMultiplePersonas
        {
            get => Settings.Default.IsEnableMultiplePersonas;
            set
            {

                ErrorHandledClientCall(() => client.SetEnableMultiplePerson(value));
                Settings.Default.IsEnableMultiplePersonas = value;
                Settings.Default.Save();
                ((App)Application.Current).PostMetric("ChromaCam Enable Multiple Personas", null);
                OnPropertyChanged(nameof(IsEnableMultiplePersonas));
            }
        }

        /// <summary>
        /// Backlight correction maps to the client's SetAutoGE call. This does not change
        /// IsHardwareAutoGeEnabled.
        /// </summary>
        public bool IsBacklightCorrection
        {
            get => Settings.Default.IsBacklightCorrection;
            set
            {

                ErrorHandledClientCall(() => client.SetAutoGE(value));
                Settings.Default.IsBacklightCorrection = value;
                Settings.Default.Save();
                ((App)Application.Current).PostMetric("ChromaCam Backlight Compensation", null);
                OnPropertyChanged(nameof(IsBacklightCorrection));
            }
        }

        public bool IsDisableChair
        {
            get => Settings.Default.IsDisableChair;
            set
            {
                ErrorHandledClientCall(() => client.DisableChair(value));
                Settings.Default.IsDisableChair = value;
                Settings.Default.Save();
                ((App)Application.Current).PostMetric("ChromaCam disable chair", null);
                OnPropertyChanged(nameof(IsDisableChair));
            }
        }

        /// <summary>
        /// Purely a local preference. It is saved to settings with no client call.
        /// </summary>
        public bool AutoStartControlPanel
        {
            get => Settings.Default.AutoStartControlPanel;
            set
            {

                Settings.Default.AutoStartControlPanel = value;
                Settings.Default.Save();
                OnPropertyChanged(nameof(AutoStartControlPanel));
            }
        }

        private bool _isShowEffectEditForm = false;
        public bool IsShowEffectEditForm
        {
            get => _isShowEffectEditForm;
            set
            {
                _isShowEffectEditForm = value;
                OnPropertyChanged(nameof(IsShowEffectEditForm));
            }
        }

        /// <summary>
        /// The size is a percentage of a 500-pixel base width, and height follows the image's
        /// aspect ratio. For example, size 50 gives width 250, and for a 400×200 image (ratio 0.5)
        /// height 125. A size of zero or less is treated as 1, giving width 5. Nothing is
        /// recalculated or redrawn unless both newEffect and EffectImage exist.
        /// </summary>
        private double mEffectSize;
        public double EffectSize
        {
            get => mEffectSize;
            set
            {
                mEffectSize = value;
                OnPropertyChanged(nameof(EffectSize));
                if (newEffect != null && EffectImage != null)
                {
                    double namedSize = mEffectSize > 0 ? mEffectSize : 1;
                    double ratio = EffectImage.Height / EffectImage.Width;
                    // Height uses Height/Width of the image, so the preview keeps the image's
                    // proportions. The int cast truncates fractional pixels.
                    newEffect.height = (int)(ratio * ((namedSize / 100.0) * 500.0));
                    newEffect.width = (int)((namedSize / 100.0) * 500.0);
                    UpdateEffectAnimation();
                }

            }
        }

        /// <summary>
        /// Zero becomes 1 and other values are truncated, so 2.7 gives speed 2.
        /// UpdateEffectAnimation runs even when no effect is being edited.
        /// </summary>
        private double mEffectSpeed;
        public double EffectSpeed
        {
            get => mEffectSpeed;
            set
            {
                mEffectSpeed = value;
                OnPropertyChanged(nameof(EffectSpeed));
                if (newEffect != null)
                {
                    // Speed 0 is replaced with 1 before it is sent on, so zero never reaches
                    // newEffect.speed.
                    newEffect.speed = mEffectSpeed == 0 ? 1 : (int)mEffectSpeed;
                }
                UpdateEffectAnimation();
            }
        }

        /// <summary>
        /// The timer depends on both the slider value and the no-fade flag. The comparisons use the
        /// raw double, so a value of 0.5 matches neither 0 nor 1 and falls through to the fast
        /// timer.
        /// </summary>
        private double mEffectFadeSpeed;
        public double EffectFadeSpeed
        {
            get => mEffectFadeSpeed;
            set
            {
                mEffectFadeSpeed = value;
                OnPropertyChanged(nameof(EffectFadeSpeed));
                if (newEffect != null)
                {
                    // The value maps as follows: 0 with no-fade gives timer 0, 0 without no-fade
                    // gives the slow timer, 1 gives the medium timer, and anything else gives the
                    // fast timer.
                    newEffect.timer = (value == 0 && IsNoFade) ? 0 : (value == 0 && !IsNoFade) ? EFFECT_FADE_TIMER_SLOW : (value == 1 ? EFFECT_FADE_TIMER_MEDIUM : EFFECT_FADE_TIMER_FAST);
                }
                UpdateEffectAnimation();
            }
        }

        /// <summary>
        /// Zero images becomes 1 and fractions are truncated, so 3.9 gives 3.
        /// </summary>
        private double mEffectNumImages;
        public double EffectNumImages
        {
            get => mEffectNumImages;
            set
            {
                mEffectNumImages = value;
                OnPropertyChanged(nameof(EffectNumImages));
                if (newEffect != null)
                {
                    newEffect.number = mEffectNumImages == 0 ? 1 : (int)mEffectNumImages;
                }
                UpdateEffectAnimation();
            }
        }

        /// <summary>
        /// The equality guards here and on the next two properties skip notification when the value
        /// is unchanged.
        /// </summary>
        private string mEffectName;
        public string EffectName
        {
            get => mEffectName;
            set
            {
                if (value == mEffectName) return;
                mEffectName = value;
                OnPropertyChanged(nameof(EffectName));
            }
        }

        /// <summary>
        /// The check uses reference equality, so a different BitmapImage loaded from the same
        /// source still counts as a change. Setting it does not resize newEffect, which is
        /// recalculated only when EffectSize is next set.
        /// </summary>
        private BitmapImage mEffectImage;
        public BitmapImage EffectImage
        {
            get => mEffectImage;
            set
            {
                if (value == mEffectImage) return;
                mEffectImage = value;
                OnPropertyChanged(nameof(EffectImage));
            }
        }

        private string mBotResponse;
        public string BotResponse
        {
            get => mBotResponse;
            set
            {
                if (value == mBotResponse) return;
                mBotResponse = value;
                OnPropertyChanged(nameof(BotResponse));
            }
        }

        /// <summary>
        /// A default KeyValuePair has a null Key. That case resets the combo box text to the
        /// localized placeholder, on the UI thread through the dispatcher.
        /// </summary>
        private KeyValuePair<string, string> mEffectCategorySelected;
        public KeyValuePair<string, string> EffectCategorySelected
        {
            get => mEffectCategorySelected;
            set
            {
                mEffectCategorySelected = value;
                OnPropertyChanged(nameof(EffectCategorySelected));

                if (EffectCategorySelected.Key == null)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        CategoryComboBox.Text = GetResourceString("effect_category_default_text");
                    });
                }
            }
        }

        /// <summary>
        /// Built on every read from the stored direction, with the lowercased text as the key and
        /// the stored text as the value. For example, "North" gives ("north", "North").
        /// </summary>
        public KeyValuePair<string, string> EffectWindDirectionSelected
        {
            get => new KeyValuePair<string, string>(
                    Settings.Default.WindDirection.ToLower(),
                    Settings.Default.WindDirection);
            // A selection made while the wind effect is off is not stored, so the getter keeps
            // returning the saved direction. When the effect is on, the new direction is saved and
            // sent to the client with the other wind parameters.
            set
            {
                OnPropertyChanged(nameof(EffectWindDirectionSelected));
                if (EnableWindEffect)
                {
                    Settings.Default.WindDirection = value.Value;
                    Settings.Default.Save();
                    ErrorHandledClientCall(() => client.SetWindEffect(true, EffectWindDirection, EffectWindFrequency, EffectWindSpeed));
                }
            }
        }

        /// <summary>
        /// Works like EffectWindDirectionSelected, for the stored wind frequency. A selection made
        /// while wind is off is not kept.
        /// </summary>
        public KeyValuePair<string, string> EffectWindFrequencySelected
        {
            get => new KeyValuePair<string, string>(
                   Settings.Default.WindFrequency.ToLower(),
                   Settings.Default.WindFrequency);
            set
            {
                OnPropertyChanged(nameof(EffectWindFrequencySelected));
                if (EnableWindEffect)
                {
                    Settings.Default.WindFrequency = value.Value;
                    Settings.Default.Save();
                    ErrorHandledClientCall(() => client.SetWindEffect(true, EffectWindDirection, EffectWindFrequency, EffectWindSpeed));
                }
            }
        }

        /// <summary>
        /// While wind is on, the new speed is saved and passed straight to the client. While it is
        /// off, the value is not stored and the getter keeps returning the saved speed.
        /// </summary>
        public double EffectWindSpeed
        {
            get => Settings.Default.WindSpeed;
            set
            {
                OnPropertyChanged(nameof(EffectWindSpeed));
                if (EnableWindEffect)
                {
                    Settings.Default.WindSpeed = value;
                    Settings.Default.Save();
                    ErrorHandledClientCall(() => client.SetWindEffect(true, EffectWindDirection, EffectWindFrequency, value));
                }
            }
        }

        /// <summary>
        /// Turning no-fade on must store the flag first. EffectFadeSpeed = 0 then reads IsNoFade as
        /// true and sets the timer to 0 rather than the slow timer. Turning it off only notifies
        /// and does not restore any fade mode.
        /// </summary>
        private bool _isNoFade = false;
        public bool IsNoFade
        {
            get => _isNoFade;
            set
            {
                _isNoFade = value;
                OnPropertyChanged(nameof(IsNoFade));

                if (value)
                {
                    EffectFadeSpeed = 0;
                    if (newEffect != null)
                    {
                        newEffect.fade = "none";
                    }
                    UpdateEffectAnimation();
                }
            }
        }

        /// <summary>
        /// The outer fade writes "out" into newEffect. If the fade-speed slider is at 0, the timer
        /// is raised to the slow value, because no-fade mode may have left it at 0.
        /// </summary>
        private bool _isFadeOuter = false;
        public bool IsFadeOuter
        {
            get => _isFadeOuter;
            set
            {
                _isFadeOuter = value;
                OnPropertyChanged(nameof(IsFadeOuter));

                if (value && newEffect != null)
                {
                    newEffect.fade = "out";
                    if (EffectFadeSpeed == 0)
                    {
                        newEffect.timer = EFFECT_FADE_TIMER_SLOW;
                    }
                    UpdateEffectAnimation();
                }
            }
        }

        /// <summary>
        /// Same as IsFadeOuter but with the "in" fade mode. It also lifts a zero timer to the slow
        /// value when the slider sits at 0.
        /// </summary>
        private bool _isFadeCenter = false;
        public bool IsFadeCenter
        {
            get => _isFadeCenter;
            set
            {
                _isFadeCenter = value;
                OnPropertyChanged(nameof(IsFadeCenter));

                if (value && newEffect != null)
                {
                    newEffect.fade = "in";
                    if (EffectFadeSpeed == 0)
                    {
                        newEffect.timer = EFFECT_FADE_TIMER_SLOW;
                    }
                    UpdateEffectAnimation();
                }
            }
        }

        private bool _isShowOAuthLoginPanel = false;

        public bool IsShowOAuthLoginPanel
        {
            get => _isShowOAuthLoginPanel;
            set
            {
                _isShowOAuthLoginPanel = value;
                OnPropertyChanged(nameof(IsShowOAuthLoginPanel));
            }
        }

        /// <summary>
        /// Each assignment is sent to the client, whether or not the value changed. A usage metric
        /// is posted only when the bot is switched on.
        /// </summary>
        private bool _isTwitchBotChecked = false;
        public bool IsTwitchBotChecked
        {
            get
            {
                return _isTwitchBotChecked;
            }
            set
            {
                _isTwitchBotChecked = value;
                OnPropertyChanged(nameof(IsTwitchBotChecked));
                ErrorHandledClientCall(() => client.SetTwitchBotActive(value));

                if (value)
                {
                    ((App)Application.Current).PostMetric("ChromaCam Twitch Bot", null);
                }
            }
        }

        /// <summary>
        /// Same pattern as IsTwitchBotChecked, for the chat bot: every assignment goes to the
        /// client, and a metric is posted only on enabling.
        /// </summary>
        private bool _isChatBotChecked = false;
        public bool IsChatBotChecked
        {
            get
            {
                return _isChatBotChecked;
            }
            set
            {
                _isChatBotChecked = value;
                OnPropertyChanged(nameof(IsChatBotChecked));
                ErrorHandledClientCall(() => client.SetChatBotActive(value));

                if (value)
                {
                    ((App)Application.Current).PostMetric("ChromaCam Chat Bot", null);
                }
            }
        }

        /// <summary>
        /// Local availability flag with no client call, separate from IsTwitchBotChecked, which
        /// switches the bot itself.
        /// </summary>
        private bool _isTwitchBotEnabled = false;
        public bool IsTwitchBotEnabled
        {
            get
            {
                return _isTwitchBotEnabled;
            }
            set
            {
                _isTwitchBotEnabled = value;
                OnPropertyChanged(nameof(IsTwitchBotEnabled));
            }
        }

        /// <summary>
        /// Get-only, so the view instance cannot be replaced outside a constructor. Its contents
        /// are re-evaluated when EffectCategoryTabSelected changes.
        /// </summary>
        public ICollectionView StreamingEffectsCollectionView { get; }

        /// <summary>
        /// Holds the category key for the selected effect tab, and the empty string stands for all
        /// categories. Refresh makes the view re-run its filter and sort against the new key.
        /// </summary>
        private string mEffectCategoryTabSelected = string.Empty;
        public string EffectCategoryTabSelected
        {
            get => mEffectCategoryTabSelected;
            set
            {
                if (value == mEffectCategoryTabSelected) return;
                mEffectCategoryTabSelected = value;
                OnPropertyChanged(nameof(EffectCategoryTabSelected));
                StreamingEffectsCollectionView.Refresh();
            }
        }

        /// <summary>
        /// Selecting this tab clears the category so every effect is listed, and notifies
        /// CurrEffectCategory. Deselecting it does nothing, because the newly selected tab's setter
        /// assigns its own key.
        /// </summary>
        private bool mIsEffectAllTabSelected = true;
        public bool IsEffectAllTabSelected
        {
            get => mIsEffectAllTabSelected;
            set
            {
                if (value == mIsEffectAllTabSelected) return;
                mIsEffectAllTabSelected = value;
                OnPropertyChanged(nameof(IsEffectAllTabSelected));

                if (value)
                {
                    EffectCategoryTabSelected = string.Empty;
                    OnPropertyChanged(nameof(CurrEffectCategory));
                }
            }
        }

        /// <summary>
        /// This tab shares the weather category. Selecting or deselecting it sets
        /// IsEffectWeatherTabSelected to the same value, which in turn sets the "effect_weather"
        /// key when true.
        /// </summary>
        private bool mIsEffectBackgroundEffectsTabSelected = false;
        public bool IsEffectBackgroundEffectsTabSelected
        {
            get => mIsEffectBackgroundEffectsTabSelected;
            set
            {
                if (value == mIsEffectBackgroundEffectsTabSelected) return;
                mIsEffectBackgroundEffectsTabSelected = value;
                OnPropertyChanged(nameof(IsEffectBackgroundEffectsTabSelected));

                IsEffectWeatherTabSelected = value;
                OnPropertyChanged(nameof(IsEffectWeatherTabSelected));
            }
        }

        private bool mIsEffectWeatherTabSelected = false;
        public bool IsEffectWeatherTabSelected
        {
            get => mIsEffectWeatherTabSelected;
            set
            {
                if (value == mIsEffectWeatherTabSelected) return;
                mIsEffectWeatherTabSelected = value;
                OnPropertyChanged(nameof(IsEffectWeatherTabSelected));

                // Only selection sets the key. A tab being deselected leaves it alone, so the last
                // tab selected decides the category.
                if (value)
                {
                    EffectCategoryTabSelected = "effect_weather";
                    OnPropertyChanged(nameof(CurrEffectCategory));
                }
            }
        }

        /// <summary>
        /// The gaming, seasonal, emoji, fun and other tabs follow the same pattern as weather, each
        /// assigning its own "effect_" key on selection.
        /// </summary>
        private bool mIsEffectGamingTabSelected = false;
        public bool IsEffectGamingTabSelected
        {
            get => mIsEffectGamingTabSelected;
            set
            {
                if (value == mIsEffectGamingTabSelected) return;
                mIsEffectGamingTabSelected = value;
                OnPropertyChanged(nameof(IsEffectGamingTabSelected));
                if (value)
                {
                    EffectCategoryTabSelected = "effect_gaming";
                    OnPropertyChanged(nameof(EffectCategoryTabSelected));
                }
            }
        }

        private bool mIsEffectSeasonalTabSelected = false;
        public bool IsEffectSeasonalTabSelected
        {
            get => mIsEffectSeasonalTabSelected;
            set
            {
                if (value == mIsEffectSeasonalTabSelected) return;
                mIsEffectSeasonalTabSelected = value;
                OnPropertyChanged(nameof(IsEffectSeasonalTabSelected));
                if (value)
                {
                    EffectCategoryTabSelected = "effect_seasonal";
                    OnPropertyChanged(nameof(EffectCategoryTabSelected));
                }
            }
        }

        private bool mIsEffectEmojiTabSelected = false;
        public bool IsEffectEmojiTabSelected
        {
            get => mIsEffectEmojiTabSelected;
            set
            {
                if (value == mIsEffectEmojiTabSelected) return;
                mIsEffectEmojiTabSelected = value;
                OnPropertyChanged(nameof(IsEffectEmojiTabSelected));
                if (value)
                {
                    EffectCategoryTabSelected = "effect_emoji";
                    OnPropertyChanged(nameof(CurrEffectCategory));
                }
            }
        }

        private bool mIsEffectFunTabSelected = false;
        public bool IsEffectFunTabSelected
        {
            get => mIsEffectFunTabSelected;
            set
            {
                if (value == mIsEffectFunTabSelected) return;
                mIsEffectFunTabSelected = value;
                OnPropertyChanged(nameof(IsEffectFunTabSelected));
                if (value)
                {
                    EffectCategoryTabSelected = "effect_fun";
                    OnPropertyChanged(nameof(CurrEffectCategory));
                }
            }
        }

        private bool mIsEffectOtherTabSelected = false;
        public bool IsEffectOtherTabSelected
        {
            get => mIsEffectOtherTabSelected;
            set
            {
                if (value == mIsEffectOtherTabSelected) return;
                mIsEffectOtherTabSelected = value;
                OnPropertyChanged(nameof(IsEffectOtherTabSelected));
                if (value)
                {
                    EffectCategoryTabSelected = "effect_other";
                    OnPropertyChanged(nameof(CurrEffectCategory));
                }
            }
        }

        /// <summary>
        /// Get-only, re-evaluated through Refresh when AnimationCategoryTabSelected changes. It is
        /// the animation counterpart of StreamingEffectsCollectionView.
        /// </summary>
        public ICollectionView AnimationsCollectionView { get; }

        /// <summary>
        /// The empty string means all animations. The equality guard avoids refreshing the view
        /// when the same tab is selected again.
        /// </summary>
        private string mAnimationCategoryTabSelected = string.Empty;
        public string AnimationCategoryTabSelected
        {
            get => mAnimationCategoryTabSelected;
            set
            {
                if (value == mAnimationCategoryTabSelected) return;
                mAnimationCategoryTabSelected = value;
                OnPropertyChanged(nameof(AnimationCategoryTabSelected));
                AnimationsCollectionView.Refresh();
            }
        }

        private bool mIsAnimationAllTabSelected = true;
        /// <summary>
        /// Selecting it clears the animation category so every animation is listed. Unlike the
        /// effect tabs, no CurrEffectCategory notification is raised here.
        /// </summary>
        public bool IsAnimationAllTabSelected
        {
            get => mIsAnimationAllTabSelected;
            set
            {
                if (value == mIsAnimationAllTabSelected) return;
                mIsAnimationAllTabSelected = value;
                OnPropertyChanged(nameof(IsAnimationAllTabSelected));

                if (value)
                {
                    AnimationCategoryTabSelected = string.Empty;
                }
            }
        }

        /// <summary>
        /// The talking, sitting, idle, standing, fun and favorites tabs each set their own
        /// "animation_" key when selected and leave it alone when deselected.
        /// </summary>
        private bool mIsAnimationTalkingTabSelected = false;
        public bool IsAnimationTalkingTabSelected
        {
            get => mIsAnimationTalkingTabSelected;
            set
            {
                if (value == mIsAnimationTalkingTabSelected) return;
                mIsAnimationTalkingTabSelected = value;
                OnPropertyChanged(nameof(IsAnimationTalkingTabSelected));
                if (value)
                {
                    AnimationCategoryTabSelected = "animation_talking";
                }
            }
        }

        private bool mIsAnimationSittingTabSelected = false;
        public bool IsAnimationSittingTabSelected
        {
            get => mIsAnimationSittingTabSelected;
            set
            {
                if (value == mIsAnimationSittingTabSelected) return;
                mIsAnimationSittingTabSelected = value;
                OnPropertyChanged(nameof(IsAnimationSittingTabSelected));
                if (value)
                {
                    AnimationCategoryTabSelected = "animation_sitting";
                }
            }
        }

        private bool mIsAnimationIdleTabSelected = false;
        public bool IsAnimationIdleTabSelected
        {
            get => mIsAnimationIdleTabSelected;
            set
            {
                if (value == mIsAnimationIdleTabSelected) return;
                mIsAnimationIdleTabSelected = value;
                OnPropertyChanged(nameof(IsAnimationIdleTabSelected));
                if (value)
                {
                    AnimationCategoryTabSelected = "animation_idle";
                }
            }
        }

        private bool mIsAnimationStandingTabSelected = false;
        public bool IsAnimationStandingTabSelected
        {
            get => mIsAnimationStandingTabSelected;
            set
            {
                if (value == mIsAnimationStandingTabSelected) return;
                mIsAnimationStandingTabSelected = value;
                OnPropertyChanged(nameof(IsAnimationStandingTabSelected));
                if (value)
                {
                    AnimationCategoryTabSelected = "animation_standing";
                }
            }
        }

        private bool mIsAnimationFunTabSelected = false;
        public bool IsAnimationFunTabSelected
        {
            get => mIsAnimationFunTabSelected;
            set
            {
                if (value == mIsAnimationFunTabSelected) return;
                mIsAnimationFunTabSelected = value;
                OnPropertyChanged(nameof(IsAnimationFunTabSelected));
                if (value)
                {
                    AnimationCategoryTabSelected = "animation_fun";
                }
            }
        }

        /// <summary>
        /// Favorites is filtered like the other categories, through its own key string in
        /// AnimationCategoryTabSelected.
        /// </summary>
        private bool mIsAnimationFavoritesTabSelected = false;
        public bool IsAnimationFavoritesTabSelected
        {
            get => mIsAnimationFavoritesTabSelected;
            set
            {
                if (value == mIsAnimationFavoritesTabSelected) return;
                mIsAnimationFavoritesTabSelected = value;
                OnPropertyChanged(nameof(IsAnimationFavoritesTabSelected));
                if (value)
                {
                    AnimationCategoryTabSelected = "animation_favorites";
                }
            }
        }

        #endregion
    }
}
