/*
 * Defines a language entry (name, content and tag strings) and the language sync setting that
 * holds a selected index plus a list of those entries. SetData takes a two-element list (int, then
 * List<SettingLanguageDataItem>). FromDict builds each entry from a nested dictionary through the
 * entry's inherited reflection-based FromDict. ProcessData does nothing in either class.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents the language setting item.
    public class SettingLanguageDataItem : SettingItemData
    {
        // Implement Name property
        public string Name { get; set; }
        // Implement Content property
        public string Content { get; set; }
        // Implement Tag property
        public string Tag { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        /// <summary>
        /// This method ignores its argument; entries are filled only through the base FromDict,
        /// which assigns Name, Content and Tag by property name.
        /// </summary>
        public override void SetData(object data)
        {
        }
    }

    // Represents the sync language setting item.
    public class SettingSyncLanguageData : SettingItemData
    {
        // Implement SelectedIndex property
        public int SelectedIndex { get; set; }
        // Implement LanguageItems property
        public List<SettingLanguageDataItem> LanguageItems { get; set; }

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
                    // A shorter list is rejected before any property changes.
                    if (list.Count < 2)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    if (list[0] is int val0)
                    {
                        SelectedIndex = val0;
                    }
                    if (list[1] is List<SettingLanguageDataItem> val1)
                    {
                        // Stored as a copy of the caller's list, while the entries themselves are
                        // shared.
                        LanguageItems = val1.ToList();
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
            SelectedIndex = (int)Convert.ChangeType(dict["SelectedIndex"], typeof(int));
            // Unlike the theme settings, LanguageItems is replaced only when an object array is
            // present; otherwise it keeps its previous value, which is null on a fresh instance.
            if (dict["LanguageItems"] is object[] temp)
            {
                LanguageItems = new List<SettingLanguageDataItem>();
                // Each element must be a Dictionary<object, object>, or the foreach cast throws
                // InvalidCastException partway through.
                foreach (Dictionary<object, object> temp2 in temp)
                {
                    SettingLanguageDataItem item = new SettingLanguageDataItem();
                    item.FromDict(temp2);
                    LanguageItems.Add(item);
                }
            }
        }
    }
}
