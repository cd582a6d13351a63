/*
 * Holds the provisioning upgrade state: premium and watermark flags, a product offer, and two
 * lists of lock-flag entries for themes and splash screens. SetData reads a five-element
 * positional list; FromDict reads named keys and builds each entry through the entry's inherited
 * reflection-based FromDict. Both list properties are filled the same way but kept separate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents a theme item for provisioning upgrade setting
    public class SettingProvisioningUpgradeThemeDataItem : SettingItemData
    {
        // Implement IsLocked property
        public bool IsLocked { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        /// <summary>
        /// This method ignores its argument. Entries of this class get IsLocked only through the
        /// inherited FromDict, which copies it by name.
        /// </summary>
        public override void SetData(object data)
        {

        }
    }

    // Represents the provisioning upgrade setting
    public class SettingProvisioningUpgradeData : SettingItemData
    {
        // Implement PremiumContentEnabled property
        public bool PremiumContentEnabled { get; set; }

        // Implement ProductOffer property
        public string ProductOffer { get; set; }

        // Implement ThemeItems property
        public List<SettingProvisioningUpgradeThemeDataItem> ThemeItems { get; set; }

        // Implement SplashScreenItems property
        public List<SettingProvisioningUpgradeThemeDataItem> SplashScreenItems { get; set; }

        // Implement WatermarkEnabled property
        public bool WatermarkEnabled { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        public override void SetData(object data)
        {
            try
            {
                if (data is List<object> list)
                {
                    // The order is bool, string, list, list, bool; five elements are required even
                    // when only some of the values change.
                    if (list.Count < 5)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    if (list[0] is bool val0)
                    {
                        PremiumContentEnabled = val0;
                    }
                    if (list[1] is string val1)
                    {
                        ProductOffer = val1;
                    }
                    // Both list positions must be List<SettingProvisioningUpgradeThemeDataItem>
                    // exactly; a List<object> with the same entries fails the test and is skipped.
                    if (list[2] is List<SettingProvisioningUpgradeThemeDataItem> val2)
                    {
                        ThemeItems = val2.ToList();
                    }
                    if (list[3] is List<SettingProvisioningUpgradeThemeDataItem> val3)
                    {
                        SplashScreenItems = val3.ToList();
                    }
                    // The watermark flag comes last, so a four-element list is rejected even when
                    // the first four values are valid.
                    if (list[4] is bool val4)
                    {
                        WatermarkEnabled = val4;
                    }
                }
                else
                {
                    throw new ArgumentException(String.Format("Invalid data for class {0}: {1}", this.GetType().Name, data));
                }
            }
            catch (Exception ex)
            {
                // Data does not conform to the expected format
                throw new ArgumentException("Invalid data for class " + GetType().Name + ": " + ex.Message);
            }
        }

        public override void FromDict(Dictionary<object, object> dict)
        {
            // All three scalar keys must be present; the first one missing throws
            // KeyNotFoundException, and any earlier assignments stay in place.
            ProductOffer = (string)Convert.ChangeType(dict["ProductOffer"], typeof(string));
            PremiumContentEnabled = (bool)Convert.ChangeType(dict["PremiumContentEnabled"], typeof(bool));
            WatermarkEnabled = (bool)Convert.ChangeType(dict["WatermarkEnabled"], typeof(bool));

            // Both lists are reset to empty before filling, so input without object arrays still
            // leaves them non-null.
            ThemeItems = new List<SettingProvisioningUpgradeThemeDataItem>();
            if (dict["ThemeItems"] is object[] themeItems)
            {
                foreach (Dictionary<object, object> temp in themeItems)
                {
                    SettingProvisioningUpgradeThemeDataItem themeItem = new SettingProvisioningUpgradeThemeDataItem();
                    themeItem.FromDict(temp);
                    ThemeItems.Add(themeItem);
                }
            }

            SplashScreenItems = new List<SettingProvisioningUpgradeThemeDataItem>();
            if (dict["SplashScreenItems"] is object[] splashScreenItems)
            {
                // Each element must be a Dictionary<object, object>; any other element type throws
                // InvalidCastException during the loop, after earlier entries have been added.
                foreach (Dictionary<object, object> temp in splashScreenItems)
                {
                    SettingProvisioningUpgradeThemeDataItem themeItem = new SettingProvisioningUpgradeThemeDataItem();
                    themeItem.FromDict(temp);
                    SplashScreenItems.Add(themeItem);
                }
            }
        }
    }
}
