/*
 * Holds one boolean setting; SetData accepts only a boxed bool and throws ArgumentException naming
 * the class for anything else, including null.
 */
using System;

namespace NetworkHandler.SettingHandler
{
    public class SettingBooleanData : SettingItemData
    {
        // Implement Value property
        public bool Value { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        public override void SetData(object data)
        {
            if (data is Boolean val)
            {
                Value = val;
            }
            else
            {
                throw new ArgumentException(String.Format("Invalid data for class {0}: {1}", this.GetType().Name, data));
            }
        }
    }
}
