/*
 * Registers one getter callback per remote setting type with remoteController, so that a remote
 * client can read this panel's current state. Each callback reads live controls, bound properties
 * or Settings.Default at the moment it is invoked, and returns either a single value or a
 * positional List<object> whose slot order the receiver must match. Thumbnails, the watermark
 * image and the slide preview are turned into PNG bytes by ConvertBitmapToBytes before they are
 * sent. The change-notifying properties in the Remote Control region hold connection and status
 * text for data binding. InitRemoteControlGetDataAction has to run before remoteController can
 * answer requests for these types.
 */
using CameraUI.Properties;
using NetworkHandler;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using SettingHandler = NetworkHandler.SettingHandler;
namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged, System.Windows.Markup.IStyleConnector
    {
        #region Settings Remote Control
        /// <summary>
        /// Registers every getter; the preSettingData argument is ignored by all of the inline
        /// lambdas here. Each callback is stored, not run, so it reflects the state at request
        /// time. Most send a property or setting straight through; the larger payloads are built
        /// below.
        /// </summary>
        private void InitRemoteControlGetDataAction()
        {
            // Filter data is built by prepareFilterDataForSync, so this entry only forwards its
            // result.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.FilterData, (preSettingData) =>
            {
                return prepareFilterDataForSync();
            }, true);

            // Builds the full filter list: one item per FiltersCollection entry with its overlay
            // fill, stroke, thickness, lock flag and PNG thumbnail, plus the enable flag and the
            // selected position.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.FilterAddData, (preSettingData) =>
            {
                // No step below changes this, so the second slot of the payload is always -1.
                int preFilterChoice = -1;
                List<NetworkHandler.SettingHandler.SettingAddFilterDataItem> filterList = new List<NetworkHandler.SettingHandler.SettingAddFilterDataItem>();
                // Stays -1 when no button is selected. If several are selected, the loop keeps the
                // last one; for example, if positions 1 and 3 are selected, 3 is sent.
                int currentFilterIndex = -1;
                for (int i = 0; i < FiltersCollection.Count; i++)
                {
                    ThemeButton filterButton = FiltersCollection[i];
                    // Brushes are sent in their string form, so the receiver has to parse colours
                    // from text rather than get brush objects.
                    string fill = filterButton.BackgroundOverlay.Fill.ToString();
                    string stroke = filterButton.BackgroundOverlay.Stroke.ToString();
                    double strokeThickness = filterButton.BackgroundOverlay.StrokeThickness;
                    bool isLocked = filterButton.IsLocked;
                    if (filterButton.Selected == true)
                    {
                        currentFilterIndex = i;
                    }
                    // Only the thumbnail encoding and the add are guarded. A failure aborts the
                    // whole payload with a new exception whose message joins the original and
                    // inner messages; the original exception is not attached as InnerException.
                    try
                    {
                        // A null thumbnail gives a null RawImage, because ConvertBitmapToBytes
                        // returns null for null input.
                        byte[] imgThumbnail = ConvertBitmapToBytes(filterButton.Thumbnail);
                        filterList.Add(new SettingHandler.SettingAddFilterDataItem() { Fill = fill, Stroke = stroke, StrokeThickness = strokeThickness, IsLocked = isLocked, RawImage = imgThumbnail });
                    }
                    catch(Exception ex)
                    {
                        throw new Exception("Sync filter occured error with: " + ex.Message + ": " + ex.InnerException?.Message);
                    }
                    
                }

                // Slot order is [EnableFilter, preFilterChoice, selected index, items]; the
                // receiver reads by position, so reordering breaks it.
                return new List<object>()
                {
                    EnableFilter,
                    preFilterChoice,
                    currentFilterIndex,
                    filterList
                };
            }, true);
            // Read from the saved setting rather than from the buttons' Selected flags, so it can
            // differ from currentFilterIndex above until the setting is saved.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.CurrentFilterIndex, (preSettingData) =>
            {
                return Settings.Default.CurrentFilterIndex;
            }, true);

            #region Watermark
            // Sends the watermark scaled to the preview box. Taking the larger of the two ratios
            // makes the image cover the box in both directions. For example, a 200x100 preview
            // with a 400x400 image gives ratios 0.5 and 0.25, so 0.5 is used and the result is
            // 200x200. The preview Source must be a BitmapImage, because the as-cast gives null
            // otherwise and PixelWidth is then read from null.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.WatermarkImage, (preSettingData) =>
            {
                BitmapImage imageSource = imgWatermarkPreview.Source as BitmapImage;
                double horizScale = imgWatermarkPreview.Width / imageSource.PixelWidth;
                double verticalScale = imgWatermarkPreview.Height / imageSource.PixelHeight;
                double bestScale = Math.Max(horizScale, verticalScale);
                TransformedBitmap tbitmap = new TransformedBitmap(
                        imageSource as BitmapSource, // source
            new ScaleTransform(bestScale, bestScale));

                return ConvertBitmapToBytes(tbitmap);
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.LockWatermark, (preSettingData) =>
            {
                return LockWatermark;
            }, true);

            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.WatermarkIsEnable, (preSettingData) =>
            {
                return Settings.Default.IsWatermarkEnabled;
            }, true);
            // Sends the freemium label text only while the label is shown; an empty string means
            // the watermark is not locked behind it.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.WatermarkIfLockedMessage, (preSettingData) =>
            {
                if (btnWatermarkEnableFreemiumLabel.Visibility == Visibility.Visible)
                {
                    return btnWatermarkEnableFreemiumLabel.Text;
                }
                else
                {
                    return string.Empty;
                }
            }, true);

            // Payload is [selected index, item labels]. Every item in the combo box must be a
            // ComboBoxItem, or the Cast throws InvalidCastException. The labels come from
            // Content.ToString(), so non-text content arrives as its type's string form.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.WatermarkLocation, (preSettingData) =>
            {
                return new List<object>()
                {
                    cboWatermarkLocation.SelectedIndex,
                    new List<string>(cboWatermarkLocation.Items.Cast<ComboBoxItem>().Select((item) =>
                    {
                        return item.Content.ToString();
                    }).ToList())
                };
            }, true);
            // Index only, for updates after the full list has been sent through WatermarkLocation.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.WatermarkLocationIndex, (preSettingData) =>
            {
                return cboWatermarkLocation.SelectedIndex;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.WatermarkScale, (preSettingData) =>
            {
                return Settings.Default.WatermarkScale;
            }, true);
            #endregion
            // The two arrays are matched by position: the first true flag decides which id is
            // returned. A tab added to one array must be added at the same position in the other.
            // Note that IsSelectedLogo sits at the position of SELECTEDTAB_WATERMARK.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.SelectedTab, (preSettingData) =>
            {
                bool[] selectedTab = {
                    IsSelectedBackgrounds,
                    IsSelectedSplashScreen,
                    IsSelectedFilters,
                    IsSelectedPresentation,
                    IsSelectedLogo,
                    IsSelectedSettings,
                    IsSelectedAbout
                };
                SettingHandler.SelectedTabType[] settingsId = {
                    SettingHandler.SelectedTabType.SELECTEDTAB_BACKGROUNDS,
                    SettingHandler.SelectedTabType.SELECTEDTAB_SPLASHSCREEN,
                    SettingHandler.SelectedTabType.SELECTEDTAB_FILTERS,
                    SettingHandler.SelectedTabType.SELECTEDTAB_PRESENTATION,
                    SettingHandler.SelectedTabType.SELECTEDTAB_WATERMARK,
                    SettingHandler.SelectedTabType.SELECTEDTAB_SETTINGS,
                    SettingHandler.SelectedTabType.SELECTEDTAB_ABOUT
                };
                for (int i = 0; i < selectedTab.Length; i++)
                {
                    if (selectedTab[i])
                    {
                        return settingsId[i];
                    }
                }
                // Reached only when every flag is false.
                return SettingHandler.SelectedTabType.SELECTEDTAB_NONE_TAB_HAS_BEEN_SELECTED;                
            }, true);
            // Presentation data is produced by LoadPresentationData, passed here as a method group
            // so that it receives preSettingData directly.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.PresentationAddData, LoadPresentationData, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.PresentationNoSlideUploadedMessageIsEnabled, (preSettingData) =>
            {
                return IsShowNoSlideUploadedMessage;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.PresentationDeleteAllButtonIsShow, (preSettingData) =>
            {
                return IsShowDeletePresentationButton;
            }, true);
            // Constant answer; the receiver always gets true for this type.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.PresentationIsSetThemeWithIndex, (preSettingData) =>
            {
                return true;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.PresentationShowFreemiumText, (preSettingData) =>
            {
                return IsShowFreemiumWhyFewSlides;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.PresentationSelectedItem, (preSettingData) =>
            {
                return Settings.Default.CurrentSlideIndex;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.PresentationPreviewIsOpen, (preSettingData) =>
            {
                return grdSlidePreview.Visibility == Visibility.Visible;
            }, true);
            // Payload is [slide count, index of CurrSlide, PNG of the preview] while the preview
            // grid is visible; otherwise it is an empty list. The receiver has to treat a
            // zero-length list as "preview closed".
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.PresentationPreviewSlide, (preSettingData) =>
            {
                if (grdSlidePreview.Visibility == Visibility.Visible)
                {
                    int itemCount = PresentationCollection.Count();
                    // IndexOf yields -1 when CurrSlide is not found in the collection.
                    int currentSelectedIndex = PresentationCollection.IndexOf(CurrSlide);
                    // The preview Source must be a BitmapSource; otherwise the cast gives null and
                    // slideImage is null.
                    byte[] slideImage = ConvertBitmapToBytes(imgSlidePreview.Source as BitmapSource);


                    return new List<object>()
                    {
                        itemCount,
                        currentSelectedIndex,
                        slideImage
                    };
                }
                else
                {
                    return new List<object>();
                }

            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.CheckLocalProductIsPublicVersion, (preSettingData) =>
            {
                return IsPublicVersion;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.FreeToRoamEnable, (preSettingData) =>
            {
                return EnableSplashScreen;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.FreeToRoamAppear, (preSettingData) =>
            {
                return IsShowSplashScreen;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.NotShowMessageAgainIsChecked, (preSettingData) =>
            {
                return Settings.Default.IsNotShowMessageAgain;
            }, true);
            #region Splash Screen
            // Sends only the user-added splash screens, each with a path relative to the per-user
            // application data folder plus the splash sub path. Any URL outside that folder aborts
            // the whole payload with an exception.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.FreeToRoamData, (preSettingData) =>
            {
                List<SettingHandler.SettingAddThemeDataItem> splashScreenList = new List<SettingHandler.SettingAddThemeDataItem>();

                // ApplicationData resolves to the roaming profile folder, and the sub path
                // constant is appended to it as text. This means the constant must carry its own
                // leading separator to form a valid prefix.
                string scgAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + CUSTOME_SPLASH_SCREEN_SUB_PATH;
                foreach (ThemeButton insertedSplashScreen in insertedSplashScreenCollection)
                {
                    byte[] imgThumbnail = ConvertBitmapToBytes(insertedSplashScreen.Thumbnail);
                    string relPath = null;
                    if (insertedSplashScreen.URL.Contains(scgAppDataPath))
                    {
                        // Replace removes every occurrence of the prefix, not just a leading one.
                        // For example, "<root>\a.png" becomes "\a.png" when the root is the
                        // prefix.
                        relPath = insertedSplashScreen.URL.Replace(scgAppDataPath, string.Empty);
                    }
                    else
                    {
                        throw new Exception("Error with path " + insertedSplashScreen.URL + ": path must be in " + scgAppDataPath + ", not implementation for other location");
                    }
                    splashScreenList.Add(new SettingHandler.SettingAddThemeDataItem() { RelativePath = relPath, Type = SettingHandler.ThemeType.THEME, IsLocked = insertedSplashScreen.IsLocked, RawImage = imgThumbnail });
                }

                // Slot order is [EnableSplashScreen, fixed 2, saved selected index, items]; the
                // fixed value is sent as-is every time.
                return new List<object>()
                {
                    EnableSplashScreen,
                    2,
                    Settings.Default.CurrentSplashScreenIndex,
                    splashScreenList
                };
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.FreeToRoamSelectedIndex, (preSettingData) => 
            { 
                return Settings.Default.CurrentSplashScreenIndex; 
            }, true);
            #endregion

            #region Themes
            // Sends lock state for upgrade checks: one flag per theme, and one per splash screen
            // that is then overwritten by the premium rule below, together with the offer and the
            // watermark setting.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.UpgradeTheme, (preSettingData) =>
            {
                SettingHandler.SettingProvisioningUpgradeThemeDataItem[] themeDataList = new SettingHandler.SettingProvisioningUpgradeThemeDataItem[ThemesCollection.Count];
                for (int i = 0; i < ThemesCollection.Count; i++)
                {
                    ThemeButton insertedTheme = ThemesCollection[i];

                    themeDataList[i] = new SettingHandler.SettingProvisioningUpgradeThemeDataItem() { IsLocked = insertedTheme.IsLocked };
                }


                SettingHandler.SettingProvisioningUpgradeThemeDataItem[] splashScreenDataList = new SettingHandler.SettingProvisioningUpgradeThemeDataItem[SplashScreenCollection.Count];
                for (int i = 0; i < SplashScreenCollection.Count; i++)
                {
                    ThemeButton insertedSplaseScreen = SplashScreenCollection[i];

                    splashScreenDataList[i] = new SettingHandler.SettingProvisioningUpgradeThemeDataItem() { IsLocked = insertedSplaseScreen.IsLocked };
                }

                // Every splash flag is cleared first, so the values copied from the buttons above
                // do not survive.
                splashScreenDataList.ToList().ForEach(x => { x.IsLocked = false; });
                if (PremiumContentEnabled == true)
                {
                    splashScreenDataList.ToList().ForEach(x => { x.IsLocked = false; });
                }
                else
                {
                    // Without premium content, all splash entries are locked except position 1.
                    // For example, four entries end up as locked, unlocked, locked, locked.
                    if (splashScreenDataList.Length > 0)
                    {
                        splashScreenDataList.ToList().ForEach(x => { x.IsLocked = true; });
                        splashScreenDataList[1].IsLocked = false;
                    }
                }

                // Slot order is [PremiumContentEnabled, ProductOffer, theme locks, splash locks,
                // IsWatermarkEnabled].
                return new List<object>()
                {
                    PremiumContentEnabled,
                    ProductOffer,
                    themeDataList.ToList(),
                    splashScreenDataList.ToList(),
                    Settings.Default.IsWatermarkEnabled
                };
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.Preview, (preSettingData) =>
            {
                return new List<object>()
                {
                    PremiumContentEnabled,
                    ProductOffer
                };
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.BackgroundUserOptions, (preSettingData) =>
            {
                return new List<object>()
                {
                    EnableUnsplash,
                    UnsplashAvailable
                };
            }, true);
            // Download status comes from CollectionDownloadStatusOfDefaultTheme, passed as a
            // method group.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.ThemeCollectionDownloadStatus, CollectionDownloadStatusOfDefaultTheme, true);
            // The list is built only from insertedThemeCollection, but the selected index is found
            // in ThemesCollection, so it refers to a position in the full theme list. FindIndex
            // returns the first selected entry, or -1 if none is selected.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.ThemeAddData, (preSettingData) =>
            {
                List<SettingHandler.SettingAddThemeDataItem> themeDataList = new List<SettingHandler.SettingAddThemeDataItem>();

                string themeAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + CUSTOM_THEMES_SUB_PATH;
                int currentThemeIndex = ThemesCollection.ToList().FindIndex((theme) => { return theme.Selected; });
                for (int i = 0; i < insertedThemeCollection.Count; i++)
                {
                    ThemeButton insertedTheme = insertedThemeCollection[i];
                    byte[] imgThumbnail = ConvertBitmapToBytes(insertedTheme.Thumbnail);
                    string relPath = null;
                    // Same rule as for splash screens: a URL outside the themes folder throws, and
                    // Replace strips every occurrence of the folder string.
                    if (insertedTheme.URL.Contains(themeAppDataPath))
                    {
                        relPath = insertedTheme.URL.Replace(themeAppDataPath, string.Empty);
                    }
                    else
                    {
                        throw new Exception("Error with path " + insertedTheme.URL + ": path must be in " + themeAppDataPath + ", not implementation for other location");
                    }
                    themeDataList.Add(new SettingHandler.SettingAddThemeDataItem() { RelativePath = relPath, Type = SettingHandler.ThemeType.THEME, IsLocked = insertedTheme.IsLocked, RawImage = imgThumbnail });
                }

                // Slot order is [fixed 5, selected theme index, custom theme items].
                return new List<object>()
                {
                    5,
                    currentThemeIndex,
                    themeDataList
                };
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.CurrentThemeIndex, (preSettingData) =>
            {
                return Settings.Default.CurrentThemeIndex;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.ThemeBackgroundPresenterOffset, (preSettingData) =>
            {
                return BackgroundPresenterOffset;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.ThemeBackgroundPresenterScale, (preSettingData) =>
            {
                return BackgroundPresenterScale;
            }, true);
            #endregion
            #region About
            // Each language item is sent as its Name, Content text and Tag text. Every item must
            // be a ComboBoxItem with a non-null Content and Tag, because ToString is called on
            // both.
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.AboutLanguageData, (preSettingData) =>
            {
                var data = new List<SettingHandler.SettingLanguageDataItem>(cboLanguage.Items.Cast<ComboBoxItem>().Select((item) =>
                {
                    return new SettingHandler.SettingLanguageDataItem()
                    {
                        Name = item.Name,
                        Content = item.Content.ToString(),
                        Tag = item.Tag.ToString()
                    };
                }).ToList());
                return new List<object>()
                {
                    cboLanguage.SelectedIndex,
                    data
                };
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.AboutLanguageIndex, (preSettingData) =>
            {
                return cboLanguage.SelectedIndex;
            }, true);


            // Camera items must be plain strings for Cast<string> to succeed. Payload is [selected
            // index, names].
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.AboutCameraData, (preSettingData) =>
            {
                var data = new List<string>(cboCameras.Items.Cast<string>().Select((item) =>
                {
                    return item.ToString();
                }).ToList());
                return new List<object>()
                {
                    cboCameras.SelectedIndex,
                    data
                };
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.AboutCameraIndex, (preSettingData) =>
            {
                return cboCameras.SelectedIndex;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.SegmentationQuality, (preSettingData) =>
            {
                return Settings.Default.SegmentationQuality;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.MaxFPSSetting, (preSettingData) =>
            {
                return Settings.Default.FPS1;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.MultiplePersonasIsChecked, (preSettingData) =>
            {
                return IsEnableMultiplePersonas;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.BacklightCorrectionIsChecked, (preSettingData) =>
            {
                return IsBacklightCorrection;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.DisableChairIsChecked, (preSettingData) =>
            {
                return IsDisableChair;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.SendAnonymousStatisticsIsChecked, (preSettingData) =>
            {
                return Settings.Default.SendBasicUsage;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.SendCrashReportIsChecked, (preSettingData) =>
            {
                return Settings.Default.SendCrashReport;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.SubscribeIsChecked, (preSettingData) =>
            {
                // Read from PrivacyWindow rather than from this panel's settings.
                return PrivacyWindow.GetIsSubscribeValue();
            }, true);
            #endregion
            #region Settings
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.SnapshotTransitionIsChecked, (preSettingData) =>
            {
                return EnablePreview;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.BlurBackgroundIsChecked, (preSettingData) =>
            {
                return IsEnableBlur;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.ShowMirrorIsChecked, (preSettingData) =>
            {
                return IsShowMirror;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.EnableScaleIsChecked, (preSettingData) =>
            {
                return IsEnablePresenterScale;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.EnableAdjustmentIsChecked, (preSettingData) =>
            {
                return IsEnablePresenterOffset;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.CursorIconIsToggle, (preSettingData) =>
            {
                // IsChecked is a nullable bool, so null can be sent when the toggle is in its
                // indeterminate state.
                return btnBackgroundToggle.IsChecked;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.MirrorImageIsChecked, (preSettingData) =>
            {
                return Settings.Default.FlipHorizontal;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.OpenWithWindowIsChecked, (preSettingData) =>
            {
                return AutoStartControlPanel;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.CloseWithWindowIsChecked, (preSettingData) =>
            {
                return AutoClosePanel;
            }, true);
            remoteController.InitGetDataFunction(NetworkHandler.SettingHandler.SettingType.BlurLevelValue, (preSettingData) =>
            {
                return Settings.Default.BlurLevel1;
            }, true);

            #endregion
        }
        #endregion
        #region Remote Control
        /// <summary>
        /// All properties in this region follow one pattern: assigning an equal value returns
        /// early, and any other value is stored and PropertyChanged is raised with the property's
        /// name. This keeps bindings from refreshing when nothing changed.
        /// </summary>
        public string RemoteConnectedAddress
        {
            get { return mRemoteConnectedAddress; }
            set
            {
                if (value == mRemoteConnectedAddress)
                    return;

                mRemoteConnectedAddress = value;
                OnPropertyChanged("RemoteConnectedAddress");
            }
        }
        /// <summary>
        /// Both the getter and the equality check go through ?.ToString() on the backing field, so
        /// a null field reads as null and assigning null to it raises no event.
        /// </summary>
        public string RemoteAddress
        {
            get { return mRemoteAddress?.ToString(); }
            set
            {
                if (value == mRemoteAddress?.ToString())
                    return;

                mRemoteAddress = value;
                OnPropertyChanged("RemoteAddress");
            }
        }
        /// <summary>
        /// Same ToString-based comparison as RemoteAddress, so a null log field reads as null.
        /// </summary>
        public string RemoteLogging
        {
            get { return mRemoteLogging?.ToString(); }
            set
            {
                if (value == mRemoteLogging?.ToString())
                    return;

                mRemoteLogging = value;
                OnPropertyChanged("RemoteLogging");
            }
        }
        public bool DisplayRemoteLog
        {
            get { return mDisplayRemoteLog; }
            set
            {
                if (value == mDisplayRemoteLog)
                    return;

                mDisplayRemoteLog = value;
                OnPropertyChanged("DisplayRemoteLog");
            }
        }

        public string RemoteMessage
        {
            get { return mRemoteMessage; }
            set
            {
                if (value == mRemoteMessage)
                    return;

                mRemoteMessage = value;
                OnPropertyChanged("RemoteMessage");
            }
        }
        public string RemoteLocalAddress
        {
            get { return mRemoteLocalAddress; }
            set
            {
                if (value == mRemoteLocalAddress)
                    return;

                mRemoteLocalAddress = value;
                OnPropertyChanged("RemoteLocalAddress");
            }
        }
        public bool IsEnableRemoteControl
        {
            get { return mIsEnableRemoteControl; }
            set
            {
                if (value == mIsEnableRemoteControl)
                    return;

                mIsEnableRemoteControl = value;
                OnPropertyChanged("IsEnableRemoteControl");
            }
        }
        public bool IsRemoteControlInitializing
        {
            get { return _isRemoteControlInitializing; }
            set
            {
                if (value == _isRemoteControlInitializing)
                    return;

                _isRemoteControlInitializing = value;
                OnPropertyChanged("IsRemoteControlInitializing");
            }
        }
        public bool ShowRemoteControlSettings
        {
            get { return mShowRemoteControlSettings; }
            set
            {
                if (value == mShowRemoteControlSettings)
                    return;

                mShowRemoteControlSettings = value;
                OnPropertyChanged("ShowRemoteControlSettings");
            }
        }
        public bool IsRemoteAutoMode
        {
            get { return mIsRemoteAutoMode; }
            set
            {
                if (value == mIsRemoteAutoMode)
                    return;

                mIsRemoteAutoMode = value;
                OnPropertyChanged("IsRemoteAutoMode");
            }
        }
        public bool IsShowRemoteAutoMode
        {
            get { return mIsShowRemoteAutoMode; }
            set
            {
                if (value == mIsShowRemoteAutoMode)
                    return;

                mIsShowRemoteAutoMode = value;
                OnPropertyChanged("IsShowRemoteAutoMode");
            }
        }
        public string RemoteControlStatusMessage
        {
            get { return mRemoteControlStatusMessage; }
            set
            {
                if (value == mRemoteControlStatusMessage)
                    return;

                mRemoteControlStatusMessage = value;
                OnPropertyChanged("RemoteControlStatusMessage");
            }
        }

        #endregion
        /// <summary>
        /// Encodes the bitmap as a single-frame PNG in memory and returns the bytes; null input
        /// returns null instead of throwing. PNG is lossless, so the receiver gets the same pixels
        /// as the source, including alpha.
        /// </summary>
        private byte[] ConvertBitmapToBytes(BitmapSource imageSource)
        {
            if(imageSource == null)
            {
                return null;
            }    
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            // BitmapFrame.Create wraps the source as the one frame the encoder writes.
            encoder.Frames.Add(BitmapFrame.Create(imageSource));
            using (MemoryStream memory = new MemoryStream())
            {
                encoder.Save(memory);
                // ToArray copies the buffer out before the using block disposes the stream.
                return memory.ToArray();
            }
        }
    }
}
