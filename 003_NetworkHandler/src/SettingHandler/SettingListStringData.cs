/*
 * Holds a list of strings along with a selected index. It is filled either from a two-element list
 * (int, then List<string>) through SetData, or from a dictionary with SelectedIndex and Items keys
 * through FromDict. ProcessData does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that holds of a list of string data.
    public class SettingListStringData : SettingItemData
    {
        // Implement SelectedIndex property
        public int SelectedIndex { get; set; }
        // Implement Items property
        public List<String> Items { get; set; }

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
                    // With fewer than two elements, nothing is assigned and the rewrapped
                    // ArgumentException propagates.
                    if (list.Count < 2)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    if (list[0] is int val0)
                    {
                        SelectedIndex = val0;
                    }
                    if (list[1] is List<String> val1)
                    {
                        // Items receives a copy, so later edits to the caller's list do not change
                        // it.
                        Items = val1.ToList();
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
            // A missing SelectedIndex key throws KeyNotFoundException before Items is touched.
            SelectedIndex = (int)Convert.ChangeType(dict["SelectedIndex"], typeof(int));
            // If Items is not an object array, the property keeps its previous value, which is
            // null on a fresh instance, rather than being reset.
            if (dict["Items"] is object[] temp)
            {
                // Cast<string> throws InvalidCastException when ToList reaches any element that is
                // not a string, for example a number, so no partial list is stored.
                Items = temp.Cast<string>().ToList();
            }
        }
    }
}
