/*
 * Holds the filter-adding setting and fills it either from a positional list through SetData or
 * from a dictionary keyed by property name through FromDict, which builds each filter item from
 * its own dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item for adding a filter.
    public class SettingAddFilterData : SettingItemData
    {
        public bool EnableFilter { get; set; }
        public int InsertIndex { get; set; }
        public int SelectedIndex { get; set; }
        public List<SettingAddFilterDataItem> FilterItems { get; set; }

        public override void ProcessData()
        {
            FilterItems?.ForEach(item => item.ProcessData());
        }

        /// <summary>
        /// Expected list: enable flag, insert index, selected index, filter entries.
        /// </summary>
        public override void SetData(object data)
        {
            try
            {
                if (data is List<object> list)
                {
                    // Elements past the fourth are ignored.
                    if (list.Count < 4)
                    {
                        // This and the type error below are caught and rewrapped, so a two-element
                        // list ends as "Invalid data for class SettingAddFilterData: Invalid data
                        // count for class SettingAddFilterData: 2".
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    // An element of the wrong type leaves its property unchanged without error;
                    // for example a boxed long 3 in list[1] is not an int, so InsertIndex keeps
                    // its old value.
                    if (list[0] is bool val0)
                    {
                        EnableFilter = val0;
                    }
                    if (list[1] is int val1)
                    {
                        InsertIndex = val1;
                    }
                    if (list[2] is int val2)
                    {
                        SelectedIndex = val2;
                    }
                    if (list[3] is List<SettingAddFilterDataItem> val3)
                    {
                        // ToList copies the list, so later changes to the caller's list do not
                        // reach this object.
                        FilterItems = val3.ToList();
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
            // Convert.ChangeType accepts any convertible number, so a byte 5 still becomes int 5;
            // a missing key throws KeyNotFoundException.
            EnableFilter = (bool)Convert.ChangeType(dict["EnableFilter"], typeof(bool));
            InsertIndex = (int)Convert.ChangeType(dict["InsertIndex"], typeof(int));
            SelectedIndex = (int)Convert.ChangeType(dict["SelectedIndex"], typeof(int));
            FilterItems = new List<SettingAddFilterDataItem>();

            if (dict["FilterItems"] is object[] filterItems)
            {
                // Each element must be a Dictionary<object, object> or the foreach cast throws; a
                // FilterItems value that is not an array leaves the list empty.
                foreach (Dictionary<object, object> temp in filterItems)
                {
                    SettingAddFilterDataItem filterItem = new SettingAddFilterDataItem();
                    filterItem.FromDict(temp);
                    FilterItems.Add(filterItem);
                }
            }
        }
    }
}
