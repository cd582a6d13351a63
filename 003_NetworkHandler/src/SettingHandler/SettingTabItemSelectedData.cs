/*
 * Carries a selected tab for a setting item, filled either from a typed object through SetData or
 * from a dictionary through FromDict.
 */
using System;
using System.Collections.Generic;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that selects a tab.
    public class SettingTabItemSelectedData : SettingItemData
    {
        public SelectedTabType Value { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        public override void SetData(object data)
        {
            if (data is SelectedTabType val)
            {
                Value = val;
            }
            else
            {
                throw new ArgumentException(String.Format("Invalid data for class {0}: {1}", this.GetType().Name, data));
            }
        }

        public override void FromDict(Dictionary<object, object> dict)
        {
            // The enum travels as its number.
            Value = (SelectedTabType)Convert.ToInt32(dict["Value"]);
        }
    }
}
