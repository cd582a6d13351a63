/*
 * Holds three lists of pre-sync items and fills them from a positional list through SetData or
 * from a dictionary keyed by property name through FromDict; ProcessData then runs each item's own
 * ProcessData.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents what the sender already holds when it asks for a full sync.
    public class SettingPreSyncData : SettingItemData
    {
        public List<SettingPreSyncThemeItem> ThemeItems { get; set; }
        public List<SettingPreSyncThemeItem> SplashScreenItems { get; set; }
        public List<SettingPreSyncThemeItem> SlideItems { get; set; }

        public override void ProcessData()
        {
            // Evaluate the checksum of each item
            foreach (List<SettingPreSyncThemeItem> items in new[] { ThemeItems, SplashScreenItems, SlideItems })
            {
                // A null list is skipped, so ProcessData also works on partly filled data.
                items?.ForEach(item => item.ProcessData());
            }
        }

        /// <summary>
        /// Expected list: theme items, splash screen items, slide items.
        /// </summary>
        public override void SetData(object data)
        {
            try
            {
                if (data is List<object> list)
                {
                    // Fewer than three elements throw; the catch below rewraps the message with
                    // the class name a second time.
                    if (list.Count < 3)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    // Unlike SettingAddFilterData, a wrong-typed element here sets its list to
                    // null through as rather than keeping the old value.
                    ThemeItems = (list[0] as List<SettingPreSyncThemeItem>)?.ToList();
                    SplashScreenItems = (list[1] as List<SettingPreSyncThemeItem>)?.ToList();
                    SlideItems = (list[2] as List<SettingPreSyncThemeItem>)?.ToList();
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
            // A missing key throws KeyNotFoundException, which is not wrapped here.
            ThemeItems = ItemsFromDict(dict["ThemeItems"]);
            SplashScreenItems = ItemsFromDict(dict["SplashScreenItems"]);
            SlideItems = ItemsFromDict(dict["SlideItems"]);
        }

        private static List<SettingPreSyncThemeItem> ItemsFromDict(object value)
        {
            List<SettingPreSyncThemeItem> items = new List<SettingPreSyncThemeItem>();
            // A null or non-array value gives an empty list, so FromDict never leaves a list null,
            // while SetData can.
            if (value is object[] dicts)
            {
                // Each element must be a Dictionary<object, object>, or the foreach cast throws
                // InvalidCastException.
                foreach (Dictionary<object, object> temp in dicts)
                {
                    SettingPreSyncThemeItem item = new SettingPreSyncThemeItem();
                    item.FromDict(temp);
                    items.Add(item);
                }
            }
            return items;
        }
    }
}
