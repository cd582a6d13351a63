using System;
using System.Collections.Generic;

namespace NetworkHandler.SettingHandler
{
    // Helper class for creating setting items and setting data objects
    public static class SettingDataHelper
    {
        /// <summary>
        /// Creates a setting item with the specified type and real data.
        /// </summary>
        /// <param name="type">The setting type.</param>
        /// <param name="realData">The real data.</param>
        /// <returns>The created setting item.</returns>
        public static SettingItem CreateSettingItem(SettingType type, Object realData)
        {
            // Returns null for unrecognised types; SetData throws ArgumentException when realData
            // has the wrong shape.
            return SettingItemFactory.CreateItemObject(type, realData);
        }

        /// <summary>
        /// Creates a setting data object with the specified setting items.
        /// </summary>
        /// <param name="settingItems">The setting items.</param>
        /// <returns>The created setting data object.</returns>
        public static SettingData CreateSettingData(List<SettingItem> settingItems)
        {
            // The list is kept as given, not copied, and the SettingItems setter converts any
            // dictionary payloads in it at once.
            return new SettingData { SettingItems = settingItems };
        }

        /// <summary>
        /// Creates a setting data object with the specified setting item.
        /// </summary>
        /// <param name="settingItem">The setting item.</param>
        /// <returns>The created setting data object.</returns>
        public static SettingData CreateSettingData(SettingItem settingItem)
        {
            // The collection initializer adds to the existing list through the getter, so the
            // setter and its ConvertFromDict never run here.
            return new SettingData { SettingItems = { settingItem } };
        }

        // Get data class from a setting type
        /// <summary>
        /// Gets the data type of the setting for the given setting type.
        /// </summary>
        /// <param name="type">The setting type.</param>
        /// <returns>The data type of the setting.</returns>
        public static Type GetSettingDataType(SettingType type)
        {
            // A throwaway instance is built only to read its runtime type, so each call allocates
            // one payload object.
            var obj = SettingItemFactory.CreateDataObject(type);
            if (obj != null)
            {
                return obj.GetType();
            }

            // Null means the type has no payload mapping in the factory.
            return null;
        }
    }
}
