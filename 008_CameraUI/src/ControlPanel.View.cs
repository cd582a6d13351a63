/*
 * Builds the whole control panel window in code. BuildView nests the controls into layout
 * containers, collapses the parts that start hidden, wires the data bindings and fills every label
 * from a string table. Layout goes through three static helpers: Put attaches children according
 * to the parent's kind, Column docks several elements top to bottom, and Row lines them up in a
 * horizontal stack. Bindings go through a local Bind function that picks a source, turns a leading
 * '!' into a negating ViewConverter and maps bools to Visibility. Localized texts are collected as
 * target, property and key, applied once, and applied again whenever the UI culture changes.
 */
using System;
using System.Collections.Generic;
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
            // Nothing is ever added to these three lists directly. Their contents come only from
            // the ItemsSource bindings further down: UnsplashThemesCollection, VideosCollection
            // and StreamingEffectsCollectionView.
            ItemsControl unsplashList = new ItemsControl(), videosList = new ItemsControl(), effectsList = new ItemsControl();
            // Both buttons end up in the TabLevel1 strip. effectsButton is bound two-way to the
            // negation of IsSelectedStreamingTab. streamingButton only reads that property and
            // runs SelectedStreamingTabCommand when clicked. Both switches therefore act on the
            // one property that the effect list and the streaming pane follow.
            RadioButton effectsButton = new RadioButton(), streamingButton = new RadioButton();
            // anim_view and avatar_view are never put into the visual tree. They only serve as
            // binding sources: their Visibility is copied onto AnimationsScrollViewer and
            // AvatarsScrollViewer near the end.
            anim_view = new ListBox();
            avatar_view = new ListBox();
            // The icon lets clicks through to the add button around it.
            btnAddAvatarIcon = new Button { IsHitTestVisible = false };
            // btnAddAvatar has no text entry of its own. What it shows is the inner icon button,
            // whose content comes from the "Add" key in SetTexts.
            btnAddAvatar = new Button { Content = btnAddAvatarIcon };
            // The indeterminate spinner sits beside btnAddAvatar in the avatar action row. It
            // stays collapsed until something sets its Visibility, because no binding drives it.
            spinner = new ProgressBar { IsIndeterminate = true, Visibility = Visibility.Collapsed };

            // Controls of handlers that InitializeComponent creates no control for.
            RoundCornerButton btnCancelAvatarInstall = new RoundCornerButton();
            // Each of these locals gets its handler here and, where it has a label, its text from
            // the string table later. They are placed into the layout further down;
            // btnCancelAvatarInstall, for instance, goes inside brdAvatarInstallProgress.
            btnCancelAvatarInstall.Click += btnCancelAvatarInstall_Click;
            Slider autoGESlider = new Slider();
            // autoGESlider shares a row with the backlight correction toggle in Settings. It has
            // no binding, so its value reaches the panel only through AutoGESlider_ValueChanged.
            autoGESlider.ValueChanged += AutoGESlider_ValueChanged;
            Hyperlink learnMoreQualityLink = new Hyperlink();
            // The link's visible text is the Run learnMoreQualityText. When Put places the link
            // into SegmentationQualityGrd, it wraps it in a new TextBlock unless that container is
            // itself a TextBlock or Span.
            learnMoreQualityLink.Click += BtnLearnMoreQuality_Click;
            FlatTextButton btnSocialFacebook = new FlatTextButton(), btnSocialYouTube = new FlatTextButton(),
                btnSocialTwitter = new FlatTextButton();
            btnSocialFacebook.Click += btnSocialFacebook_Click;
            btnSocialYouTube.Click += btnSocialYouTube_Click;
            btnSocialTwitter.Click += btnSocialTwitter_Click;
            RoundCornerButton loadAnimationConfigButton = new RoundCornerButton();
            loadAnimationConfigButton.Click += LoadAnimationConfigButton_Click;
            TextToggleButton runAnimationButton = new TextToggleButton();
            // The animation config and run buttons go side by side in one row of the animations
            // sub-tab. Their labels come from the keys LoadAnimationConfig and RunAnimation.
            runAnimationButton.Click += RunAnimation_Click;
            // The texts of the links, and of the labels that also hold a link
            Run previewFullVersionText = new Run(), createCustomAvatarText = new Run(), whyFewSlidesText = new Run(),
                useThisFeatureText = new Run(), learnMoreQualityText = new Run();

            // Window and header; the overlays span the header and the body.
            Content = grdMain;
            grdMain.AllowDrop = true;
            grdMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grdMain.RowDefinitions.Add(new RowDefinition());
            DockPanel body = new DockPanel();
            // The order of this array matters in two ways. Later children draw above earlier ones
            // unless a ZIndex says otherwise, so DarkOverlay ends up on top. The loop below also
            // spans two rows for every child from index 2 on, so all seven overlays cover both
            // header and body, while grdHeader stays in row 0.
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
            // The four tour pages and the button row are attached in display order. Pages two to
            // four are collapsed further down, so only the first shows at start. The button row is
            // made horizontal separately because Put never changes a panel's orientation.
            stkpnlProductBtns.Orientation = Orientation.Horizontal;

            // Loading
            Put(LoadingPanel, imgProgress, tblLoading);
            imgProgress.RenderTransform = noFreeze;

            // Preview, beside the tabs
            DockPanel.SetDock(Put(body, Column(UserImage, Put(limitPreview, Put(previewFullVersionLink, previewFullVersionText)),
                Put(limitTimeCounter, tbkLimitTimeCounter), Put(whyImageFlipBorder, whyImageFlipButton, closeImageFlipButton),
                Row(btnEnablePreview, btnBackgroundToggle, btnMirorBackground, showSplashScreenButton), Put(BlurGrd, slBlurLevel),
                btnAdvancedSettings, puAdvanceSetting), tcTabs).Children[0], Dock.Left);
            // advSettingContent is the popup's only child and receives the quality, border,
            // frame-skip and resolution controls. Each of the five QualityRadio controls holds a
            // single TextBlock label.
            Put(puAdvanceSetting, Put(advSettingContent, tbAdvSettingQuality, Row(tbtQualityLow, tbtQualityMid, tbtQualityHigh),
                slBlurBorder, slErodeBorder, Row(btSkipFrameDown, txtSkipFrame, btSkipFrameUp),
                Row(tbtResLow, tbtResMid, tbtResHigh, tbtResAuto), Put(QualityRadio_Automatic, tblAutoQuality),
                Put(QualityRadio_Low, tblLowQuality), Put(QualityRadio_Standard, tblStandardQuality),
                Put(QualityRadio_High, tblHighQuality), Put(QualityRadio_Highest, tblHighestQuality)));
            // Anchoring the popup to btnAdvancedSettings opens it next to that button. StaysOpen
            // false lets WPF close it as soon as a click lands outside it.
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
            // The sub-tabs receive their content after they were already placed in
            // backgroundsTabControl. The order of Put calls does not matter, because each call
            // only attaches children to an object that already exists.
            Put(myBackgroundsTab, Put(ThemesView, ThemesCollectionView));
            // PART_PopupG holds the hint balloon for the AI image tab. The popup loop near the end
            // anchors it to HintImgG and keeps it open only while the mouse is over that image.
            Put(tabAIGen, Row(HintImgG, Put(PART_PopupG, aballoonTextG)), txtPrompt, btnGenerateImage, txtAiGenListTitle,
                Put(AiImageView, AiImageViewCollectionView));
            Put(unsplashTab, Row(UnsplashLogo, tbxSearchBox, btnUnsplashSearch),
                Put(bdrUnspashNotice, cbxUnsplashDontAskAgain, btnUnsplashNoticeClose), stkNoResultFound,
                Put(UnsplashScrollViewer, unsplashList));
            // VideoCollectionView comes last, so it fills the Column that Put builds for the tab.
            // The inner Column starting with videoPreviewBackButton is the preview pane. Its
            // visibility is bound through VideoThumbnail.Parent, which is that DockPanel, to
            // IsShowVideoPreview.
            Put(VideoTab, Row(showVideoPreviewButton, ComputerLogo, expanderDownButton), btnUploadVideo, tbkUploadErrorMsg,
                Put(stkYoutube, YouTubeLogo, tbkYouTube, imgYouTubeVideoInfo, expanderUpButton, Put(findVideoLinkPopup, aballoonText),
                    tbxYouTubeSearchBox, tbkYouTubeSearchBox, addYoutubeLinkButton),
                Column(videoPreviewBackButton, VideoThumbnail, Put(VideoTimeControlPanel, btnPlay, sldVideoPosition, tbkVideoDuration,
                        Row(btnFastForward, btnFasterForward, btnVideoLoop)),
                    Row(videoPresenterOffsetSlider, videoPresenterScaleSlider), Row(btnUploadAnotherVideo, btnDeleteVideo),
                    tbxYouTubeChangeLink, tbkYouTubeChangeLink, youTubeChangeLinkButton),
                Put(VideoCollectionView, videosList));
            // findVideoLinkPopup opens relative to imgYouTubeVideoInfo. Unlike the four hint
            // popups near the end, its IsOpen gets no binding here.
            findVideoLinkPopup.PlacementTarget = imgYouTubeVideoInfo;

            // Avatars: the lists and their sub-tabs above a splitter, the avatar controls below it
            Put(tiAvatars, Put(brdImportAvatarsProgress, pbUploadAvatars, tblAvatarImportPercentage, btnCancelImportAvatar),
                Row(tblAvatarDownloadPercentage, btnCancelDownloadAvatar), LoadingAvtImage,
                Put(brdAvatarInstallProgress, pbAvatarInstall, tblAvatarInstallPercentage, btnCancelAvatarInstall), btnInstallAvatar,
                Put(bdrWarningAvatar, btnCloseAvatarWarning), grdAvatarAndControls);
            LoadingAvtImage.RenderTransform = noFreeze_3;
            // Row 0 takes whatever height remains. Row 1 is a fixed 5-unit strip for the splitter.
            // Row 2 starts at 200 and can be dragged between 200 and 400, so the lists above
            // shrink as the controls grow.
            grdAvatarAndControls.RowDefinitions.Add(new RowDefinition());
            grdAvatarAndControls.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5), MaxHeight = 5 });
            grdAvatarAndControls.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200), MinHeight = 200, MaxHeight = 400 });
            // Wrapping grdAvatarControl in a ScrollViewer keeps all of its sliders and toggles
            // reachable when row 2 is only 200 to 400 units tall.
            ScrollViewer avatarControls = new ScrollViewer { Content = grdAvatarControl };
            // These three children are added directly rather than through Put, because Put would
            // append extra rows to grdAvatarAndControls. grdAvatarSelection needs no SetRow call,
            // since row 0 is the default.
            grdAvatarAndControls.Children.Add(grdAvatarSelection);
            grdAvatarAndControls.Children.Add(grdSlrAvatarControl);
            grdAvatarAndControls.Children.Add(avatarControls);
            Grid.SetRow(grdSlrAvatarControl, 1);
            Grid.SetRow(avatarControls, 2);
            // Stretching the splitter and resizing by rows makes a drag move the boundary between
            // rows 0 and 2, trading list height for control height.
            grdSlrAvatarControl.HorizontalAlignment = HorizontalAlignment.Stretch;
            grdSlrAvatarControl.ResizeDirection = GridResizeDirection.Rows;
            // The add button row, the sprAvatarsTab element and the sub-tab control stack inside
            // grdAvatarSelection. The sub-tab control comes last, so it takes the remaining space.
            Put(grdAvatarSelection, Put(grdAvatarActionSelection, Row(btnAddAvatar, spinner)), sprAvatarsTab,
                Put(avatarsTabControl, avatarsSubTab, animationsSubTab, realIdSubTab));
            // brdExtraSpace is the last element of this sub-tab's Column. Its Height follows
            // AvatarControlExtraSpaceHeight through a binding below.
            Put(avatarsSubTab, Put(stplAvatarHint, Put(createCustomAvatarLink, createCustomAvatarText)), Put(AvatarsScrollViewer, iclAvatar), brdExtraSpace);
            // AnimationTabLevel1 starts empty. The category loop further down fills it with seven
            // radio buttons that filter the animation list.
            Put(animationsSubTab, AnimationTabLevel1, Row(loadAnimationConfigButton, runAnimationButton),
                Put(AnimationsScrollViewer, iclAnimation));
            // The six location items are tagged TL to BR below. Unlike cboWatermarkLocation, this
            // combo box gets no SelectedValuePath or selection binding here.
            Put(realIdSubTab, realIdEnableButton, Put(realIdLocationComboBox, ciTL1, ciTC1, ciTR1, ciBL1, ciBC1, ciBR1),
                sldRealIDScale, sldRealIDTextScale, Put(ColorPicker, lbxRealIdTextColor));
            // The two presenter sliders here share their source properties with the same sliders
            // on the background, video and slides tabs. The camera sliders and eye tracking toggle
            // bind to application settings instead.
            Put(grdAvatarControl, Put(grdPositionControl, avatarPresenterOffsetSlider, avatarPresenterScaleSlider, tblAvtCamY, sldAvtCamY,
                    tblAvtCamZ, sldAvtCamZ, cbxAutoAvatarHeightZoom),
                Row(tblEnableEyeTracking, btnEnableEyeTracking), Row(tblEnableHandTracking, btnEnableHandTracking),
                sldAvtMouthSensitivity, Row(tblStartupState, cboStartupState), Row(tblLipSyncMic, cboLipSyncMic));

            // Splash screen, filters, slides
            Put(tiSplashScreen, Put(brdUploadSplash, btnUploadYourSplash), Put(SplashScreenView, SplashScreenCollectionView));
            Put(tiFilters, Put(FiltersView, FiltersCollectionView));
            // The two slide notices each carry a don't-ask-again check box. Both notices start
            // collapsed through the hidden list below.
            Put(tiSlides, Row(btnUploadYourPresentation, btnDeletePresentation),
                Put(brdImportSlidesProgress, pbUploadSlides, tblPercentage, btnCancelImportSlide),
                Put(bdrSlidesNotice, cbxDontAskAgain, btnSlidesPopupClose),
                Put(bdrSlidesPreviewNotice, cbxPreviewDontAskAgain, btnSlidesPreviewPopupClose), tblNoSlideUploaded,
                Put(tblFreemiumWhyFewSlides, whyFewSlidesText, Put(slidesFullVersionLink, tblFreemiumFewSlidesLink1)),
                Row(tblOverlayLogoPosition, sldPresenterOffset, tblOverlayLogoSize, sldPresenterScale),
                Put(PresentationView, PresentationCollectionView));

            // Logo
            Put(tiLogo, imgWatermarkPreview, Row(watermarkChangeButton, watermarkSelectButton), Row(tblOverLayLogo, btnWatermarkEnable),
                Put(btnWatermarkEnableFreemium, btnWatermarkEnableFreemiumLabel), Row(tblLogoBehind, btnLogoBehindEnable),
                Row(tblLogoAnchor, Put(cboWatermarkLocation, ciTL, ciTR, ciBL, ciBR)), Row(tblLogoSize, sldWatermarkScale),
                Put(stkpnlFreemiumLogoInformation, tblLogoPreview,
                    Put(tblUseThisFeature, useThisFeatureText, Put(lnkGetFullVersion, tblFreemiumFewSlidesLink2))));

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
            // TabLevel1 holds the effects and streaming buttons side by side. TabLevel2 is made
            // horizontal inside the category loop instead.
            TabLevel1.Orientation = Orientation.Horizontal;
            mTransparentWebBrowserTwitch.Height = 500;

            // Settings and About
            Put(tiSettings, tbOfflineLicenseNotification, Row(tblLanguage, Put(cboLanguage, ciCN, ciTW, ciDK, ciDE, ciUS, ciES,
                    ciFR, ciIT, ciJP, ciKR, ciNL, ciNO, ciPL, ciPT, ciRU, ciTH, ciSE)), Row(tblCamera, cboCameras), Put(FpsGrd, slFps),
                Put(SegmentationQualityGrd, SegmentationQualityHintImg, Put(PART_Popup, SegmentationQualityHintText), slSegmentationQuality,
                    Put(learnMoreQualityLink, learnMoreQualityText)),
                multiplePersonasButton, disableChairButton, Row(autoGEButton, autoGESlider), autoLaunchPanelButton, autoClosePanelButton, btnRotateVideo,
                Row(remoteControlSettingsButton, ShowRemoteControlSettingsHintImg,
                    Put(ShowRemoteControlSettings_Popup, ShowRemoteControlSettingsHintText)),
                privacyButton, btnUeToggle, tblVersionSetting, tblTrademarkSetting, btnHelpCenterSetting);
            Put(tiAbout, tblVersionAbout, tblAbout1, tblTrademarkAbout, btnGettingStarted, btnCheckUpdates, btnHelpCenterAbout,
                Row(btnBugReport, imgBugReportProgress), Row(tblLoggedIn, tblUsername), btnLogout,
                Row(btnSocialFacebook, btnSocialYouTube, btnSocialTwitter));
            imgBugReportProgress.RenderTransform = noBugReportFreeze;

            // Overlays: slide preview, error message, upgrade offer, remote control settings
            Put(grdSlidePreview, btnCloseSlidePreview, tblSlidesPreviewTitle, imgSlidePreview,
                Row(Put(btnSlidePrev, btnSlidePrevImage), tblSlideCount, Put(btnSlideNext, btnSlideNextImage)));
            // The error overlay shows tblErrorMsg, bound to ErrorMsg, and a close button that
            // holds an image.
            Put(ErrorGrid, tblErrorMsg, Put(btnCloseMessage, imgCloseErrorMsg));
            Put(UpgradeOverlay, Put(ThemesPremiumOverlay, btnThemesOverlayClose, tblUpgradeOverlayTitle, tblUpgradeOverlayText1,
                    tblUpgradeOverlayText2, btnThemesOverlayUpgrade),
                tblUpgradeTitle, tblUpgradePoint1, tblUpgradePoint2, tblUpgradePoint4, tblUpgradePoint5, tblUpgradePoint6,
                tblUpgradePoint7, tblUpgradePoint8, tblUpgradePoint9, Put(splG2MInfo, txtG2MInfo),
                Put(splUpgrade, Put(btnOverlayUpgrade, tblUpgradeOverlay), Put(btnUpgradeLater, tblUpgradeLater)));
            // The remote control overlay's visibility follows ShowRemoteControlSettings. Its
            // address and log boxes are filled through one-way bindings, while the port box is
            // two-way.
            Put(RemoteControConnectInfo, Row(tblRemoteControlStatusMessage, tblRemoteControlStatusMessageWatermark, btnRemoteClose),
                Row(tblPortWatermark, tbxPort), btnRemoteAutoMode, btnRemoteControl, Row(tblLocalAddressWatermark, tbxLocalAddress),
                Row(tblRemoteConnectedIPsWatermark, tbxRemoteAddress), btnRemoteShowLog, tbxRemoteLogging);

            // What the code shows later starts hidden.
            foreach (UIElement hidden in new UIElement[] { grdFirstTimeMainPanel, stkpnlProductTour2, stkpnlProductTour3,
                stkpnlProductTour4, brdDownloadBgProgress, brdAvatarInstallProgress, bdrSlidesNotice, bdrSlidesPreviewNotice,
                grdSlidePreview, ErrorGrid, UpgradeOverlay, CommandListBox })
            {
                // None of these twelve elements has a Visibility binding below, so the local
                // Collapsed value holds until code changes it. An element whose visibility is
                // bound would have this value replaced by its binding.
                hidden.Visibility = Visibility.Collapsed;
            }

            // Tab titles and the item tags the handlers read
            foreach (var (tab, header) in new (HeaderedContentControl, TextBlock)[] { (tiBackgrounds, tblBackgrounds), (tiAvatars, tblAvatars),
                (tiSplashScreen, tblSplashScreen), (tiFilters, tblFilters), (tiSlides, tblSlides), (tiLogo, tblLogo), (tiEffects, tblEffects),
                (tiSettings, tblSettings), (tiAbout, tblAbout) })
            {
                // Each tab header is a TextBlock whose Text is set by SetTexts. That way the
                // headers change language along with the other labels.
                tab.Header = header;
            }
            foreach (var (item, tag) in new (ComboBoxItem, string)[] { (ciTL1, "TL"), (ciTC1, "TC"), (ciTR1, "TR"), (ciBL1, "BL"),
                (ciBC1, "BC"), (ciBR1, "BR"), (ciTL, "TL"), (ciTR, "TR"), (ciBL, "BL"), (ciBR, "BR") })
            {
                // cboWatermarkLocation selects by Tag, so choosing ciBR writes "BR" to
                // settings.WatermarkLocation, and a stored "TL" selects ciTL. The six items ending
                // in 1 reuse the same tags in realIdLocationComboBox, which is a separate list.
                item.Tag = tag;
            }
            foreach (var (item, culture) in new (ComboBoxItem, string)[] { (ciCN, "zh-CN"), (ciTW, "zh-TW"), (ciDK, "da-DK"),
                (ciDE, "de-DE"), (ciUS, "en-US"), (ciES, "es-ES"), (ciFR, "fr-FR"), (ciIT, "it-IT"), (ciJP, "ja-JP"), (ciKR, "ko-KR"),
                (ciNL, "nl-NL"), (ciNO, "nb-NO"), (ciPL, "pl-PL"), (ciPT, "pt-BR"), (ciRU, "ru-RU"), (ciTH, "th-TH"), (ciSE, "sv-SE") })
            {
                item.Tag = culture;
                // NativeName names each language in that language itself, so an entry stays
                // recognizable whatever the current UI culture. These items have no entry in texts
                // and are not renamed when the culture changes.
                item.Content = new CultureInfo(culture).NativeName;
            }
            foreach (ComboBox pairs in new[] { cbxWindDirection, cbxWindFrequency, CategoryComboBox })
            {
                // Each wind and category item is displayed through its Value property. The
                // selected item itself is what the two-way SelectedItem bindings pass to the
                // panel.
                pairs.DisplayMemberPath = "Value";
            }
            // Without this, the Slider's default Maximum of 10 would coerce any FPS1 value above
            // 10 down when the settings binding writes it.
            slFps.Maximum = 60;
            // The texts taken from the string table by key, set at the end.
            var texts = new List<(DependencyObject target, DependencyProperty property, string key)>();
            // The startup pose: the idle animation the avatar starts in, standing or sitting.
            foreach (string state in new[] { "Standing Idle 1", "Sitting Idle" })
            {
                // The pose name is kept as the item's Tag, and its label key is the ResxId of that
                // pose in PsyAnimation.AnimationDict. The lookup needs both names to be keys in
                // that table when BuildView runs.
                var item = new ComboBoxItem { Tag = state };
                cboStartupState.Items.Add(item);
                texts.Add((item, ContentControl.ContentProperty, PsyAnimation.AnimationDict[state].ResxId));
            }
            // Selection by Tag ties each location item to the short code written to the settings.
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
                // The buttons get no GroupName, so WPF groups radio buttons by their parent panel.
                // The seven in TabLevel2 exclude each other, and so do the seven in
                // AnimationTabLevel1. Checking "animation_fun" writes true to
                // IsAnimationFunTabSelected, and unchecking the previous button writes false to
                // its property.
                var category = new RadioButton();
                texts.Add((category, ContentControl.ContentProperty, key));
                category.SetBinding(ToggleButton.IsCheckedProperty, new Binding(path) { Mode = BindingMode.TwoWay });
                strip.Children.Add(category);
                strip.Orientation = Orientation.Horizontal;
            }

            // The colour choices of the name overlay are round colour buttons.
            FrameworkElementFactory colorButton = new FrameworkElementFactory(typeof(ColorRadioButton));
            // Every generated colour button shares one group name, so at most one is checked
            // across the whole list.
            colorButton.SetValue(RadioButton.GroupNameProperty, "RealIdTextColor");
            // The item's Color becomes a SolidColorBrush for FillColor. Any value that is not a
            // Color gives a null brush.
            colorButton.SetBinding(ColorRadioButton.FillColorProperty, new Binding("Color")
            {
                Converter = new ViewConverter((v, t) => v is Color c ? new SolidColorBrush(c) : null)
            });
            // The check state only mirrors the item's IsSelected. A click does not write through
            // this binding; it raises btnRealIdTextColor_Click.
            colorButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsSelected") { Mode = BindingMode.OneWay });
            colorButton.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(btnRealIdTextColor_Click));
            lbxRealIdTextColor.ItemTemplate = new DataTemplate { VisualTree = colorButton };
            // A WrapPanel lays the colour buttons out in rows that wrap at the list's width
            // instead of one long column.
            lbxRealIdTextColor.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));

            // Bindings. A path starting with '!' is negated; a bool shown as Visibility collapses when false.
            var visible = new ViewConverter((v, t) => v is true ? Visibility.Visible : Visibility.Collapsed);
            // For a Visibility target, true becomes Collapsed and anything else Visible. For a
            // bool target, the result is the opposite of "true or Visible". The same function
            // serves ConvertBack, which works because negation undoes itself: checking
            // effectsButton sends true back, and IsSelectedStreamingTab receives false.
            var negate = new ViewConverter((v, t) => t == typeof(Visibility)
                ? (object)(v is true ? Visibility.Collapsed : Visibility.Visible)
                : !(v is true || v is Visibility.Visible));
            // Each tuple names a target, a property and a path. A null source leaves the binding
            // to resolve against the inherited DataContext, which is the panel itself. Any other
            // source, such as the settings object or an element, is set explicitly.
            void Bind(BindingMode mode, object source, params (DependencyObject target, DependencyProperty property, string path)[] bindings)
            {
                foreach (var (target, property, path) in bindings)
                {
                    // The leading '!' is only a marker, so "!AvatarNotReady" binds to the property
                    // AvatarNotReady.
                    var binding = new Binding(path.TrimStart('!')) { Mode = mode };
                    if (source != null)
                    {
                        binding.Source = source;
                    }
                    // A negated path takes precedence over the Visibility mapping. For
                    // grdAvatarAndControls, AvatarNotReady true gives Collapsed and false gives
                    // Visible.
                    if (path[0] == '!')
                    {
                        binding.Converter = negate;
                    }
                    else if (property == VisibilityProperty && !(source is UIElement))
                    {
                        // The bool mapping is skipped when the source is a UIElement. Those
                        // bindings copy Visibility from one element to another, so the value is
                        // already a Visibility.
                        binding.Converter = visible;
                    }
                    BindingOperations.SetBinding(target, property, binding);
                }
            }
            // These locals only shorten the long tuple lists that follow.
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
            // Bindings that use this object read from and write to the application's settings
            // properties directly, not to the panel.
            var settings = Properties.Settings.Default;

            // Bindings created with a null source resolve against this DataContext, so every
            // nameof path below names a property of the panel.
            DataContext = this;
            // Every binding here is one-way, and every visibility path without '!' goes through
            // the bool mapping. Some targets are parents rather than named controls:
            // VideoThumbnail.Parent is the preview Column, tblAvatarDownloadPercentage.Parent is
            // its row with the cancel button, and effectsList.Parent is the ScrollViewer around
            // the effect list.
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
                (aballoonTextG, text, nameof(GenerateImageHint)),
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
            // These two-way bindings let the panel both read and set tab selection, toggles, text
            // and slider values. The four pairs of presenter sliders on different tabs all bind to
            // BackgroundPresenterOffset and BackgroundPresenterScale, so they share one value. The
            // three fade radio buttons each map to their own bool property.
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
            // These controls write straight into the application settings object. Names come from
            // nameof, so nameof(settings.FPS1) yields the path "FPS1".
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
            // The settings source is not a UIElement, so ShowFlipHint goes through the bool
            // mapping: false collapses whyImageFlipBorder. The frame skip value is only displayed;
            // the step buttons beside it have no binding here.
            Bind(BindingMode.OneWay, settings, (txtSkipFrame, text, nameof(settings.PsySegFrameSkip)),
                (whyImageFlipBorder, visibility, nameof(settings.ShowFlipHint)));
            // The source is an element, so its Visibility is copied unchanged. Collapsing
            // avatar_view collapses AvatarsScrollViewer as well.
            Bind(BindingMode.OneWay, avatar_view, (AvatarsScrollViewer, visibility, nameof(Visibility)));
            Bind(BindingMode.OneWay, anim_view, (AnimationsScrollViewer, visibility, nameof(Visibility)));
            // Each hint popup is placed relative to its image and bound one-way to that image's
            // IsMouseOver. The balloon therefore shows while the pointer rests on the image and
            // closes when it leaves.
            foreach (var (popup, hint) in new (Popup, Image)[] { (PART_PopupG, HintImgG), (PART_Popup1, TwitchBotHint),
                (PART_Popup, SegmentationQualityHintImg), (ShowRemoteControlSettings_Popup, ShowRemoteControlSettingsHintImg) })
            {
                popup.PlacementTarget = hint;
                Bind(BindingMode.OneWay, hint, (popup, Popup.IsOpenProperty, nameof(IsMouseOver)));
            }
            // Texts from the string table, as {Resx Key} gives them in markup: set now, and again when
            // the language changes.
            var content = ContentControl.ContentProperty;
            var tabHeader = HeaderedContentControl.HeaderProperty;
            var run = Run.TextProperty;
            var buttonText = RoundCornerButton.TextProperty;
            var flatText = FlatTextButton.TextProperty;
            var toggleText = FlatMenuToggleButton.TextProperty;
            // One control can take several keys on different properties: btnRotateVideo gets both
            // Text and ButtonText. One key can also serve many controls, as "Close" and "Cancel"
            // do.
            texts.AddRange(new (DependencyObject, DependencyProperty, string)[] {
                // Window, first time tour, loading
                (upgrade_btn, buttonText, "GetFullVersionButton"), (btnMinimizeMainPanel, content, "Minimize"),
                (btnCloseMainPanel, content, "Close"),
                (tblFirstTimePanelTitle1, text, "FirstTimePanelTitle1"), (tblFirstTimePanelText1, text, "FirstTimePanelText1"),
                (tblFirstTimePanelTitle2, text, "FirstTimePanelTitle2"), (tblFirstTimePanelText2, text, "FirstTimePanelText2"),
                (tblFirstTimePanelTitle3, text, "FirstTimePanelTitle3"), (tblFirstTimePanelText3, text, "FirstTimePanelText3"),
                (tblFirstTimePanelTitle4, text, "FirstTimePanelTitle4"), (tblFirstTimePanelText4, text, "FirstTimePanelText4"),
                (btnTourPrevious, flatText, "TourPreviousButton"), (btnTourNext, flatText, "TourNextButton"),
                (btnTourSkip, flatText, "TourSkipButton"), (tblLoading, text, "Loading"),
                // Preview and advanced settings
                (previewFullVersionText, run, "GetFullVersionButton"), (whyImageFlipButton, content, "WhyImageFlip"),
                (closeImageFlipButton, content, "Close"), (btnEnablePreview, toggleText, "Preview"),
                (btnBackgroundToggle, toggleText, "Background"), (btnMirorBackground, toggleText, "mirror_background"),
                (showSplashScreenButton, toggleText, "splash_screen"), (btnAdvancedSettings, buttonText, "AdvancedSettings"),
                (tbAdvSettingQuality, text, "SegmentationQuality"), (tbtQualityLow, content, "Lite"), (tbtQualityMid, content, "Standard"),
                (tbtQualityHigh, content, "Best"), (btSkipFrameDown, content, "SkipFrameDown"), (btSkipFrameUp, content, "SkipFrameUp"),
                (tbtResLow, content, "small"), (tbtResMid, content, "Medium"), (tbtResHigh, content, "large"),
                (tbtResAuto, content, "video_quality_automatic"), (tblAutoQuality, text, "video_quality_automatic"),
                (tblLowQuality, text, "video_quality_low"), (tblStandardQuality, text, "video_quality_standart"),
                (tblHighQuality, text, "video_quality_hight"), (tblHighestQuality, text, "video_quality_highest"),
                // Tabs
                (tblBackgrounds, text, "Backgrounds"), (tblAvatars, text, "Avatars"), (tblSplashScreen, text, "splash_screen"),
                (tblFilters, text, "Filters"), (tblSlides, text, "Slides"), (tblLogo, text, "Logo"), (tblEffects, text, "Effects"),
                (tblSettings, text, "Settings"), (tblAbout, text, "About"), (myBackgroundsTab, tabHeader, "my_background"),
                (tabAIGen, tabHeader, "Ai_Image_Gen"), (unsplashTab, tabHeader, "unsplash"), (VideoTab, tabHeader, "videobg_video"),
                (avatarsSubTab, tabHeader, "Avatars"), (animationsSubTab, tabHeader, "Animations"),
                (realIdSubTab, tabHeader, "avatar_creator_real_id_setting"),
                // Backgrounds
                (btnCancelImportTheme, buttonText, "Cancel"), (rdbtnShowHideDownloadBg, content, "download_selection_background_title"),
                (btnDownloadPresetBg, buttonText, "download_selection_background_button"), (btnCancelImportVideo, buttonText, "Cancel"),
                (btnTransparentBackgroundNotSupport, buttonText, "Close"), (btnGenerateImage, buttonText, "Ai_generate"),
                (txtAiGenListTitle, text, "Ai_generate_list_title"), (btnUnsplashSearch, content, "Search"),
                (cbxUnsplashDontAskAgain, content, "dont_ask_me_again"), (btnUnsplashNoticeClose, buttonText, "Close"),
                // Videos
                (showVideoPreviewButton, content, "Preview"), (expanderDownButton, content, "ShowList"),
                (btnUploadVideo, buttonText, "videobg_upload_your_video"), (tbkUploadErrorMsg, text, "videobg_upload_file_fail_msg"),
                (tbkYouTube, text, "videobg_youtube"), (expanderUpButton, content, "HideList"),
                (tbkYouTubeSearchBox, text, "videobg_paste_video_link"), (addYoutubeLinkButton, buttonText, "videobg_add_video"),
                (videoPreviewBackButton, content, "videobg_go_back"), (btnPlay, buttonText, "Play"),
                (btnFastForward, buttonText, "FastForward"), (btnFasterForward, buttonText, "FasterForward"),
                (btnVideoLoop, buttonText, "Loop"), (btnUploadAnotherVideo, buttonText, "videobg_upload_another_file"),
                (btnDeleteVideo, buttonText, "Delete"), (tbkYouTubeChangeLink, text, "videobg_paste_video_link_new"),
                (youTubeChangeLinkButton, buttonText, "Change"),
                // Avatars
                (btnCancelImportAvatar, buttonText, "Cancel"), (btnCancelDownloadAvatar, buttonText, "Cancel"),
                (btnCancelAvatarInstall, buttonText, "Cancel"), (btnInstallAvatar, buttonText, "install_now"),
                (btnCloseAvatarWarning, content, "Close"), (btnAddAvatarIcon, content, "Add"),
                (createCustomAvatarText, run, "create_custom_avatar"), (loadAnimationConfigButton, buttonText, "LoadAnimationConfig"),
                (runAnimationButton, content, "RunAnimation"), (realIdEnableButton, content, "on"),
                (tblAvtCamY, text, "AvatarCameraVertical"), (tblAvtCamZ, text, "AvatarCameraZoom"),
                (cbxAutoAvatarHeightZoom, content, "AdjustAvatarHeightZoom"), (tblEnableEyeTracking, text, "EnableEyeTracking"),
                (btnEnableEyeTracking, content, "on"), (tblEnableHandTracking, text, "EnableHandTracking"),
                (btnEnableHandTracking, content, "on"), (tblStartupState, text, "DefaultIdle"), (tblLipSyncMic, text, "LipSyncMicrophone"),
                // Splash screen and slides
                (btnUploadYourSplash, buttonText, "upload_image"), (btnUploadYourPresentation, buttonText, "upload_presentation"),
                (btnDeletePresentation, buttonText, "Delete"), (btnCancelImportSlide, buttonText, "Cancel"),
                (cbxDontAskAgain, content, "dont_ask_me_again"), (btnSlidesPopupClose, buttonText, "Close"),
                (cbxPreviewDontAskAgain, content, "dont_ask_me_again"), (btnSlidesPreviewPopupClose, buttonText, "Close"),
                (tblNoSlideUploaded, text, "no_uploaded_available"), (whyFewSlidesText, run, "FreemiumFewSlides1"),
                (tblFreemiumFewSlidesLink1, text, "FreemiumFewSlidesLink"), (tblOverlayLogoPosition, text, "OverlayLogoPosition"),
                (tblOverlayLogoSize, text, "OverlayLogoSize"),
                // Logo
                (watermarkChangeButton, buttonText, "Change"), (watermarkSelectButton, buttonText, "upload_your_logo"),
                (tblOverLayLogo, text, "OverLayLogo"), (btnWatermarkEnable, content, "on"), (btnWatermarkEnableFreemiumLabel, text, "Preview"),
                (tblLogoBehind, text, "LogoBehind"), (btnLogoBehindEnable, content, "on"), (tblLogoAnchor, text, "LogoAnchor"),
                (ciTL, content, "LogoAnchorTopLeft"), (ciTR, content, "LogoAnchorTopRight"), (ciBL, content, "LogoAnchorBottomLeft"),
                (ciBR, content, "LogoAnchorBottomRight"),
                (ciTL1, content, "LogoAnchorTopLeft"), (ciTC1, content, "LogoAnchorTopCenter"), (ciTR1, content, "LogoAnchorTopRight"),
                (ciBL1, content, "LogoAnchorBottomLeft"), (ciBC1, content, "LogoAnchorBottomCenter"),
                (ciBR1, content, "LogoAnchorBottomRight"), (tblLogoSize, text, "LogoSize"), (tblLogoPreview, text, "LogoPreview"),
                (useThisFeatureText, run, "UseThisFeature"), (tblFreemiumFewSlidesLink2, text, "GetFullVersionButton"),
                // Effects and streaming
                (effectsButton, content, "Effects"), (streamingButton, content, "Streaming"),
                (btnMultipleEffectToggle, toggleText, "effect_multiple_effects"), (btnWindEffectToggle, toggleText, "effect_wind_effect"),
                (tblImageCount, text, "ImageCount"), (FadeRadio_None, ImageRadioButton.ImageTextProperty, "NoFade"),
                (FadeRadio_Out, ImageRadioButton.ImageTextProperty, "OuterFade"), (FadeRadio_In, ImageRadioButton.ImageTextProperty, "CenterFade"),
                (tblSpeed, text, "FadeSpeed"), (tblSize, text, "Size"), (tblResponseMsg, text, "ResponseMsg"),
                (btn_effectSave, buttonText, "Save"), (btn_effectCancel, buttonText, "Cancel"), (btnTwitchLogout, content, "logout"),
                (TwitchBotHintyText, text, "TwitchBotTooltip"), (TwitchBotToggleButton, content, "TwitchBot"), (tblChatBot, text, "ChatBot"),
                (ChatBotToggleButton, content, "on"), (tblEffectTimer, text, "EffectTimer"), (tblBotTabText, text, "BotTabText"),
                (OpenCommandListButton, buttonText, "ShowList"),
                // Settings
                (tblLanguage, text, "Language"), (tblCamera, text, "Camera"), (SegmentationQualityHintText, text, "SegmentationQualityToolTip"),
                (learnMoreQualityText, run, "LearnMore"), (multiplePersonasButton, toggleText, "EnableMultiplePersonas"),
                (disableChairButton, toggleText, "DisableChair"), (autoGEButton, toggleText, "BacklightCorrection"),
                (autoLaunchPanelButton, toggleText, "auto_start_control_panel_toggle"), (autoClosePanelButton, toggleText, "close_panel"),
                (btnRotateVideo, FlatMenuButton.TextProperty, "rotate_video"), (btnRotateVideo, FlatMenuButton.ButtonTextProperty, "Turn"),
                (remoteControlSettingsButton, flatText, "RemoteControlSettings"),
                (ShowRemoteControlSettingsHintText, text, "RemoteControlSettingsServerHint"), (privacyButton, flatText, "Privacy"),
                (btnUeToggle, content, "HideUe"), (btnHelpCenterSetting, flatText, "HelpCenter"),
                // About
                (tblAbout1, text, "about_content"), (btnGettingStarted, flatText, "getting_started"), (btnCheckUpdates, flatText, "CheckUpdates"),
                (btnHelpCenterAbout, flatText, "HelpCenter"), (btnBugReport, flatText, "bug_report"), (tblLoggedIn, text, "LoggedIn"),
                (btnLogout, buttonText, "logout"), (btnSocialFacebook, flatText, "Facebook"), (btnSocialYouTube, flatText, "YouTube"),
                (btnSocialTwitter, flatText, "Twitter"),
                // Overlays
                (btnCloseSlidePreview, content, "Close"), (tblSlidesPreviewTitle, text, "slide_preview"),
                (btnThemesOverlayClose, content, "Close"), (tblUpgradeOverlayTitle, text, "UpgradeOverlayTitle"),
                (tblUpgradeOverlayText1, text, "UpgradeOverlayText1"), (tblUpgradeOverlayText2, text, "UpgradeOverlayText2"),
                (btnThemesOverlayUpgrade, flatText, "UpgradeOverlayButton"), (tblUpgradeTitle, text, "UpgradeTitle"),
                (tblUpgradePoint1, text, "UpgradePoint1"), (tblUpgradePoint2, text, "UpgradePoint2"), (tblUpgradePoint4, text, "UpgradePoint4"),
                (tblUpgradePoint5, text, "UpgradePoint5"), (tblUpgradePoint6, text, "UpgradePoint6"), (tblUpgradePoint7, text, "UpgradePoint7"),
                (tblUpgradePoint8, text, "UpgradePoint8"), (tblUpgradePoint9, text, "UpgradePoint9"),
                (tblUpgradeOverlay, text, "UpgradeOverlayButton"), (tblUpgradeLater, text, "UpgradeLater"),
                // Remote control
                (tblRemoteControlStatusMessageWatermark, text, "RemoteControlStatusMessageWatermark"), (btnRemoteClose, content, "Close"),
                (tblPortWatermark, text, "RemoteControlConnectingPortWatermark"), (btnRemoteAutoMode, toggleText, "RemoteControlAutoMode"),
                (btnRemoteControl, toggleText, "RemoteControlEnabled"),
                (tblLocalAddressWatermark, text, "RemoteControlLocalAddressServerWatermark"),
                (tblRemoteConnectedIPsWatermark, text, "RemoteControlConnectingIPAddressesWatermark"),
                (btnRemoteShowLog, toggleText, "RemoteControlShowLog") });
            // Each string is fetched from the resource manager, which uses the current UI culture
            // when no culture is passed. Writing a local value replaces the previous language's
            // text. None of these target properties carries a binding.
            void SetTexts()
            {
                foreach (var (target, property, key) in texts)
                {
                    target.SetValue(property, LocalText.MidaVik.ResourceManager.GetString(key));
                }
            }
            // The first call fills every label after all entries, including the pose and category
            // ones, are in the list.
            SetTexts();
            // The handler captures the texts list. Every control in it is relabelled on each
            // culture change without being rebuilt.
            Infralution.Localization.Wpf.CultureManager.UICultureChanged += (s, e) => SetTexts();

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
            // Single-child holders such as a TabItem, Border or Popup cannot take several
            // children. Their children are stacked into one Column first. For example, a TabItem
            // given four elements receives one DockPanel in which the fourth element fills the
            // rest.
            if (children.Length > 1 && (parent is ContentControl || parent is Decorator || parent is Popup))
            {
                children = new object[] { Column(children) };
            }
            foreach (object child in children)
            {
                // A Hyperlink or Run placed into anything other than text is wrapped in a new
                // TextBlock. For example, a link given to Row ends up as the only inline of a
                // TextBlock inside the StackPanel.
                object item = child is Inline && !(parent is TextBlock || parent is Span) ? new TextBlock((Inline)child) : child;
                // The order of cases matters: Grid comes before Panel because a Grid is a Panel.
                // The guarded TextBlock and Span cases come before the unguarded ones. A parent
                // that matches no case gets no children, and the call still returns it.
                switch ((object)parent)
                {
                    case Grid grid:
                        // Each child adds one row. Only the row of the last child is star-sized.
                        // With five children, rows 0 to 3 are Auto and row 4 fills the rest. The
                        // test compares the original child, not its TextBlock wrapper.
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
                        // Adding a UIElement to a TextBlock's inlines wraps it in an
                        // InlineUIContainer, so a button can sit inside running text.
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
            // Returning the parent lets calls nest, so a whole subtree can be built in one
            // expression.
            return parent;
        }

        /// <summary>
        /// Stacks elements top to bottom; the last one fills the rest.
        /// </summary>
        private static DockPanel Column(params object[] children)
        {
            // Docking every child to the top stacks them vertically. DockPanel's LastChildFill,
            // true by default, still stretches the last child over the remaining space.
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
            // A horizontal StackPanel gives each child only the width it asks for. Nothing fills
            // the remaining space.
            return Put(new StackPanel { Orientation = Orientation.Horizontal }, children);
        }

        /// <summary>
        /// A value converter given as a function of the value and the target type, used both ways.
        /// </summary>
        private sealed class ViewConverter : IValueConverter
        {
            /// <summary>
            /// One function serves both directions, so it has to make sense for values coming from
            /// the source and from the target alike.
            /// </summary>
            private readonly Func<object, Type, object> mConvert;

            public ViewConverter(Func<object, Type, object> convert)
            {
                mConvert = convert;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return mConvert(value, targetType);
            }

            /// <summary>
            /// The same function runs in both directions, so the target type passed here is the
            /// source property's type. For the negating converter that is a bool, which yields the
            /// plain negation.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return mConvert(value, targetType);
            }
        }
    }
}
