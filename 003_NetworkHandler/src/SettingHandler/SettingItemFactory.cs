/*
 * Maps each SettingType to the SettingItemData subclass that carries its payload, and builds a
 * SettingItem from a type and a raw value. CreateDataObject returns a new, empty instance on each
 * call, or null for a type without a case. SettingItem.ConvertFromDict and
 * SettingDataHelper.GetSettingDataType both depend on that null. CreateItemObject creates the
 * instance, fills it with SetData and wraps it together with the type. A payload that the chosen
 * class rejects therefore surfaces as the ArgumentException thrown by SetData.
 */
using System;

namespace NetworkHandler.SettingHandler
{
    // Factory class for creating setting item objects
    internal static class SettingItemFactory
    {
        /// <summary>
        /// Creates a setting item data object based on the specified setting type.
        /// </summary>
        /// <param name="type">The setting type.</param>
        /// <returns>The created setting item data object, or null if the type is not recognized.</returns>
        public static SettingItemData CreateDataObject(SettingType type)
        {
            // Several types share one data class, and that class fixes the payload shape SetData
            // expects; for example, SelectTheme maps to SettingIntegerData, so its raw value must
            // be a boxed int.
            switch (type)
            {
                // Pre-sync settings
                case SettingType.PreSync:
                    return new SettingPreSyncData();

                // Boolean settings
                case SettingType.IsPublicVersion:
                case SettingType.DeselectCurrent:
                case SettingType.SendBasicUsage:
                case SettingType.SendCrashReport:
                case SettingType.SubscribeEmail:
                case SettingType.EnableBlur:
                case SettingType.EnableChromaCurtain:
                case SettingType.ChromaCurtain:
                case SettingType.EnableMirror:
                case SettingType.MirrorMyBackground:
                case SettingType.ShowBackground:
                case SettingType.EnablePreview:
                case SettingType.Rotate90:
                case SettingType.AutoClosePanel:
                case SettingType.AutoStartControlPanel:
                case SettingType.BacklightCorrection:
                case SettingType.DisableChair:
                case SettingType.MultiplePersonas:
                case SettingType.ShowNoSlideMessage:
                case SettingType.ShowDeleteSlideButton:
                case SettingType.ShowWhyFewSlideMessage:
                case SettingType.ClearSlide:
                case SettingType.EnableSlidePreview:
                case SettingType.LockWatermark:
                case SettingType.WatermarkOverlay:
                case SettingType.WatermarkPreview:
                case SettingType.EnablePresenterScale:
                case SettingType.EnablePresenterOffset:
                case SettingType.FreeToRoamAppear:
                case SettingType.FreeToRoamEnable:
                case SettingType.ThemeCollectionDownloadStatus:
                case SettingType.IsSettingChanged:
                case SettingType.PresentationIsSetThemeWithIndex:
                    // Every type in this group takes a boxed bool in SetData, and through the base
                    // FromDict it takes a dictionary whose Value key holds a bool.
                    return new SettingBooleanData();

                // Message pop-up settings
                case SettingType.IsShowCurtainMessage:
                    // These two cases return the same class as the group above and behave
                    // identically, despite being listed separately.
                    return new SettingBooleanData();
                case SettingType.IsCloseCurtainMessage:
                    return new SettingBooleanData();

                // Theme settings
                case SettingType.AddTheme:
                case SettingType.SyncTheme:
                    // Adding and syncing themes share one shape: InsertIndex, SelectedIndex and a
                    // list of theme items.
                    return new SettingAddThemeData();

                // Splash screen settings
                case SettingType.AddSplashScreen:
                case SettingType.SyncSplashScreen:
                    // Adding and syncing splash screens share a class with an extra leading enable
                    // flag, so their positional payload is four elements long.
                    return new SettingAddSplashScreenData();

                // Slide settings
                case SettingType.SyncSlide:
                    return new SettingAddSlideData();

                // Filter settings
                case SettingType.SyncFilter:
                    return new SettingAddFilterData();

                // Integer settings
                case SettingType.BackgroundBlurLevel:
                case SettingType.SegmentQuality:
                case SettingType.FPSValue:
                case SettingType.SelectSlide:
                case SettingType.DeleteSlide:
                case SettingType.SelectWatermarkLocation:
                case SettingType.SelectFilter:
                case SettingType.SelectSplashScreen:
                case SettingType.DeleteSplashScreen:
                case SettingType.SelectTheme:
                case SettingType.DeleteTheme:
                    // For these types the payload must be exactly an int; a long or short fails
                    // the "is int" test in SetData and throws.
                    return new SettingIntegerData();

                case SettingType.WatermarkScale:
                case SettingType.OverlaySize:
                case SettingType.OverlayPosition:
                case SettingType.AVATAR_DISTANCE:
                case SettingType.AVATAR_OFFSET:
                    // SetData tests "is double" here, so a boxed int 5 is rejected and callers
                    // must pass 5.0.
                    return new SettingDoubleData();

                case SettingType.SyncLanguage:
                    return new SettingSyncLanguageData();

                case SettingType.SyncCamera:
                case SettingType.SyncWatermarkLocation:
                    // Both types carry a selected index plus a list of strings.
                    return new SettingListStringData();

                case SettingType.SelectCamera:
                case SettingType.SelectLanguage:
                    // This group is listed apart from the integer group above but returns the same
                    // class.
                    return new SettingIntegerData();

                // Provisioning settings
                case SettingType.ProvisioningUpgrade:
                    return new SettingProvisioningUpgradeData();
                case SettingType.Provisioning:
                    return new SettingProvisioningData();

                // Others
                case SettingType.SyncUnsplash:
                    return new SettingSyncUnsplashData();
                case SettingType.WatermarkPreviewCounter:
                case SettingType.SearchUnsplash:
                    return new SettingStringData();
                case SettingType.CUSTOM_AVATAR:
                    return new SettingStringData();
                case SettingType.ChangeWatermark:
                case SettingType.SetBackgroundFromRemote:
                    // These types carry raw bytes, passed as byte[].
                    return new SettingByteArrayData();
                case SettingType.SelectTabItem:
                    return new SettingTabItemSelectedData();
                case SettingType.UploadSlide:
                    return new SettingFileData();
                case SettingType.SwitchSlide:
                    return new SettingKeyboardData();
                case SettingType.UpdateSlidePreview:
                    return new SettingImageSelectData();
                // An unmapped type yields null; callers check for null rather than catching an
                // exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a setting item object based on the specified setting type and real data.
        /// </summary>
        /// <param name="type">The setting type.</param>
        /// <param name="realData">The real data.</param>
        /// <returns>The created setting item object, or null if the type is not recognized.</returns>
        public static SettingItem CreateItemObject(SettingType type, Object realData)
        {
            // Create the object
            SettingItemData obj = CreateDataObject(type);
            // SetData runs before the item is built, so a rejected payload throws and no
            // SettingItem is created.
            if (obj != null)
            {
                // Adapt the data
                obj.SetData(realData);

                // Create item
                return new SettingItem
                {
                    Data = obj,
                    Type = type
                };
            }

            // A null here follows from CreateDataObject's null for unmapped types.
            return null;
        }
    }
}
