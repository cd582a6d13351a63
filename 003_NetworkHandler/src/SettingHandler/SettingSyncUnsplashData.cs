/*
 * Holds two Unsplash flags: whether it is enabled and whether it is available. SetData takes a
 * two-element list of bools. This class has no FromDict override, so dictionary input goes through
 * the base reflection copy, which assigns EnableUnsplash and UnsplashAvailable by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents the sync Unsplash setting item.
    public class SettingSyncUnsplashData : SettingItemData
    {
        // Implent EnableUnsplash property
        public bool EnableUnsplash { get; set; }
        // Implement UnsplashAvailable property
        public bool UnsplashAvailable { get; set; }

        public override void ProcessData()
        {
            // Do nothing
        }

        public override void SetData(object data)
        {
            try
            {
                if (data is List<object> list)
                {
                    // Lists shorter than two elements are rejected; extra elements are ignored.
                    if (list.Count < 2)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    // The two flags are tested separately, so a non-bool in one position leaves
                    // only that flag unchanged.
                    if (list[0] is bool val0)
                    {
                        EnableUnsplash = val0;
                    }
                    if (list[1] is bool val1)
                    {
                        UnsplashAvailable = val1;
                    }
                }
                else
                {
                    throw new ArgumentException(String.Format("Invalid data for class {0}: {1}", this.GetType().Name, data));
                }
            }
            catch (Exception ex)
            {
                // Data does not conform to the expected format
                throw new ArgumentException("Invalid data for class " + GetType().Name + ": " + ex.Message);
            }
        }
    }
}
