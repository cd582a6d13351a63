namespace NetworkHandler.SettingHandler
{
    /// <summary>
    /// Values are sent between app and panel, so existing numbers must never change; add new ones
    /// at the end.
    /// </summary>
    public enum SettingType
    {
        /// <summary>
        /// Negative so it cannot clash with a real setting, and it marks the start of a sync.
        /// </summary>
        PreSync = -1,
        IsPublicVersion = 0,
        DeselectCurrent = 1,
        SelectTabItem = 2,
        ProvisioningUpgrade = 3,
        Provisioning = 4,
        SendBasicUsage = 5,
        SendCrashReport = 6,
        SubscribeEmail = 7,

        EnableBlur = 8,
        BackgroundBlurLevel = 9,

        EnableChromaCurtain = 10,
        ChromaCurtain = 11,
        IsShowCurtainMessage = 12,
        IsCloseCurtainMessage = 13,

        EnableMirror = 14,
        MirrorMyBackground = 15,
        ShowBackground = 16,
        EnablePreview = 17,

        Rotate90 = 18,
        AutoClosePanel = 19,
        AutoStartControlPanel = 20,
        BacklightCorrection = 21,
        DisableChair = 22,
        MultiplePersonas = 23,
        SegmentQuality = 24,
        FPSValue = 25,

        /// <summary>
        /// Sync* entries carry a full state, while Select*, Add* and Delete* entries carry a single
        /// change.
        /// </summary>
        SyncCamera = 26,
        SelectCamera = 27,

        SelectLanguage = 28,
        SyncLanguage = 29,

        SelectSlide = 30,
        DeleteSlide = 31,
        UploadSlide = 32,
        SwitchSlide = 33,
        ShowNoSlideMessage = 34,
        ShowDeleteSlideButton = 35,
        ShowWhyFewSlideMessage = 36,
        ClearSlide = 37,
        EnableSlidePreview = 38,
        UpdateSlidePreview = 39,
        SyncSlide = 40,

        LockWatermark = 41,
        WatermarkScale = 42,
        SyncWatermarkLocation = 43,
        SelectWatermarkLocation = 44,
        WatermarkOverlay = 45,
        WatermarkPreview = 46,
        WatermarkPreviewCounter = 47,
        ChangeWatermark = 48,

        SelectFilter = 49,
        SyncFilter = 50,

        SelectSplashScreen = 51,
        DeleteSplashScreen = 52,
        AddSplashScreen = 53,
        SyncSplashScreen = 54,

        EnablePresenterScale = 55,
        OverlaySize = 56,
        EnablePresenterOffset = 57,
        OverlayPosition = 58,
        SearchUnsplash = 59,
        SyncUnsplash = 60,

        SelectTheme = 61,
        DeleteTheme = 62,
        AddTheme = 63,
        SyncTheme = 64,
    }
}
