/*
 * Holds the splash screen settings: an enable flag, an insert index, a selected index and a list
 * of theme items. The settings arrive either as a four-element positional list through SetData or
 * as a keyed dictionary through FromDict. Both paths fill the same properties. Nested dictionaries
 * become SettingAddThemeDataItem objects through the base reflection-based FromDict. ProcessData
 * only forwards to each item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item for adding a splash screen.
    public class SettingAddSplashScreenData : SettingItemData
    {
        // Implement EnableSplashScreen property
        public bool EnableSplashScreen { get; set; }
        // Implement InsertIndex property
        public int InsertIndex { get; set; }
        // Implement SelectedIndex property
        public int SelectedIndex { get; set; }
        // Implement SplashScreenItems property
        public List<SettingAddThemeDataItem> SplashScreenItems { get; set; }

        public override void ProcessData()
        {
            // Process the data for each splash screen
            if (SplashScreenItems != null)
            {
                foreach (SettingAddThemeDataItem item in SplashScreenItems)
                {
                    item.ProcessData();
                }
            }
        }

        public override void SetData(object data)
        {
            try
            {
                if (data is List<object> list)
                {
                    if (list.Count < 4)
                    {
                        // The outer catch rewraps this exception, so a three-element list ends up
                        // with the message "Invalid data for class SettingAddSplashScreenData:
                        // Invalid data count for class SettingAddSplashScreenData: 3".
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    // Each position is type-tested on its own, so a mismatched element leaves only
                    // that property untouched while the other properties are still set.
                    if (list[0] is bool val0)
                    {
                        EnableSplashScreen = val0;
                    }
                    if (list[1] is int val1)
                    {
                        InsertIndex = val1;
                    }
                    if (list[2] is int val2)
                    {
                        SelectedIndex = val2;
                    }
                    if (list[3] is List<SettingAddThemeDataItem> val3)
                    {
                        // The copy made by ToList keeps SplashScreenItems independent of the
                        // caller's list container.
                        SplashScreenItems = val3.ToList();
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
            // The key names must match the property names exactly. A missing key throws
            // KeyNotFoundException, and a non-convertible value throws from Convert.ChangeType;
            // neither is wrapped here.
            EnableSplashScreen = (bool)Convert.ChangeType(dict["EnableSplashScreen"], typeof(bool));
            InsertIndex = (int)Convert.ChangeType(dict["InsertIndex"], typeof(int));
            SelectedIndex = (int)Convert.ChangeType(dict["SelectedIndex"], typeof(int));
            SplashScreenItems = new List<SettingAddThemeDataItem>();

            // The item list is always replaced, so any earlier items are discarded even when the
            // key holds no object array.
            if (dict["SplashScreenItems"] is object[] splashScreenItems)
            {
                foreach (Dictionary<object, object> temp in splashScreenItems)
                {
                    SettingAddThemeDataItem splashScreenItem = new SettingAddThemeDataItem();
                    splashScreenItem.FromDict(temp);
                    SplashScreenItems.Add(splashScreenItem);
                }
            }
        }
    }
}
