/*
 * Defines the theme entry and the theme collection setting. SettingAddThemeData keeps an insert
 * index, a selected index and a list of SettingAddThemeDataItem entries, which the slide and
 * splash screen settings also reuse. Each entry is populated only through the inherited FromDict,
 * which copies same-named writable properties by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item for adding a theme.
    public class SettingAddThemeDataItem : SettingItemData
    {
        /// <summary>
        /// Type, RelativePath, IsLocked and RawImage are set from a dictionary by name through the
        /// base FromDict, so their names are the dictionary keys.
        /// </summary>
        public ThemeType Type { get; set; }
        public String RelativePath { get; set; }
        public bool IsLocked { get; set; }
        public byte[] RawImage { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        public override void SetData(object data)
        {
            // Do nothing
        }
    }

    /// <summary>
    /// Same shape as the slide and splash settings but without an enable flag, so the positional
    /// list is three elements: int, int, List&lt;SettingAddThemeDataItem&gt;.
    /// </summary>
    public class SettingAddThemeData : SettingItemData
    {
        // Implement InsertIndex property
        public int InsertIndex { get; set; }
        // Implement SelectedIndex property
        public int SelectedIndex { get; set; }
        // Implement ThemeItems property
        public List<SettingAddThemeDataItem> ThemeItems { get; set; }

        public override void ProcessData()
        {
            // Process the data for each theme
            if (ThemeItems != null)
            {
                foreach (SettingAddThemeDataItem item in ThemeItems)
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
                    // Because there is no leading flag, index 0 here is InsertIndex. A list built
                    // for the slide layout, which puts a bool first, would leave InsertIndex
                    // unchanged and fail the type tests that follow.
                    if (list.Count < 3)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    if (list[0] is int val1)
                    {
                        InsertIndex = val1;
                    }
                    if (list[1] is int val2)
                    {
                        SelectedIndex = val2;
                    }
                    if (list[2] is List<SettingAddThemeDataItem> val3)
                    {
                        // The stored list is a fresh copy, so the caller's list can be modified
                        // afterwards without affecting ThemeItems.
                        ThemeItems = val3.ToList();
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
            // A double 3.6 would become int 4, because Convert.ChangeType rounds instead of
            // truncating.
            InsertIndex = (int)Convert.ChangeType(dict["InsertIndex"], typeof(int));
            SelectedIndex = (int)Convert.ChangeType(dict["SelectedIndex"], typeof(int));
            ThemeItems = new List<SettingAddThemeDataItem>();

            // ThemeItems is left as the empty list created above unless the value is an object
            // array of dictionaries.
            if (dict["ThemeItems"] is object[] themeItems)
            {
                foreach (Dictionary<object, object> temp in themeItems)
                {
                    SettingAddThemeDataItem themeItem = new SettingAddThemeDataItem();
                    themeItem.FromDict(temp);
                    ThemeItems.Add(themeItem);
                }
            }
        }
    }
}
