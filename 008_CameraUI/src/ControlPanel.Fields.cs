using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using CameraUI.Properties;
using NetworkHandler;
using NetworkHandler.SettingHandler;
using Newtonsoft.Json.Linq;
using NetworkHandler.RemoteHandler;

namespace CameraUI
{
    /// <summary>
    /// The panel's own constants and state fields, its constructor and the code-built view.
    /// </summary>
    public partial class ControlPanel
    {
        private const double DEFAULT_FPS = 30;
        private const double k_showAdsMinimumInterval = 600;
        private const int AVATAR_DEBUG_BATCHMODE_VIRTUAL_KEY_INSTANCE = 9002;
        private const int AVATAR_DEBUG_EDITORTRACKING_VIRTUAL_KEY_INSTANCE = 9003;
        private const int AVATAR_DEBUG_LANDMARKS_VIRTUAL_KEY_INSTANCE = 9001;
        private const int EFFECT_BACKDROP_COLOR_B_DEFAULT = 248;
        private const int EFFECT_BACKDROP_COLOR_G_DEFAULT = 246;
        private const int EFFECT_BACKDROP_COLOR_R_DEFAULT = 242;
        private const int EFFECT_FADE_TIMER_FAST = 30;
        private const int EFFECT_FADE_TIMER_MEDIUM = 60;
        private const int EFFECT_FADE_TIMER_SLOW = 90;
        private const int LIMIT_AVATAR_PREVIEW_SEC = 1000;
        private const int LIMIT_PREVIEW_SEC = 30;
        /// <summary>
        /// This is a bound on width times height: 1920 × 1080 = 2,073,600 pixels.
        /// </summary>
        private const int MAX_DIMENSIONS_PRODUCT = 1920 * 1080;
        private const int MAX_FOLDER_NAME_LENGTH = 240;
        private const int MAX_NUM_RETRY_TO_WAIT = 30;
        private const int ONE_SECOND_IN_MS = 1000;
        private const int RESET_VIRTUAL_KEY_INSTANCE = 9004;
        private const int THEME_HEIGHT = 90;
        private const int THEME_WIDTH = 160;
        private const int THRIFT_CLIENT_TIMEOUT_MS = 3000;
        private const int TIME_WAIT_ENUMERATE = 500;
        private const int TURN_ON_OFF_BACKDROP_KEY_INSTANCE = 9005;
        private const int VIDEO_LOCAL_FAST_FORWARD = 1000;
        private const int VIDEO_SEEK_DELAY = 200;
        private const int VIDEO_THUMBNAIL_HEIGHT = 90;
        private const int VIDEO_THUMBNAIL_WIDTH = 160;
        private const string AVATAR_CREATOR_UPGRADE_URLS = "upgrade-avatar-creator";
        private const string BRIO_PID = "085E";
        private const string BRIO_STREAM_PID = "086B";
        private const string C922_PID = "085C";
        private const string C922_PID_2 = "085B";
        private const string CREATOR_AVATARS_FOLDER = "CreatorAvatars";
        private const string CREATOR_AVATAR_BG_THUMBNAIL = "Assets/creator_avatar_bg.png";
        private const string CREATOR_AVATAR_BG_THUMBNAIL_LARGE = "Assets/creator_avatar_bg_large.png";
        /// <summary>
        /// These sub paths start and end with a backslash, so they are appended to a base folder by
        /// concatenation. Path.Combine would drop the base, because of the leading backslash.
        /// </summary>
        private const string CUSTOME_SPLASH_SCREEN_SUB_PATH = @"\Milerel\ChromaCam\SplashScreens\";
        private const string CUSTOM_AVATARS_FOLDER = "CustomAvatars";
        private const string CUSTOM_AVATARS_SUB_PATH = @"\CustomAvatars\";
        private const string CUSTOM_THEMES_SUB_PATH = @"\Milerel\ChromaCam\Themes\";
        private const string CUSTOM_VIDEOS_SUB_PATH = @"\Milerel\ChromaCam\Videos\";
        private const string ENCRYPTED_AVATARS_FOLDER = "Encrypted";
        private const string IMPORTED_AVATAR_BG_THUMBNAIL = "Assets/imported_avatar_bg.png";
        private const string IMPORTED_AVATAR_BG_THUMBNAIL_LARGE = "Assets/imported_avatar_bg_large.png";
        private const string LOGITECH_VID = "046D";
        private const string PREVIEW_INTERVAL_STRING = "30 sec";
        private const string PSY_EXIT_SYSTRAY = "PSY_EXIT_SYSTRAY";
        private const string REGISTRY_CAMERAUI_WINDOW_STATE_KEY_PATH = @"Software\Milerel\ChromaCam";
        private const string SITTING_IDLE_STATE = "Sitting Idle";
        private const string SIT_DOWN_STATE = "Sit Down";
        private const string TYPING_PRESET_STATE = "Mouse and Keyboard";
        private const string UPGRADE_URLS = "upgrade";
        private const string WINDOW_STATE_KEY_NAME = "WindowState";

        private psy.WLogger mLogger;
        private ElroRia.ElroRiaService.Client client;
        private RemoteController remoteController;
        private EffectJson newEffect;
        private DispatcherTimer mTimer;
        private Dictionary<ElroRia.PremiumFeatures, bool> _tierFeatures = new Dictionary<ElroRia.PremiumFeatures, bool>();
        private WebClient avatarDownloadClient;
        private int mTimerCounter;
        private CancellationTokenSource youtubeCancellationToken;
        private AvatarEncryptionHelper avatarEncryptionHelper;
        private Thickness _themeButtonMargin = new Thickness(4);
        private BackgroundWorker importAvatarbgw;
        private ImportStatus importVideoStatus;
        private AvatarCloudController avatarCloudController;
        private PPTExportLib.nxPPTExport pptExport;
        private BackgroundWorker importVideobgw;
        private MediaPlayer mPlayer;
        private bool mIsDownloadingAvatarModel;
        private D3DImage _di;
        private ImportStatus importAvatarStatus;
        private D3DRenderHelper.D3DVideoRender _d3Render;
        private DispatcherTimer mAvatarImportProgressTimer;
        private string _avatarInstallPath;
        private System.Timers.Timer thriftTimer = new System.Timers.Timer();
        private ObservableCollection<ThemeButton> mActiveCollection;
        private bool mHaveDownloadingErrors;
        private string _avatarDataPath;
        private string[] _packageThemes = { "bg1_blur.png", "bg1.png", "bg2.png" };
        private string _unsplashThemePath;
        private bool isConnected;
        private BackgroundWorker importSlidebgw;
        private System.Timers.Timer remoteRetryConnectTimer = new System.Timers.Timer();
        private string avatarTempBasePath;
        private BugReport bugReportPopup;
        private List<BackgroundWorker> unsplashThemeBackgroundworkerList = new List<BackgroundWorker>();
        private string mPrevVideoUri;
        private int _frameToSkip;
        private bool _DXInit;
        private byte[] headerData = new byte[8];
        private ImportStatus importSlideStatus;
        /// <summary>
        /// One source is created with the panel and is shared by every model sync.
        /// </summary>
        private CancellationTokenSource AvatarModelSyncCancelToken = new CancellationTokenSource();
        private BackgroundWorker importThemebgw;
        private string mPrevVideoThumbnailUri;
        private ElroRia.VideoStatus _lastVideoStatus;
        private string _orgThemesPath;
        private DispatcherTimer mDefaultIdleAnimationTimer;
        private D3DRenderHelper.PreviewHandler _previewHandler = new D3DRenderHelper.PreviewHandler();
        private int currThemeIndex;
        private int _frameWidth;
        private int _frameHeight;
        private string youtubedlInstallPath;
        private string mWatermarkPath;
        private string _encryptedAvatarPath;
        private string _creatorAvatarPath;
        private bool isEditEffect;
        private bool mPremiumContentEnabled;
        private bool mIsInitRestoreVideoBackground;
        private double _lastVideoPosition;
        private bool wasCameraOpened;
        private bool isCreator;
        private ThemeButton _createdAvatar;
        private string _orgLogosPath;
        private int _previewWidth;
        private string youtubedlTempBasePath;
        private ImportStatus importThemeStatus;
        private bool _tempCustomWatermark;
        private Thrift.Transport.TTransport transport;
        private System.Timers.Timer mMetricsTimer = new System.Timers.Timer();
        private CreatorAvatarStatus creatorStatus;
        private bool wasAutoTurnOff;
        private Thread _updatePreviewWindows;
        private Thread _updateSnapshotWindows;
        private Stopwatch stopWatch;
        private string _snapshotTempFolderPath;
        private ObservableCollection<ThemeButton> AvatarCollection = new ObservableCollection<ThemeButton>();
        private Thread avatarExtractThread;
        private FileSystemWatcher microphoneAvatarFileWatcher;
        private string _customSplashScreenPath;
        private string _customThemePath;
        private List<ThemeButton> insertedThemeCollection = new List<ThemeButton>();
        private DispatcherTimer mFreeAvatarTimer;
        private int currAvatarIndex;
        private CancellationTokenSource youtubedlDownloadCancellationToken;
        private ElroRia.VideoStatus _videoStatus;
        private bool isVideoSelecting;
        private string youtubedlexe = "youtube-dl.exe";
        private DispatcherTimer mDragCompletedTimer;
        private CancellationTokenSource youtubeExplodeCancellationToken;
        private int _previewHeight;
        private Downloader.DownloadService avatarDownloadService;
        private object thriftTimerSyncLock = new object();
        private RalbeRex.OrgSetting _orgSetting;
        private ThemeButton _currMovementEffect;
        private BitmapSource _displayedImage;
        private AvatarBuildInfo avatarBuildInfo;
        private int CurrentCloudAvatarGroup;
        private string _customAvatarPath;
        private int mFirstTimeTour;
        private string mUploadedVideoPath;
        private string mUploadedVideoThumbnail;
        private string mUploadedVideoSrcName;
        private string mCustomVideoPath;
        private bool _isCreateNewAvatar;
        private bool isInitializingHost;
        private int currFilterIndex;
        private string CurrEffectCategory;
        private bool _needRestoreAvatarControl;
        private D3DRenderHelper.SnapshotHandler _snapshotHandler = new D3DRenderHelper.SnapshotHandler();
        private int _snapshotFrameToSkip;
        private IntPtr _scene;
        private bool confirmClose;
        private string[] _packageAvatars = { "avt_off.png", "avt_create.png", "avt_add.png" };
        private PsyLandmarksDisplayHelper.LandmarkTracking landmarkTracking;
        private string avatarTempDownloadPath;
        private string currentMicName;
        private int _currentUnsplashPage;
        private bool mIsGetYouTubeLinkSuccess;
        private bool mIsYoutubeVideo;
        private int mLastTimerCounter;
        private bool _isMinimizeWindow;
        private string tempDownloadPath;
        private BackgroundWorker importSplashScreenbgw;
        private SystemMetrics mSystemMetrics;
        private ImageStatus _curImageStatus;
        private UeFeedback.UeFeedbackToastNotifier mUeNotifier;
        private int setRemoteControlStatusMessageCounter;
        private bool mStreamerEdition;
        private bool mHaveNetworkErrors;
        private bool mIsSelectedAvatars;
        private bool _needUpdatePreviewWindows;
        private int _realFrameFPS;
        private BitmapSource _initPreviewBitmap;
        private bool isThemeSelecting;
        private bool mIsLoggedIn;
        private IntPtr _hExitSystray;
        private string youtubedlTempDownloadPath;
        private string avatarInstallBasePath;
        private AvatarInstallState _avatarInstallState;
        private int CloudAvatarDownloadedCounter;
        private int mAvatarTimerCounter;
        private int _FPS;
        private double mCurTargetImportPercentage;
        private bool _twitchBotEnabled;
        private string _currentUnsplashQueryStr;
        private bool mIsGetYouTubeLinkFail;
        private bool mIsYoutubeLinkInvalid;
        private string mYouTubeChangeLink;
        private string mYouTubeSearchBox;
        private string mYouTubeLinkValid;
        private bool mEnableVideoCollections;
        private bool mEnableExpanderDown;
        private bool mEnableExpanderUp;
        private bool mIsShowVideoPreview;
        private string mVideoUri;
        private bool mIsVideoPlaying;
        private bool mIsVideoLoopEnable;
        private bool mFastForwardEnable;
        private bool mFasterForwardEnable;
        private bool mIsVideoLoop;
        private bool mEnableVideo;
        private bool mShowLimitVideoPreview;
        private bool mShowLimitAvatarPreview;
        private bool mShowLimitTimeCounter;
        private bool mIsAvatarLimited;
        private bool mIsShowVideoCollection;
        private double mVideoImportPercentage;
        private bool mIsShowImportVideoFailMsg;
        private bool mIsRestoreYouTubeVideo;
        private ElroRia.VideoStatus mVideoStatusDragStatred;
        private string ActiveModeLite;
        private string processUsingCamera;
        private bool needShowObsDialog;
        private Thrift.Protocol.TProtocol protocol;
        private string mCallingExeName;
        private bool wasConnected;
        private object connectedLock = new object();
        private bool isConnecting;
        private bool isPinging;
        private int mDismissedUeFlags;
        private bool mAdsJumboEnabled;
        private DateTime mLastShowAdsTime;
        private string mRemoteConnectedAddress;
        private string mRemoteAddress;
        private string mRemoteLogging;
        private bool mDisplayRemoteLog;
        private string mRemoteMessage;
        private string mRemoteLocalAddress;
        private bool mIsEnableRemoteControl;
        private bool _isRemoteControlInitializing;
        private bool mShowRemoteControlSettings;
        private bool mIsRemoteAutoMode;
        private bool mIsShowRemoteAutoMode;
        private string mRemoteControlStatusMessage;
        private App app;
        private string mProductOffer;
        private bool mIsSelectedBackgrounds;
        private bool mIsVisibleFilters;
        private bool mIsSelectedFilters;
        private bool mIsSelectedSplashScreen;
        private bool mVideoControllerVisible;
        private bool mIsSelectedVideo;
        private bool mIsImportVideoSuccess;
        private bool mLoadingBackground;
        private bool mGeneratingBackground;
        private double mYoutubeVideoDuration;
        private bool mIsSyncModel;
        private bool mEnableUnsplash;
        private bool mUnsplashAvailable;
        private bool mShowLoadingPanel;
        private bool mShowMainPanel;
        private bool mAvatarCreatorEnabled;
        private bool mIsShowSplashScreen;
        private bool mEnableAvatar;
        private bool mEnableSplashScreen;
        private bool mEnableFilter;
        private bool mEnableSlide;
        private bool mEnableEffect;
        private bool mIsEnablePresenterScale;
        private bool mIsEnablePresenterOffset;
        private bool mIsEnableBlur;
        private bool mIsSelectedPresentation;
        private bool mIsBackgroundPresentationMode;
        private bool mIsSelectedStreamingTab;
        private double mBackgroundPresenterOffset;
        private double mBackgroundPresenterScale;
        private bool mIsStreamingEffectsMode;
        private bool showAvatarNewVersionMsg;
        private bool mIsSelectedLogo;
        private bool mIsSelectedSettings;
        private bool mIsSelectedAbout;
        private bool mIsSelectedMyBackgrounds;
        private bool mIsSelectedAIGen;
        private bool mIsSelectedUnsplash;
        private bool mIsOrgThemes;
        private bool mShowUnsplashSearchResult;
        private bool _needUpdateSnapshotWindows;
        private bool showingImportingPrompt;
        internal ReturnCode _captureSnapshotResult;
        private double _avatarDownloadPercentage;
        private bool mIsAdsJumboShowing;
        private string _offlineLicenseNotificationMsg;
        private long _displayedImageRawPtr;
        private int CloudAvatarDownloadedTotal;
        private string _limitedFeatureText;
        private double _avatarControlExtraSpaceHeight;
        private bool isTryingToShowExpireWarning;
        private bool _setFPS;
        private double mEachTickPercentage;
        private VideoInfo mYouTubeVideoInfo;
        private bool mImportingVideo;
        private string mVideoThumbnailUri;
        private ObservableCollection<ThemeButton> mVideosCollection;
        private TimeSpan mLastCurrPosition;
        private bool mIsPlayerOpen;
        private bool mIsPlayerFail;
        private string mLastCameraName;
        private int mStartTime;
        private Thrift.Transport.TSocket socket;
        private object syncObject = new object();
        private bool isKeepRemoteControlStatusMessage;
        private int _psySegQualityLow = 0;
        private int _psySegQualityMid = 1;
        private int _psySegQualityHigh = 2;
        private int _overrideResolution360 = 360;
        private int _overrideResolution480 = 480;
        private int _overrideResolution720 = 720;
        private int _overrideResolutionAuto = 0;
        private bool isUnsplashSelecting;
        private bool mIsWaitingVideo;
        private bool mIsSelectedStreamingEffects;
        private bool mIsDarkOverlayVisible;
        private bool isShowingCameraErrorMsg;
        private string avatarDataFolder = "AvatarData";
        private bool _downloadingAvatar;
        private CommandBinding slidePreviewCommand_Close;
        private CommandBinding slidePreviewCommand_Next;
        private CommandBinding slidePreviewCommand_Prev;
        private object thriftConnectionLock = new object();
        private string[] _packageAnimations = { "anim_off.png", "anim_add.png" };
        private ObservableCollection<ThemeButton> _presentationCollection;
        private ObservableCollection<ThemeButton> _streamingEffectsCollection;
        private ObservableCollection<ThemeButton> _effectMovementCollection;
        private ObservableCollection<KeyValuePair<string, string>> _effectCategoryCollection;
        private ObservableCollection<KeyValuePair<string, string>> _effectWindDirectionCollection;
        private ObservableCollection<KeyValuePair<string, string>> _effectWindFrequencyCollection;
        private ObservableCollection<ThemeButton> _filtersCollection;
        private ObservableCollection<ThemeButton> _avatarsCollection;
        private ObservableCollection<ThemeButton> _animationsCollection;
        private ObservableCollection<RealIdTextColorButton> _realIdTextColorList;
        private bool _IsHideSendingReport;
        private object currLock = new object();
        private ThemeButton _currTheme;
        private object currAiImageLock = new object();
        private ThemeButton _currAiTheme;
        private object currUnsplashLock = new object();
        private ThemeButton _currUnsplashTheme;
        private object currFilterLock = new object();
        private ThemeButton _currFilter;
        private object currAvatarLock = new object();
        private ThemeButton _currAvatar;
        private object currStreamingEffectLock = new object();
        private ThemeButton _currStreamingEffect;
        private object PreviousStreamingEffectLock = new object();
        private ThemeButton _previousStreamingEffect;
        private object currMovementEffectLock = new object();
        private object currSlideLock = new object();
        private ThemeButton _currSlide;
        private object currVideoLock = new object();
        private ThemeButton _currVideo;
        private object currAnimationLock = new object();
        private ThemeButton _currAnimation;
        private object defaultIdleAnimationLock = new object();
        private ThemeButton _defaultIdleAnimation;
        private string _errorMsg;
        private BitmapSource _snapshotDisplayedImage;
        private ObservableCollection<Xceed.Wpf.Toolkit.ColorItem> _colorList;
        private ObservableCollection<ThemeButton> _themesCollection;
        private ObservableCollection<ThemeButton> _splashScreenCollection;
        private ObservableCollection<ThemeButton> _aiImagesCollection;
        private ObservableCollection<ThemeButton> _unsplashThemesCollection;
        private bool _avatarNotReady;
        private string YoutubedlDownloadUrl = "https://yt-dl.org/downloads/latest/youtube-dl.exe";
        private double _avatarInstallPercentage;
        private string avatarFolder = "Avatar";
        private Thread avatarValidateThread;
        private double _youtubedlInstallPercentage;
        /// <summary>
        /// Readers of the cloud avatar setting can share this lock, while a writer holds it alone.
        /// </summary>
        private ReaderWriterLockSlim _avtCloudSettingLock = new ReaderWriterLockSlim();
        private IntPtr _windowHandle;
        private object windowStateLock = new object();
        private bool m_adjustedPersistedWindowState;
        /// <summary>
        /// It starts as an empty array rather than null, so it can be enumerated before any images
        /// load.
        /// </summary>
        private string[] _movementImages = new string[0];
        private List<ThemeButton> insertedSplashScreenCollection = new List<ThemeButton>();
        private bool mPerformanceSliderValueChanged;
        private int mAvgAvatarImportTimeMs = 3000;
        private string avatarExe = "Avatar.exe";
        private string _modelConverter = "ModelConverter";
        private string _modelConverterExe = "ModelConverter.exe";
        /// <summary>
        /// This is an absolute path under the user's roaming application data folder.
        /// </summary>
        private string _customLogosRemoteControlPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Milerel", "ChromaCam", "CustomLogosRemoteControl");
        private bool mVideoHasDuration;
        private TimeSpan currOldTime;
        /// <summary>
        /// These strings must match the animation state names. "Sit Down" and "Sitting Idle" repeat
        /// the text of SIT_DOWN_STATE and SITTING_IDLE_STATE, so a change to those must be made
        /// here too.
        /// </summary>
        private string[] low_camY_collection = { "Having A Meeting", "Sit Down", "Sit To Stand", "Sitting Clap", "Sitting Idle", "Stand Up" };
        private string[] lower_camY_collection = { TYPING_PRESET_STATE };
        private string lastInsertedAvatarURL;
        private string[] paths;
        private double singleItemPercentage;
        private int previousThemeIndex;
        private int previousEffectIndex;
        private object insertAvatarLock = new object();
        private bool isShowUE;
        private int currVideoIndex;
        private string mWatermarkImageUrl;
        private ObservableCollection<ThemeButton> IconCollection = new ObservableCollection<ThemeButton>();
        private ObservableCollection<ThemeButton> BackgroundCollection = new ObservableCollection<ThemeButton>();
        private int remoteControlPacketPendingCount;
        private object pendingPresentationPacketsLock = new object();
        private List<JObject> pendingSlidePackets = new List<JObject>();
        private List<JObject> pendingConnectionPackets = new List<JObject>();
        private object remoteSignalPacketsLock = new object();
        private List<RemoteControlSignalPacket> pendingSignalPackets = new List<RemoteControlSignalPacket>();
        private JToken remoteControlPacketId;
        private string YoutubedlCheckLastVersionUrl = "https://api.github.com/repos/ytdl-org/youtube-dl/releases/latest";
        private bool isShowVideoControl;
        private object _avtCloudDownloadLock = new object();


        // Names the import worker of ControlPanel.AvatarImport.cs uses (written for another layout).
        private CreatorAvatar currCreatorAvatar;
        private List<CreatorAvatar> mCreatorAvatarList = new List<CreatorAvatar>();
        private List<RalbeRex.Avatar> mImportedAvatarList = new List<RalbeRex.Avatar>();
        private List<RalbeRex.Avatar> mSyncedAvatarList = new List<RalbeRex.Avatar>();
        private AvatarCloudController.ErrorCode saveModelStatus;
        /// <summary>
        /// The status starts with an empty path and false, so it is never null.
        /// </summary>
        private Tuple<string, bool> avatarUpdateStatus = Tuple.Create("", false);
        private Queue<AvatarInformationWrapper> mAvatarsBuffer = new Queue<AvatarInformationWrapper>();
        private bool isCreatorAvatarImportEnded;
        private bool isMeetingActive;
        private bool mEnterpriseAppPromptWhenSessionEnded;
        private bool AreAvatarsAddedInSession;
        private string mEnterpriseSelectedAvatarIds = "";
        private string mLastDispatchedAvatarThumbnailPath;
        private string _dataStorePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Milerel", "ChromaCam", "DataStore");
        private string _cryptoKey;
        private const string BACKAGROUND_METRIC = "Upload avatar";
        private enum AvatarOrigin { USER_CREATOR_LIB = 1 }

        // Controls the code uses that ControlPanel-UI.cs does not create; BuildView creates and places them.
        internal ListBox anim_view;
        internal ListBox avatar_view;
        internal Button btnAddAvatar;
        internal Button btnAddAvatarIcon;
        internal ProgressBar spinner;
        private ProgressIndicator encodingWidget;
        private ProgressIndicator UnifiedProgressBarWidget;
        private AvatarScroller DragAvatarGrid;
        private AvatarScroller avatarBlobBuffers;
        private AvatarSelection mCreatorAvatarSelectionWidget;
        private AvatarSelection TenorPage;

        /// <summary>
        /// Shows the busy state of an import on one control.
        /// </summary>
        private class ProgressIndicator
        {
            private readonly FrameworkElement mTarget;
            public ProgressIndicator(FrameworkElement target) { mTarget = target; }
            /// <summary>
            /// Busy means visible, so any other code that changes the target's visibility changes
            /// this too.
            /// </summary>
            public bool IsProgressing => mTarget.Visibility == Visibility.Visible;
            /// <summary>
            /// The animate flag is not used, and the change is always immediate.
            /// </summary>
            public void ToggleProcessingIndicator(bool show, bool animate) { mTarget.Visibility = show ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// Scrolls the avatar list back to where it stood before an import.
        /// </summary>
        private class AvatarScroller
        {
            private readonly ScrollViewer mViewer;
            /// <summary>
            /// SliderComp returns the scroller itself, so calls through it reach the same viewer.
            /// </summary>
            public AvatarScroller(ScrollViewer viewer) { mViewer = viewer; SliderComp = this; }
            public AvatarScroller SliderComp { get; }
            /// <summary>
            /// The rectangle stores the scroll offsets in X and Y and the viewer size in Width and
            /// Height.
            /// </summary>
            public Rect RectCoordinates => new Rect(mViewer.HorizontalOffset, mViewer.VerticalOffset, mViewer.ActualWidth, mViewer.ActualHeight);
            public void UpdateLayout() { mViewer.UpdateLayout(); }
            /// <summary>
            /// Only the Y of the rectangle is used. It restores the vertical offset, and size and X
            /// are ignored.
            /// </summary>
            public void Arrange(Rect rect) { mViewer.ScrollToVerticalOffset(rect.Y); }
            public void SetScrollViewerHorizontalOffset(double offset) { mViewer.ScrollToHorizontalOffset(offset); }
            public void End() { mViewer.InvalidateMeasure(); }
            /// <summary>
            /// The layout is updated before the callback runs, so the callback sees current
            /// offsets. A null callback is allowed.
            /// </summary>
            public void FlushWithLambda(Action done) { mViewer.UpdateLayout(); done?.Invoke(); }
        }

        /// <summary>
        /// Holds the imported avatars handed to the avatar list.
        /// </summary>
        private class AvatarSelection
        {
            public List<RalbeRex.Avatar> Avatars { get; set; } = new List<RalbeRex.Avatar>();
            public Action ForceResetStart { get; set; }
            public void AddGifImportedFromFilesWidget(string[] files) { }
        }


        /// <summary>
        /// Win32 IsIconic returns true while the window is minimized.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// Selects an avatar tile: an encrypted model is unlocked first, then the service loads and
        /// shows the model (the first tile turns the avatar off). Returns false when nothing changed.
        /// </summary>
        private async Task<bool> AvatarSelect_Click(object sender, RoutedEventArgs e)
        {
            ThemeButton curr = sender as ThemeButton;
            if (curr == null || AvatarsCollection == null)
                return false;
            // An encrypted model must be decrypted on this machine before it can load. If the user
            // cancels or decryption fails, the method returns before the selection or the settings
            // change.
            if (curr.IsEncrypted && !curr.IsDecryptedLocal && !await HandleAvatarUnLockAndRemovePass(curr, false))
                return false;
            currAvatarIndex = AvatarsCollection.IndexOf(curr);
            // The Selected flags drive the tiles, so they are changed on the UI thread. Only one
            // tile is ever left selected.
            Dispatcher.Invoke(() =>
            {
                if (CurrAvatar != null && CurrAvatar != curr)
                    CurrAvatar.Selected = false;
                curr.Selected = true;
                CurrAvatar = curr;
            });
            // Index 0 is the tile that turns the avatar off. A tile missing from the collection
            // gives -1 from IndexOf, which also hides the avatar and is saved as the current
            // index.
            bool show = currAvatarIndex > 0;
            // The choice is saved before the service call, so it is kept even when that call
            // fails.
            Settings.Default.CurrentAvatarIndex = currAvatarIndex;
            Settings.Default.CurrentAvatarPath = curr.URL;
            Settings.Default.IsShowingAvatar = show;
            Settings.Default.Save();
            await Task.Run(() => ErrorHandledClientCall(() =>
            {
                // The model path is sent only when showing, and before the show flag. Turning the
                // avatar off sends just the flag.
                if (show)
                    client.SetAvatarModel(curr.URL);
                client.SetShowAvatar(show);
            }));
            return true;
        }

        private string mGenerateImageHint;

        /// <summary>
        /// The AI image tab's hint, which depends on the subscription; its popup shows it.
        /// </summary>
        public string GenerateImageHint
        {
            get { return mGenerateImageHint; }
            set
            {
                mGenerateImageHint = value;
                OnPropertyChanged(nameof(GenerateImageHint));
            }
        }

        /// <summary>
        /// Keeps the avatar mode and passes it on to the camera service.
        /// </summary>
        private void SetAvatarMode(int avatarMode)
        {
            // The mode is saved before the service call, so it survives a failed call.
            Settings.Default.AvatarMode = avatarMode;
            Settings.Default.Save();
            ErrorHandledClientCall(() => client.SetAvatarMode(avatarMode));
        }

        /// <summary>
        /// After an avatar engine update has reset the avatars, tells the user once, when the next
        /// avatar import finishes.
        /// </summary>
        private void HandleAvatarNotification()
        {
            if (!Settings.Default.IsShowAvatarResetNotification)
                return;
            ChromacamAvatarResetNotification.Show(this, LocalText.MidaVik.avatar_reset_tittle, LocalText.MidaVik.avatar_reset_msg);
            // The flag is cleared and saved right after showing, so the notice appears once, not
            // on every import.
            Settings.Default.IsShowAvatarResetNotification = false;
            Settings.Default.Save();
        }

        /// <summary>
        /// Asks for the avatar password and decrypts the model; with isRemovePass the cloud copy
        /// loses its password as well. Returns false when the user cancels or decryption fails.
        /// </summary>
        private async Task<bool> HandleAvatarUnLockAndRemovePass(ThemeButton avatar, bool isRemovePass)
        {
            var windows = new AvatarUnlockPassWindows() { Owner = this };
            // ShowDialog returns a nullable bool, and only an explicit true goes on. Closing the
            // window counts as cancel.
            if (windows.ShowDialog() != true)
                return false;
            string pass = windows.DecryptPass, destPath = "", destHash = "", errMsg = "";
            bool isNetworkError = false;
            avatar.Importing = true;
            // Decryption runs off the UI thread while the tile shows as importing. The out values
            // are filled through the captured locals.
            bool ok = await Task.Run(() => HandleEncryptedAvatar(pass, avatar.URL, GetAvatarThumbnailPath(avatar.URL), avatar.CloudId, isRemovePass,
                avatar.IsDecryptedLocal, avatar.CreatorStatus, ref destPath, ref destHash, ref errMsg, ref isNetworkError));
            // The busy state is cleared and the tile menu closed whether decryption worked or not.
            avatar.Importing = false;
            avatar.btnMenuPopup.IsOpen = false;
            if (!ok)
            {
                ShowAvatarMessageBox(errMsg, MessageBoxImage.Error);
                return false;
            }
            // From here the tile points at the decrypted model. IsDecryptedLocal makes later
            // selections skip the password prompt.
            avatar.URL = destPath;
            avatar.ModelHash = destHash;
            avatar.IsDecryptedLocal = true;
            // The tile counts as unencrypted only when the password was removed as well. A plain
            // unlock keeps the flag and just marks the local copy decrypted.
            if (isRemovePass)
                avatar.IsEncrypted = false;
            return true;
        }

        /// <summary>
        /// Selects an animation tile and plays it, walking through the poses between the current
        /// and the new animation first.
        /// </summary>
        private async void AnimationSelect_Click(object sender, MouseButtonEventArgs e)
        {
            ThemeButton curr = sender as ThemeButton;
            if (curr == null || curr.Importing)
                return;
            // Both states are read before CurrAnimation is replaced below, because "from" must be
            // the old animation. A missing state becomes an empty string.
            string from = CurrAnimation?.AnimationState ?? "";
            string to = curr.AnimationState ?? "";
            Dispatcher.Invoke(() =>
            {
                if (CurrAnimation != null && CurrAnimation != curr)
                    CurrAnimation.Selected = false;
                curr.Selected = true;
                CurrAnimation = curr;
            });
            // IndexOf gives -1 when the tile is not in the collection, and that value is saved as
            // is.
            Settings.Default.CurrentAnimationIndex = AnimationsCollection.IndexOf(curr);
            Settings.Default.Save();
            try
            {
                // The walk through poses runs only when both states are known to PsyAnimation.
                // Otherwise the new state is sent directly.
                if (PsyAnimation.AnimationDict.ContainsKey(from) && PsyAnimation.AnimationDict.ContainsKey(to))
                    await AnimationStateTransitionAsync(from, to);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            // The service takes the state name as UTF-8 bytes.
            ErrorHandledClientCall(() => client.SetAnimationState(Encoding.UTF8.GetBytes(to)));
        }

        /// <summary>
        /// Sends the logo file with its place and size to the service; an empty path removes it.
        /// </summary>
        private void SetWatermarkImage(string path, string locationTag, double scale)
        {
            // A null or empty path, or a missing file, sends an empty image, which removes the
            // logo. The file is read whole into memory.
            byte[] image = !string.IsNullOrEmpty(path) && File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            ErrorHandledClientCall(() => client.SetWatermarkImage(image, TagToWatermarkLocation(locationTag), scale));
        }

        /// <summary>
        /// Turns the logo on or off, or re-applies the saved state when called from code.
        /// </summary>
        private void btnWatermarkEnable_Click(object sender, RoutedEventArgs e)
        {
            // The sender tells the two callers apart. A click copies the button into the setting,
            // and any other caller copies the saved setting into the button.
            if (sender == btnWatermarkEnable)
                Settings.Default.IsWatermarkEnabled = btnWatermarkEnable.IsChecked == true;
            else
                btnWatermarkEnable.IsChecked = Settings.Default.IsWatermarkEnabled;
            Settings.Default.Save();
            // When the logo is disabled, an empty path is sent, so the service clears it. The
            // place comes from the selected combo item's Tag.
            SetWatermarkImage(Settings.Default.IsWatermarkEnabled ? mWatermarkPath : "", (cboWatermarkLocation.SelectedItem as ComboBoxItem)?.Tag as string, sldWatermarkScale.Value);
            // Remote clients learn the new state only after the service has been told.
            remoteController?.SendUpdateSettingMessage(SettingType.WatermarkIsEnable, Settings.Default.IsWatermarkEnabled);
        }

        private void BtnRealIdEnable_Click(object sender, RoutedEventArgs e)
        {
            Settings.Default.IsRealIdEnabled = (sender as ToggleButton)?.IsChecked == true;
            Settings.Default.Save();
            HandleRealIdOverlay();
        }

        /// <summary>
        /// Draws the user name in the chosen colour and sends it as the name overlay, or clears it.
        /// </summary>
        private void HandleRealIdOverlay()
        {
            byte[] image = new byte[0];
            // With the overlay off or no user name, the empty image is sent and the overlay is
            // cleared.
            if (Settings.Default.IsRealIdEnabled && !string.IsNullOrEmpty(Username))
            {
                var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(Settings.Default.RealIdTextColorHex));
                // The font size is 32 times the scale, and the scale is floored at 0.1 so the size
                // stays positive. A scale of 1.5 gives 48, and a scale of 0 gives 3.2.
                var text = new FormattedText(Username, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 32 * Math.Max(sldRealIDTextScale.Value, 0.1), brush, 1.0);
                var visual = new DrawingVisual();
                using (DrawingContext dc = visual.RenderOpen())
                    dc.DrawText(text, new Point(0, 0));
                // The size is rounded up plus one pixel so no glyph edge is clipped. At 96 DPI one
                // unit is one pixel, so a text 120.3 wide makes a bitmap 122 pixels wide. Pbgra32
                // keeps the background transparent.
                var bitmap = new RenderTargetBitmap((int)Math.Ceiling(text.Width) + 1, (int)Math.Ceiling(text.Height) + 1, 96, 96, PixelFormats.Pbgra32);
                bitmap.Render(visual);
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                using (var ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    image = ms.ToArray();
                }
            }
            // The first of the six place items that is selected decides the place. With none
            // selected the tag is null.
            string tag = new[] { ciTL1, ciTC1, ciTR1, ciBL1, ciBC1, ciBR1 }.FirstOrDefault(x => x.IsSelected)?.Tag as string;
            ErrorHandledClientCall(() => client.SetRealIdImage(image, TagToWatermarkLocation(tag), sldRealIDScale.Value));
        }

        /// <summary>
        /// Moves the avatar camera up or down (Y) or nearer (Z).
        /// </summary>
        private void sldAvtCam_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only sldAvtCamY writes Y, and every other sender writes Z. Slider values are cut to
            // whole numbers.
            if (sender == sldAvtCamY)
                Settings.Default.AvatarCamY = (int)e.NewValue;
            else
                Settings.Default.AvatarCamZ = (int)e.NewValue;
            // Before the client exists, the value is only kept in the settings object. It is not
            // saved here.
            if (client != null)
                ErrorHandledClientCall(ApplyAvatarCameraPosition);
        }

        /// <summary>
        /// Opens the privacy choices (usage data, crash reports, newsletter) over the panel.
        /// </summary>
        private void Privacy_Click(object sender, RoutedEventArgs e)
        {
            PermissionPopup permissionPopup = new PermissionPopup();
            permissionPopup.Owner = this;
            permissionPopup.ShowDialog();
        }


        private enum RemoteControlAction { Signal }

        /// <summary>
        /// DisplayImagePreview results read as error codes by the theme loader.
        /// </summary>
        private static class ErrorType
        {
            /// <summary>
            /// The theme loader compares DisplayImagePreview results with this value, and only OK
            /// counts as success.
            /// </summary>
            public const ImageStatus SUCCESS = ImageStatus.OK;
        }

        private Grid grdSetting = new Grid();

        private void PostMetric(string name, Dictionary<string, object> properties)
        {
            (Application.Current as App)?.PostMetric(name, properties?.ToDictionary(x => x.Key, x => Convert.ToString(x.Value)));
        }

        private string GetControlPanelTranslation(string key) { return GetResourceString(key); }

        /// <summary>
        /// This can be called from any thread, because the box is shown through the dispatcher.
        /// </summary>
        private void ShowMessage(string message) { Dispatcher.Invoke(() => ShowAvatarMessageBox(message, MessageBoxImage.Warning)); }

        private void SaveEnterpriseSettings() { Settings.Default.Save(); }

        private string GetSHA1(Stream stream)
        {
            using (var sha1 = System.Security.Cryptography.SHA1.Create())
                return BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", "").ToLower();
        }

        internal void LoadImporterProfile(RalbeRex.Avatar avatar) { mCreatorAvatarList.Add(CreatorAvatar.FromCloudAvatar(avatar)); }

        /// <summary>
        /// Drops the tiles of an import that was stopped part way.
        /// </summary>
        private void btnRemoveAll_Click()
        {
            // The list is copied first, because removing from the collection while enumerating it
            // would throw.
            foreach (var avatar in AvatarsCollection.Where(x => x.Importing).ToList())
                AvatarsCollection.Remove(avatar);
            // Clearing the buffer stops CommitAvatarQueue from adding avatars of the stopped
            // import.
            mAvatarsBuffer.Clear();
        }

        /// <summary>
        /// Adds the avatars queued by the import worker after the tile with the given URL.
        /// </summary>
        private void CommitAvatarQueue(string lastInsertedUrl)
        {
            // The index never drops below 3, so queued avatars never go in front of the first
            // three tiles. If the last URL sits at index 5 they start at 6; if it is not found,
            // FindIndex gives -1, and -1 + 1 = 0 is raised to 3.
            int index = Math.Max(AvatarsCollection.ToList().FindIndex(x => x.URL == lastInsertedUrl) + 1, 3);
            while (mAvatarsBuffer.Count > 0)
            {
                // The index moves on only when a tile was really added, so a failed add leaves no
                // gap and the queue order is kept in the list.
                if (AddAvatarImagePreview(mAvatarsBuffer.Dequeue().Avatar, index, true))
                    index++;
            }
        }

        private bool IsFeatureSupported(SupportFeature feature)
        {
            // Only the avatar feature depends on the engine being installed. Every other feature
            // is reported as supported.
            return feature != SupportFeature.AVATARS || CurrentAvatarInstallState == AvatarInstallState.Installed;
        }

        private object prepareFilterDataForSync() { return Settings.Default.CurrentFilterIndex; }

        /// <summary>
        /// The preset backgrounds count as downloaded when their download button is not shown.
        /// </summary>
        private object CollectionDownloadStatusOfDefaultTheme(SettingData preSettingData) { return btnDownloadPresetBg.Visibility != Visibility.Visible; }

        /// <summary>
        /// Downloads the model of a cloud avatar tile and selects it.
        /// </summary>
        private async void AvatarDownload_Click(object sender, RoutedEventArgs e)
        {
            // The tile is found through the sender's DataContext, or else by matching its download
            // button. A sender matching neither ends the method.
            ThemeButton avatar = (sender as FrameworkElement)?.DataContext as ThemeButton ?? AvatarsCollection.FirstOrDefault(x => x.btnDownload == sender);
            if (avatar == null)
                return;
            var creatorAvatar = new CreatorAvatar(avatar.CloudId, avatar.URL, avatar.CreatorStatus) { ModelHash = avatar.ModelHash };
            // The avatar is selected only after its model downloaded. The null event args are not
            // read by AvatarSelect_Click.
            if (await DownloadAvatarModels(new List<CreatorAvatar> { creatorAvatar }))
                await AvatarSelect_Click(avatar, null);
        }

        private void ThemeSelect_CheckBox(object sender, RoutedEventArgs e, ThemeButton theme) { ThemeSelect_Click(theme, null); }

        /// <summary>
        /// The worker reference is dropped so a new theme import can start.
        /// </summary>
        private void PostImport() { ImportingTheme = false; importThemebgw = null; }

        private void RefreshBackground(bool keepSelection) { PostImport(); }

        private void RefreshSlides() { ImportingSlide = false; }

        private void RefreshVirtualChannel() { remoteController?.SendUpdateSettingMessage(SettingType.CurrentThemeIndex, Settings.Default.CurrentThemeIndex); }


        public ControlPanel()
        {
            InitializeComponent();
            btnAddAvatar.Click += btnAddImage_Click;
            btnUeToggle.Click += btnUeToggle_Click;
            // The import spinner and the avatar import progress border are driven through the same
            // visibility wrapper.
            encodingWidget = new ProgressIndicator(spinner);
            UnifiedProgressBarWidget = new ProgressIndicator(brdImportAvatarsProgress);
            // One scroller serves both names, so scrolling through either moves the same viewer.
            DragAvatarGrid = avatarBlobBuffers = new AvatarScroller(AvatarsScrollViewer);
            TenorPage = new AvatarSelection();
            app = Application.Current as App;
            mLogger = app?.mLogger;
            _orgSetting = app?.m_login_result.orgSetting;
            mDismissedUeFlags = Settings.Default.DismissedUeFlags;
            mUeNotifier = new UeFeedback.UeFeedbackToastNotifier("Milerel.ChromaCam", mDismissedUeFlags);
            mUeNotifier.FlaggedToastActivated += mUeNotifier_FlaggedToastActivated;
            mUeNotifier.FlaggedToastDismissed += mUeNotifier_FlaggedToastDismissed;
            SourceInitialized += OnSourceInitialized;
            // Remote status messages are shown for 5000 ms, and the keep flag is passed through.
            remoteController = new RemoteController(NetworkHandler.Common.HostType.Server, 3, (message, keep) => SetRemoteControlStatusMessage(message, 5000, keep));
            InitRemoteControlUpdateAction();
            InitRemoteControlGetDataAction();
            SetRemoteControlNotifyMessage();
            remoteRetryConnectTimer.Elapsed += RemoteRetryConnectTimerEslapsed;
            // Escape, Right and Left drive the slide preview. These bindings are only created
            // here.
            slidePreviewCommand_Close = new CommandBinding(new RoutedCommand("SlidePreviewClose", typeof(ControlPanel), new InputGestureCollection { new KeyGesture(Key.Escape) }), CloseSlidePreview);
            slidePreviewCommand_Next = new CommandBinding(new RoutedCommand("SlidePreviewNext", typeof(ControlPanel), new InputGestureCollection { new KeyGesture(Key.Right) }), NextSlide_Click);
            slidePreviewCommand_Prev = new CommandBinding(new RoutedCommand("SlidePreviewPrev", typeof(ControlPanel), new InputGestureCollection { new KeyGesture(Key.Left) }), PreviousSlide_Click);

            InitLanguage();
            InitLanguageComboBox();
            Infralution.Localization.Wpf.CultureManager.UICultureChanged += CultureManager_UICultureChanged;
            // A network drop stops the running avatar downloads.
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
            Closed += (s, e) =>
            {
                NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;
                NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
            };
            DetermineUnsplashThemePath();
            DetermineOrgSettingPath();
            DetermineCustomThemePath();
            DetermineCustomSplashScreenPath();
            DetermineCustomVideoPath();
            InitThemesCollection();
            InitFiltersCollection();
            InitVideosCollection();
            InitEffectsCollection();
            InitSplashScreenSettingsData();
            InitAiImageList();
            InitTimer();
            InitFreeAvatarTimer();
            InitDefaultIdleAnimationTimer();
            SetDefaultSettingValue();
            PopupSetting();
            InitPreview();
            RestoreLastPreviewState();

            // The panel is disabled before the first connection attempt starts.
            DisableControlPanel();
            establishConnection(1000);
        }

        // The window has no XAML, so nothing connects by id; the interfaces forward to the code-built tree.
        void IComponentConnector.InitializeComponent() { InitializeComponent(); }
        void IComponentConnector.Connect(int connectionId, object target) { }
        void IStyleConnector.Connect(int connectionId, object target) { }
    }
}
