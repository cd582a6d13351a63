using System;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that holds a double value.
    public class SettingDoubleData : SettingItemData
    {
        /// <summary>
        /// Gets or sets the value of the setting.
        /// </summary>
        public double Value { get; set; }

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
            // A boxed int such as 1 fails this pattern, so callers must pass a double like 1.0.
            if (data is double val)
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
