using System.Collections.Generic;

namespace NetworkHandler.SettingHandler
{
    // The SettingData class represents a collection of setting items.
    public class SettingData
    {
        // The collection of setting items.
        private List<SettingItem> settingItems = new List<SettingItem>();

        /// <summary>
        /// Gets or sets the collection of setting items.
        /// </summary>
        public List<SettingItem> SettingItems
        {
            get
            {
                return settingItems;
            }
            set
            {
                // Assigning a list converts dictionary payloads in place, so the list passed in is
                // itself modified.
                settingItems = value;
                ConvertFromDict();
            }
        }

        /// <summary>
        /// Processes the data of each setting item in the collection.
        /// </summary>
        public void ProcessData()
        {
            foreach (SettingItem settingItem in SettingItems)
            {
                // Items whose Data is still a raw dictionary or other object are skipped.
                if ((settingItem.Data is SettingItemData item))
                {
                    item.ProcessData();
                }
            }
        }

        /// <summary>
        /// Converts each setting item in the collection from a dictionary representation to a SettingItemData object.
        /// </summary>
        public void ConvertFromDict()
        {
            foreach (SettingItem settingItem in SettingItems)
            {
                // Each item replaces dictionary Data with a typed payload; items already typed
                // stay untouched.
                settingItem.ConvertFromDict();
            }
        }

        /// <summary>
        /// Returns a string representation of the SettingData object.
        /// </summary>
        /// <returns>A string representation of the SettingData object.</returns>
        public override string ToString()
        {
            string retStr = "";
            if (SettingItems.Count == 0)
            {
                retStr = "No settings received";
            }
            else
            {
                // Lists item types only, for example "EnableBlur, FPSValue"; payload values are
                // never printed.
                retStr += SettingItems[0].ToString();
                for (int i = 1; i < SettingItems.Count; i++)
                {
                    retStr += ", " + SettingItems[i].ToString();
                }
            }

            return retStr;
        }
    }
}
