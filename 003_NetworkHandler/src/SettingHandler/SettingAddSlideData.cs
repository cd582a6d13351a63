/*
 * Holds the slide settings (an enable flag, an insert index, a selected index and a list of theme
 * items), filled from a positional list by SetData or from a keyed dictionary by FromDict. SetData
 * reads the list strictly by position, so the order is bool, int, int, then
 * List<SettingAddThemeDataItem>. FromDict reads fixed key names and builds each nested item
 * through that item's own FromDict. ProcessData only forwards to each item's ProcessData, which
 * does nothing for SettingAddThemeDataItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item for adding a slide.
    public class SettingAddSlideData : SettingItemData
    {
        // Implement EnableSlide property
        public bool EnableSlide { get; set; }
        // Implement InsertIndex property
        public int InsertIndex { get; set; }
        // Implement SelectedIndex property
        public int SelectedIndex { get; set; }
        // Implement SlideItems property
        public List<SettingAddThemeDataItem> SlideItems { get; set; }

        public override void ProcessData()
        {
            // Process the data for each slide
            if (SlideItems != null)
            {
                foreach (SettingAddThemeDataItem item in SlideItems)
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
                    // A list with fewer than four elements is rejected; elements past index 3 are
                    // ignored.
                    if (list.Count < 4)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    // An element of the wrong type is skipped silently and its property keeps its
                    // earlier value; for example, a boxed long 1 at index 1 fails the "is int"
                    // test and leaves InsertIndex unchanged.
                    if (list[0] is bool val0)
                    {
                        EnableSlide = val0;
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
                        // ToList stores a new list, so later adds or removes on the caller's list
                        // do not reach SlideItems, though the item objects are shared.
                        SlideItems = val3.ToList();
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
            // A missing key throws KeyNotFoundException, which this override does not wrap.
            // Convert.ChangeType narrows numbers, so a long 2 becomes int 2.
            EnableSlide = (bool)Convert.ChangeType(dict["EnableSlide"], typeof(bool));
            InsertIndex = (int)Convert.ChangeType(dict["InsertIndex"], typeof(int));
            SelectedIndex = (int)Convert.ChangeType(dict["SelectedIndex"], typeof(int));
            SlideItems = new List<SettingAddThemeDataItem>();

            // SlideItems is reset to an empty list first, so a value that is not an object array
            // leaves it empty rather than null. Every element must be a Dictionary<object,
            // object>, or the foreach cast throws InvalidCastException.
            if (dict["SlideItems"] is object[] themeItems)
            {
                foreach (Dictionary<object, object> temp in themeItems)
                {
                    SettingAddThemeDataItem themeItem = new SettingAddThemeDataItem();
                    themeItem.FromDict(temp);
                    SlideItems.Add(themeItem);
                }
            }
        }
    }
}
