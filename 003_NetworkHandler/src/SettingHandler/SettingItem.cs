using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // The SettingItem class represents a single setting item in the collection.
    public class SettingItem
    {
        /// <summary>
        /// Gets or sets the type of the setting.
        /// </summary>
        public SettingType Type { get; set; }

        /// <summary>
        /// Gets or sets the data of the setting.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Returns a string representation of the SettingItem object.
        /// </summary>
        /// <returns>A string representation of the SettingItem object.</returns>
        public override string ToString()
        {
            return Type.ToString();
        }

        /// <summary>
        /// Converts the setting item from a dictionary representation to a SettingItemData object.
        /// </summary>
        public void ConvertFromDict()
        {
            // Only a Dictionary<object, object> is converted, so any other dictionary type stays
            // raw.
            if ((Data is Dictionary<object, object> d))
            {
                // Create the object
                SettingItemData obj = SettingItemFactory.CreateDataObject(Type);
                // For an unrecognised Type the raw dictionary is kept as Data.
                if (obj != null)
                {
                    // Adapt the data
                    obj.FromDict(d);
                    Data = obj;
                }
            }
        }
    }
}
