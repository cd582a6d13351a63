/*
 * Holds the provisioning state: a premium-content flag and a product offer string. SetData reads a
 * two-element list (bool, then string), and FromDict reads the two values by key name. ProcessData
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkHandler.SettingHandler
{
    // Represents the provisioning setting
    public class SettingProvisioningData : SettingItemData
    {
        // Implement PremiumContentEnabled property
        public bool PremiumContentEnabled { get; set; }

        // Implement ProductOffer property
        public string ProductOffer { get; set; }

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
                    // Only the first two elements are read; anything shorter is rejected.
                    if (list.Count < 2)
                    {
                        throw new ArgumentException(String.Format("Invalid data count for class {0}: {1}", this.GetType().Name, list.Count));
                    }

                    if (list[0] is bool val0)
                    {
                        PremiumContentEnabled = val0;
                    }
                    // A null second element fails the "is string" test, so ProductOffer keeps its
                    // old value instead of becoming null.
                    if (list[1] is string val1)
                    {
                        ProductOffer = val1;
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

        public override void FromDict(Dictionary<object, object> dict)
        {
            // Convert.ChangeType lets a string "true" or "false" fill the bool key. A missing key
            // throws KeyNotFoundException, and this override does not wrap it in
            // ArgumentException.
            ProductOffer = (string)Convert.ChangeType(dict["ProductOffer"], typeof(string));
            PremiumContentEnabled = (bool)Convert.ChangeType(dict["PremiumContentEnabled"], typeof(bool));
        }
    }
}
