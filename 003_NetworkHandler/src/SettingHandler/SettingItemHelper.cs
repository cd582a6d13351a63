using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    /// <summary>
    /// Copies deserialized dictionary entries onto public properties by exact property name.
    /// </summary>
    internal static class SettingItemHelper
    {
        // Assign the properties from the dictionary to the object with same names
        public static void AssignObjectFromDict(Object obj, Type type, IDictionary<Object, Object> d)
        {
            var properties = type.GetProperties();
            foreach (var p in properties)
            {
                // Set the property value if exists
                String s = p.Name;
                // Entries for read-only or unknown names are ignored, and properties with no entry
                // keep their current value.
                if (p.CanWrite && d.ContainsKey(s))
                {
                    var obj2 = d[s];
                    // SetValue does no type conversion, so a value of the wrong runtime type
                    // throws; FromDict wraps that in ArgumentException.
                    p.SetValue(obj, obj2);
                }
            }
        }
    }
}
