using System;

namespace NetworkHandler.SettingHandler
{
    // Represents a setting item that holds of a byte array.
    public class SettingByteArrayData : SettingItemData
    {
        /// <summary>
        /// Gets or sets the value of the setting.
        /// </summary>
        public byte[] Value { get; set; }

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
            // The array is stored by reference, so changes made by the caller stay visible here.
            if (data is byte[] val)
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
