/*
 * Defines the ordered list of setting types exchanged in a full sync. From that list it derives
 * the subset whose payload class is a plain boolean, integer, double or string type. It also
 * offers a helper that pulls the first payload of a given type out of a SettingData. The subset is
 * computed from the list each time it is read, so editing the list changes both.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    /// <summary>
    /// Which settings travel in a full sync and in the client's periodic sync.
    /// </summary>
    public static class SettingTypeHandler
    {
        /// <summary>
        /// Every state the host answers a sync request with; lists come before the selections in
        /// them.
        /// </summary>
        public static List<SettingType> RemoteSyncSettingTypes { get; } = new List<SettingType>
        {
            SettingType.IsPublicVersion,
            SettingType.Provisioning,
            SettingType.ProvisioningUpgrade,
            SettingType.SendBasicUsage,
            SettingType.SendCrashReport,
            SettingType.SubscribeEmail,
            SettingType.EnableBlur,
            SettingType.BackgroundBlurLevel,
            SettingType.EnableMirror,
            SettingType.MirrorMyBackground,
            SettingType.ShowBackground,
            SettingType.EnablePreview,
            SettingType.AutoClosePanel,
            SettingType.AutoStartControlPanel,
            SettingType.BacklightCorrection,
            SettingType.DisableChair,
            SettingType.MultiplePersonas,
            SettingType.SegmentQuality,
            SettingType.FPSValue,
            SettingType.SyncCamera,
            SettingType.SyncLanguage,
            SettingType.SyncTheme,
            SettingType.SelectTheme,
            SettingType.ThemeCollectionDownloadStatus,
            SettingType.OverlaySize,
            SettingType.OverlayPosition,
            SettingType.SyncUnsplash,
            SettingType.FreeToRoamEnable,
            SettingType.FreeToRoamAppear,
            SettingType.SyncSplashScreen,
            SettingType.SelectSplashScreen,
            SettingType.SyncFilter,
            SettingType.SelectFilter,
            SettingType.SyncSlide,
            SettingType.SelectSlide,
            SettingType.PresentationIsSetThemeWithIndex,
            SettingType.ShowNoSlideMessage,
            SettingType.ShowDeleteSlideButton,
            SettingType.ShowWhyFewSlideMessage,
            SettingType.EnableSlidePreview,
            SettingType.UpdateSlidePreview,
            SettingType.LockWatermark,
            SettingType.WatermarkOverlay,
            SettingType.ChangeWatermark,
            SettingType.WatermarkScale,
            SettingType.SyncWatermarkLocation,
            SettingType.WatermarkPreviewCounter,
            SettingType.IsCloseCurtainMessage,
            SettingType.SelectTabItem,
        };

        /// <summary>
        /// The sync settings that hold a single plain value, cheap enough to push periodically.
        /// </summary>
        public static IEnumerable<SettingType> RemoteKeepSyncSettingTypes
        {
            get
            {
                // A setting type is kept only if SettingDataHelper maps it to exactly one of these
                // classes; Contains compares Type objects for equality, so a subclass of one of
                // them would not match.
                Type[] plainTypes = { typeof(SettingBooleanData), typeof(SettingIntegerData), typeof(SettingDoubleData), typeof(SettingStringData) };
                // Where is deferred: the filter runs on each enumeration, keeps the order of
                // RemoteSyncSettingTypes and calls GetSettingDataType again for every entry.
                return RemoteSyncSettingTypes.Where(type => plainTypes.Contains(SettingDataHelper.GetSettingDataType(type)));
            }
        }

        /// <summary>
        /// The first item of the given payload type, or null.
        /// </summary>
        public static T GetSettingItemData<T>(SettingData settingData) where T : SettingItemData
        {
            // A null settingData yields null through the ?. operator. Otherwise items are mapped
            // to their Data and filtered by type T, which also drops null Data, and the first
            // match or the default null is returned.
            return settingData?.SettingItems.Select(item => item.Data).OfType<T>().FirstOrDefault();
        }
    }
}
