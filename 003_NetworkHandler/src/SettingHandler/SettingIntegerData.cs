using System;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that holds an integer value.
    public class SettingIntegerData : SettingItemData
    {
        /// <summary>
        /// Gets or sets the value of the setting.
        /// </summary>
        public int Value { get; set; }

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
            // Only a boxed int is accepted; long, short or double values throw instead of being
            // converted.
            if (data is int val)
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
