using System;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that holds a string value.
    public class SettingStringData : SettingItemData
    {
        /// <summary>
        /// Gets or sets the value of the setting.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// No process of the data is needed.
        /// </summary>
        public override void ProcessData()
        {
            // Do nothing
        }

        /// <summary>
        /// Sets the data of the setting_value.
        /// </summary>
        /// <param name="data">The data to be set.</param>
        public override void SetData(object data)
        {
            // A null string fails the pattern and throws, so Value can never be set to null here.
            if (data is string val)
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
