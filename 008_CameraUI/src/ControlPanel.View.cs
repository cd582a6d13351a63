using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using UIResources;

namespace CameraUI
{
    public partial class ControlPanel
    {
        /// <summary>
        /// Does what the page markup of the panel did: puts every control InitializeComponent creates
        /// into the window under its tab, binds the controls to the panel's properties and settings,
        /// and sets the few values the code-behind reads back (item tags, row sizes, AllowDrop).
        /// InitializeComponent calls it last and hands over the controls it keeps only in locals.
        /// </summary>
        private void BuildView(TabControl backgroundsTabControl, Hyperlink learnMoreLink, ImageButton showVideoPreviewButton,
            ImageButton expanderDownButton, ImageButton expanderUpButton, RoundCornerButton addYoutubeLinkButton,
            ImageButton videoPreviewBackButton, Slider videoPresenterOffsetSlider, Slider videoPresenterScaleSlider,
            RoundCornerButton youTubeChangeLinkButton, TabControl avatarsTabControl, Hyperlink createCustomAvatarLink,
            ToggleButton realIdEnableButton, ComboBox realIdLocationComboBox, Slider avatarPresenterOffsetSlider,
            Slider avatarPresenterScaleSlider, Hyperlink slidesFullVersionLink, RoundCornerButton watermarkChangeButton,
            RoundCornerButton watermarkSelectButton, FlatMenuToggleButton multiplePersonasButton,
            FlatMenuToggleButton disableChairButton, FlatMenuToggleButton autoGEButton, FlatMenuToggleButton autoLaunchPanelButton,
            FlatMenuToggleButton autoClosePanelButton, FlatTextButton remoteControlSettingsButton, FlatTextButton privacyButton,
            Hyperlink previewFullVersionLink, ImageButton whyImageFlipButton, Button closeImageFlipButton,
            FlatMenuToggleButton showSplashScreenButton)
        {
            // Containers the markup had inline: sub-tabs and the lists of the collections that have no
            // named control of their own.
            TabItem myBackgroundsTab = new TabItem(), unsplashTab = new TabItem(), avatarsSubTab = new TabItem(),
                animationsSubTab = new TabItem(), realIdSubTab = new TabItem();
            ItemsControl unsplashList = new ItemsControl(), videosList = new ItemsControl(), effectsList = new ItemsControl();
            RadioButton effectsButton = new RadioButton(), streamingButton = new RadioButton();
            anim_view = new ListBox();
            avatar_view = new ListBox();
            btnAddAvatarIcon = new Button();
            btnAddAvatar = new Button { Content = btnAddAvatarIcon };
            spinner = new ProgressBar { IsIndeterminate = true, Visibility = Visibility.Collapsed };

            // Window and header; the overlays span the header and the body.
            Content = grdMain;
            grdMain.AllowDrop = true;
            grdMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdMain.RowDefinitions.Add(new RowDefinition());
            DockPanel body = new DockPanel();
            foreach (UIElement layer in new UIElement[] { grdHeader, body, RemoteControConnectInfo, grdSlidePreview, ErrorGrid,
                UpgradeOverlay, grdFirstTimeMainPanel, LoadingPanel, DarkOverlay })
            {
                grdMain.Children.Add(layer);
            }
            Grid.SetRow(body, 1);
            for (int i = 2; i < grdMain.Children.Count; i++)
            {
                Grid.SetRowSpan(grdMain.Children[i], 2);
            }
            Put(grdHeader, Row(logo_control_panel, text_chromacam, upgrade_btn, btnMinimizeMainPanel, btnCloseMainPanel));

            // First time tour
            Put(grdFirstTimeMainPanel, Put(grdFirstTimeTour, Put(stkpnlProductTour1, imgTour1, tblFirstTimePanelTitle1, tblFirstTimePanelText1),
                Put(stkpnlProductTour2, imgTour2, tblFirstTimePanelTitle2, tblFirstTimePanelText2),
                Put(stkpnlProductTour3, imgTour3, tblFirstTimePanelTitle3, tblFirstTimePanelText3),
                Put(stkpnlProductTour4, imgTour4, tblFirstTimePanelTitle4, tblFirstTimePanelText4),
                Put(stkpnlProductBtns, btnTourPrevious, btnTourNext, btnTourSkip)));
            stkpnlProductBtns.Orientation = Orientation.Horizontal;

            // Loading
            Put(LoadingPanel, imgProgress, tblLoading);
            imgProgress.RenderTransform = noFreeze;

            // Preview, beside the tabs
            DockPanel.SetDock(Put(body, Column(UserImage, Put(limitPreview, previewFullVersionLink),
                Put(limitTimeCounter, tbkLimitTimeCounter), Put(whyImageFlipBorder, whyImageFlipButton, closeImageFlipButton),
                Row(btnEnablePreview, btnBackgroundToggle, btnMirorBackground, showSplashScreenButton), Put(BlurGrd, slBlurLevel),
                btnAdvancedSettings, puAdvanceSetting), tcTabs).Children[0], Dock.Left);
            Put(puAdvanceSetting, Put(advSettingContent, tbAdvSettingQuality, Row(tbtQualityLow, tbtQualityMid, tbtQualityHigh),
                slBlurBorder, slErodeBorder, Row(btSkipFrameDown, txtSkipFrame, btSkipFrameUp),
                Row(tbtResLow, tbtResMid, tbtResHigh, tbtResAuto), Put(QualityRadio_Automatic, tblAutoQuality),
                Put(QualityRadio_Low, tblLowQuality), Put(QualityRadio_Standard, tblStandardQuality),
                Put(QualityRadio_High, tblHighQuality), Put(QualityRadio_Highest, tblHighestQuality)));
            puAdvanceSetting.PlacementTarget = btnAdvancedSettings;
            puAdvanceSetting.StaysOpen = false;

            // Tabs
            Put(tcTabs, tiBackgrounds, tiAvatars, tiSplashScreen, tiFilters, tiSlides, tiLogo, tiEffects, tiSettings, tiAbout);

            // Backgrounds, with the sub-tabs My backgrounds, AI images, Unsplash and Videos
            Put(tiBackgrounds, Put(brdImportThemesProgress, pbUploadThemes, tblThemesPercentage, btnCancelImportTheme),
                Put(pnlDownloadCustomBg, rdbtnShowHideDownloadBg, Put(pnlDownloadBG, btnDownloadPresetBg,
                    Put(brdDownloadBgProgress, pbDownloadBgProgress, tblBgDownloadPercentage))),
                grdUnsplashSearchingPanel, grdGenerateImagePanel,
                Put(brdImportVideosProgress, pbUploadVideos, tblVideosPercentage, btnCancelImportVideo),
                Put(bdrTransparentBackgroundNotSupport, Put(msbText, txtTransparentBackgroundNotSupportMessage,
                    Put(learnMoreLink, txtClickHereToLearnMoreLink)), btnTransparentBackgroundNotSupport),
                Row(sldBackgroundPresenterOffset, sldBackgroundPresenterScale),
                Put(backgroundsTabControl, myBackgroundsTab, tabAIGen, unsplashTab, VideoTab));
            Put(myBackgroundsTab, Put(ThemesView, ThemesCollectionView));
            Put(tabAIGen, Row(HintImgG, Put(PART_PopupG, aballoonTextG)), txtPrompt, btnGenerateImage, txtAiGenListTitle,
                Put(AiImageView, AiImageViewCollectionView));
            Put(unsplashTab, Row(UnsplashLogo, tbxSearchBox, btnUnsplashSearch),
                Put(bdrUnspashNotice, cbxUnsplashDontAskAgain, btnUnsplashNoticeClose), stkNoResultFound,
                Put(UnsplashScrollViewer, unsplashList));
            Put(VideoTab, Row(showVideoPreviewButton, ComputerLogo, expanderDownButton), btnUploadVideo, tbkUploadErrorMsg,
                Put(stkYoutube, YouTubeLogo, tbkYouTube, imgYouTubeVideoInfo, expanderUpButton, Put(findVideoLinkPopup, aballoonText),
                    tbxYouTubeSearchBox, tbkYouTubeSearchBox, addYoutubeLinkButton),
                Column(videoPreviewBackButton, VideoThumbnail, Put(VideoTimeControlPanel, btnPlay, sldVideoPosition, tbkVideoDuration,
                        Row(btnFastForward, btnFasterForward, btnVideoLoop)),
                    Row(videoPresenterOffsetSlider, videoPresenterScaleSlider), Row(btnUploadAnotherVideo, btnDeleteVideo),
                    tbxYouTubeChangeLink, tbkYouTubeChangeLink, youTubeChangeLinkButton),
                Put(VideoCollectionView, videosList));
            findVideoLinkPopup.PlacementTarget = imgYouTubeVideoInfo;

            // Avatars: the lists and their sub-tabs above a splitter, the avatar controls below it
            Put(tiAvatars, Put(brdImportAvatarsProgress, pbUploadAvatars, tblAvatarImportPercentage, btnCancelImportAvatar),
                Row(tblAvatarDownloadPercentage, btnCancelDownloadAvatar), LoadingAvtImage,
                Put(brdAvatarInstallProgress, pbAvatarInstall, tblAvatarInstallPercentage), btnInstallAvatar,
                Put(bdrWarningAvatar, btnCloseAvatarWarning), grdAvatarAndControls);
            LoadingAvtImage.RenderTransform = noFreeze_3;
            grdAvatarAndControls.RowDefinitions.Add(new RowDefinition());
            grdAvatarAndControls.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5), MaxHeight = 5 });
            grdAvatarAndControls.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200), MinHeight = 200, MaxHeight = 400 });
            ScrollViewer avatarControls = new ScrollViewer { Content = grdAvatarControl };
            grdAvatarAndControls.Children.Add(grdAvatarSelection);
            grdAvatarAndControls.Children.Add(grdSlrAvatarControl);
            grdAvatarAndControls.Children.Add(avatarControls);
            Grid.SetRow(grdSlrAvatarControl, 1);
            Grid.SetRow(avatarControls, 2);
            grdSlrAvatarControl.HorizontalAlignment = HorizontalAlignment.Stretch;
            grdSlrAvatarControl.ResizeDirection = GridResizeDirection.Rows;
            Put(grdAvatarSelection, Put(grdAvatarActionSelection, Row(btnAddAvatar, spinner)), sprAvatarsTab,
                Put(avatarsTabControl, avatarsSubTab, animationsSubTab, realIdSubTab));
            Put(avatarsSubTab, Put(stplAvatarHint, createCustomAvatarLink), Put(AvatarsScrollViewer, iclAvatar), brdExtraSpace);
            Put(animationsSubTab, AnimationTabLevel1, Put(AnimationsScrollViewer, iclAnimation));
            Put(realIdSubTab, realIdEnableButton, Put(realIdLocationComboBox, ciTL1, ciTC1, ciTR1, ciBL1, ciBC1, ciBR1),
                sldRealIDScale, sldRealIDTextScale, Put(ColorPicker, lbxRealIdTextColor));
            Put(grdAvatarControl, Put(grdPositionControl, avatarPresenterOffsetSlider, avatarPresenterScaleSlider, tblAvtCamY, sldAvtCamY,
                    tblAvtCamZ, sldAvtCamZ, cbxAutoAvatarHeightZoom),
                Row(tblEnableEyeTracking, btnEnableEyeTracking), Row(tblEnableHandTracking, btnEnableHandTracking),
                sldAvtMouthSensitivity, Row(tblStartupState, cboStartupState), Row(tblLipSyncMic, cboLipSyncMic));

            // Splash screen, filters, slides
            Put(tiSplashScreen, Put(brdUploadSplash, btnUploadYourSplash), Put(SplashScreenView, SplashScreenCollectionView));
            Put(tiFilters, Put(FiltersView, FiltersCollectionView));
            Put(tiSlides, Row(btnUploadYourPresentation, btnDeletePresentation),
                Put(brdImportSlidesProgress, pbUploadSlides, tblPercentage, btnCancelImportSlide),
                Put(bdrSlidesNotice, cbxDontAskAgain, btnSlidesPopupClose),
                Put(bdrSlidesPreviewNotice, cbxPreviewDontAskAgain, btnSlidesPreviewPopupClose), tblNoSlideUploaded,
                Put(tblFreemiumWhyFewSlides, Put(slidesFullVersionLink, tblFreemiumFewSlidesLink1)),
                Row(tblOverlayLogoPosition, sldPresenterOffset, tblOverlayLogoSize, sldPresenterScale),
                Put(PresentationView, PresentationCollectionView));

            // Logo
            Put(tiLogo, imgWatermarkPreview, Row(watermarkChangeButton, watermarkSelectButton), Row(tblOverLayLogo, btnWatermarkEnable),
                Put(btnWatermarkEnableFreemium, btnWatermarkEnableFreemiumLabel), Row(tblLogoBehind, btnLogoBehindEnable),
                Row(tblLogoAnchor, Put(cboWatermarkLocation, ciTL, ciTR, ciBL, ciBR)), Row(tblLogoSize, sldWatermarkScale),
                Put(stkpnlFreemiumLogoInformation, tblLogoPreview,
                    Put(tblUseThisFeature, Put(lnkGetFullVersion, tblFreemiumFewSlidesLink2))));

            // Effects and streaming: the effect list or the Twitch bot, and the effect editor
            Put(tiEffects, Put(grdEffects, Put(TabLevel1, effectsButton, streamingButton), TabLevel2,
                Row(btnMultipleEffectToggle, btnWindEffectToggle, cbxWindDirection, cbxWindFrequency, sldWindSpeed),
                Put(grdEditEffect, Put(new ScrollViewer(), ctrlMovement), EffectNameTextBox, tblImageCount,
                    Row(FadeRadio_None, FadeRadio_Out, FadeRadio_In), tblSpeed, SpeedSlider, tblSize, SizeSlider, CategoryComboBox,
                    BotResponseBox, tblResponseMsg, Row(btn_effectSave, btn_effectCancel)),
                Put(StreamingStackPanel, Put(OAuthLoginPanel, mTransparentWebBrowserTwitch),
                    Put(grdStreaming, btnTwitchLogout, Row(TwitchBotHint, Put(PART_Popup1, TwitchBotHintyText), TwitchBotToggleButton),
                        Row(tblChatBot, ChatBotToggleButton), Row(tblEffectTimer, EffectTimerSlider), tblBotTabText,
                        OpenCommandListButton, CommandListBox)),
                Put(new ScrollViewer(), effectsList)));
            TabLevel1.Orientation = Orientation.Horizontal;
            effectsButton.Content = LocalText.ControlPanel.Effects;
            streamingButton.Content = LocalText.ControlPanel.Streaming;
            mTransparentWebBrowserTwitch.Height = 500;

            // Settings and About
            Put(tiSettings, tbOfflineLicenseNotification, Row(tblLanguage, Put(cboLanguage, ciCN, ciTW, ciDK, ciDE, ciUS, ciES,
                    ciFR, ciIT, ciJP, ciKR, ciNL, ciNO, ciPL, ciPT, ciRU, ciTH, ciSE)), Row(tblCamera, cboCameras), Put(FpsGrd, slFps),
                Put(SegmentationQualityGrd, SegmentationQualityHintImg, Put(PART_Popup, SegmentationQualityHintText), slSegmentationQuality),
                multiplePersonasButton, disableChairButton, autoGEButton, autoLaunchPanelButton, autoClosePanelButton, btnRotateVideo,
                Row(remoteControlSettingsButton, ShowRemoteControlSettingsHintImg,
                    Put(ShowRemoteControlSettings_Popup, ShowRemoteControlSettingsHintText)),
                privacyButton, btnUeToggle, tblVersionSetting, tblTrademarkSetting, btnHelpCenterSetting);
            Put(tiAbout, tblVersionAbout, tblAbout1, tblTrademarkAbout, btnGettingStarted, btnCheckUpdates, btnHelpCenterAbout,
                Row(btnBugReport, imgBugReportProgress), Row(tblLoggedIn, tblUsername), btnLogout);
            imgBugReportProgress.RenderTransform = noBugReportFreeze;

            // Overlays: slide preview, error message, upgrade offer, remote control settings
            Put(grdSlidePreview, btnCloseSlidePreview, tblSlidesPreviewTitle, imgSlidePreview,
                Row(Put(btnSlidePrev, btnSlidePrevImage), tblSlideCount, Put(btnSlideNext, btnSlideNextImage)));
            Put(ErrorGrid, tblErrorMsg, Put(btnCloseMessage, imgCloseErrorMsg));
            Put(UpgradeOverlay, Put(ThemesPremiumOverlay, btnThemesOverlayClose, tblUpgradeOverlayTitle, tblUpgradeOverlayText1,
                    tblUpgradeOverlayText2, btnThemesOverlayUpgrade),
                tblUpgradeTitle, tblUpgradePoint1, tblUpgradePoint2, tblUpgradePoint4, tblUpgradePoint5, tblUpgradePoint6,
                tblUpgradePoint7, tblUpgradePoint8, tblUpgradePoint9, Put(splG2MInfo, txtG2MInfo),
                Put(splUpgrade, Put(btnOverlayUpgrade, tblUpgradeOverlay), Put(btnUpgradeLater, tblUpgradeLater)));
            Put(RemoteControConnectInfo, Row(tblRemoteControlStatusMessage, tblRemoteControlStatusMessageWatermark, btnRemoteClose),
                Row(tblPortWatermark, tbxPort), btnRemoteAutoMode, btnRemoteControl, Row(tblLocalAddressWatermark, tbxLocalAddress),
                Row(tblRemoteConnectedIPsWatermark, tbxRemoteAddress), btnRemoteShowLog, tbxRemoteLogging);

            // What the code shows later starts hidden.
            foreach (UIElement hidden in new UIElement[] { grdFirstTimeMainPanel, stkpnlProductTour2, stkpnlProductTour3,
                stkpnlProductTour4, brdDownloadBgProgress, brdAvatarInstallProgress, bdrSlidesNotice, bdrSlidesPreviewNotice,
                grdSlidePreview, ErrorGrid, UpgradeOverlay, CommandListBox })
            {
                hidden.Visibility = Visibility.Collapsed;
            }

            // Tab titles and the item tags the handlers read
            foreach (var (tab, header) in new (HeaderedContentControl, object)[] { (tiBackgrounds, tblBackgrounds), (tiAvatars, tblAvatars),
                (tiSplashScreen, tblSplashScreen), (tiFilters, tblFilters), (tiSlides, tblSlides), (tiLogo, tblLogo), (tiEffects, tblEffects),
                (tiSettings, tblSettings), (tiAbout, tblAbout), (myBackgroundsTab, LocalText.ControlPanel.Backgrounds),
                (tabAIGen, "AI"), (unsplashTab, "Unsplash"), (VideoTab, "Video"), (avatarsSubTab, "Avatars"),
                (animationsSubTab, "Animations"), (realIdSubTab, "Real ID") })
            {
                tab.Header = header;
            }
            tblBackgrounds.Text = LocalText.ControlPanel.Backgrounds;
            tblAvatars.Text = "Avatars";
            tblSplashScreen.Text = "Splash screen";
            tblFilters.Text = LocalText.ControlPanel.Filters;
            tblSlides.Text = LocalText.ControlPanel.Slides;
            tblLogo.Text = LocalText.ControlPanel.Logo;
            tblEffects.Text = LocalText.ControlPanel.Effects;
            tblSettings.Text = LocalText.ControlPanel.Settings;
            tblAbout.Text = LocalText.ControlPanel.About;
            foreach (var (item, tag) in new (ComboBoxItem, string)[] { (ciTL1, "TL"), (ciTC1, "TC"), (ciTR1, "TR"), (ciBL1, "BL"),
                (ciBC1, "BC"), (ciBR1, "BR") })
            {
                item.Tag = item.Content = tag;
            }
            foreach (var (item, tag, name) in new (ComboBoxItem, string, string)[] { (ciTL, "TL", LocalText.ControlPanel.LogoAnchorTopLeft),
                (ciTR, "TR", LocalText.ControlPanel.LogoAnchorTopRight), (ciBL, "BL", LocalText.ControlPanel.LogoAnchorBottomLeft),
                (ciBR, "BR", LocalText.ControlPanel.LogoAnchorBottomRight) })
            {
                item.Tag = tag;
                item.Content = name;
            }
            foreach (var (item, culture) in new (ComboBoxItem, string)[] { (ciCN, "zh-CN"), (ciTW, "zh-TW"), (ciDK, "da-DK"),
                (ciDE, "de-DE"), (ciUS, "en-US"), (ciES, "es-ES"), (ciFR, "fr-FR"), (ciIT, "it-IT"), (ciJP, "ja-JP"), (ciKR, "ko-KR"),
                (ciNL, "nl-NL"), (ciNO, "nb-NO"), (ciPL, "pl-PL"), (ciPT, "pt-BR"), (ciRU, "ru-RU"), (ciTH, "th-TH"), (ciSE, "sv-SE") })
            {
                item.Tag = culture;
                item.Content = new CultureInfo(culture).NativeName;
            }
            foreach (ComboBox pairs in new[] { cbxWindDirection, cbxWindFrequency, CategoryComboBox })
            {
                pairs.DisplayMemberPath = "Value";
            }
            slFps.Maximum = 60;
            // The startup pose: the idle animation the avatar starts in, standing or sitting.
            foreach (string state in new[] { "Standing Idle 1", "Sitting Idle" })
            {
                cboStartupState.Items.Add(new ComboBoxItem { Tag = state, Content = GetResourceString(PsyAnimation.AnimationDict[state].ResxId) });
            }
            cboWatermarkLocation.SelectedValuePath = "Tag";

            // The category filters of the effect and animation lists.
            foreach (var (strip, key, path) in new (StackPanel, string, string)[] { (TabLevel2, "effect_all", nameof(IsEffectAllTabSelected)),
                (TabLevel2, "effect_background", nameof(IsEffectBackgroundEffectsTabSelected)),
                (TabLevel2, "effect_gaming", nameof(IsEffectGamingTabSelected)), (TabLevel2, "effect_seasonal", nameof(IsEffectSeasonalTabSelected)),
                (TabLevel2, "effect_emoji", nameof(IsEffectEmojiTabSelected)), (TabLevel2, "effect_fun", nameof(IsEffectFunTabSelected)),
                (TabLevel2, "effect_other", nameof(IsEffectOtherTabSelected)),
                (AnimationTabLevel1, "animation_all", nameof(IsAnimationAllTabSelected)),
                (AnimationTabLevel1, "animation_favorites", nameof(IsAnimationFavoritesTabSelected)),
                (AnimationTabLevel1, "animation_idle", nameof(IsAnimationIdleTabSelected)),
                (AnimationTabLevel1, "animation_sitting", nameof(IsAnimationSittingTabSelected)),
                (AnimationTabLevel1, "animation_standing", nameof(IsAnimationStandingTabSelected)),
                (AnimationTabLevel1, "animation_talking", nameof(IsAnimationTalkingTabSelected)),
                (AnimationTabLevel1, "animation_fun", nameof(IsAnimationFunTabSelected)) })
            {
                var category = new RadioButton { Content = GetResourceString(key) };
                category.SetBinding(ToggleButton.IsCheckedProperty, new Binding(path) { Mode = BindingMode.TwoWay });
                strip.Children.Add(category);
                strip.Orientation = Orientation.Horizontal;
            }

            // The colour choices of the name overlay are round colour buttons.
            FrameworkElementFactory colorButton = new FrameworkElementFactory(typeof(ColorRadioButton));
            colorButton.SetValue(RadioButton.GroupNameProperty, "RealIdTextColor");
            colorButton.SetBinding(ColorRadioButton.FillColorProperty, new Binding("Color")
            {
                Converter = new ViewConverter((v, t) => v is Color c ? new SolidColorBrush(c) : null)
            });
            colorButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsSelected") { Mode = BindingMode.OneWay });
            colorButton.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(btnRealIdTextColor_Click));
            lbxRealIdTextColor.ItemTemplate = new DataTemplate { VisualTree = colorButton };
            lbxRealIdTextColor.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));

            // Bindings. A path starting with '!' is negated; a bool shown as Visibility collapses when false.
            var visible = new ViewConverter((v, t) => v is true ? Visibility.Visible : Visibility.Collapsed);
            var negate = new ViewConverter((v, t) => t == typeof(Visibility)
                ? (object)(v is true ? Visibility.Collapsed : Visibility.Visible)
                : !(v is true || v is Visibility.Visible));
            void Bind(BindingMode mode, object source, params (DependencyObject target, DependencyProperty property, string path)[] bindings)
            {
                foreach (var (target, property, path) in bindings)
                {
                    var binding = new Binding(path.TrimStart('!')) { Mode = mode };
                    if (source != null)
                    {
                        binding.Source = source;
                    }
                    if (path[0] == '!')
                    {
                        binding.Converter = negate;
                    }
                    else if (property == VisibilityProperty && !(source is UIElement))
                    {
                        binding.Converter = visible;
                    }
                    BindingOperations.SetBinding(target, property, binding);
                }
            }
            var visibility = VisibilityProperty;
            var enabled = IsEnabledProperty;
            var text = TextBlock.TextProperty;
            var inputText = TextBox.TextProperty;
            var items = ItemsControl.ItemsSourceProperty;
            var selectedItem = Selector.SelectedItemProperty;
            var value = RangeBase.ValueProperty;
            var isChecked = ToggleButton.IsCheckedProperty;
            var toggled = FlatMenuToggleButton.IsCheckedProperty;
            var isSelected = TabItem.IsSelectedProperty;
            var settings = Properties.Settings.Default;

            DataContext = this;
            Bind(BindingMode.OneWay, null,
                // Window, preview and common
                (body, visibility, nameof(ShowMainPanel)), (LoadingPanel, visibility, nameof(ShowLoadingPanel)),
                (DarkOverlay, visibility, nameof(IsDarkOverlayVisible)), (limitPreview, visibility, nameof(ShowLimitVideoPreview)),
                (limitTimeCounter, visibility, nameof(ShowLimitTimeCounter)),
                (btnMirorBackground, visibility, nameof(IsShowMirror)), (BlurGrd, visibility, nameof(IsEnableBlur)),
                (tblErrorMsg, text, nameof(ErrorMsg)),
                // Tabs the organisation can lock
                (tiAvatars, enabled, nameof(EnableAvatar)), (tiSplashScreen, enabled, nameof(EnableSplashScreen)),
                (tiFilters, enabled, nameof(EnableFilter)), (tiSlides, enabled, nameof(EnableSlide)), (tiEffects, enabled, nameof(EnableEffect)),
                (VideoTab, enabled, nameof(EnableVideo)), (unsplashTab, enabled, nameof(EnableUnsplash)),
                // Backgrounds
                (brdImportThemesProgress, visibility, nameof(ImportingTheme)), (pbUploadThemes, value, nameof(ThemeImportPercentage)),
                (pnlDownloadCustomBg, visibility, nameof(IsDownloadCustomBgVisible)),
                (pbDownloadBgProgress, value, nameof(CustomBgDownloadPercentage)),
                (grdUnsplashSearchingPanel, visibility, nameof(LoadingBackground)),
                (grdGenerateImagePanel, visibility, nameof(GeneratingBackground)),
                (bdrTransparentBackgroundNotSupport, visibility, nameof(IsTransparentBackgroundNotSupport)),
                (txtTransparentBackgroundNotSupportMessage, Run.TextProperty, nameof(TransparentBackgroundNotSupportMessage)),
                (txtClickHereToLearnMoreLink, text, nameof(ClickHereToLearnMore)),
                (sldBackgroundPresenterOffset, enabled, nameof(IsEnablePresenterOffset)),
                (sldBackgroundPresenterScale, enabled, nameof(IsEnablePresenterScale)),
                (ThemesCollectionView, items, nameof(ThemesCollection)), (AiImageViewCollectionView, items, nameof(AiImagesCollection)),
                (bdrUnspashNotice, visibility, nameof(IsShowUnspashNotice)), (stkNoResultFound, visibility, nameof(IsUnsplashResultNotFound)),
                (unsplashList, items, nameof(UnsplashThemesCollection)),
                // Videos
                (brdImportVideosProgress, visibility, nameof(ImportingVideo)), (pbUploadVideos, value, nameof(VideoImportPercentage)),
                (tbkUploadErrorMsg, visibility, nameof(IsShowImportVideoFailMsg)), (videosList, items, nameof(VideosCollection)),
                (VideoCollectionView, visibility, nameof(IsShowVideoCollection)),
                (VideoThumbnail.Parent, visibility, nameof(IsShowVideoPreview)),
                (VideoThumbnail, Image.SourceProperty, nameof(VideoThumbnailUri)),
                (VideoTimeControlPanel, visibility, nameof(VideoControllerVisible)),
                (expanderDownButton, enabled, nameof(EnableExpanderDown)), (expanderUpButton, enabled, nameof(EnableExpanderUp)),
                (btnFastForward, enabled, nameof(FastForwardEnable)), (btnFasterForward, enabled, nameof(FasterForwardEnable)),
                (btnVideoLoop, enabled, nameof(IsVideoLoopEnable)),
                (videoPresenterOffsetSlider, enabled, nameof(IsEnablePresenterOffset)),
                (videoPresenterScaleSlider, enabled, nameof(IsEnablePresenterScale)),
                // Avatars
                (brdImportAvatarsProgress, visibility, nameof(ImportingAvatar)), (pbUploadAvatars, value, nameof(AvatarImportPercentage)),
                (tblAvatarDownloadPercentage.Parent, visibility, nameof(DownloadingAvatar)),
                (pbAvatarInstall, value, nameof(AvatarInstallPercentage)), (grdAvatarAndControls, visibility, "!" + nameof(AvatarNotReady)),
                (brdExtraSpace, HeightProperty, nameof(AvatarControlExtraSpaceHeight)), (iclAvatar, items, nameof(AvatarsCollection)),
                (iclAnimation, items, nameof(AnimationsCollectionView)), (lbxRealIdTextColor, items, nameof(RealIdTextColorList)),
                (avatarPresenterOffsetSlider, enabled, nameof(IsEnablePresenterOffset)),
                (avatarPresenterScaleSlider, enabled, nameof(IsEnablePresenterScale)),
                // Splash screen, filters, slides, logo
                (SplashScreenCollectionView, items, nameof(SplashScreenCollection)), (FiltersCollectionView, items, nameof(FiltersCollection)),
                (btnDeletePresentation, visibility, nameof(IsShowDeletePresentationButton)),
                (brdImportSlidesProgress, visibility, nameof(ImportingSlide)), (pbUploadSlides, value, nameof(SlideImportPercentage)),
                (tblNoSlideUploaded, visibility, nameof(IsShowNoSlideUploadedMessage)),
                (tblFreemiumWhyFewSlides, visibility, nameof(IsShowFreemiumWhyFewSlides)),
                (sldPresenterOffset, enabled, nameof(IsEnablePresenterOffset)), (sldPresenterScale, enabled, nameof(IsEnablePresenterScale)),
                (PresentationCollectionView, items, nameof(PresentationCollection)),
                (btnWatermarkEnable, enabled, "!" + nameof(LockWatermark)),
                // Effects and streaming
                (effectsList, items, nameof(StreamingEffectsCollectionView)), (effectsList.Parent, visibility, "!" + nameof(IsSelectedStreamingTab)),
                (grdEditEffect, visibility, nameof(IsShowEffectEditForm)), (ctrlMovement, items, nameof(EffectMovementCollection)),
                (CategoryComboBox, items, nameof(EffectCategoryCollection)),
                (cbxWindDirection, items, nameof(EffectWindDirectionCollection)),
                (cbxWindFrequency, items, nameof(EffectWindFrequencyCollection)),
                (StreamingStackPanel, visibility, nameof(IsSelectedStreamingTab)), (streamingButton, isChecked, nameof(IsSelectedStreamingTab)),
                (streamingButton, ButtonBase.CommandProperty, nameof(SelectedStreamingTabCommand)),
                (OAuthLoginPanel, visibility, nameof(IsShowOAuthLoginPanel)), (grdStreaming, visibility, "!" + nameof(IsShowOAuthLoginPanel)),
                (TwitchBotToggleButton, enabled, nameof(IsTwitchBotEnabled)), (ChatBotToggleButton, enabled, nameof(IsTwitchBotEnabled)),
                // Settings, about, remote control
                (tbOfflineLicenseNotification, text, nameof(OfflineLicenseNotificationMsg)),
                (tblVersionSetting, text, nameof(VersionNumber)), (tblVersionAbout, text, nameof(VersionNumber)),
                (tblUsername, text, nameof(Username)),
                (RemoteControConnectInfo, visibility, nameof(ShowRemoteControlSettings)),
                (tblRemoteControlStatusMessage, text, nameof(RemoteControlStatusMessage)),
                (btnRemoteAutoMode, visibility, nameof(IsShowRemoteAutoMode)), (btnRemoteControl, enabled, "!" + nameof(IsRemoteControlInitializing)),
                (tbxLocalAddress, inputText, nameof(RemoteLocalAddress)), (tbxRemoteAddress, inputText, nameof(RemoteConnectedAddress)),
                (tbxRemoteLogging, inputText, nameof(RemoteLogging)), (tbxRemoteLogging, visibility, nameof(DisplayRemoteLog)));
            Bind(BindingMode.TwoWay, null,
                (tiBackgrounds, isSelected, nameof(IsSelectedBackgrounds)), (myBackgroundsTab, isSelected, nameof(IsSelectedMyBackgrounds)),
                (tabAIGen, isSelected, nameof(IsSelectedAIGen)), (unsplashTab, isSelected, nameof(IsSelectedUnsplash)),
                (VideoTab, isSelected, nameof(IsSelectedVideo)), (tiAvatars, isSelected, nameof(IsSelectedAvatars)),
                (avatarsSubTab, isSelected, nameof(IsSelectedAvatarsTab)), (animationsSubTab, isSelected, nameof(IsSelectedAnimationsTab)),
                (realIdSubTab, isSelected, nameof(IsSelectedRealIdSettingsTab)), (tiSplashScreen, isSelected, nameof(IsSelectedSplashScreen)),
                (tiFilters, isSelected, nameof(IsSelectedFilters)), (tiSlides, isSelected, nameof(IsSelectedPresentation)),
                (tiLogo, isSelected, nameof(IsSelectedLogo)), (tiEffects, isSelected, nameof(IsSelectedStreamingEffects)),
                (tiSettings, isSelected, nameof(IsSelectedSettings)), (tiAbout, isSelected, nameof(IsSelectedAbout)),
                (btnEnablePreview, toggled, nameof(EnablePreview)), (showSplashScreenButton, toggled, nameof(IsShowSplashScreen)),
                (multiplePersonasButton, toggled, nameof(IsEnableMultiplePersonas)), (disableChairButton, toggled, nameof(IsDisableChair)),
                (autoGEButton, toggled, nameof(IsBacklightCorrection)), (autoLaunchPanelButton, toggled, nameof(AutoStartControlPanel)),
                (autoClosePanelButton, toggled, nameof(AutoClosePanel)), (btnEnableHandTracking, isChecked, nameof(EnableHandTracker)),
                (cbxAutoAvatarHeightZoom, isChecked, nameof(AutoAvatarHeightZoom)),
                (sldBackgroundPresenterOffset, value, nameof(BackgroundPresenterOffset)),
                (sldBackgroundPresenterScale, value, nameof(BackgroundPresenterScale)),
                (videoPresenterOffsetSlider, value, nameof(BackgroundPresenterOffset)),
                (videoPresenterScaleSlider, value, nameof(BackgroundPresenterScale)),
                (avatarPresenterOffsetSlider, value, nameof(BackgroundPresenterOffset)),
                (avatarPresenterScaleSlider, value, nameof(BackgroundPresenterScale)),
                (sldPresenterOffset, value, nameof(BackgroundPresenterOffset)), (sldPresenterScale, value, nameof(BackgroundPresenterScale)),
                (cbxUnsplashDontAskAgain, isChecked, nameof(IsUnsplashDontAskAgain)),
                (tbxYouTubeSearchBox, inputText, nameof(YouTubeSearchBox)), (tbxYouTubeChangeLink, inputText, nameof(YouTubeChangeLink)),
                (TwitchBotToggleButton, isChecked, nameof(IsTwitchBotChecked)), (ChatBotToggleButton, isChecked, nameof(IsChatBotChecked)),
                (effectsButton, isChecked, "!" + nameof(IsSelectedStreamingTab)),
                (btnWindEffectToggle, toggled, nameof(EnableWindEffect)), (sldWindSpeed, value, nameof(EffectWindSpeed)),
                (cbxWindDirection, selectedItem, nameof(EffectWindDirectionSelected)),
                (cbxWindFrequency, selectedItem, nameof(EffectWindFrequencySelected)),
                (EffectNameTextBox, inputText, nameof(EffectName)), (BotResponseBox, inputText, nameof(BotResponse)),
                (CategoryComboBox, selectedItem, nameof(EffectCategorySelected)), (SpeedSlider, value, nameof(EffectSpeed)),
                (SizeSlider, value, nameof(EffectSize)), (FadeRadio_None, isChecked, nameof(IsNoFade)),
                (FadeRadio_Out, isChecked, nameof(IsFadeOuter)), (FadeRadio_In, isChecked, nameof(IsFadeCenter)),
                (btnRemoteAutoMode, toggled, nameof(IsRemoteAutoMode)), (btnRemoteControl, toggled, nameof(IsEnableRemoteControl)),
                (tbxPort, inputText, nameof(RemoteAddress)), (btnRemoteShowLog, toggled, nameof(DisplayRemoteLog)));
            Bind(BindingMode.TwoWay, settings,
                (slFps, value, nameof(settings.FPS1)), (slBlurLevel, value, nameof(settings.BlurLevel1)),
                (slSegmentationQuality, value, nameof(settings.SegmentationQuality)),
                (slBlurBorder, value, nameof(settings.BlurAlphaSize)), (slErodeBorder, value, nameof(settings.BlurAlphaErode)),
                (btnMirorBackground, toggled, nameof(settings.FlipHorizontal)),
                (sldWatermarkScale, value, nameof(settings.WatermarkScale)), (cboWatermarkLocation, Selector.SelectedValueProperty, nameof(settings.WatermarkLocation)),
                (btnWatermarkEnable, isChecked, nameof(settings.IsWatermarkEnabled)),
                (realIdEnableButton, isChecked, nameof(settings.IsRealIdEnabled)), (sldAvtCamY, value, nameof(settings.AvatarCamY)),
                (sldAvtCamZ, value, nameof(settings.AvatarCamZ)), (btnEnableEyeTracking, isChecked, nameof(settings.EnableEyeTracking)),
                (sldAvtMouthSensitivity, value, nameof(settings.MouthSmoothing)),
                (EffectTimerSlider, value, nameof(settings.TwitchEffectTimer)));
            Bind(BindingMode.OneWay, settings, (txtSkipFrame, text, nameof(settings.PsySegFrameSkip)));
            Bind(BindingMode.OneWay, avatar_view, (AvatarsScrollViewer, visibility, nameof(Visibility)));
            Bind(BindingMode.OneWay, anim_view, (AnimationsScrollViewer, visibility, nameof(Visibility)));
            foreach (var (popup, hint) in new (Popup, Image)[] { (PART_PopupG, HintImgG), (PART_Popup1, TwitchBotHint),
                (PART_Popup, SegmentationQualityHintImg), (ShowRemoteControlSettings_Popup, ShowRemoteControlSettingsHintImg) })
            {
                popup.PlacementTarget = hint;
                Bind(BindingMode.OneWay, hint, (popup, Popup.IsOpenProperty, nameof(IsMouseOver)));
            }
            // The collection properties and the views made by the constructor raise nothing when set,
            // so every binding reads its source once more when the window has loaded.
            Loaded += (s, e) => OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Nests children in a parent as markup does: panels and item lists take them all (a grid
        /// stacks them in rows, the last one filling), content holders take one (several go into a
        /// column), text takes inlines, and a link outside text goes into a TextBlock.
        /// </summary>
        private static T Put<T>(T parent, params object[] children)
        {
            if (children.Length > 1 && (parent is ContentControl || parent is Decorator || parent is Popup))
            {
                children = new object[] { Column(children) };
            }
            foreach (object child in children)
            {
                object item = child is Inline && !(parent is TextBlock || parent is Span) ? new TextBlock((Inline)child) : child;
                switch ((object)parent)
                {
                    case Grid grid:
                        grid.RowDefinitions.Add(new RowDefinition { Height = child == children[children.Length - 1] ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
                        Grid.SetRow((UIElement)item, grid.RowDefinitions.Count - 1);
                        grid.Children.Add((UIElement)item);
                        break;
                    case Panel panel:
                        panel.Children.Add((UIElement)item);
                        break;
                    case ItemsControl list:
                        list.Items.Add(item);
                        break;
                    case ContentControl content:
                        content.Content = item;
                        break;
                    case Decorator decorator:
                        decorator.Child = (UIElement)item;
                        break;
                    case Popup popup:
                        popup.Child = (UIElement)item;
                        break;
                    case TextBlock textBlock when item is Inline inline:
                        textBlock.Inlines.Add(inline);
                        break;
                    case TextBlock textBlock:
                        textBlock.Inlines.Add((UIElement)item);
                        break;
                    case Span span when item is Inline inline:
                        span.Inlines.Add(inline);
                        break;
                    case Span span:
                        span.Inlines.Add((UIElement)item);
                        break;
                }
            }
            return parent;
        }

        /// <summary>
        /// Stacks elements top to bottom; the last one fills the rest.
        /// </summary>
        private static DockPanel Column(params object[] children)
        {
            DockPanel column = Put(new DockPanel(), children);
            foreach (UIElement child in column.Children)
            {
                DockPanel.SetDock(child, Dock.Top);
            }
            return column;
        }

        /// <summary>
        /// Lines elements up left to right.
        /// </summary>
        private static StackPanel Row(params object[] children)
        {
            return Put(new StackPanel { Orientation = Orientation.Horizontal }, children);
        }

        /// <summary>
        /// A value converter given as a function of the value and the target type, used both ways.
        /// </summary>
        private sealed class ViewConverter : IValueConverter
        {
            private readonly Func<object, Type, object> mConvert;

            public ViewConverter(Func<object, Type, object> convert)
            {
                mConvert = convert;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return mConvert(value, targetType);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return mConvert(value, targetType);
            }
        }
    }
}
