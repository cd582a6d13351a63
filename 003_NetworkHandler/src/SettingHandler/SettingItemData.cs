using System;
using System.Collections.Generic;

namespace NetworkHandler.SettingHandler
{
    /// <summary>
    /// Base for all payloads: SetData builds from a raw value, FromDict from a deserialized
    /// dictionary, and ProcessData finishes derived fields.
    /// </summary>
    public abstract class SettingItemData
    {
        // Convert self object to packaged object after setting all properties
        // This method is used to process the data after setting all properties
        // This method should be implemented by the derived class
        public abstract void ProcessData();

        // Set properties of this object with the Object value
        // This method is used to set the properties of the object with the Object value
        // The Object would be deserialized by the serializer
        // This method should be implemented by the derived class according to the specific data
        public abstract void SetData(Object data);

        // Convert from dictionary to object
        // This method is used to convert the dictionary to the object
        // The dictionary would be deserialized by the serializer
        // Derived classes override this method if special conversion is needed
        public virtual void FromDict(Dictionary<Object, Object> dict)
        {
            // All failures surface as ArgumentException; the original exception is reduced to its
            // message and its stack is dropped.
            try
            {
                // Assign the properties from the dictionary to the object with same names
                SettingItemHelper.AssignObjectFromDict(this, this.GetType(), dict);
            }
            catch (Exception ex)
            {
                // Dictionary does not conform to the expected format
                throw new ArgumentException("Invalid dictionary data for class " + GetType().Name + ": " + ex.Message);
            }
        }
    }
}
