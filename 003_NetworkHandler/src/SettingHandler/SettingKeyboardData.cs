using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that holds a pressed key.
    public class SettingKeyboardData : SettingItemData
    {
        public Key Value { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        public override void SetData(object data)
        {
            if (data is Key val)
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
            Value = (Key)Convert.ToInt32(dict["Value"]);
        }
    }
}
