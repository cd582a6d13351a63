/*
 * Creates the control panel window's controls in code and wires their events. Each named control
 * is an internal field. InitializeComponent creates every field in section order, subscribes
 * events to handler methods of this partial class, then hands thirty further controls, held only
 * in locals, to BuildView. Many handlers are shared by several controls, so such a handler must
 * use its sender if the controls need different treatment. Because BuildView is called last, every
 * control assigned above it already exists when it runs.
 */
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Resources;
using System.ComponentModel;
using System.IO.Compression;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using UIResources;

namespace CameraUI
{
    public partial class ControlPanel : Window, INotifyPropertyChanged
    {
        // Window and header
        internal ControlPanel wndCP;
        internal Border DarkOverlay;
        /// <summary>
        /// Drop only fires on an element whose AllowDrop is true, and InitializeComponent does not
        /// set it. A Drop that no child marks handled bubbles up to grdMain_Drop.
        /// </summary>
        internal Grid grdMain;
        /// <summary>
        /// Left-button presses on the header go to DragWindow. Presses on child Buttons do not
        /// reach it, because Button handles MouseLeftButtonDown itself.
        /// </summary>
        internal Grid grdHeader;
        internal Image logo_control_panel;
        internal Image text_chromacam;
        internal Button btnMinimizeMainPanel;
        internal Button btnCloseMainPanel;

        // First time tour
        internal Grid grdFirstTimeMainPanel;
        /// <summary>
        /// Four numbered steps, each an image, a title and a text. Only the Previous, Next and Skip
        /// buttons get handlers, so moving between steps happens entirely in their Click methods.
        /// </summary>
        internal Grid grdFirstTimeTour;
        internal StackPanel stkpnlProductTour1;
        internal Image imgTour1;
        internal TextBlock tblFirstTimePanelTitle1;
        internal TextBlock tblFirstTimePanelText1;
        internal StackPanel stkpnlProductTour2;
        internal Image imgTour2;
        internal TextBlock tblFirstTimePanelTitle2;
        internal TextBlock tblFirstTimePanelText2;
        internal StackPanel stkpnlProductTour3;
        internal Image imgTour3;
        internal TextBlock tblFirstTimePanelTitle3;
        internal TextBlock tblFirstTimePanelText3;
        internal StackPanel stkpnlProductTour4;
        internal Image imgTour4;
        internal TextBlock tblFirstTimePanelTitle4;
        internal TextBlock tblFirstTimePanelText4;
        internal StackPanel stkpnlProductBtns;
        /// <summary>
        /// Custom button types here get Click through a cast to ButtonBase, so the routed
        /// ButtonBase.Click event is the one subscribed.
        /// </summary>
        internal FlatTextButton btnTourPrevious;
        internal FlatTextButton btnTourNext;
        internal FlatTextButton btnTourSkip;

        // Loading
        internal Grid LoadingPanel;
        internal Image imgProgress;
        /// <summary>
        /// Created with default values (angle 0, centre at the origin) and not attached to
        /// imgProgress in this method. noFreeze_2, noFreeze_3, noFreeze_5 and noBugReportFreeze are
        /// made the same way.
        /// </summary>
        internal RotateTransform noFreeze;
        internal TextBlock tblLoading;

        // Tabs
        internal TabControl tcTabs;

        // Backgrounds
        internal TabItem tiBackgrounds;
        internal TextBlock tblBackgrounds;
        internal Border brdImportThemesProgress;
        /// <summary>
        /// Themes, videos, avatars and slides each get a border holding a progress bar, a
        /// percentage text and a cancel button. Only the cancel button has a handler.
        /// </summary>
        internal ProgressBar pbUploadThemes;
        internal TextBlock tblThemesPercentage;
        internal RoundCornerButton btnCancelImportTheme;
        internal StackPanel pnlDownloadCustomBg;
        internal ImageButton rdbtnShowHideDownloadBg;
        internal StackPanel pnlDownloadBG;
        internal RoundCornerButton btnDownloadPresetBg;
        internal Border brdDownloadBgProgress;
        internal ProgressBar pbDownloadBgProgress;
        internal TextBlock tblBgDownloadPercentage;
        internal Grid grdUnsplashSearchingPanel;
        internal RotateTransform noFreeze_2;
        internal Grid grdGenerateImagePanel;
        internal RotateTransform noFreeze_5;
        internal Border brdImportVideosProgress;
        internal ProgressBar pbUploadVideos;
        internal TextBlock tblVideosPercentage;
        internal RoundCornerButton btnCancelImportVideo;
        internal Border bdrTransparentBackgroundNotSupport;
        internal TextBlock msbText;
        /// <summary>
        /// A Run is inline content, so it shows only inside a text container such as msbText. The
        /// learn-more Hyperlink is a local passed to BuildView; its Click goes to
        /// tblClickHereToLearnMore_click.
        /// </summary>
        internal Run txtTransparentBackgroundNotSupportMessage;
        internal TextBlock txtClickHereToLearnMoreLink;
        internal RoundCornerButton btnTransparentBackgroundNotSupport;
        internal ScrollViewer ThemesView;
        internal ItemsControl ThemesCollectionView;

        // AI generated images
        internal TabItem tabAIGen;
        internal Image HintImgG;
        internal Popup PART_PopupG;
        internal TextBlock aballoonTextG;
        /// <summary>
        /// No handler is attached to the prompt box; image generation is reached only through
        /// btnGenerateImage's Click.
        /// </summary>
        internal TextBox txtPrompt;
        internal RoundCornerButton btnGenerateImage;
        internal TextBlock txtAiGenListTitle;
        internal ScrollViewer AiImageView;
        internal ItemsControl AiImageViewCollectionView;

        // Unsplash
        internal Image UnsplashLogo;
        /// <summary>
        /// Uses KeyUp while the YouTube boxes use KeyDown. KeyUp arrives after the TextBox has
        /// applied the typed character, so the handler sees the updated text.
        /// </summary>
        internal TextBox tbxSearchBox;
        internal Button btnUnsplashSearch;
        internal Border bdrUnspashNotice;
        internal CheckBox cbxUnsplashDontAskAgain;
        internal RoundCornerButton btnUnsplashNoticeClose;
        /// <summary>
        /// ScrollChanged fires whenever offset, extent or viewport size changes.
        /// UnsplashScrollViewer_ScrollChanged therefore also runs when results are added or the
        /// view is resized, not only when the user scrolls.
        /// </summary>
        internal ScrollViewer UnsplashScrollViewer;
        internal StackPanel stkNoResultFound;

        // Videos
        internal TabItem VideoTab;
        internal Image ComputerLogo;
        internal RoundCornerButton btnUploadVideo;
        internal TextBlock tbkUploadErrorMsg;
        internal StackPanel stkYoutube;
        internal Image YouTubeLogo;
        internal TextBlock tbkYouTube;
        /// <summary>
        /// Hovering over this image, not over tbkYouTube, raises tbkYouTube_MouseEnter and
        /// tbkYouTube_MouseLeave.
        /// </summary>
        internal Image imgYouTubeVideoInfo;
        internal Popup findVideoLinkPopup;
        internal StackPanel aballoonText;
        /// <summary>
        /// A link can be entered two ways: KeyDown on this box goes to tbxYouTubeSearchBox_KeyDown,
        /// and the local add-link button goes to btnAddYoutubeLink_Click. tbxYouTubeChangeLink
        /// repeats this pairing with its own two handlers.
        /// </summary>
        internal TextBox tbxYouTubeSearchBox;
        internal TextBlock tbkYouTubeSearchBox;
        /// <summary>
        /// PreviewMouseWheel tunnels, so the handler runs before the ScrollViewer's own wheel
        /// scrolling. Marking the event handled stops the viewer from scrolling.
        /// </summary>
        internal ScrollViewer VideoCollectionView;
        internal Image VideoThumbnail;
        /// <summary>
        /// IsVisibleChanged follows effective visibility. It fires when an ancestor such as the
        /// containing tab is hidden or shown, not only when this grid's own Visibility changes.
        /// </summary>
        internal Grid VideoTimeControlPanel;
        internal RoundCornerButton btnPlay;
        /// <summary>
        /// Slider has no CLR events for its thumb, so AddHandler catches Thumb's routed drag events
        /// as they bubble up from the inner thumb. Clicking the track or using the keyboard changes
        /// Value without raising any of the three.
        /// </summary>
        internal Slider sldVideoPosition;
        internal TextBlock tbkVideoDuration;
        internal RoundCornerButton btnFastForward;
        internal RoundCornerButton btnFasterForward;
        internal RoundCornerButton btnVideoLoop;
        internal RoundCornerButton btnUploadAnotherVideo;
        internal RoundCornerButton btnDeleteVideo;
        internal TextBox tbxYouTubeChangeLink;
        internal TextBlock tbkYouTubeChangeLink;
        /// <summary>
        /// Its DragCompleted handler is shared with the local offset sliders in the video and
        /// avatar sections; sldBackgroundPresenterScale shares its handler the same way. A handler
        /// that must know which slider moved has to check the sender.
        /// </summary>
        internal Slider sldBackgroundPresenterOffset;
        internal Slider sldBackgroundPresenterScale;

        // Avatars
        internal TabItem tiAvatars;
        internal TextBlock tblAvatars;
        internal Border brdImportAvatarsProgress;
        internal ProgressBar pbUploadAvatars;
        internal TextBlock tblAvatarImportPercentage;
        internal RoundCornerButton btnCancelImportAvatar;
        internal TextBlock tblAvatarDownloadPercentage;
        internal RoundCornerButton btnCancelDownloadAvatar;
        internal Image LoadingAvtImage;
        internal RotateTransform noFreeze_3;
        /// <summary>
        /// A BeginStoryboard created with no Storyboard assigned, so it has nothing to start until
        /// one is set.
        /// </summary>
        internal BeginStoryboard LoadingAvtStoryBoard;
        internal Border brdAvatarInstallProgress;
        internal ProgressBar pbAvatarInstall;
        internal TextBlock tblAvatarInstallPercentage;
        internal RoundCornerButton btnInstallAvatar;
        internal Border bdrWarningAvatar;
        internal Button btnCloseAvatarWarning;
        internal Grid grdAvatarAndControls;
        internal Grid grdAvatarActionSelection;
        internal Grid grdAvatarSelection;
        internal Separator sprAvatarsTab;
        internal StackPanel stplAvatarHint;
        internal ScrollViewer AvatarsScrollViewer;
        internal ItemsControl iclAvatar;
        internal Border brdExtraSpace;
        internal StackPanel AnimationTabLevel1;
        internal ScrollViewer AnimationsScrollViewer;
        internal ItemsControl iclAnimation;
        /// <summary>
        /// Six items, ciTL1 through ciBR1, are created for the local real-ID location combo, whose
        /// SelectionChanged goes to CboRealIdLocationChanged. The logo anchor list has four.
        /// </summary>
        internal ComboBoxItem ciTL1;
        internal ComboBoxItem ciTC1;
        internal ComboBoxItem ciTR1;
        internal ComboBoxItem ciBL1;
        internal ComboBoxItem ciBC1;
        internal ComboBoxItem ciBR1;
        /// <summary>
        /// ValueChanged fires for every change of Value, including values set from code, so
        /// restoring a saved scale also runs SldRealIdScale_ValueChanged. The same holds for every
        /// slider and combo box wired this way.
        /// </summary>
        internal Slider sldRealIDScale;
        internal Slider sldRealIDTextScale;
        internal Border ColorPicker;
        internal ListBox lbxRealIdTextColor;
        /// <summary>
        /// DragDelta fires repeatedly while the splitter moves; MouseDoubleClick goes to
        /// GrdSlrAvatarControl_DoubleClick.
        /// </summary>
        internal GridSplitter grdSlrAvatarControl;
        internal Grid grdAvatarControl;
        internal Grid grdPositionControl;
        internal TextBlock tblAvtCamY;
        /// <summary>
        /// The Y and Z sliders share sldAvtCam_ValueChanged for changes during a drag, but each has
        /// its own DragCompleted handler that runs once when the thumb is released.
        /// </summary>
        internal Slider sldAvtCamY;
        internal TextBlock tblAvtCamZ;
        internal Slider sldAvtCamZ;
        internal CheckBox cbxAutoAvatarHeightZoom;
        internal TextBlock tblEnableEyeTracking;
        internal ToggleButton btnEnableEyeTracking;
        internal TextBlock tblEnableHandTracking;
        /// <summary>
        /// Unlike btnEnableEyeTracking, this toggle gets no Click handler in InitializeComponent;
        /// cbxAutoAvatarHeightZoom gets none either.
        /// </summary>
        internal ToggleButton btnEnableHandTracking;
        /// <summary>
        /// Two handlers run: sldMouthSensitivity_ValueChanged on each change while dragging, and
        /// sldMouthSensitivity_DragCompleted once at release.
        /// </summary>
        internal Slider sldAvtMouthSensitivity;
        internal TextBlock tblStartupState;
        internal ComboBox cboStartupState;
        internal TextBlock tblLipSyncMic;
        internal ComboBox cboLipSyncMic;

        // Splash screen
        internal TabItem tiSplashScreen;
        internal TextBlock tblSplashScreen;
        internal Border brdUploadSplash;
        internal RoundCornerButton btnUploadYourSplash;
        internal ScrollViewer SplashScreenView;
        internal ItemsControl SplashScreenCollectionView;

        // Filters
        internal TabItem tiFilters;
        internal TextBlock tblFilters;
        internal ScrollViewer FiltersView;
        internal ItemsControl FiltersCollectionView;

        // Slides
        internal TabItem tiSlides;
        internal TextBlock tblSlides;
        internal RoundCornerButton btnUploadYourPresentation;
        internal RoundCornerButton btnDeletePresentation;
        internal Border brdImportSlidesProgress;
        internal ProgressBar pbUploadSlides;
        internal TextBlock tblPercentage;
        internal RoundCornerButton btnCancelImportSlide;
        internal Border bdrSlidesNotice;
        internal CheckBox cbxDontAskAgain;
        /// <summary>
        /// This button and btnSlidesPreviewPopupClose share btnSlidesPopupClose_click, so the
        /// handler must use the sender to tell the two notices apart.
        /// </summary>
        internal RoundCornerButton btnSlidesPopupClose;
        internal Border bdrSlidesPreviewNotice;
        internal CheckBox cbxPreviewDontAskAgain;
        internal RoundCornerButton btnSlidesPreviewPopupClose;
        /// <summary>
        /// PreviewKeyDown tunnels down from the window, so Presentation_KeyDown sees a key before
        /// the focused element inside the viewer does.
        /// </summary>
        internal ScrollViewer PresentationView;
        internal ThemeDragAndDropItemsControl PresentationCollectionView;
        internal TextBlock tblNoSlideUploaded;
        internal TextBlock tblFreemiumWhyFewSlides;
        internal TextBlock tblFreemiumFewSlidesLink1;
        internal TextBlock tblOverlayLogoPosition;
        /// <summary>
        /// The slides section has its own offset and scale handlers, separate from the background
        /// ones. They run only when a thumb drag ends.
        /// </summary>
        internal Slider sldPresenterOffset;
        internal TextBlock tblOverlayLogoSize;
        internal Slider sldPresenterScale;

        // Logo
        internal TabItem tiLogo;
        internal TextBlock tblLogo;
        internal Image imgWatermarkPreview;
        internal TextBlock tblOverLayLogo;
        /// <summary>
        /// btnLogoBehindEnable uses the same btnWatermarkEnable_Click, so one method serves both
        /// toggles and must use the sender to tell them apart.
        /// </summary>
        internal ToggleButton btnWatermarkEnable;
        internal FlatTextButton btnWatermarkEnableFreemium;
        internal TextBlock btnWatermarkEnableFreemiumLabel;
        internal TextBlock tblLogoBehind;
        internal ToggleButton btnLogoBehindEnable;
        internal TextBlock tblLogoAnchor;
        internal ComboBox cboWatermarkLocation;
        internal ComboBoxItem ciTL;
        internal ComboBoxItem ciTR;
        internal ComboBoxItem ciBL;
        internal ComboBoxItem ciBR;
        internal TextBlock tblLogoSize;
        internal Slider sldWatermarkScale;
        internal StackPanel stkpnlFreemiumLogoInformation;
        internal TextBlock tblLogoPreview;
        internal TextBlock tblUseThisFeature;
        /// <summary>
        /// btnGetFullVersion_Click is shared by this link, the slides and preview links, and
        /// upgrade_btn.
        /// </summary>
        internal Hyperlink lnkGetFullVersion;
        internal TextBlock tblFreemiumFewSlidesLink2;

        // Effects and streaming
        internal TabItem tiEffects;
        internal TextBlock tblEffects;
        internal Grid grdEffects;
        internal StackPanel TabLevel1;
        internal StackPanel TabLevel2;
        internal FlatMenuToggleButton btnMultipleEffectToggle;
        internal FlatMenuToggleButton btnWindEffectToggle;
        internal ComboBox cbxWindDirection;
        internal ComboBox cbxWindFrequency;
        internal Slider sldWindSpeed;
        internal StackPanel StreamingStackPanel;
        internal StackPanel OAuthLoginPanel;
        internal TransparentWebBrowserControl mTransparentWebBrowserTwitch;
        internal Grid grdStreaming;
        internal Button btnTwitchLogout;
        internal Image TwitchBotHint;
        internal Popup PART_Popup1;
        internal TextBlock TwitchBotHintyText;
        internal ToggleButton TwitchBotToggleButton;
        internal TextBlock tblChatBot;
        internal ToggleButton ChatBotToggleButton;
        internal TextBlock tblEffectTimer;
        internal Slider EffectTimerSlider;
        internal TextBlock tblBotTabText;
        internal RoundCornerButton OpenCommandListButton;
        internal RichTextBox CommandListBox;
        /// <summary>
        /// None of the effect editor's inputs (name, fade radios, speed, size, category, bot
        /// response) gets a handler here; only btn_effectSave and btn_effectCancel do.
        /// </summary>
        internal Grid grdEditEffect;
        internal ItemsControl ctrlMovement;
        internal TextBox EffectNameTextBox;
        internal TextBlock tblImageCount;
        internal ImageRadioButton FadeRadio_None;
        internal ImageRadioButton FadeRadio_Out;
        internal ImageRadioButton FadeRadio_In;
        internal TextBlock tblSpeed;
        internal Slider SpeedSlider;
        internal TextBlock tblSize;
        internal Slider SizeSlider;
        internal ComboBox CategoryComboBox;
        internal TextBox BotResponseBox;
        internal TextBlock tblResponseMsg;
        internal RoundCornerButton btn_effectSave;
        internal RoundCornerButton btn_effectCancel;

        // Settings
        internal TabItem tiSettings;
        internal TextBlock tblSettings;
        internal TextBlock tbOfflineLicenseNotification;
        internal TextBlock tblLanguage;
        /// <summary>
        /// Seventeen language items follow, ciCN through ciSE. Choosing one raises
        /// LangSelectionChanged, which also runs when the selection is set from code.
        /// </summary>
        internal ComboBox cboLanguage;
        internal ComboBoxItem ciCN;
        internal ComboBoxItem ciTW;
        internal ComboBoxItem ciDK;
        internal ComboBoxItem ciDE;
        internal ComboBoxItem ciUS;
        internal ComboBoxItem ciES;
        internal ComboBoxItem ciFR;
        internal ComboBoxItem ciIT;
        internal ComboBoxItem ciJP;
        internal ComboBoxItem ciKR;
        internal ComboBoxItem ciNL;
        internal ComboBoxItem ciNO;
        internal ComboBoxItem ciPL;
        internal ComboBoxItem ciPT;
        internal ComboBoxItem ciRU;
        internal ComboBoxItem ciTH;
        internal ComboBoxItem ciSE;
        internal TextBlock tblCamera;
        internal ComboBox cboCameras;
        internal DockPanel FpsGrd;
        internal Slider slFps;
        internal DockPanel SegmentationQualityGrd;
        internal Image SegmentationQualityHintImg;
        internal Popup PART_Popup;
        internal TextBlock SegmentationQualityHintText;
        internal Slider slSegmentationQuality;
        /// <summary>
        /// FlatMenuButton is wired through its own ButtonClick event, not through a ButtonBase
        /// Click.
        /// </summary>
        internal FlatMenuButton btnRotateVideo;
        internal Image ShowRemoteControlSettingsHintImg;
        internal Popup ShowRemoteControlSettings_Popup;
        internal TextBlock ShowRemoteControlSettingsHintText;
        internal TextToggleButton btnUeToggle;
        internal TextBlock tblVersionSetting;
        internal TextBlock tblTrademarkSetting;
        /// <summary>
        /// HelpClick is shared with btnHelpCenterAbout in the About section.
        /// </summary>
        internal FlatTextButton btnHelpCenterSetting;

        // About
        internal TabItem tiAbout;
        internal TextBlock tblAbout;
        internal TextBlock tblVersionAbout;
        internal TextBlock tblAbout1;
        internal TextBlock tblTrademarkAbout;
        internal FlatTextButton btnGettingStarted;
        internal FlatTextButton btnCheckUpdates;
        internal FlatTextButton btnHelpCenterAbout;
        internal FlatTextButton btnBugReport;
        internal Image imgBugReportProgress;
        internal RotateTransform noBugReportFreeze;
        internal TextBlock tblLoggedIn;
        internal TextBlock tblUsername;
        internal RoundCornerButton btnLogout;

        // Slide preview
        internal Grid grdSlidePreview;
        internal Button btnCloseSlidePreview;
        internal TextBlock tblSlidesPreviewTitle;
        internal Image imgSlidePreview;
        internal Button btnSlidePrev;
        internal Image btnSlidePrevImage;
        internal TextBlock tblSlideCount;
        internal Button btnSlideNext;
        internal Image btnSlideNextImage;

        // Preview
        internal Image UserImage;
        internal Border limitPreview;
        internal Border limitTimeCounter;
        internal TextBlock tbkLimitTimeCounter;
        internal Border whyImageFlipBorder;
        internal FlatMenuToggleButton btnEnablePreview;
        /// <summary>
        /// Wired through OnToggleChangedState rather than Click; btnMirorBackground,
        /// btnRemoteAutoMode and btnRemoteControl follow the same pattern, even though their
        /// handlers are named _Click.
        /// </summary>
        internal FlatMenuToggleButton btnBackgroundToggle;
        internal FlatMenuToggleButton btnMirorBackground;
        internal StackPanel BlurGrd;
        internal Slider slBlurLevel;

        // Advanced settings
        internal RoundCornerButton btnAdvancedSettings;
        internal Popup puAdvanceSetting;
        internal ContentControl advSettingContent;
        internal TextBlock tbAdvSettingQuality;
        /// <summary>
        /// Low, Mid and High share tbtPsySegQuality_Click. ToggleButton flips IsChecked before
        /// raising Click, so the handler sees the new state; the four resolution toggles share
        /// tbtPsySegRes_Click the same way.
        /// </summary>
        internal ToggleButton tbtQualityLow;
        internal ToggleButton tbtQualityMid;
        internal ToggleButton tbtQualityHigh;
        /// <summary>
        /// The blur and erode sliders share BlurAlphaSlider_ValueChanged.
        /// </summary>
        internal Slider slBlurBorder;
        internal Slider slErodeBorder;
        internal TextBlock txtSkipFrame;
        /// <summary>
        /// Up and down share SkipFrameUpDown_Click, which has to check the sender to know the
        /// direction; txtSkipFrame has no handler.
        /// </summary>
        internal Button btSkipFrameUp;
        internal Button btSkipFrameDown;
        internal ToggleButton tbtResLow;
        internal ToggleButton tbtResMid;
        internal ToggleButton tbtResHigh;
        internal ToggleButton tbtResAuto;
        /// <summary>
        /// Each of the five radios raises QualityCheck_Changed on Checked only. That event fires
        /// when a radio becomes checked, including from code, and never on uncheck, so the handler
        /// sees only the newly chosen level.
        /// </summary>
        internal RadioButton QualityRadio_Automatic;
        internal TextBlock tblAutoQuality;
        internal RadioButton QualityRadio_Low;
        internal TextBlock tblLowQuality;
        internal RadioButton QualityRadio_Standard;
        internal TextBlock tblStandardQuality;
        internal RadioButton QualityRadio_High;
        internal TextBlock tblHighQuality;
        internal RadioButton QualityRadio_Highest;
        internal TextBlock tblHighestQuality;

        // Remote control
        internal TextBlock tblRemoteControlStatusMessage;
        internal TextBlock tblRemoteControlStatusMessageWatermark;
        internal Button btnRemoteClose;
        internal Border RemoteControConnectInfo;
        internal TextBox tbxPort;
        internal TextBlock tblPortWatermark;
        internal FlatMenuToggleButton btnRemoteAutoMode;
        internal FlatMenuToggleButton btnRemoteControl;
        internal TextBox tbxLocalAddress;
        internal TextBlock tblLocalAddressWatermark;
        internal TextBox tbxRemoteAddress;
        internal TextBlock tblRemoteConnectedIPsWatermark;
        /// <summary>
        /// Unlike the auto-mode and remote-control toggles, this one gets no handler here.
        /// </summary>
        internal FlatMenuToggleButton btnRemoteShowLog;
        internal TextBox tbxRemoteLogging;

        // Error message
        internal Grid ErrorGrid;
        internal TextBlock tblErrorMsg;
        internal Button btnCloseMessage;
        internal Image imgCloseErrorMsg;

        // Upgrade overlays
        internal RoundCornerButton upgrade_btn;
        internal StackPanel ThemesPremiumOverlay;
        /// <summary>
        /// btnThemesOverlayClose_Click also serves btnUpgradeLater, and btnOverlayUpgrade_Click
        /// serves both btnThemesOverlayUpgrade and btnOverlayUpgrade, so the themes overlay and the
        /// upgrade overlay share their close and upgrade actions.
        /// </summary>
        internal ThreeStateButton btnThemesOverlayClose;
        internal TextBlock tblUpgradeOverlayTitle;
        internal TextBlock tblUpgradeOverlayText1;
        internal TextBlock tblUpgradeOverlayText2;
        internal FlatTextButton btnThemesOverlayUpgrade;
        internal Border UpgradeOverlay;
        internal TextBlock tblUpgradeTitle;
        internal TextBlock tblUpgradePoint1;
        internal TextBlock tblUpgradePoint2;
        internal TextBlock tblUpgradePoint4;
        internal TextBlock tblUpgradePoint5;
        internal TextBlock tblUpgradePoint6;
        internal TextBlock tblUpgradePoint7;
        internal TextBlock tblUpgradePoint8;
        internal TextBlock tblUpgradePoint9;
        internal StackPanel splG2MInfo;
        internal TextBlock txtG2MInfo;
        internal StackPanel splUpgrade;
        internal Button btnOverlayUpgrade;
        internal TextBlock tblUpgradeOverlay;
        internal Button btnUpgradeLater;
        internal TextBlock tblUpgradeLater;

        /// <summary>
        /// Builds every field, attaches handlers as each control is created, and gathers the
        /// unnamed controls as locals that no field holds. All are then passed to BuildView in a
        /// fixed positional order, which must match its parameter list. The window subscribes to
        /// its own Closing, which comes first and can cancel, and to Closed and Loaded.
        /// SelectionChanged is a bubbling routed event. If the nested background and avatar tab
        /// controls sit inside tcTabs, their selection changes also reach
        /// TabControl_SelectionChanged, which must then check the event source.
        /// </summary>
        private void InitializeComponent()
        {
            // Window and header
            wndCP = this;
            wndCP.Closed += Window_Closed;
            wndCP.Closing += ControlPanel_Closing;
            wndCP.Loaded += Window_Loaded;
            DarkOverlay = new Border();
            grdMain = new Grid();
            grdMain.Drop += grdMain_Drop;
            grdHeader = new Grid();
            grdHeader.MouseLeftButtonDown += DragWindow;
            logo_control_panel = new Image();
            text_chromacam = new Image();
            btnMinimizeMainPanel = new Button();
            btnMinimizeMainPanel.Click += MinimizeWindow;
            btnCloseMainPanel = new Button();
            btnCloseMainPanel.Click += CloseWindow;

            // First time tour
            grdFirstTimeMainPanel = new Grid();
            grdFirstTimeTour = new Grid();
            stkpnlProductTour1 = new StackPanel();
            imgTour1 = new Image();
            tblFirstTimePanelTitle1 = new TextBlock();
            tblFirstTimePanelText1 = new TextBlock();
            stkpnlProductTour2 = new StackPanel();
            imgTour2 = new Image();
            tblFirstTimePanelTitle2 = new TextBlock();
            tblFirstTimePanelText2 = new TextBlock();
            stkpnlProductTour3 = new StackPanel();
            imgTour3 = new Image();
            tblFirstTimePanelTitle3 = new TextBlock();
            tblFirstTimePanelText3 = new TextBlock();
            stkpnlProductTour4 = new StackPanel();
            imgTour4 = new Image();
            tblFirstTimePanelTitle4 = new TextBlock();
            tblFirstTimePanelText4 = new TextBlock();
            stkpnlProductBtns = new StackPanel();
            btnTourPrevious = new FlatTextButton();
            ((ButtonBase)btnTourPrevious).Click += btnTourPrevious_Click;
            btnTourNext = new FlatTextButton();
            ((ButtonBase)btnTourNext).Click += btnTourNext_Click;
            btnTourSkip = new FlatTextButton();
            ((ButtonBase)btnTourSkip).Click += btnTourSkip_Click;

            // Loading
            LoadingPanel = new Grid();
            imgProgress = new Image();
            noFreeze = new RotateTransform();
            tblLoading = new TextBlock();

            // Tabs
            tcTabs = new TabControl();
            tcTabs.SelectionChanged += TabControl_SelectionChanged;

            // Backgrounds
            tiBackgrounds = new TabItem();
            tblBackgrounds = new TextBlock();
            brdImportThemesProgress = new Border();
            pbUploadThemes = new ProgressBar();
            tblThemesPercentage = new TextBlock();
            btnCancelImportTheme = new RoundCornerButton();
            ((ButtonBase)btnCancelImportTheme).Click += btnCancelImportTheme_Click;
            pnlDownloadCustomBg = new StackPanel();
            rdbtnShowHideDownloadBg = new ImageButton();
            ((ButtonBase)rdbtnShowHideDownloadBg).Click += RdbtnShowHideDownloadBg_Click;
            pnlDownloadBG = new StackPanel();
            btnDownloadPresetBg = new RoundCornerButton();
            ((ButtonBase)btnDownloadPresetBg).Click += BtnDownloadPresetBg_Click;
            brdDownloadBgProgress = new Border();
            pbDownloadBgProgress = new ProgressBar();
            tblBgDownloadPercentage = new TextBlock();
            grdUnsplashSearchingPanel = new Grid();
            noFreeze_2 = new RotateTransform();
            grdGenerateImagePanel = new Grid();
            noFreeze_5 = new RotateTransform();
            brdImportVideosProgress = new Border();
            pbUploadVideos = new ProgressBar();
            tblVideosPercentage = new TextBlock();
            btnCancelImportVideo = new RoundCornerButton();
            ((ButtonBase)btnCancelImportVideo).Click += btnCancelImportVideo_Click;
            TabControl backgroundsTabControl = new TabControl();
            backgroundsTabControl.SelectionChanged += BackgroundsTabControl_SelectionChanged;
            bdrTransparentBackgroundNotSupport = new Border();
            msbText = new TextBlock();
            txtTransparentBackgroundNotSupportMessage = new Run();
            Hyperlink learnMoreLink = new Hyperlink();
            learnMoreLink.Click += tblClickHereToLearnMore_click;
            txtClickHereToLearnMoreLink = new TextBlock();
            btnTransparentBackgroundNotSupport = new RoundCornerButton();
            ((ButtonBase)btnTransparentBackgroundNotSupport).Click += btnTransparentBackgroundNotSupportClose_click;
            ThemesView = new ScrollViewer();
            ThemesCollectionView = new ItemsControl();

            // AI generated images
            tabAIGen = new TabItem();
            HintImgG = new Image();
            PART_PopupG = new Popup();
            aballoonTextG = new TextBlock();
            txtPrompt = new TextBox();
            btnGenerateImage = new RoundCornerButton();
            ((ButtonBase)btnGenerateImage).Click += BtnGenerateImage_Click;
            txtAiGenListTitle = new TextBlock();
            AiImageView = new ScrollViewer();
            AiImageViewCollectionView = new ItemsControl();

            // Unsplash
            UnsplashLogo = new Image();
            tbxSearchBox = new TextBox();
            tbxSearchBox.KeyUp += tbxSearchBox_KeyUp;
            btnUnsplashSearch = new Button();
            btnUnsplashSearch.Click += btnUnsplashSearch_Click;
            bdrUnspashNotice = new Border();
            cbxUnsplashDontAskAgain = new CheckBox();
            btnUnsplashNoticeClose = new RoundCornerButton();
            ((ButtonBase)btnUnsplashNoticeClose).Click += btnUnsplashNoticeClose_click;
            UnsplashScrollViewer = new ScrollViewer();
            UnsplashScrollViewer.ScrollChanged += UnsplashScrollViewer_ScrollChanged;
            stkNoResultFound = new StackPanel();

            // Videos
            VideoTab = new TabItem();
            ImageButton showVideoPreviewButton = new ImageButton();
            ((ButtonBase)showVideoPreviewButton).Click += btnShowVideoPreview_Click;
            ComputerLogo = new Image();
            ImageButton expanderDownButton = new ImageButton();
            ((ButtonBase)expanderDownButton).Click += btnExpanderDown_Click;
            btnUploadVideo = new RoundCornerButton();
            ((ButtonBase)btnUploadVideo).Click += btnUploadVideo_Click;
            tbkUploadErrorMsg = new TextBlock();
            stkYoutube = new StackPanel();
            YouTubeLogo = new Image();
            tbkYouTube = new TextBlock();
            imgYouTubeVideoInfo = new Image();
            imgYouTubeVideoInfo.MouseEnter += tbkYouTube_MouseEnter;
            imgYouTubeVideoInfo.MouseLeave += tbkYouTube_MouseLeave;
            ImageButton expanderUpButton = new ImageButton();
            ((ButtonBase)expanderUpButton).Click += btnExpanderUp_Click;
            findVideoLinkPopup = new Popup();
            aballoonText = new StackPanel();
            tbxYouTubeSearchBox = new TextBox();
            tbxYouTubeSearchBox.KeyDown += tbxYouTubeSearchBox_KeyDown;
            tbkYouTubeSearchBox = new TextBlock();
            RoundCornerButton addYoutubeLinkButton = new RoundCornerButton();
            ((ButtonBase)addYoutubeLinkButton).Click += btnAddYoutubeLink_Click;
            VideoCollectionView = new ScrollViewer();
            VideoCollectionView.PreviewMouseWheel += VideoCollectionView_PreviewMouseWheel;
            ImageButton videoPreviewBackButton = new ImageButton();
            ((ButtonBase)videoPreviewBackButton).Click += btnVideoPreviewBack_Click;
            this.VideoThumbnail = new Image();
            VideoTimeControlPanel = new Grid();
            VideoTimeControlPanel.IsVisibleChanged += VideoTimeControlPanel_IsVisibleChanged;
            btnPlay = new RoundCornerButton();
            ((ButtonBase)btnPlay).Click += btnPlay_Click;
            sldVideoPosition = new Slider();
            sldVideoPosition.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldVideoPosition_DragCompleted));
            sldVideoPosition.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(sldVideoPosition_DragDelta));
            sldVideoPosition.AddHandler(Thumb.DragStartedEvent, new DragStartedEventHandler(sldVideoPosition_DragStarted));
            tbkVideoDuration = new TextBlock();
            btnFastForward = new RoundCornerButton();
            ((ButtonBase)btnFastForward).Click += btnFastForward_Click;
            btnFasterForward = new RoundCornerButton();
            ((ButtonBase)btnFasterForward).Click += btnFasterForward_Click;
            btnVideoLoop = new RoundCornerButton();
            ((ButtonBase)btnVideoLoop).Click += btnVideoLoop_Click;
            Slider videoPresenterOffsetSlider = new Slider();
            videoPresenterOffsetSlider.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldBackgroundPresenterOffset_DragCompleted));
            Slider videoPresenterScaleSlider = new Slider();
            videoPresenterScaleSlider.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldBackgroundPresenterScale_DragCompleted));
            btnUploadAnotherVideo = new RoundCornerButton();
            ((ButtonBase)btnUploadAnotherVideo).Click += btnUploadAnotherVideo_Click;
            btnDeleteVideo = new RoundCornerButton();
            ((ButtonBase)btnDeleteVideo).Click += btnDeleteVideo_Click;
            tbxYouTubeChangeLink = new TextBox();
            tbxYouTubeChangeLink.KeyDown += tbxYouTubeChangeLink_KeyDown;
            tbkYouTubeChangeLink = new TextBlock();
            RoundCornerButton youTubeChangeLinkButton = new RoundCornerButton();
            ((ButtonBase)youTubeChangeLinkButton).Click += btnYouTubeChangeLink_Click;
            sldBackgroundPresenterOffset = new Slider();
            sldBackgroundPresenterOffset.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldBackgroundPresenterOffset_DragCompleted));
            sldBackgroundPresenterScale = new Slider();
            sldBackgroundPresenterScale.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldBackgroundPresenterScale_DragCompleted));

            // Avatars
            tiAvatars = new TabItem();
            tblAvatars = new TextBlock();
            brdImportAvatarsProgress = new Border();
            pbUploadAvatars = new ProgressBar();
            tblAvatarImportPercentage = new TextBlock();
            btnCancelImportAvatar = new RoundCornerButton();
            ((ButtonBase)btnCancelImportAvatar).Click += btnCancelImportAvatar_Click;
            tblAvatarDownloadPercentage = new TextBlock();
            btnCancelDownloadAvatar = new RoundCornerButton();
            ((ButtonBase)btnCancelDownloadAvatar).Click += btnCancelDownloadAvatar_Click;
            LoadingAvtImage = new Image();
            noFreeze_3 = new RotateTransform();
            LoadingAvtStoryBoard = new BeginStoryboard();
            brdAvatarInstallProgress = new Border();
            pbAvatarInstall = new ProgressBar();
            tblAvatarInstallPercentage = new TextBlock();
            btnInstallAvatar = new RoundCornerButton();
            ((ButtonBase)btnInstallAvatar).Click += btnInstallAvatar_Click;
            bdrWarningAvatar = new Border();
            btnCloseAvatarWarning = new Button();
            btnCloseAvatarWarning.Click += BtnCloseAvatarPefWarning_Click;
            grdAvatarAndControls = new Grid();
            grdAvatarActionSelection = new Grid();
            TabControl avatarsTabControl = new TabControl();
            avatarsTabControl.SelectionChanged += AvatarsTabControl_SelectionChanged;
            grdAvatarSelection = new Grid();
            sprAvatarsTab = new Separator();
            stplAvatarHint = new StackPanel();
            Hyperlink createCustomAvatarLink = new Hyperlink();
            createCustomAvatarLink.Click += CreateCustomAvatar_Click;
            AvatarsScrollViewer = new ScrollViewer();
            iclAvatar = new ItemsControl();
            brdExtraSpace = new Border();
            AnimationTabLevel1 = new StackPanel();
            AnimationsScrollViewer = new ScrollViewer();
            iclAnimation = new ItemsControl();
            ToggleButton realIdEnableButton = new ToggleButton();
            realIdEnableButton.Click += BtnRealIdEnable_Click;
            ComboBox realIdLocationComboBox = new ComboBox();
            realIdLocationComboBox.SelectionChanged += CboRealIdLocationChanged;
            ciTL1 = new ComboBoxItem();
            ciTC1 = new ComboBoxItem();
            ciTR1 = new ComboBoxItem();
            ciBL1 = new ComboBoxItem();
            ciBC1 = new ComboBoxItem();
            ciBR1 = new ComboBoxItem();
            sldRealIDScale = new Slider();
            sldRealIDScale.ValueChanged += SldRealIdScale_ValueChanged;
            sldRealIDTextScale = new Slider();
            sldRealIDTextScale.ValueChanged += SldRealIdTextScale_ValueChanged;
            ColorPicker = new Border();
            lbxRealIdTextColor = new ListBox();
            grdSlrAvatarControl = new GridSplitter();
            grdSlrAvatarControl.MouseDoubleClick += GrdSlrAvatarControl_DoubleClick;
            grdSlrAvatarControl.DragDelta += GrdSlrAvatarControl_DragDelta;
            grdAvatarControl = new Grid();
            grdPositionControl = new Grid();
            Slider avatarPresenterOffsetSlider = new Slider();
            avatarPresenterOffsetSlider.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldBackgroundPresenterOffset_DragCompleted));
            Slider avatarPresenterScaleSlider = new Slider();
            avatarPresenterScaleSlider.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldBackgroundPresenterScale_DragCompleted));
            tblAvtCamY = new TextBlock();
            sldAvtCamY = new Slider();
            sldAvtCamY.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldAvtCamY_DragCompleted));
            sldAvtCamY.ValueChanged += sldAvtCam_ValueChanged;
            tblAvtCamZ = new TextBlock();
            sldAvtCamZ = new Slider();
            sldAvtCamZ.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldAvtCamZ_DragCompleted));
            sldAvtCamZ.ValueChanged += sldAvtCam_ValueChanged;
            cbxAutoAvatarHeightZoom = new CheckBox();
            tblEnableEyeTracking = new TextBlock();
            btnEnableEyeTracking = new ToggleButton();
            btnEnableEyeTracking.Click += BtnEnableEyeTracking_Click;
            tblEnableHandTracking = new TextBlock();
            btnEnableHandTracking = new ToggleButton();
            sldAvtMouthSensitivity = new Slider();
            sldAvtMouthSensitivity.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldMouthSensitivity_DragCompleted));
            sldAvtMouthSensitivity.ValueChanged += sldMouthSensitivity_ValueChanged;
            tblStartupState = new TextBlock();
            cboStartupState = new ComboBox();
            cboStartupState.SelectionChanged += CboStartupState_SelectionChanged;
            tblLipSyncMic = new TextBlock();
            cboLipSyncMic = new ComboBox();
            cboLipSyncMic.SelectionChanged += cboLipSyncMic_SelectionChanged;

            // Splash screen
            tiSplashScreen = new TabItem();
            tblSplashScreen = new TextBlock();
            brdUploadSplash = new Border();
            btnUploadYourSplash = new RoundCornerButton();
            ((ButtonBase)btnUploadYourSplash).Click += btnUploadYourSplash_Click;
            SplashScreenView = new ScrollViewer();
            SplashScreenCollectionView = new ItemsControl();

            // Filters
            tiFilters = new TabItem();
            tblFilters = new TextBlock();
            FiltersView = new ScrollViewer();
            FiltersCollectionView = new ItemsControl();

            // Slides
            tiSlides = new TabItem();
            tblSlides = new TextBlock();
            btnUploadYourPresentation = new RoundCornerButton();
            ((ButtonBase)btnUploadYourPresentation).Click += btnAddImage_Click;
            btnDeletePresentation = new RoundCornerButton();
            ((ButtonBase)btnDeletePresentation).Click += btnDeletePresentation_Click;
            brdImportSlidesProgress = new Border();
            pbUploadSlides = new ProgressBar();
            tblPercentage = new TextBlock();
            btnCancelImportSlide = new RoundCornerButton();
            ((ButtonBase)btnCancelImportSlide).Click += btnCancelImportSlide_Click;
            bdrSlidesNotice = new Border();
            cbxDontAskAgain = new CheckBox();
            btnSlidesPopupClose = new RoundCornerButton();
            ((ButtonBase)btnSlidesPopupClose).Click += btnSlidesPopupClose_click;
            bdrSlidesPreviewNotice = new Border();
            cbxPreviewDontAskAgain = new CheckBox();
            btnSlidesPreviewPopupClose = new RoundCornerButton();
            ((ButtonBase)btnSlidesPreviewPopupClose).Click += btnSlidesPopupClose_click;
            PresentationView = new ScrollViewer();
            PresentationView.PreviewKeyDown += Presentation_KeyDown;
            PresentationCollectionView = new ThemeDragAndDropItemsControl();
            tblNoSlideUploaded = new TextBlock();
            tblFreemiumWhyFewSlides = new TextBlock();
            Hyperlink slidesFullVersionLink = new Hyperlink();
            slidesFullVersionLink.Click += btnGetFullVersion_Click;
            tblFreemiumFewSlidesLink1 = new TextBlock();
            tblOverlayLogoPosition = new TextBlock();
            sldPresenterOffset = new Slider();
            sldPresenterOffset.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldPresenterOffset_DragCompleted));
            tblOverlayLogoSize = new TextBlock();
            sldPresenterScale = new Slider();
            sldPresenterScale.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(sldPresenterScale_DragCompleted));

            // Logo
            tiLogo = new TabItem();
            tblLogo = new TextBlock();
            imgWatermarkPreview = new Image();
            RoundCornerButton watermarkChangeButton = new RoundCornerButton();
            ((ButtonBase)watermarkChangeButton).Click += lnkWatermarkChange_Click;
            RoundCornerButton watermarkSelectButton = new RoundCornerButton();
            ((ButtonBase)watermarkSelectButton).Click += lnkWatermarkChange_Click;
            tblOverLayLogo = new TextBlock();
            btnWatermarkEnable = new ToggleButton();
            btnWatermarkEnable.Click += btnWatermarkEnable_Click;
            btnWatermarkEnableFreemium = new FlatTextButton();
            ((ButtonBase)btnWatermarkEnableFreemium).Click += btnWatermarkEnableFreemium_Click;
            btnWatermarkEnableFreemiumLabel = new TextBlock();
            tblLogoBehind = new TextBlock();
            btnLogoBehindEnable = new ToggleButton();
            btnLogoBehindEnable.Click += btnWatermarkEnable_Click;
            tblLogoAnchor = new TextBlock();
            cboWatermarkLocation = new ComboBox();
            cboWatermarkLocation.SelectionChanged += cboWatermarkLocationChanged;
            ciTL = new ComboBoxItem();
            ciTR = new ComboBoxItem();
            ciBL = new ComboBoxItem();
            ciBR = new ComboBoxItem();
            tblLogoSize = new TextBlock();
            sldWatermarkScale = new Slider();
            sldWatermarkScale.ValueChanged += sldWatermarkScale_ValueChanged;
            stkpnlFreemiumLogoInformation = new StackPanel();
            tblLogoPreview = new TextBlock();
            tblUseThisFeature = new TextBlock();
            lnkGetFullVersion = new Hyperlink();
            lnkGetFullVersion.Click += btnGetFullVersion_Click;
            tblFreemiumFewSlidesLink2 = new TextBlock();

            // Effects and streaming
            tiEffects = new TabItem();
            tblEffects = new TextBlock();
            grdEffects = new Grid();
            TabLevel1 = new StackPanel();
            TabLevel2 = new StackPanel();
            btnMultipleEffectToggle = new FlatMenuToggleButton();
            btnWindEffectToggle = new FlatMenuToggleButton();
            cbxWindDirection = new ComboBox();
            cbxWindFrequency = new ComboBox();
            sldWindSpeed = new Slider();
            StreamingStackPanel = new StackPanel();
            OAuthLoginPanel = new StackPanel();
            mTransparentWebBrowserTwitch = new TransparentWebBrowserControl();
            grdStreaming = new Grid();
            btnTwitchLogout = new Button();
            btnTwitchLogout.Click += btnTwitchLogout_Click;
            TwitchBotHint = new Image();
            PART_Popup1 = new Popup();
            TwitchBotHintyText = new TextBlock();
            TwitchBotToggleButton = new ToggleButton();
            tblChatBot = new TextBlock();
            ChatBotToggleButton = new ToggleButton();
            tblEffectTimer = new TextBlock();
            EffectTimerSlider = new Slider();
            EffectTimerSlider.ValueChanged += EffectTimerUpDown_Changed;
            tblBotTabText = new TextBlock();
            OpenCommandListButton = new RoundCornerButton();
            ((ButtonBase)OpenCommandListButton).Click += OpenCommandListButton_Click;
            CommandListBox = new RichTextBox();
            grdEditEffect = new Grid();
            ctrlMovement = new ItemsControl();
            EffectNameTextBox = new TextBox();
            tblImageCount = new TextBlock();
            FadeRadio_None = new ImageRadioButton();
            FadeRadio_Out = new ImageRadioButton();
            FadeRadio_In = new ImageRadioButton();
            tblSpeed = new TextBlock();
            SpeedSlider = new Slider();
            tblSize = new TextBlock();
            SizeSlider = new Slider();
            CategoryComboBox = new ComboBox();
            BotResponseBox = new TextBox();
            tblResponseMsg = new TextBlock();
            btn_effectSave = new RoundCornerButton();
            ((ButtonBase)btn_effectSave).Click += SaveEffect_Click;
            btn_effectCancel = new RoundCornerButton();
            ((ButtonBase)btn_effectCancel).Click += CancelEffectEditing_Click;

            // Settings
            tiSettings = new TabItem();
            tblSettings = new TextBlock();
            tbOfflineLicenseNotification = new TextBlock();
            tblLanguage = new TextBlock();
            cboLanguage = new ComboBox();
            cboLanguage.SelectionChanged += LangSelectionChanged;
            ciCN = new ComboBoxItem();
            ciTW = new ComboBoxItem();
            ciDK = new ComboBoxItem();
            ciDE = new ComboBoxItem();
            ciUS = new ComboBoxItem();
            ciES = new ComboBoxItem();
            ciFR = new ComboBoxItem();
            ciIT = new ComboBoxItem();
            ciJP = new ComboBoxItem();
            ciKR = new ComboBoxItem();
            ciNL = new ComboBoxItem();
            ciNO = new ComboBoxItem();
            ciPL = new ComboBoxItem();
            ciPT = new ComboBoxItem();
            ciRU = new ComboBoxItem();
            ciTH = new ComboBoxItem();
            ciSE = new ComboBoxItem();
            tblCamera = new TextBlock();
            cboCameras = new ComboBox();
            cboCameras.SelectionChanged += cboCameras_SelectionChanged;
            FpsGrd = new DockPanel();
            slFps = new Slider();
            slFps.ValueChanged += FPS_Slider_ValueChanged;
            SegmentationQualityGrd = new DockPanel();
            SegmentationQualityHintImg = new Image();
            PART_Popup = new Popup();
            SegmentationQualityHintText = new TextBlock();
            slSegmentationQuality = new Slider();
            slSegmentationQuality.ValueChanged += sldSegmentationQuality_ValueChanged;
            FlatMenuToggleButton multiplePersonasButton = new FlatMenuToggleButton();
            ((ButtonBase)multiplePersonasButton).Click += BtnEnableMultiplePersonas_Click;
            FlatMenuToggleButton disableChairButton = new FlatMenuToggleButton();
            ((ButtonBase)disableChairButton).Click += BtnDisableChair_Click;
            FlatMenuToggleButton autoGEButton = new FlatMenuToggleButton();
            ((ButtonBase)autoGEButton).Click += btnAutoGEToggle_Click;
            FlatMenuToggleButton autoLaunchPanelButton = new FlatMenuToggleButton();
            ((ButtonBase)autoLaunchPanelButton).Click += btnAutoLaunchPanel_Click;
            FlatMenuToggleButton autoClosePanelButton = new FlatMenuToggleButton();
            ((ButtonBase)autoClosePanelButton).Click += btnAutoClosePanel_Click;
            btnRotateVideo = new FlatMenuButton();
            btnRotateVideo.ButtonClick += btnRotateVideo_Click;
            FlatTextButton remoteControlSettingsButton = new FlatTextButton();
            ((ButtonBase)remoteControlSettingsButton).Click += btnRemoteControlSettings_Click;
            ShowRemoteControlSettingsHintImg = new Image();
            ShowRemoteControlSettings_Popup = new Popup();
            ShowRemoteControlSettingsHintText = new TextBlock();
            FlatTextButton privacyButton = new FlatTextButton();
            ((ButtonBase)privacyButton).Click += Privacy_Click;
            btnUeToggle = new TextToggleButton();
            tblVersionSetting = new TextBlock();
            tblTrademarkSetting = new TextBlock();
            btnHelpCenterSetting = new FlatTextButton();
            ((ButtonBase)btnHelpCenterSetting).Click += HelpClick;

            // About
            tiAbout = new TabItem();
            tblAbout = new TextBlock();
            tblVersionAbout = new TextBlock();
            tblAbout1 = new TextBlock();
            tblTrademarkAbout = new TextBlock();
            btnGettingStarted = new FlatTextButton();
            ((ButtonBase)btnGettingStarted).Click += btnGettingStarted_Click;
            btnCheckUpdates = new FlatTextButton();
            ((ButtonBase)btnCheckUpdates).Click += UpdateClick;
            btnHelpCenterAbout = new FlatTextButton();
            ((ButtonBase)btnHelpCenterAbout).Click += HelpClick;
            btnBugReport = new FlatTextButton();
            ((ButtonBase)btnBugReport).Click += btnBugReport_Click;
            imgBugReportProgress = new Image();
            noBugReportFreeze = new RotateTransform();
            tblLoggedIn = new TextBlock();
            tblUsername = new TextBlock();
            btnLogout = new RoundCornerButton();
            ((ButtonBase)btnLogout).Click += LogoutClick;

            // Slide preview
            grdSlidePreview = new Grid();
            btnCloseSlidePreview = new Button();
            btnCloseSlidePreview.Click += CloseSlidePreview;
            tblSlidesPreviewTitle = new TextBlock();
            imgSlidePreview = new Image();
            btnSlidePrev = new Button();
            btnSlidePrev.Click += PreviousSlide_Click;
            btnSlidePrevImage = new Image();
            tblSlideCount = new TextBlock();
            btnSlideNext = new Button();
            btnSlideNext.Click += NextSlide_Click;
            btnSlideNextImage = new Image();

            // Preview
            UserImage = new Image();
            limitPreview = new Border();
            Hyperlink previewFullVersionLink = new Hyperlink();
            previewFullVersionLink.Click += btnGetFullVersion_Click;
            limitTimeCounter = new Border();
            tbkLimitTimeCounter = new TextBlock();
            whyImageFlipBorder = new Border();
            ImageButton whyImageFlipButton = new ImageButton();
            ((ButtonBase)whyImageFlipButton).Click += btnWhyImageFlip_Click;
            Button closeImageFlipButton = new Button();
            closeImageFlipButton.Click += btnCloseImageFlipBorder_Click;
            btnEnablePreview = new FlatMenuToggleButton();
            ((ButtonBase)btnEnablePreview).Click += btnEnablePreview_Click;
            btnBackgroundToggle = new FlatMenuToggleButton();
            btnBackgroundToggle.OnToggleChangedState += btnBackgroundToggle_Click;
            btnMirorBackground = new FlatMenuToggleButton();
            btnMirorBackground.OnToggleChangedState += btnMirorBackground_Click;
            FlatMenuToggleButton showSplashScreenButton = new FlatMenuToggleButton();
            ((ButtonBase)showSplashScreenButton).Click += btnIsShowSplashScreen_Click;
            BlurGrd = new StackPanel();
            slBlurLevel = new Slider();
            slBlurLevel.ValueChanged += BlurLevel_Slider_ValueChanged;

            // Advanced settings
            btnAdvancedSettings = new RoundCornerButton();
            ((ButtonBase)btnAdvancedSettings).Click += btnAdvancedSettings_Click;
            puAdvanceSetting = new Popup();
            advSettingContent = new ContentControl();
            tbAdvSettingQuality = new TextBlock();
            tbtQualityLow = new ToggleButton();
            tbtQualityLow.Click += tbtPsySegQuality_Click;
            tbtQualityMid = new ToggleButton();
            tbtQualityMid.Click += tbtPsySegQuality_Click;
            tbtQualityHigh = new ToggleButton();
            tbtQualityHigh.Click += tbtPsySegQuality_Click;
            slBlurBorder = new Slider();
            slBlurBorder.ValueChanged += BlurAlphaSlider_ValueChanged;
            slErodeBorder = new Slider();
            slErodeBorder.ValueChanged += BlurAlphaSlider_ValueChanged;
            txtSkipFrame = new TextBlock();
            btSkipFrameUp = new Button();
            btSkipFrameUp.Click += SkipFrameUpDown_Click;
            btSkipFrameDown = new Button();
            btSkipFrameDown.Click += SkipFrameUpDown_Click;
            tbtResLow = new ToggleButton();
            tbtResLow.Click += tbtPsySegRes_Click;
            tbtResMid = new ToggleButton();
            tbtResMid.Click += tbtPsySegRes_Click;
            tbtResHigh = new ToggleButton();
            tbtResHigh.Click += tbtPsySegRes_Click;
            tbtResAuto = new ToggleButton();
            tbtResAuto.Click += tbtPsySegRes_Click;
            QualityRadio_Automatic = new RadioButton();
            QualityRadio_Automatic.Checked += QualityCheck_Changed;
            tblAutoQuality = new TextBlock();
            QualityRadio_Low = new RadioButton();
            QualityRadio_Low.Checked += QualityCheck_Changed;
            tblLowQuality = new TextBlock();
            QualityRadio_Standard = new RadioButton();
            QualityRadio_Standard.Checked += QualityCheck_Changed;
            tblStandardQuality = new TextBlock();
            QualityRadio_High = new RadioButton();
            QualityRadio_High.Checked += QualityCheck_Changed;
            tblHighQuality = new TextBlock();
            QualityRadio_Highest = new RadioButton();
            QualityRadio_Highest.Checked += QualityCheck_Changed;
            tblHighestQuality = new TextBlock();

            // Remote control
            tblRemoteControlStatusMessage = new TextBlock();
            tblRemoteControlStatusMessageWatermark = new TextBlock();
            btnRemoteClose = new Button();
            btnRemoteClose.Click += btnRemoteClose_Click;
            RemoteControConnectInfo = new Border();
            tbxPort = new TextBox();
            tblPortWatermark = new TextBlock();
            btnRemoteAutoMode = new FlatMenuToggleButton();
            btnRemoteAutoMode.OnToggleChangedState += btnRemoteAutoMode_Click;
            btnRemoteControl = new FlatMenuToggleButton();
            btnRemoteControl.OnToggleChangedState += btnRemoteControl_Click;
            tbxLocalAddress = new TextBox();
            tblLocalAddressWatermark = new TextBlock();
            tbxRemoteAddress = new TextBox();
            tblRemoteConnectedIPsWatermark = new TextBlock();
            btnRemoteShowLog = new FlatMenuToggleButton();
            tbxRemoteLogging = new TextBox();
            tbxRemoteLogging.KeyDown += tbxRemoteLogging_KeyDown;

            // Error message
            ErrorGrid = new Grid();
            tblErrorMsg = new TextBlock();
            btnCloseMessage = new Button();
            btnCloseMessage.Click += CloseMessageClick;
            imgCloseErrorMsg = new Image();

            // Upgrade overlays
            upgrade_btn = new RoundCornerButton();
            ((ButtonBase)upgrade_btn).Click += btnGetFullVersion_Click;
            ThemesPremiumOverlay = new StackPanel();
            btnThemesOverlayClose = new ThreeStateButton();
            ((ButtonBase)btnThemesOverlayClose).Click += btnThemesOverlayClose_Click;
            tblUpgradeOverlayTitle = new TextBlock();
            tblUpgradeOverlayText1 = new TextBlock();
            tblUpgradeOverlayText2 = new TextBlock();
            btnThemesOverlayUpgrade = new FlatTextButton();
            ((ButtonBase)btnThemesOverlayUpgrade).Click += btnOverlayUpgrade_Click;
            UpgradeOverlay = new Border();
            tblUpgradeTitle = new TextBlock();
            tblUpgradePoint1 = new TextBlock();
            tblUpgradePoint2 = new TextBlock();
            tblUpgradePoint4 = new TextBlock();
            tblUpgradePoint5 = new TextBlock();
            tblUpgradePoint6 = new TextBlock();
            tblUpgradePoint7 = new TextBlock();
            tblUpgradePoint8 = new TextBlock();
            tblUpgradePoint9 = new TextBlock();
            splG2MInfo = new StackPanel();
            txtG2MInfo = new TextBlock();
            splUpgrade = new StackPanel();
            btnOverlayUpgrade = new Button();
            btnOverlayUpgrade.Click += btnOverlayUpgrade_Click;
            tblUpgradeOverlay = new TextBlock();
            btnUpgradeLater = new Button();
            btnUpgradeLater.Click += btnThemesOverlayClose_Click;
            tblUpgradeLater = new TextBlock();
            BuildView(backgroundsTabControl, learnMoreLink, showVideoPreviewButton, expanderDownButton, expanderUpButton, addYoutubeLinkButton, videoPreviewBackButton, videoPresenterOffsetSlider, videoPresenterScaleSlider, youTubeChangeLinkButton, avatarsTabControl, createCustomAvatarLink, realIdEnableButton, realIdLocationComboBox, avatarPresenterOffsetSlider, avatarPresenterScaleSlider, slidesFullVersionLink, watermarkChangeButton, watermarkSelectButton, multiplePersonasButton, disableChairButton, autoGEButton, autoLaunchPanelButton, autoClosePanelButton, remoteControlSettingsButton, privacyButton, previewFullVersionLink, whyImageFlipButton, closeImageFlipButton, showSplashScreenButton);
        }
    }

}
